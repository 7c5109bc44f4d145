// Stand-in for Data Bind for Unity (Slash.Unity.DataBind.Core.Data): Collection<T>, a bindable list, written for this project.
using System.Collections;
using System.Collections.Generic;

namespace Slash.Unity.DataBind.Core.Data
{
    /// <summary>
    /// Unlike Data Bind's Collection, raises no change events, so bindings miss adds and clears.
    /// </summary>
    public class Collection<T> : IEnumerable<T>
    {
        readonly List<T> items = new List<T>();

        public int Count
        {
            get { return items.Count; }
        }

        public T this[int index]
        {
            get { return items[index]; }
            set { items[index] = value; }
        }

        public void Add(T item)
        {
            items.Add(item);
        }

        public void Clear()
        {
            items.Clear();
        }

        public IEnumerator<T> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}
