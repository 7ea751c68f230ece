// Stands in for LINQ to SQL's DataContext, Table<T> and ITable (System.Data.Linq) as 010 calls
// them, working over an ADO.NET connection (SQLite through Microsoft.Data.Sqlite). A query loads
// the rows of its table and runs as LINQ to Objects (x.Equals(y) between numbers compares values,
// as its SQL would); loaded entities are kept once per key (an entity not changed here takes the
// row's current values on the next query) and their column values are compared at SubmitChanges,
// which writes deletes, inserts (with the new items of their EntitySets) and updates with
// parameters. DeleteOnSubmit of an entity this context did not load deletes the row with its key.
// Base-class properties that a mapped column hides are kept equal to the column, since queries
// written against the base type read them. CreateDatabase makes the tables from the
// [Table]/[Column] mapping.
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Linq.Mapping;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using Microsoft.Data.Sqlite;

namespace System.Data.Linq
{
    public interface ITable : IQueryable
    {
        void InsertOnSubmit(object entity);
        void InsertAllOnSubmit(IEnumerable entities);
        void DeleteOnSubmit(object entity);
    }

    public class DataContext : IDisposable
    {
        private readonly DbConnection connection;
        private readonly bool ownsConnection;
        private readonly Dictionary<Type, ITable> tables = new Dictionary<Type, ITable>();
        private readonly Dictionary<Type, Dictionary<string, object>> identity = new Dictionary<Type, Dictionary<string, object>>();
        private readonly Dictionary<object, object[]> snapshots = new Dictionary<object, object[]>(ReferenceEqualityComparer.Instance);
        private readonly List<object> inserts = new List<object>();
        private readonly List<object> deletes = new List<object>();

        public DataContext(string fileOrServerOrConnection, MappingSource mapping)
        {
            var builder = new SqliteConnectionStringBuilder();
            builder.DataSource = DataSourceOf(fileOrServerOrConnection);
            builder.Mode = SqliteOpenMode.ReadWrite;
            builder.Pooling = false;
            connection = new SqliteConnection(builder.ToString());
            ownsConnection = true;
        }

        public DataContext(IDbConnection connection, MappingSource mapping)
        {
            this.connection = (DbConnection)connection;
            ownsConnection = false;
        }

        public DbConnection Connection
        {
            get { return connection; }
        }

        public Table<TEntity> GetTable<TEntity>() where TEntity : class
        {
            return (Table<TEntity>)GetTable(typeof(TEntity));
        }

        public ITable GetTable(Type type)
        {
            ITable table;
            if (!tables.TryGetValue(type, out table))
            {
                MetaTable.Get(type);
                table = (ITable)Activator.CreateInstance(typeof(Table<>).MakeGenericType(type), BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new object[] { this }, null);
                tables[type] = table;
            }
            return table;
        }

