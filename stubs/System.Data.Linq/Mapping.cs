// Stands in for LINQ to SQL's mapping attributes (System.Data.Linq.Mapping) as 010's entity classes
// use them: Table, Column, Association, Database and the attribute mapping source. The stand-in
// DataContext reads them to build its SQLite tables and statements.
namespace System.Data.Linq.Mapping
{
    public enum AutoSync
    {
        OnInsert = 3
    }

    public enum UpdateCheck
    {
        Never = 1
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class TableAttribute : Attribute
    {
        public string Name { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class DatabaseAttribute : Attribute
    {
        public string Name { get; set; }
    }

    public abstract class DataAttribute : Attribute
    {
        public string Name { get; set; }
        public string Storage { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class ColumnAttribute : DataAttribute
    {
        public ColumnAttribute()
        {
            CanBeNull = true;
        }

        public string DbType { get; set; }
        public bool IsPrimaryKey { get; set; }
        public bool IsDbGenerated { get; set; }
        public UpdateCheck UpdateCheck { get; set; }
        public AutoSync AutoSync { get; set; }
        public bool CanBeNull { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class AssociationAttribute : DataAttribute
    {
        public string ThisKey { get; set; }
        public string OtherKey { get; set; }
        public bool IsForeignKey { get; set; }
        public string DeleteRule { get; set; }
    }

    public abstract class MappingSource
    {
    }

    public sealed class AttributeMappingSource : MappingSource
    {
    }
}
