/*
 * Wraps an inspect data identifier string; the task listeners also use it for task items.
 */
namespace PelriBex.Navitir.Types
{
    public class InspectDataID
    {
        public string ID { get; set; }
        public InspectDataID(string taskItemID)
        {
            ID = taskItemID;
        }
    }
}
