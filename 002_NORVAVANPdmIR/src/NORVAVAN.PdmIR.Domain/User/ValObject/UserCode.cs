/*
 * Wraps the user code string used to look up a stored local user.
 */
namespace NORVAVAN.PdmIR.Domain.User.ValObject
{
    public class UserCode
    {
        public string Code { get; set; }

        public UserCode(string code)
        {
            Code = code;
        }
    }
}
