/*
 * Holds an ID and name pair.
 */
namespace PelriBex.Navitir.Controller.VO.Daily
{
    public class SynDailyVO
    {
        public string ID {get;set; }

        public string Name { get; set; }
    }
}
