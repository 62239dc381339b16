/*
 * Reads the admin table through a DAO made by DAOFactory and maps its first row's ID and schema
 * version into the domain Admin entity.
 */
using PelriBex.XCloud.Repository.Base;
using PelriBex.XCloud.Repository.DataBase.DAO;
using PelriBex.XCloud.Repository.DataBase.Model;
using NORVAVAN.PdmIR.Domain.DataBase.Entity;
using NORVAVAN.PdmIR.Domain.DataBase.Repository;
using System;
using System.Collections.Generic;

namespace PelriBex.XCloud.Repository.Repository
{
    /// <summary>
    /// 管理员数据仓库接口实现类
    /// </summary>
    public class AdminRepositoryImpl : IAdminRepository
    {

        /// <summary>
        /// 数据库访问接口DAO
        /// </summary>
        readonly IDAOBase<AdminModel> adminDAO;

        /// <summary>
        /// 构造
        /// </summary>
        public AdminRepositoryImpl()
        {
            adminDAO = DAOFactory<AdminModel>.CreateDAO();
        }

        /// <inheritdoc />
        public Admin Get()
        {
            List<AdminModel> list = adminDAO.QueryList();
            // Only the first row is used, and an empty admin table makes list[0] throw
            // ArgumentOutOfRangeException instead of returning null.
            return new Admin
            {
                ID = list[0].ID,
                Version = list[0].Version
            };
        }
    }
}
