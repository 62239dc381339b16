/*
 * Converts between the application's user DTOs and the domain user entities. ToLocalUser and
 * ToUserDTO map code, name, admin flag and the permission/menu list in opposite directions.
 * ToColudUserDTO flattens a cloud user's domain info into a CloudUserDTO.
 */
using System.Collections.Generic;
using NORVAVAN.PdmIR.Application.Event;
using NORVAVAN.PdmIR.Application.User.DTO;
using NORVAVAN.PdmIR.Domain.User.Entity;
using NORVAVAN.PdmIR.Domain.User.Repository;
using NORVAVAN.PdmIR.Domain.User.ValObject;
using PelriBex.XCloud.Infrastructure.Utils;

namespace NORVAVAN.PdmIR.Application.User.Assembler
{
    internal class UserDTOAssembler
    {
        /// <summary>
        /// 转换为当地用户
        /// </summary>
        /// <param name="userDTO">用户信息</param>
        /// <returns></returns>
        public static LocalUser ToLocalUser(UserDTO userDTO)
        {
            // The password goes through PasswordUtil.Encryption here, while ToUserDTO copies the
            // stored value back unchanged, so the two methods are not exact inverses for Password.
            LocalUser loacalUser = new LocalUser
            {
                UserCode = userDTO.Code,
                UserName = userDTO.Name,
                Password = PasswordUtil.Encryption(userDTO.Password),
                SuperUser = userDTO.Type == UserType.Admin ? true : false
            };

            // Each permission becomes a Menu with the same ID and Name, so an empty permission
            // list gives an empty menu list.
            List<Menu> menuList = new List<Menu>();

            foreach (var permission in userDTO.PermissionsList)
            {
                menuList.Add(new Menu { ID = permission.ID, Name = permission.Name });
            }

            loacalUser.MenuList = menuList;

            return loacalUser;
        }

        public static UserDTO ToUserDTO(LocalUser localUser)
        {
            // Only the Admin type maps to SuperUser and back. Every other type is saved as
            // non-super and reads back as User.
            UserDTO userDTO = new UserDTO
            {
                Code = localUser.UserCode,
                Name = localUser.UserName,
                Type = localUser.SuperUser ? UserType.Admin : UserType.User,
                Password = localUser.Password
            };

            List<PermissionsDTO> permissionsList = new List<PermissionsDTO>();

            // MenuList is iterated directly, so the user entity must carry a non-null menu list.
            foreach (var menu in localUser.MenuList)
            {
                permissionsList.Add(new PermissionsDTO { ID = menu.ID, Name = menu.Name });
            }

            userDTO.PermissionsList = permissionsList;

            return userDTO;
        }

        public static CloudUserDTO ToColudUserDTO(CloudUser cloudUser)
        {
            // A null cloud user yields null rather than an empty DTO. Otherwise every field is
            // read from DomainInfo.
            if (cloudUser == null) return null;
            return new CloudUserDTO
            {
                Capacity = cloudUser.DomainInfo.Capacity,
                CompanyName = cloudUser.DomainInfo.CompanyName,
                Contact = cloudUser.DomainInfo.Contact,
                CreateDate = cloudUser.DomainInfo.CreateDate,
                Domain = cloudUser.DomainInfo.Domain,
                ExpireDate = cloudUser.DomainInfo.ExpireDate,
                Host = cloudUser.DomainInfo.Host,
                Mail = cloudUser.DomainInfo.Mail,
                Phone = cloudUser.DomainInfo.Phone,
                Port = cloudUser.DomainInfo.Port,
                Status = cloudUser.DomainInfo.Status,
                UsedCapacity = cloudUser.DomainInfo.UsedCapacity
            };
        }
    }
}
