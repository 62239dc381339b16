/*
 * Changes existing local users. It handles password updates checked against the stored password,
 * full updates saved from a DTO that then publish a UserEvent of type Update, and deletes. Every
 * failure returns a fixed localized message instead of the domain's own message.
 */
using PelriBex.EventBus;
using PelriBex.LanguageUtils;
using NORVAVAN.PdmIR.Application.Event;
using NORVAVAN.PdmIR.Application.User.Assembler;
using NORVAVAN.PdmIR.Application.User.Command;
using NORVAVAN.PdmIR.Application.User.DTO;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.User.Entity;
using NORVAVAN.PdmIR.Domain.User.Repository;
using NORVAVAN.PdmIR.Domain.User.ValObject;

namespace NORVAVAN.PdmIR.Application.User
{
    public class UpdateUserService
    {
        private IUserRepository userRepository = IoCHelper.GetInstance<IUserRepository>();

        public AppServiceResult Update(UpdatePasswordCommand command)
        {
            var localUser=userRepository.GetLocalUser(new UserCode(command.UserCode));

            // The old password must equal the stored value exactly. A new password equal to the
            // stored value is then rejected, so the entity is asked to change the password only
            // when it really differs.
            if (!string.Equals(localUser.Password, command.OldPassword))
            {
                return AppServiceResult.Failed(LanguageUtil.GetLanguageStr("ResOriginalPasswordError"));
            }

            if (string.Equals(localUser.Password, command.NewPassword))
            {
                return AppServiceResult.Failed(LanguageUtil.GetLanguageStr("ResOriginalEqualNewPsw"));
            }

            var result =localUser.UpdatePassword(command.NewPassword);

            if (!result.IsSuccess)
            {
                return AppServiceResult.Failed(LanguageUtil.GetLanguageStr("ResUpdatePasswordError"));
            }

            return AppServiceResult.Successed();
        }

        public AppServiceResult Update(UserDTO userDTO)
        {
            // This uses the same conversion as adding a user, so the DTO's password passes through
            // PasswordUtil.Encryption before saving.
            var result = UserDTOAssembler.ToLocalUser(userDTO).Save();

            if (!result.IsSuccess)
            {
                return AppServiceResult.Failed(LanguageUtil.GetLanguageStr("ResUpdateUserInfoError"));
            }

            EventBus.Current.Publish(new UserEvent(UserEventType.Update, userDTO.Code));

            return AppServiceResult.Successed();
        }

        public AppServiceResult Delete(DeleteUserCommand command)
        {
            LocalUser localUser = this.userRepository.GetLocalUser(new UserCode(command.UserCode));

            // Unlike the DTO update, a delete publishes no event.
            Result result = localUser.Delete();

            if (!result.IsSuccess)
            {
                return AppServiceResult.Failed(LanguageUtil.GetLanguageStr("ResDeleteUserInfoError"));
            }

            return AppServiceResult.Successed();
        }
    }
}
