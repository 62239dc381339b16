/*
 * Plain holder of an ID, name, key and code, with settable properties and no behaviour.
 */
namespace PelriBex.XCloud.Repository.Model
{
    public class AppSecretModel
    {
        public string ID { get; set; }

        public string Name { get; set; }

        public string Key { get; set; }

        public string Code { get; set; }

        public AppSecretModel()
        {
        }

    }
}
