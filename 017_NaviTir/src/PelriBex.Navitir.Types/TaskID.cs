/*
 * Wraps a task identifier string in its own type; the constructor stores it as given.
 */
namespace PelriBex.Navitir.Types
{
    public class TaskID
    {
        public string ID { get; set; }

        public TaskID(string taskID)
        {
            this.ID = taskID;
        }
    }
}
