/*
 * Adds a local user. The DTO is converted to a LocalUser that saves itself, and only after a
 * successful save is a UserEvent of type Add published with the user's code. A failed save returns
 * a fixed localized error, not the save's own message.
 */
using PelriBex.EventBus;
using PelriBex.LanguageUtils;
using NORVAVAN.PdmIR.Application.Event;
using NORVAVAN.PdmIR.Application.User.Assembler;
using NORVAVAN.PdmIR.Application.User.DTO;

namespace NORVAVAN.PdmIR.Application.User
{
    /// <summary>
    /// 用户应用服务
    /// </summary>
    public class AddUserService
    {
        /// <summary>
        /// 添加用户
        /// </summary>
        /// <param name="userDTO">用户信息</param>
        /// <returns>是否添加成功</returns>
        public AppServiceResult Add(UserDTO userDTO)
        {
            var userAddRslt = UserDTOAssembler.ToLocalUser(userDTO).Save();

            if (!userAddRslt.IsSuccess)
            {
                return AppServiceResult.Failed(LanguageUtil.GetLanguageStr("ResAddUserInfoError"));
            }

            EventBus.Current.Publish(new UserEvent(UserEventType.Add, userDTO.Code));

            return AppServiceResult.Successed();
        }
    }
}