        /// <summary>
        /// Makes the database file and one table per Table&lt;T&gt; member of this context.
        /// </summary>
        public void CreateDatabase()
        {
            var builder = new SqliteConnectionStringBuilder();
            builder.DataSource = connection.DataSource;
            builder.Mode = SqliteOpenMode.ReadWriteCreate;
            builder.Pooling = false;
            using (var create = new SqliteConnection(builder.ToString()))
            {
                create.Open();
                foreach (var property in GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
                {
                    if (!property.PropertyType.IsGenericType || property.PropertyType.GetGenericTypeDefinition() != typeof(Table<>))
                        continue;
                    using (var command = create.CreateCommand())
                    {
                        command.CommandText = MetaTable.Get(property.PropertyType.GetGenericArguments()[0]).CreateSql();
                        command.ExecuteNonQuery();
                    }
                }
            }
        }

        public void SubmitChanges()
        {
            var opened = OpenConnection();
            try
            {
                using (var transaction = connection.BeginTransaction())
                {
                    foreach (var entity in deletes)
                        DeleteRow(entity, transaction);

                    var inserted = new HashSet<object>(ReferenceEqualityComparer.Instance);
                    var queue = new Queue<object>(inserts);
                    while (queue.Count > 0)
                    {
                        var entity = queue.Dequeue();
                        if (inserted.Contains(entity) || snapshots.ContainsKey(entity))
                            continue;
                        InsertRow(entity, transaction);
                        inserted.Add(entity);
                        foreach (var child in NewChildren(entity))
                            queue.Enqueue(child);
                    }

                    foreach (var entity in snapshots.Keys.ToList())
                    {
                        if (!inserted.Contains(entity))
                            UpdateRow(entity, transaction);
                    }

                    transaction.Commit();
                }
            }
            finally
            {
                deletes.Clear();
                inserts.Clear();
                if (opened)
                    connection.Close();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing && ownsConnection)
                connection.Dispose();
        }

        #region Rows

        internal List<object> Load(Type type)
        {
            var meta = MetaTable.Get(type);
            var result = new List<object>();
            var opened = OpenConnection();
            try
            {
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT " + string.Join(", ", meta.Columns.Select(c => Quote(c.Name))) + " FROM " + Quote(meta.Name);
                    using (var reader = command.ExecuteReader())
                    {
                        var map = IdentityOf(type);
                        while (reader.Read())
                        {
                            var values = new object[meta.Columns.Count];
                            for (var i = 0; i < values.Length; i++)
                                values[i] = MetaColumn.FromDb(reader.GetValue(i), meta.Columns[i].Type);

                            var key = meta.KeyOf(values);
                            object entity;
                            if (map.TryGetValue(key, out entity))
                            {
                                // An entity not changed here takes the row as it now is, so
                                // writes through another connection show on the next query.
                                object[] original;
                                if (snapshots.TryGetValue(entity, out original) && !deletes.Contains(entity) && original.SequenceEqual(meta.Values(entity)) && !original.SequenceEqual(values))
                                {
                                    for (var i = 0; i < values.Length; i++)
                                        meta.Columns[i].Set(entity, values[i]);
                                    snapshots[entity] = values;
                                }
                            }
                            else
                            {
                                entity = Activator.CreateInstance(type, true);
                                for (var i = 0; i < values.Length; i++)
                                    meta.Columns[i].Set(entity, values[i]);
                                HookAssociations(entity, meta);
                                map[key] = entity;
                                snapshots[entity] = values;
                            }
                            foreach (var column in meta.Columns)
                                column.SyncShadows(entity);
                            result.Add(entity);
                        }
                    }
                }
            }
            finally
            {
                if (opened)
                    connection.Close();
            }
            return result;
        }

        internal void Insert(object entity)
        {
            if (entity == null || snapshots.ContainsKey(entity) || inserts.Contains(entity))
                return;
            if (deletes.Remove(entity))
                return;
            inserts.Add(entity);
        }

        internal void Delete(object entity)
        {
            if (entity == null)
                return;
            if (inserts.Remove(entity))
                return;
            var meta = MetaTable.Get(entity.GetType());
            object tracked;
            if (!snapshots.ContainsKey(entity) && IdentityOf(meta.Type).TryGetValue(meta.KeyOf(meta.Values(entity)), out tracked))
                entity = tracked;
            if (!deletes.Contains(entity))
                deletes.Add(entity);
        }

        private void InsertRow(object entity, DbTransaction transaction)
        {
            var meta = MetaTable.Get(entity.GetType());
            FixForeignKeys(entity, meta);

            var columns = meta.Columns.Where(c => !c.Attribute.IsDbGenerated).ToList();
            using (var command = connection.CreateCommand())
            {
                command.Transaction = transaction;
                command.CommandText = "INSERT INTO " + Quote(meta.Name) + " (" + string.Join(", ", columns.Select(c => Quote(c.Name))) + ") VALUES (" + string.Join(", ", columns.Select((c, i) => "@p" + i)) + ")";
                for (var i = 0; i < columns.Count; i++)
                    AddParameter(command, "@p" + i, columns[i].Get(entity));
                command.ExecuteNonQuery();
            }

            foreach (var generated in meta.Columns.Where(c => c.Attribute.IsDbGenerated))
            {
                using (var command = connection.CreateCommand())
                {
                    command.Transaction = transaction;
                    command.CommandText = "SELECT last_insert_rowid()";
                    generated.Set(entity, MetaColumn.FromDb(command.ExecuteScalar(), generated.Type));
                }
            }

            var values = meta.Values(entity);
            IdentityOf(meta.Type)[meta.KeyOf(values)] = entity;
            snapshots[entity] = values;
            HookAssociations(entity, meta);
        }

