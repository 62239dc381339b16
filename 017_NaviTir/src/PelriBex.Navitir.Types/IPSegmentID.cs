/*
 * Wraps an IP segment identifier string in its own type; the constructor stores it as given.
 */
namespace PelriBex.Navitir.Types
{
    public class IPSegmentID
    {
        public string ID { get; set; }

        public IPSegmentID(string id)
        {
            this.ID = id;
        }
    }
}
