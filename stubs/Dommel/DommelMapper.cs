// Replaces the package Dommel (not served here): table and key resolution from the fluent entity maps, and
// Insert / Update / Delete of one entity by its key, as SQL run by Dapper on SQLite.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using Dapper;
using Dapper.FluentMap;
using Dapper.FluentMap.Dommel.Mapping;

namespace Dommel
{
    public static class DommelMapper
    {
        public static class Resolvers
        {
            /// <summary>
            /// Set by ForDommel(): the table and keys come from the registered DommelEntityMaps.
            /// </summary>
            public static bool UseFluentMaps { get; set; }

            private static IDommelEntityMap GetMap(Type type)
            {
                if (UseFluentMaps && FluentMapper.EntityMaps.TryGetValue(type, out var map))
                {
                    return map as IDommelEntityMap;
                }
                return null;
            }

            public static string Table(Type type)
            {
                return GetMap(type)?.TableName ?? type.Name;
            }

            public static PropertyInfo[] KeyProperty(Type type)
            {
                IDommelEntityMap map = GetMap(type);
                if (map != null)
                {
                    return map.PropertyMaps.OfType<DommelPropertyMap>().Where(p => p.Key).Select(p => p.PropertyInfo).ToArray();
                }
                return type.GetProperties().Where(p => string.Equals(p.Name, "Id", StringComparison.OrdinalIgnoreCase)).ToArray();
            }

            internal static bool IsIdentity(Type type, PropertyInfo property)
            {
                return GetMap(type)?.PropertyMaps.OfType<DommelPropertyMap>().Any(p => p.Identity && p.PropertyInfo.Name == property.Name) ?? false;
            }

            /// <summary>
            /// The columns: settable properties of simple types.
            /// </summary>
            internal static List<PropertyInfo> Columns(Type type)
            {
                return type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanWrite && IsSimple(p.PropertyType)).ToList();
            }

            private static bool IsSimple(Type type)
            {
                type = Nullable.GetUnderlyingType(type) ?? type;
                return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime)
                    || type == typeof(DateTimeOffset) || type == typeof(TimeSpan) || type == typeof(Guid) || type == typeof(byte[]);
            }
        }

        private static string Assign(IEnumerable<PropertyInfo> properties, string separator)
        {
            return string.Join(separator, properties.Select(p => "\"" + p.Name + "\"=@" + p.Name));
        }

        private static string WhereKey(Type type)
        {
            PropertyInfo[] keys = Resolvers.KeyProperty(type);
            if (keys.Length == 0)
            {
                throw new InvalidOperationException("No key mapped for " + type.Name);
            }
            return " where " + Assign(keys, " and ");
        }

        /// <summary>
        /// Inserts the entity, leaving out identity keys; returns the id of the new row.
        /// </summary>
        public static object Insert<TEntity>(this IDbConnection connection, TEntity entity, IDbTransaction transaction = null) where TEntity : class
        {
            Type type = typeof(TEntity);
            List<PropertyInfo> columns = Resolvers.Columns(type).Where(p => !Resolvers.IsIdentity(type, p)).ToList();
            string sql = "insert into " + Resolvers.Table(type) + " (" + string.Join(", ", columns.Select(p => "\"" + p.Name + "\""))
                + ") values (" + string.Join(", ", columns.Select(p => "@" + p.Name)) + "); select last_insert_rowid() id";
            return connection.ExecuteScalar(sql, entity, transaction);
        }

        /// <summary>
        /// Updates the non-key columns of the row with the entity's key.
        /// </summary>
        public static bool Update<TEntity>(this IDbConnection connection, TEntity entity, IDbTransaction transaction = null) where TEntity : class
        {
            Type type = typeof(TEntity);
            PropertyInfo[] keys = Resolvers.KeyProperty(type);
            List<PropertyInfo> columns = Resolvers.Columns(type).Where(p => !keys.Any(k => k.Name == p.Name)).ToList();
            string sql = "update " + Resolvers.Table(type) + " set " + Assign(columns, ", ") + WhereKey(type);
            return connection.Execute(sql, entity, transaction) > 0;
        }

        /// <summary>
        /// Deletes the row with the entity's key.
        /// </summary>
        public static bool Delete<TEntity>(this IDbConnection connection, TEntity entity, IDbTransaction transaction = null) where TEntity : class
        {
            Type type = typeof(TEntity);
            return connection.Execute("delete from " + Resolvers.Table(type) + WhereKey(type), entity, transaction) > 0;
        }
    }
}