        private void UpdateRow(object entity, DbTransaction transaction)
        {
            var meta = MetaTable.Get(entity.GetType());
            var original = snapshots[entity];
            var current = meta.Values(entity);
            var changed = new List<int>();
            for (var i = 0; i < current.Length; i++)
            {
                if (!Equals(original[i], current[i]))
                    changed.Add(i);
            }
            if (changed.Count == 0)
                return;

            using (var command = connection.CreateCommand())
            {
                command.Transaction = transaction;
                command.CommandText = "UPDATE " + Quote(meta.Name) + " SET " + string.Join(", ", changed.Select(i => Quote(meta.Columns[i].Name) + " = @v" + i)) + KeyWhere(meta, original, command);
                foreach (var i in changed)
                    AddParameter(command, "@v" + i, current[i]);
                command.ExecuteNonQuery();
            }

            var map = IdentityOf(meta.Type);
            map.Remove(meta.KeyOf(original));
            map[meta.KeyOf(current)] = entity;
            snapshots[entity] = current;
        }

        private void DeleteRow(object entity, DbTransaction transaction)
        {
            var meta = MetaTable.Get(entity.GetType());
            object[] original;
            if (!snapshots.TryGetValue(entity, out original))
                original = meta.Values(entity);

            using (var command = connection.CreateCommand())
            {
                command.Transaction = transaction;
                command.CommandText = "DELETE FROM " + Quote(meta.Name) + KeyWhere(meta, original, command);
                command.ExecuteNonQuery();
            }

            IdentityOf(meta.Type).Remove(meta.KeyOf(original));
            snapshots.Remove(entity);
        }

        private static string KeyWhere(MetaTable meta, object[] values, DbCommand command)
        {
            var parts = new List<string>();
            foreach (var key in meta.Keys)
            {
                var index = meta.Columns.IndexOf(key);
                AddParameter(command, "@k" + index, values[index]);
                parts.Add(Quote(key.Name) + " = @k" + index);
            }
            return " WHERE " + string.Join(" AND ", parts);
        }

        /// <summary>
        /// A child whose reference to its parent is set takes the parent's key into its own
        /// foreign key columns before it is written (the parent may only now have its identity).
        /// </summary>
        private static void FixForeignKeys(object entity, MetaTable meta)
        {
            foreach (var association in meta.Associations.Where(a => a.Attribute.IsForeignKey && !a.IsSet))
            {
                var reference = association.Storage.GetValue(entity);
                var hasValue = (bool)reference.GetType().GetProperty("HasLoadedOrAssignedValue").GetValue(reference);
                if (!hasValue)
                    continue;
                var parent = reference.GetType().GetProperty("Entity").GetValue(reference);
                if (parent == null)
                    continue;
                association.CopyKeys(parent, association.OtherKeys, entity, association.ThisKeys);
            }
        }

