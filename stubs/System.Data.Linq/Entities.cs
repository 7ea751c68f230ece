// Stands in for LINQ to SQL's entity helpers (System.Data.Linq: EntitySet, EntityRef, Binary,
// ForeignKeyReferenceAlreadyHasValueException) as 010's entity classes use them. Sets and
// references that the stand-in DataContext loads are filled from the database on first use.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace System.Data.Linq
{
    public class ForeignKeyReferenceAlreadyHasValueException : InvalidOperationException
    {
        public ForeignKeyReferenceAlreadyHasValueException()
            : base("Operation is not valid due to the current state of the object.")
        {
        }
    }

    /// <summary>
    /// A reference to one related entity; with a source it loads that entity on first read.
    /// </summary>
    public struct EntityRef<TEntity> where TEntity : class
    {
        private IEnumerable<TEntity> source;
        private TEntity entity;
        private bool loadedOrAssigned;

        public EntityRef(TEntity entity)
        {
            this.source = null;
            this.entity = entity;
            this.loadedOrAssigned = true;
        }

        public EntityRef(IEnumerable<TEntity> source)
        {
            this.source = source;
            this.entity = null;
            this.loadedOrAssigned = false;
        }

        public TEntity Entity
        {
            get
            {
                if (!loadedOrAssigned && source != null)
                {
                    entity = source.FirstOrDefault();
                    source = null;
                    loadedOrAssigned = true;
                }
                return entity;
            }
            set
            {
                entity = value;
                source = null;
                loadedOrAssigned = true;
            }
        }

        public bool HasLoadedOrAssignedValue
        {
            get { return loadedOrAssigned; }
        }
    }

    /// <summary>
    /// The related entities on the "many" side; adding and removing call the owner's attach and
    /// detach actions. With a source it loads its items on first use.
    /// </summary>
    public sealed class EntitySet<TEntity> : IList<TEntity>, IList where TEntity : class
    {
        private readonly Action<TEntity> onAdd;
        private readonly Action<TEntity> onRemove;
        private readonly List<TEntity> items = new List<TEntity>();
        private IEnumerable<TEntity> source;
        private bool loaded;

        public EntitySet()
        {
        }

        public EntitySet(Action<TEntity> onAdd, Action<TEntity> onRemove)
        {
            this.onAdd = onAdd;
            this.onRemove = onRemove;
        }

        public void SetSource(IEnumerable<TEntity> entitySource)
        {
            source = entitySource;
            loaded = false;
        }

        private void Load()
        {
            if (loaded || source == null)
                return;
            loaded = true;
            var found = source.ToList();
            source = null;
            foreach (var item in found)
            {
                if (!items.Contains(item))
                    items.Add(item);
            }
        }

        /// <summary>
        /// Items the set holds that were added here and not loaded (the stand-in context inserts
        /// these with their owner).
        /// </summary>
        internal IEnumerable<TEntity> Items
        {
            get { return items; }
        }

        public void Assign(IEnumerable<TEntity> entitySource)
        {
            Load();
            foreach (var item in items.ToList())
                Remove(item);
            if (entitySource == null)
                return;
            foreach (var item in entitySource.ToList())
                Add(item);
            loaded = true;
        }

        public void Add(TEntity entity)
        {
            Load();
            if (entity == null || items.Contains(entity))
                return;
            items.Add(entity);
            onAdd?.Invoke(entity);
        }

        public bool Remove(TEntity entity)
        {
            Load();
            if (!items.Remove(entity))
                return false;
            onRemove?.Invoke(entity);
            return true;
        }

        public void Clear()
        {
            Load();
            foreach (var item in items.ToList())
                Remove(item);
        }

        public int Count
        {
            get { Load(); return items.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public TEntity this[int index]
        {
            get { Load(); return items[index]; }
            set
            {
                Load();
                var old = items[index];
                if (old == value)
                    return;
                onRemove?.Invoke(old);
                items[index] = value;
                onAdd?.Invoke(value);
            }
        }

        public bool Contains(TEntity entity)
        {
            Load();
            return items.Contains(entity);
        }

        public int IndexOf(TEntity entity)
        {
            Load();
            return items.IndexOf(entity);
        }

        public void Insert(int index, TEntity entity)
        {
            Load();
            items.Insert(index, entity);
            onAdd?.Invoke(entity);
        }

        public void RemoveAt(int index)
        {
            Remove(this[index]);
        }

        public void CopyTo(TEntity[] array, int arrayIndex)
        {
            Load();
            items.CopyTo(array, arrayIndex);
        }

        public IEnumerator<TEntity> GetEnumerator()
        {
            Load();
            return items.ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        int IList.Add(object value)
        {
            Add((TEntity)value);
            return IndexOf((TEntity)value);
        }

        bool IList.Contains(object value)
        {
            return Contains(value as TEntity);
        }

        int IList.IndexOf(object value)
        {
            return IndexOf(value as TEntity);
        }

        void IList.Insert(int index, object value)
        {
            Insert(index, (TEntity)value);
        }

        void IList.Remove(object value)
        {
            Remove(value as TEntity);
        }

        bool IList.IsFixedSize
        {
            get { return false; }
        }

        object IList.this[int index]
        {
            get { return this[index]; }
            set { this[index] = (TEntity)value; }
        }

        void ICollection.CopyTo(Array array, int index)
        {
            Load();
            ((ICollection)items).CopyTo(array, index);
        }

        bool ICollection.IsSynchronized
        {
            get { return false; }
        }

        object ICollection.SyncRoot
        {
            get { return this; }
        }
    }

    /// <summary>
    /// An immutable run of bytes (binary/varbinary columns).
    /// </summary>
    [Serializable]
    public sealed class Binary : IEquatable<Binary>
    {
        private readonly byte[] bytes;

        public Binary(byte[] value)
        {
            bytes = value == null ? new byte[0] : (byte[])value.Clone();
        }

        public int Length
        {
            get { return bytes.Length; }
        }

        public byte[] ToArray()
        {
            return (byte[])bytes.Clone();
        }

        public static implicit operator Binary(byte[] value)
        {
            return value == null ? null : new Binary(value);
        }

        public bool Equals(Binary other)
        {
            return !ReferenceEquals(other, null) && bytes.SequenceEqual(other.bytes);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Binary);
        }

        public override int GetHashCode()
        {
            var hash = 17;
            foreach (var b in bytes)
                hash = hash * 31 + b;
            return hash;
        }

        public static bool operator ==(Binary left, Binary right)
        {
            if (ReferenceEquals(left, right))
                return true;
            if (ReferenceEquals(left, null) || ReferenceEquals(right, null))
                return false;
            return left.Equals(right);
        }

        public static bool operator !=(Binary left, Binary right)
        {
            return !(left == right);
        }

        public override string ToString()
        {
            return "\"" + Convert.ToBase64String(bytes) + "\"";
        }
    }
}
