/*
 * Wraps a point identifier string in its own type; the constructor stores it as given.
 */
namespace PelriBex.Navitir.Types
{
    public class PointID
    {
        public string ID { get; set; }

        public PointID(string id)
        {
            this.ID = id;
        }
    }
}