        /// <summary>
        /// Items added to a new entity's sets are inserted with it, carrying its key.
        /// </summary>
        private IEnumerable<object> NewChildren(object entity)
        {
            var meta = MetaTable.Get(entity.GetType());
            foreach (var association in meta.Associations.Where(a => a.IsSet))
            {
                var set = association.Storage.GetValue(entity);
                if (set == null)
                    continue;
                var items = (IEnumerable)set.GetType().GetProperty("Items", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(set);
                foreach (var child in items.Cast<object>().ToList())
                {
                    if (snapshots.ContainsKey(child))
                        continue;
                    association.CopyKeys(entity, association.ThisKeys, child, association.OtherKeys);
                    yield return child;
                }
            }
        }

        private void HookAssociations(object entity, MetaTable meta)
        {
            foreach (var association in meta.Associations)
            {
                var lazy = typeof(DataContext).GetMethod(nameof(Related), BindingFlags.Instance | BindingFlags.NonPublic)
                    .MakeGenericMethod(association.OtherType)
                    .Invoke(this, new object[] { entity, association });
                if (association.IsSet)
                {
                    var set = association.Storage.GetValue(entity);
                    if (set != null && !((IEnumerable)set.GetType().GetProperty("Items", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(set)).Cast<object>().Any())
                        set.GetType().GetMethod("SetSource").Invoke(set, new[] { lazy });
                }
                else
                {
                    var current = association.Storage.GetValue(entity);
                    var hasValue = current != null && (bool)current.GetType().GetProperty("HasLoadedOrAssignedValue").GetValue(current);
                    if (!hasValue)
                        association.Storage.SetValue(entity, Activator.CreateInstance(association.Storage.FieldType, lazy));
                }
            }
        }

        private IEnumerable<TOther> Related<TOther>(object owner, MetaAssociation association)
        {
            var ownerMeta = MetaTable.Get(owner.GetType());
            var otherMeta = MetaTable.Get(typeof(TOther));
            var ownerValues = association.ThisKeys.Select(k => ownerMeta.Column(k).Get(owner)).ToArray();
            var otherColumns = association.OtherKeys.Select(k => otherMeta.Column(k)).ToArray();
            foreach (var other in Load(typeof(TOther)))
            {
                var match = true;
                for (var i = 0; i < otherColumns.Length && match; i++)
                    match = Equals(Convert.ToString(otherColumns[i].Get(other), CultureInfo.InvariantCulture), Convert.ToString(ownerValues[i], CultureInfo.InvariantCulture));
                if (match)
                    yield return (TOther)other;
            }
        }

        private Dictionary<string, object> IdentityOf(Type type)
        {
            Dictionary<string, object> map;
            if (!identity.TryGetValue(type, out map))
            {
                map = new Dictionary<string, object>();
                identity[type] = map;
            }
            return map;
        }

        private bool OpenConnection()
        {
            if (connection.State == ConnectionState.Open)
                return false;
            connection.Open();
            return true;
        }

        private static void AddParameter(DbCommand command, string name, object value)
        {
            var parameter = command.CreateParameter();
            parameter.ParameterName = name;
            parameter.Value = MetaColumn.ToDb(value);
            command.Parameters.Add(parameter);
        }

        internal static string Quote(string name)
        {
            return "[" + name + "]";
        }

        private static string DataSourceOf(string text)
        {
            if (text == null || !text.Contains("="))
                return text;
            foreach (var part in text.Split(';'))
            {
                var index = part.IndexOf('=');
                if (index > 0 && part.Substring(0, index).Trim().Replace(" ", string.Empty).Equals("DataSource", StringComparison.OrdinalIgnoreCase))
                    return part.Substring(index + 1).Trim();
            }
            return text;
        }

        #endregion
    }

    public sealed class Table<TEntity> : IQueryable<TEntity>, IOrderedQueryable<TEntity>, ITable where TEntity : class
    {
        private readonly DataContext context;

        internal Table(DataContext context)
        {
            this.context = context;
        }

        public Type ElementType
        {
            get { return typeof(TEntity); }
        }

        public Expression Expression
        {
            get { return Expression.Constant(this); }
        }

        public IQueryProvider Provider
        {
            get { return new TableQueryProvider(); }
        }

        internal IQueryable<TEntity> LoadQueryable()
        {
            return context.Load(typeof(TEntity)).Cast<TEntity>().ToList().AsQueryable();
        }

        public IEnumerator<TEntity> GetEnumerator()
        {
            return LoadQueryable().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void InsertOnSubmit(TEntity entity)
        {
            context.Insert(entity);
        }

        public void DeleteOnSubmit(TEntity entity)
        {
            context.Delete(entity);
        }

        void ITable.InsertOnSubmit(object entity)
        {
            context.Insert((TEntity)entity);
        }

        void ITable.InsertAllOnSubmit(IEnumerable entities)
        {
            foreach (var entity in entities.Cast<TEntity>().ToList())
                context.Insert(entity);
        }

        void ITable.DeleteOnSubmit(object entity)
        {
            context.Delete((TEntity)entity);
        }
    }

    #region Query

    /// <summary>
    /// Builds queries over tables lazily; when a query runs, each table in it is replaced by its
    /// rows loaded at that moment and LINQ to Objects does the rest.
    /// </summary>
    internal sealed class TableQueryProvider : IQueryProvider
    {
        private static readonly IQueryProvider Objects = new EnumerableQuery<int>(Enumerable.Empty<int>());

        public IQueryable CreateQuery(Expression expression)
        {
            var elementType = ElementTypeOf(expression.Type);
            return (IQueryable)Activator.CreateInstance(typeof(TableQuery<>).MakeGenericType(elementType), this, expression);
        }

        public IQueryable<TElement> CreateQuery<TElement>(Expression expression)
        {
            return new TableQuery<TElement>(this, expression);
        }

        public object Execute(Expression expression)
        {
            return Objects.Execute(Rewrite(expression));
        }

        public TResult Execute<TResult>(Expression expression)
        {
            return Objects.Execute<TResult>(Rewrite(expression));
        }

        internal IEnumerable<TElement> Run<TElement>(Expression expression)
        {
            return Objects.CreateQuery<TElement>(Rewrite(expression));
        }

        private static Expression Rewrite(Expression expression)
        {
            return new TableRewriter().Visit(expression);
        }

        private static Type ElementTypeOf(Type sequenceType)
        {
            var enumerable = sequenceType.IsGenericType && sequenceType.GetGenericTypeDefinition() == typeof(IEnumerable<>)
                ? sequenceType
                : sequenceType.GetInterfaces().First(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
            return enumerable.GetGenericArguments()[0];
        }

        private sealed class TableRewriter : ExpressionVisitor
        {
            /// <summary>
            /// x.Equals(y) between numbers of different types is a comparison of values in SQL,
            /// so it is run as one here too (short.Equals(object int) alone would be false).
            /// </summary>
            protected override Expression VisitMethodCall(MethodCallExpression node)
            {
                if (node.Method.Name == "Equals" && node.Object != null && node.Arguments.Count == 1)
                {
                    var argument = node.Arguments[0];
                    while (argument.NodeType == ExpressionType.Convert && argument.Type == typeof(object))
                        argument = ((UnaryExpression)argument).Operand;
                    if (IsIntegral(node.Object.Type) && IsIntegral(argument.Type) && node.Object.Type != argument.Type)
                    {
                        return Expression.Equal(
                            Expression.Convert(Visit(node.Object), typeof(long)),
                            Expression.Convert(Visit(argument), typeof(long)));
                    }
                }
                return base.VisitMethodCall(node);
            }

            private static bool IsIntegral(Type type)
            {
                type = Nullable.GetUnderlyingType(type) ?? type;
                return type == typeof(byte) || type == typeof(sbyte) || type == typeof(short) || type == typeof(ushort)
                    || type == typeof(int) || type == typeof(uint) || type == typeof(long);
            }

            protected override Expression VisitConstant(ConstantExpression node)
            {
                var table = node.Value as ITable;
                if (table == null)
                    return node;
                var load = node.Value.GetType().GetMethod("LoadQueryable", BindingFlags.Instance | BindingFlags.NonPublic);
                return Expression.Constant(load.Invoke(node.Value, null), typeof(IQueryable<>).MakeGenericType(table.ElementType));
            }
        }
    }

    internal sealed class TableQuery<TElement> : IQueryable<TElement>, IOrderedQueryable<TElement>
    {
        private readonly TableQueryProvider provider;
        private readonly Expression expression;

        public TableQuery(TableQueryProvider provider, Expression expression)
        {
            this.provider = provider;
            this.expression = expression;
        }

        public Type ElementType
        {
            get { return typeof(TElement); }
        }

        public Expression Expression
        {
            get { return expression; }
        }

        public IQueryProvider Provider
        {
            get { return provider; }
        }

        public IEnumerator<TElement> GetEnumerator()
        {
            return provider.Run<TElement>(expression).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    #endregion

    #region Mapping metadata

    internal sealed class MetaTable
    {
        private static readonly Dictionary<Type, MetaTable> Cache = new Dictionary<Type, MetaTable>();

        public Type Type;
        public string Name;
        public List<MetaColumn> Columns = new List<MetaColumn>();
        public List<MetaColumn> Keys = new List<MetaColumn>();
        public List<MetaAssociation> Associations = new List<MetaAssociation>();

        public static MetaTable Get(Type type)
        {
            lock (Cache)
            {
                MetaTable meta;
                if (!Cache.TryGetValue(type, out meta))
                {
                    meta = new MetaTable(type);
                    Cache[type] = meta;
                }
                return meta;
            }
        }

        private MetaTable(Type type)
        {
            Type = type;
            var table = type.GetCustomAttribute<TableAttribute>(false);
            if (table == null)
                throw new InvalidOperationException("The type '" + type.Name + "' is not mapped as a Table.");
            Name = string.IsNullOrEmpty(table.Name) ? type.Name : table.Name;

            foreach (var property in type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                var column = property.GetCustomAttribute<ColumnAttribute>(true);
                if (column != null)
                    Columns.Add(new MetaColumn(type, property, column));
                var association = property.GetCustomAttribute<AssociationAttribute>(true);
                if (association != null)
                    Associations.Add(new MetaAssociation(type, property, association));
            }
            Keys = Columns.Where(c => c.Attribute.IsPrimaryKey).ToList();
            if (Keys.Count == 0)
                Keys = Columns.ToList();
        }

        public MetaColumn Column(string memberName)
        {
            return Columns.First(c => c.Member.Name == memberName);
        }

        public object[] Values(object entity)
        {
            return Columns.Select(c => c.Get(entity)).ToArray();
        }

        public string KeyOf(object[] values)
        {
            return string.Join("|", Keys.Select(k => KeyText(values[Columns.IndexOf(k)])));
        }

        private static string KeyText(object value)
        {
            if (value == null)
                return "\0";
            if (value is DateTime)
                return ((DateTime)value).Ticks.ToString(CultureInfo.InvariantCulture);
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public string CreateSql()
        {
            var sql = new StringBuilder();
            sql.Append("CREATE TABLE IF NOT EXISTS ").Append(DataContext.Quote(Name)).Append(" (");
            var identityKey = Keys.Count == 1 && Keys[0].Attribute.IsDbGenerated && Keys[0].Attribute.IsPrimaryKey;
            var parts = new List<string>();
            foreach (var column in Columns)
            {
                if (identityKey && column == Keys[0])
                    parts.Add(DataContext.Quote(column.Name) + " INTEGER PRIMARY KEY AUTOINCREMENT");
                else
                    parts.Add(DataContext.Quote(column.Name) + " " + column.SqlType());
            }
            if (!identityKey && Columns.Any(c => c.Attribute.IsPrimaryKey))
                parts.Add("PRIMARY KEY (" + string.Join(", ", Keys.Select(k => DataContext.Quote(k.Name))) + ")");
            sql.Append(string.Join(", ", parts)).Append(")");
            return sql.ToString();
        }
    }

    internal sealed class MetaColumn
    {
        public readonly PropertyInfo Member;
        public readonly FieldInfo Storage;
        public readonly ColumnAttribute Attribute;
        public readonly string Name;
        public readonly Type Type;

        public readonly List<PropertyInfo> Shadows = new List<PropertyInfo>();

        public MetaColumn(Type owner, PropertyInfo member, ColumnAttribute attribute)
        {
            Member = member;
            Attribute = attribute;
            Name = string.IsNullOrEmpty(attribute.Name) ? member.Name : attribute.Name;
            if (!string.IsNullOrEmpty(attribute.Storage))
                Storage = FindField(owner, attribute.Storage);
            Type = Storage != null ? Storage.FieldType : member.PropertyType;

            // A base class may carry a property of the same name that the mapped one hides (the
            // repository base types' TimeStamp, Channel...); queries written against the base type
            // read that one, so it is kept equal to the column.
            for (var type = member.DeclaringType.BaseType; type != null; type = type.BaseType)
            {
                var hidden = type.GetProperty(member.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (hidden != null && hidden.CanWrite && hidden.PropertyType == member.PropertyType)
                    Shadows.Add(hidden);
            }
        }

        public void SyncShadows(object entity)
        {
            if (Shadows.Count == 0)
                return;
            var value = Get(entity);
            foreach (var shadow in Shadows)
                shadow.SetValue(entity, value);
        }

        public object Get(object entity)
        {
            return Storage != null ? Storage.GetValue(entity) : Member.GetValue(entity);
        }

        public void Set(object entity, object value)
        {
            if (Storage != null)
                Storage.SetValue(entity, value);
            else
                Member.SetValue(entity, value);
        }

        public string SqlType()
        {
            var text = Attribute.DbType;
            if (string.IsNullOrEmpty(text))
            {
                var type = Nullable.GetUnderlyingType(Type) ?? Type;
                if (type == typeof(string)) text = "NVarChar(4000)";
                else if (type == typeof(DateTime)) text = "DateTime";
                else if (type == typeof(double) || type == typeof(float)) text = "Float";
                else if (type == typeof(decimal)) text = "Decimal";
                else if (type == typeof(bool)) text = "Bit";
                else if (type == typeof(byte[]) || type == typeof(Binary)) text = "VarBinary";
                else text = "Int";
                if (Type.IsValueType && Nullable.GetUnderlyingType(Type) == null)
                    text += " NOT NULL";
            }
            return text.Replace("IDENTITY", string.Empty).Trim();
        }

        public static object ToDb(object value)
        {
            if (value == null)
                return DBNull.Value;
            var binary = value as Binary;
            if (binary != null)
                return binary.ToArray();
            if (value.GetType().IsEnum)
                return Convert.ToInt64(value, CultureInfo.InvariantCulture);
            return value;
        }

        public static object FromDb(object value, Type type)
        {
            var underlying = Nullable.GetUnderlyingType(type) ?? type;
            if (value == null || value is DBNull)
                return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
            if (underlying == typeof(Binary))
                return new Binary((byte[])value);
            if (underlying == typeof(byte[]))
                return value;
            if (underlying == typeof(DateTime))
                return value is DateTime ? value : DateTime.Parse(Convert.ToString(value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
            if (underlying == typeof(bool))
                return value is string ? bool.Parse((string)value) : Convert.ToInt64(value, CultureInfo.InvariantCulture) != 0;
            if (underlying.IsEnum)
                return Enum.ToObject(underlying, Convert.ToInt64(value, CultureInfo.InvariantCulture));
            if (underlying == typeof(Guid))
                return value is Guid ? value : new Guid(Convert.ToString(value, CultureInfo.InvariantCulture));
            return Convert.ChangeType(value, underlying, CultureInfo.InvariantCulture);
        }

        internal static FieldInfo FindField(Type type, string name)
        {
            for (var current = type; current != null; current = current.BaseType)
            {
                var field = current.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (field != null)
                    return field;
            }
            throw new InvalidOperationException("Storage member '" + name + "' of type '" + type.Name + "' was not found.");
        }
    }

    internal sealed class MetaAssociation
    {
        public readonly AssociationAttribute Attribute;
        public readonly FieldInfo Storage;
        public readonly Type OtherType;
        public readonly bool IsSet;
        public readonly string[] ThisKeys;
        public readonly string[] OtherKeys;

        public MetaAssociation(Type owner, PropertyInfo member, AssociationAttribute attribute)
        {
            Attribute = attribute;
            Storage = MetaColumn.FindField(owner, string.IsNullOrEmpty(attribute.Storage) ? member.Name : attribute.Storage);
            var storageType = Storage.FieldType;
            IsSet = storageType.IsGenericType && storageType.GetGenericTypeDefinition() == typeof(EntitySet<>);
            OtherType = storageType.IsGenericType ? storageType.GetGenericArguments()[0] : member.PropertyType;
            ThisKeys = (attribute.ThisKey ?? string.Empty).Split(',').Select(k => k.Trim()).ToArray();
            OtherKeys = (attribute.OtherKey ?? string.Empty).Split(',').Select(k => k.Trim()).ToArray();
        }

        /// <summary>
        /// Copies key columns from one entity to another through their storage, as LINQ to SQL
        /// does, so a set foreign key reference does not refuse the write.
        /// </summary>
        public void CopyKeys(object from, string[] fromKeys, object to, string[] toKeys)
        {
            var fromMeta = MetaTable.Get(from.GetType());
            var toMeta = MetaTable.Get(to.GetType());
            for (var i = 0; i < fromKeys.Length && i < toKeys.Length; i++)
            {
                var target = toMeta.Column(toKeys[i]);
                var value = fromMeta.Column(fromKeys[i]).Get(from);
                target.Set(to, value == null ? null : MetaColumn.FromDb(value, target.Type));
            }
        }
    }

    #endregion
}
