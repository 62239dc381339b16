// Replaces the package Dapper.FluentMap.Dommel (not served here): ForDommel() makes DommelMapper read the
// table names and keys from the fluent entity maps.
using Dapper.FluentMap.Configuration;
using global::Dommel;

namespace Dapper.FluentMap.Dommel
{
    public static class FluentMapConfigurationExtensions
    {
        public static FluentMapConfiguration ForDommel(this FluentMapConfiguration config)
        {
            DommelMapper.Resolvers.UseFluentMaps = true;
            return config;
        }
    }
}
