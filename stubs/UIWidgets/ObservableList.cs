// Stand-in for UIWidgets' ObservableList<T>: a real list that raises OnChange after each change and keeps itself sorted while Comparison is set.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UIWidgets
{
    public class ObservableList<T> : IList<T>
    {
        private readonly List<T> m_items = new List<T>();
        private Comparison<T> m_comparison;

        public event Action OnChange;

        public Comparison<T> Comparison
        {
            get { return m_comparison; }
            set
            {
                m_comparison = value;
                if (value != null)
                {
                    Changed();
                }
            }
        }

        public int Count
        {
            get { return m_items.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public T this[int index]
        {
            get { return m_items[index]; }
            set
            {
                m_items[index] = value;
                Changed();
            }
        }

        public void Add(T item)
        {
            m_items.Add(item);
            Changed();
        }

        public void Insert(int index, T item)
        {
            m_items.Insert(index, item);
            Changed();
        }

        public bool Remove(T item)
        {
            bool removed = m_items.Remove(item);
            if (removed)
            {
                Changed();
            }
            return removed;
        }

        public void RemoveAt(int index)
        {
            m_items.RemoveAt(index);
            Changed();
        }

        public void Clear()
        {
            m_items.Clear();
            Changed();
        }

        public int IndexOf(T item)
        {
            return m_items.IndexOf(item);
        }

        public bool Contains(T item)
        {
            return m_items.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            m_items.CopyTo(array, arrayIndex);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return m_items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_items.GetEnumerator();
        }

        private void Changed()
        {
            if (m_comparison != null)
            {
                m_items.Sort(m_comparison);
            }
            if (OnChange != null)
            {
                OnChange();
            }
        }
    }
}
