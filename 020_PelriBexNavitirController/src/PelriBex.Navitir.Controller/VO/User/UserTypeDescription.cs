/*
 * Turns a user type into a localized label looked up by resource key.
 */
using PelriBex.LanguageUtils;

namespace PelriBex.Navitir.Controller.VO.User
{
    public class UserTypeDescription
    {
        /// <summary>
        /// Admin gets the ResSuperUser text; User and any other value, including enum numbers with
        /// no named member, fall back to ResGeneralUser.
        /// </summary>
        public static string GetDescription(UserType userType)
        {
            switch(userType)
            {
                case UserType.Admin:
                    return LanguageUtil.GetLanguageStr("ResSuperUser");
                case UserType.User:
                    return LanguageUtil.GetLanguageStr("ResGeneralUser");
                default:
                    return LanguageUtil.GetLanguageStr("ResGeneralUser");
            }
        }
    }
}
