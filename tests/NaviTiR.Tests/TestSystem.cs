using System;
using System.IO;
using NORVAVAN.PdmIR.Application.Settings;
using NORVAVAN.PdmIR.Application.Statistics.Service;
using NORVAVAN.PdmIR.Application.User;
using NORVAVAN.PdmIR.Application.DataBase;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Preference.Repository;
using NORVAVAN.PdmIR.Domain.Preference.ValObject;
using PelriBex.Dependency;
using PelriBex.Dependency.Autofac;
using PelriBex.Navitir.Config;
using PelriBex.Navitir.Config.NaviTiR;
using PelriBex.XCloud.Repository.DataBase;
using Xunit;

namespace NaviTiR.Tests
{
    /// <summary>
    /// The program's joining on a temp data folder: what SystemManager.Initialize registers (009 DIManager.RegisterDependency
    /// and the mappers; until 023 is in, the parts of it that are in the build), then, once, the launcher's
    /// start (database test and update, storage, preload). Every test class that needs the services starts here.
    /// </summary>
    public static class TestSystem
    {
        /// <summary>
        /// NaviTiR's configuration with the database in the temp folder (DBPath is read after CommonApplicationData).
        /// </summary>
        public class TempDbConfiguration : NaviTiRConfiguration, IConfiguration
        {
            public new string DBPath => "/../.." + DbFile;
        }

        public static readonly string Root = Path.Combine(Path.GetTempPath(), "navitir-" + Guid.NewGuid().ToString("N"));
        public static readonly string DbFile = Path.Combine(Root, "db", "Navitir.db");
        public static bool DbExistedBeforeStart { get; private set; }
        public static bool SuperUserExistedAtStart { get; private set; }
        static bool launched;

        public static void Start()
        {
            DependencyContainer.SetContainer(new AutofacContainer());
            PelriBex.Navitir.Config.DIManager.RegisterImpl(new TempDbConfiguration());
            PelriBex.Navitir.Storage.DIManager.RegisterImpl();
            PelriBex.XCloud.Repository.DIManager.RegsitRepositoryImpl();
            PelriBex.XCloud.Report.DIManager.RegsitRepositoryImpl();
            PelriBex.Navitir.IR.DIManager.RegsitAdapterImpl();
            PelriBex.Navitir.Cloud.DIManager.RegisterApiImpl();
            PelriBex.Navitir.Device.DIManager.RegsitRepositoryImpl();
            if (launched)
            {
                return;
            }
            launched = true;
            PelriBex.Navitir.Common.DataBaseMapperManager.InitMapper();
            DbExistedBeforeStart = File.Exists(DbFile);

            var updateDataBaseService = new UpdateDataBaseService();
            Assert.True(updateDataBaseService.TestConnection());
            if (new QueryDabaBaseVersionService().CheckUpdate())
            {
                updateDataBaseService.UpdateDataBase();
            }
            Assert.True(IoCHelper.GetInstance<IPreferenceRepository>().Save(new PreferenceItem("FilePath", Path.Combine(Root, "data"))));
            Assert.True(new StorageManager().InitStorage().IsSuccess);
            new PreLoadDataService().PreLoadData();
            SuperUserExistedAtStart = QueryUserService.GetInstance().IsSuperUserExist();
        }
    }
}
