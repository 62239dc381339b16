/*
 * Pairs a name with an int count for each status level. Entries of this shape fill the list in
 * DailyTargetInfoModel.
 */
namespace PelriBex.Navitir.WebApp.Overview.ViewModel
{
    public class DailyPointTargetInfoModel
    {
        public string Name { get; set; }

        public int Attention { get; set; }

        public int General { get; set; }

        public int Emergency { get; set; }

        public int Critical { get; set; }

        public int Normal { get; set; }

        public int Unknown { get; set; }
    }
}
