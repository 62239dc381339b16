/*
 * Identifies a task for syncing by its ID and name.
 */
namespace PelriBex.Navitir.Controller.VO.Task
{
    public class SynTaskVO
    {
        public string ID { get; set; }
        public string Name { get; set; }
    }
}
