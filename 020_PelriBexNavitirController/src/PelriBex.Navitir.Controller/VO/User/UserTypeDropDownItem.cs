/*
 * Pairs a user type with a display name; ToString returns the name so lists that call ToString
 * show it, and both properties stay settable after construction.
 */
using System;

namespace PelriBex.Navitir.Controller.VO.User
{
    public class UserTypeDropDownItem
    {
        public UserType Type
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        public override string ToString()
        {
            return Name;
        }

        public UserTypeDropDownItem(UserType type, string name)
        {
            Type = type;
            Name = name;
        }
    }
}
