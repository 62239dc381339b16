/*
 * Registers all eighteen entity maps with Dapper.FluentMap in one Initialize call, then turns on
 * the Dommel integration so Dommel reads each map's PM_ table name and key columns. Init has to
 * run before repository code issues Dommel queries, and a model whose mapper is missing from the
 * list gets none of these settings.
 */
using System;
using System.Collections.Generic;
using Dapper.FluentMap;
using Dapper.FluentMap.Configuration;
using Dapper.FluentMap.Dommel;
using Dommel;
using PelriBex.XCloud.Repository.DataBase.Mapper;

namespace PelriBex.XCloud.Repository.DataBase
{
    public static class MapperManager
    {
        /// <summary>
        /// 初始化数据
        /// </summary>
        public static void Init()
        {
            // Each entry adds one mapper; a new entity map only takes effect once it is listed
            // here.
            List<Action<FluentMapConfiguration>> fluentMapconfig = new List<Action<FluentMapConfiguration>>
            {
                    cfg => cfg.AddMap(new AdminModelMapper()),
                    cfg => cfg.AddMap(new DailyModelMapper()),
                    cfg => cfg.AddMap(new CloudUserModelMapper()),
                    cfg => cfg.AddMap(new EquipmentSiteModelMapper()),
                    cfg => cfg.AddMap(new EquipmentLedgerModelMapper()),
                    cfg => cfg.AddMap(new LedgerROIModelMapper()),
                    cfg => cfg.AddMap(new LedgerRuleModelMapper()),
                    cfg => cfg.AddMap(new LedgerTemplateModelMapper()),
                    cfg => cfg.AddMap(new MenuModelMapper()),
                    cfg => cfg.AddMap(new PreferenceModelMapper()),
                    cfg => cfg.AddMap(new TaskModelMapper()),
                    cfg => cfg.AddMap(new TaskItemModelMapper()),
                    cfg => cfg.AddMap(new TaskItemExModelMapper()),
                    cfg => cfg.AddMap(new TaskItemRoiModelMapper()),
                    cfg => cfg.AddMap(new UserModelMapper()),
                    cfg => cfg.AddMap(new UserMenuModelMapper()),
                    cfg => cfg.AddMap(new UserPermissionModelMapper()),
                    cfg => cfg.AddMap(new IPSegmentModelMapper())

            };
            FluentMapper.Initialize(config =>
            {
                foreach (var action in fluentMapconfig)
                {
                    action(config);
                }
                // Installs the Dommel table, key and column resolvers that read these fluent maps;
                // without it Dommel ignores every ToTable and IsKey setting.
                config.ForDommel();
            });
        }
    }
}
