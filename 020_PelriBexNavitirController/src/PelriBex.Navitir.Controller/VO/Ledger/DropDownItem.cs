/*
 * Pairs an integer ID with display text; ToString returns the text so list controls that call
 * ToString show it, and both values are read-only after construction.
 */
namespace PelriBex.Navitir.Controller.VO.Ledger
{
    public class DropDownItem
    {
        public int ID
        {
            get;
            private set;
        }

        public string Text
        {
            get;
            private set;
        }

        public override string ToString()
        {
            return Text;
        }

        public DropDownItem(int id, string text)
        {
            ID = id;
            Text = text;
        }
    }
}
