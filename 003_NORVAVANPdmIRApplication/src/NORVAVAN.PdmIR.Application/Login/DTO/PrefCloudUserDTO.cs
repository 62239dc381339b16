/*
 * Domain and user code of the last cloud login, built by LoginService from the saved
 * 'domain|userCode' preference.
 */
namespace NORVAVAN.PdmIR.Application.Login.DTO
{
    public class PrefCloudUserDTO
    {
        /// <summary>
        /// 域
        /// </summary>
        public string Domain { get;  set; }
        /// <summary>
        /// 工号
        /// </summary>
        public string UserCode { get;  set; }

        public PrefCloudUserDTO(string domain,string userCode)
        {
            this.Domain = domain;
            this.UserCode = userCode;
        }
    }
}
