/*
 * Data-contract shape of the older JSON login-form file read by LoginService; all three members
 * are required, and Password holds encrypted text that is decrypted on read.
 */
using System.Runtime.Serialization;

namespace NORVAVAN.PdmIR.Application.Login.DTO
{
    [DataContract]
    public class NORVAVANLoginFormPreference
    {
        [DataMember(Name = "UserCode", IsRequired = true)]
        public string UserCode;

        [DataMember(Name = "RememberPassword", IsRequired = true)]
        public bool RememberPassword;

        [DataMember(Name = "Password", IsRequired = true)]
        public string Password;
    }
}
