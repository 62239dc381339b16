/*
 * Registers the Dapper column mappings for twelve database model types and then turns on Dommel
 * support, all in one FluentMapper.Initialize call. Init first collects one configuration action
 * per mapper, then runs every action against the shared configuration inside the Initialize
 * callback. These mappings have to be in place before any Dapper or Dommel query that depends on
 * them runs.
 */
using Dapper.FluentMap;
using Dapper.FluentMap.Configuration;
using PelriBex.NaviT.DataBase.Device.Model;
using PelriBex.NaviT.DataBase.Device.ModelMapper;
using System;
using System.Collections.Generic;
using Dapper.FluentMap.Dommel;

namespace PelriBex.Navitir.Device.DataBase
{
    public static class MapperManager
    {
        /// <summary>
        /// 初始化Mapper
        /// </summary>
        public static void Init() {
            // Each entry registers exactly one mapper, so adding a model mapping means adding one
            // more action here; nothing happens until the list is replayed inside
            // FluentMapper.Initialize below.
            List<Action<FluentMapConfiguration>> fluentMapconfig = new List<Action<FluentMapConfiguration>>();

            fluentMapconfig.Add((cfg) =>
            {
                cfg.AddMap(new DailyItemDataModelMapper());
            });
            fluentMapconfig.Add((cfg) =>
            {
                cfg.AddMap(new DailyItemROIModelMapper());
            });
            fluentMapconfig.Add((cfg) =>
            {
                cfg.AddMap(new LedgerItemDataModelMapper());
            });
            fluentMapconfig.Add((cfg) =>
            {
                cfg.AddMap(new LedgerItemModelMapper());
            });
            fluentMapconfig.Add((cfg) =>
            {
                cfg.AddMap(new LedgerItemROIModelMapper());
            });
            fluentMapconfig.Add((cfg) =>
            {
                cfg.AddMap(new LedgerModelMapper());
            });
            fluentMapconfig.Add((cfg) =>
            {
                cfg.AddMap(new PreferenceModelMapper());
            });
            fluentMapconfig.Add((cfg) =>
            {
                cfg.AddMap(new RuleModelMapper());
            });
            fluentMapconfig.Add((cfg) =>
            {
                cfg.AddMap(new TaskItemExsModelMapper());
            });
            fluentMapconfig.Add((cfg) =>
            {
                cfg.AddMap(new TaskItemModelMapper());
            });
            fluentMapconfig.Add((cfg) =>
            {
                cfg.AddMap(new TaskItemROIModelMapper());
            });
            fluentMapconfig.Add((cfg) =>
            {
                cfg.AddMap(new TaskModelMapper());
            });

            // The actions run in list order against the single configuration object that
            // Initialize passes in, so every map ends up in the same configuration.
            FluentMapper.Initialize(config =>
            {
                foreach (var action in fluentMapconfig)
                {
                    action(config);
                }
                // Runs after the loop so the Dommel setup is applied once all twelve entity maps
                // are already in the configuration.
                config.ForDommel();//初始化Dommel 属性
            });
        }
    }
}
