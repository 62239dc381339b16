/*
 * Looks up the locally stored user for a login code and maps it to a user DTO for the web app. The
 * repository is resolved from the IoC helper when the shared, lazily created instance is built,
 * and each lookup wraps the raw code in a UserCode value before querying.
 */
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.User.ValObject;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.Repository;
using NORVAVAN.PdmIR.Domain.User.Repository;
using NORVAVAN.PdmIR.Domain.User;
using NORVAVAN.PdmIR.Application.User.DTO;
using NORVAVAN.PdmIR.Application.User.Assembler;

namespace NORVAVAN.PdmIR.Application.Login
{
    public class QueryWebAppService
    {
        private static QueryWebAppService instance;

        public static QueryWebAppService Instance()
        {
            if (instance == null)
            {
                instance = new QueryWebAppService();
            }
            return instance;
        }
        #region InjectionServices
        /// <summary>
        /// Resolved once when the instance is constructed, so every call on the shared instance
        /// uses this same repository.
        /// </summary>
        private readonly IUserRepository userRepository = NORVAVAN.PdmIR.Domain.IoCHelper.GetInstance<IUserRepository>();
        #endregion

        public UserDTO GetLoginWebAppUser(string userCode)
        {
            // The repository's result goes straight to the assembler, so the outcome for an
            // unknown code depends on those two.
            return UserDTOAssembler.ToUserDTO(userRepository.GetLocalUser(new UserCode(userCode)));
        }
    }
}
