/*
 * Shape of the decrypted appSecret JSON; of its fields, only Key is checked, against the request's
 * appKey.
 */
using System.Web;

namespace PelriBex.Navitir.WebApi.Authentication.Model
{
    public class AppSecretModel
    {
        public string Name { get; set; }
        public string Key { get; set; }
        public string Code { get; set; }
    }
}
