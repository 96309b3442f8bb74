// Stand-in for Google.ProtocolBuffers 2.x (not served): the list types of repeated fields and the accessor table.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Google.ProtocolBuffers.Descriptors;

namespace Google.ProtocolBuffers.Collections
{
    public interface IPopsicleList<T> : IList<T>
    {
        void Add(IEnumerable<T> collection);
    }

    /// <summary>A list that can be frozen: a built message freezes its repeated fields.</summary>
    public sealed class PopsicleList<T> : IPopsicleList<T>
    {
        private readonly List<T> items = new List<T>();
        private bool readOnly;

        public int Count => this.items.Count;

        public bool IsReadOnly => this.readOnly;

        public T this[int index]
        {
            get { return this.items[index]; }
            set { this.CheckWritable(); this.items[index] = value; }
        }

        public void MakeReadOnly() => this.readOnly = true;

        public void Add(T item)
        {
            this.CheckWritable();
            this.items.Add(item);
        }

        public void Add(IEnumerable<T> collection)
        {
            this.CheckWritable();
            foreach (T item in collection)
            {
                if (item == null)
                {
                    throw new ArgumentNullException(nameof(collection), "A repeated field holds no null element.");
                }

                this.items.Add(item);
            }
        }

        public void Clear()
        {
            this.CheckWritable();
            this.items.Clear();
        }

        public bool Contains(T item) => this.items.Contains(item);

        public void CopyTo(T[] array, int arrayIndex) => this.items.CopyTo(array, arrayIndex);

        public int IndexOf(T item) => this.items.IndexOf(item);

        public void Insert(int index, T item)
        {
            this.CheckWritable();
            this.items.Insert(index, item);
        }

        public bool Remove(T item)
        {
            this.CheckWritable();
            return this.items.Remove(item);
        }

        public void RemoveAt(int index)
        {
            this.CheckWritable();
            this.items.RemoveAt(index);
        }

        public IEnumerator<T> GetEnumerator() => this.items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();

        private void CheckWritable()
        {
            if (this.readOnly)
            {
                throw new NotSupportedException("The list belongs to a built message and cannot be changed.");
            }
        }
    }

    public static class Lists
    {
        public static IList<T> AsReadOnly<T>(IList<T> list) => new ReadOnlyCollection<T>(list);
    }
}

namespace Google.ProtocolBuffers.FieldAccess
{
    /// <summary>Ties a message type to its descriptor and the property names of its fields, in field order.</summary>
    public sealed class FieldAccessorTable<TMessage, TBuilder>
    {
        public FieldAccessorTable(MessageDescriptor descriptor, string[] propertyNames)
        {
            this.Descriptor = descriptor;
            this.PropertyNames = propertyNames;
        }

        public MessageDescriptor Descriptor { get; }

        public string[] PropertyNames { get; }
    }
}
