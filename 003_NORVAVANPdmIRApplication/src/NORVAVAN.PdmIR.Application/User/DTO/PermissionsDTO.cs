/*
 * One menu permission of a user, an integer menu ID with its name, mapped to and from a domain
 * Menu.
 */
namespace NORVAVAN.PdmIR.Application.User.DTO
{
    public class PermissionsDTO
    {
        /// <summary>
        /// 菜单ID
        /// </summary>
        public int ID
        {
            get;
            set;
        }

        /// <summary>
        /// 菜单名
        /// </summary>
        public string Name
        {
            get;
            set;
        }
    }
}
