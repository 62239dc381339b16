// Replaces the mapping side of the package Dapper.FluentMap.Dommel (not served here): the entity map with
// its table name and its key / identity columns, read by DommelMapper.Resolvers.
using System.Reflection;
using Dapper.FluentMap.Mapping;

namespace Dapper.FluentMap.Dommel.Mapping
{
    /// <summary>
    /// An entity map that also names the table.
    /// </summary>
    public interface IDommelEntityMap : IEntityMap
    {
        string TableName { get; }
    }

    /// <summary>
    /// Maps an entity to its table; <c>Map(x => x.Prop).IsKey()</c> marks the key columns.
    /// </summary>
    public abstract class DommelEntityMap<TEntity> : EntityMapBase<TEntity, DommelPropertyMap>, IDommelEntityMap
        where TEntity : class
    {
        public string TableName { get; private set; }

        protected void ToTable(string tableName)
        {
            TableName = tableName;
        }

        protected override DommelPropertyMap GetPropertyMap(PropertyInfo info)
        {
            return new DommelPropertyMap(info);
        }
    }

    /// <summary>
    /// A mapped property: key and identity flags.
    /// </summary>
    public class DommelPropertyMap : PropertyMapBase<DommelPropertyMap>, IPropertyMap
    {
        public DommelPropertyMap(PropertyInfo info) : base(info)
        {
        }

        public bool Key { get; private set; }

        public bool Identity { get; private set; }

        public DommelPropertyMap IsKey()
        {
            Key = true;
            return this;
        }

        /// <summary>
        /// The database generates the value: the column is left out of INSERT.
        /// </summary>
        public DommelPropertyMap IsIdentity()
        {
            Identity = true;
            return this;
        }
    }
}
