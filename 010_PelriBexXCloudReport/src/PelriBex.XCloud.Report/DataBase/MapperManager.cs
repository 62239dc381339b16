/*
 * Registers the entity maps with Dapper.FluentMap in a single Initialize call, then enables Dommel
 * support so Dommel's data helpers use the same table and key mappings.
 */
using System;
using System.Collections.Generic;
using PelriBex.XCloud.Report.DataBase.Model;
using PelriBex.XCloud.Report.DataBase.Mapper;
using Dapper.FluentMap;
using Dapper.FluentMap.Dommel;
using Dapper.FluentMap.Mapping;

namespace PelriBex.XCloud.Report.DataBase
{
    public static class MapperManager
    {
        public static void Init()
        {
            // Each action receives the shared configuration, so adding another entity mapping
            // means adding another AddMap action to this list.
            List<Action<Dapper.FluentMap.Configuration.FluentMapConfiguration>> fluentMapconfig = new List<Action<Dapper.FluentMap.Configuration.FluentMapConfiguration>>()
            {
                cfg =>
                {
                    cfg.AddMap(new ReportTemplateModelMapper() );
                },


            };
            FluentMapper.Initialize(config =>
            {
                foreach (var c in fluentMapconfig)
                {
                    c(config);
                }
                config.ForDommel();
            });



        }

    }
}
