/*
 * Pairs a permission ID with its name; the parameterless constructor leaves ID at 0 and Name null
 * for later assignment.
 */
namespace PelriBex.Navitir.Controller.VO.User
{
    public class UserPermissionVO
    {
        public int ID
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        public UserPermissionVO()
        {
        }

        public UserPermissionVO(int id, string name)
        {
            ID = id;
            Name = name;
        }
    }
}
