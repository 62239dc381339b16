/*
 * Wraps a device identifier string in its own type; the constructor stores it as given.
 */
namespace PelriBex.Navitir.Types
{
    public class DeviceID
    {
        public string ID { get; set; }

        public DeviceID(string ID)
        {
            this.ID = ID;
        }
    }

}
