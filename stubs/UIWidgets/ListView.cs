// Stand-in for UIWidgets' list/tile views: a real ObservableList data source, selection, and one bound item component per entry (no layout or scrolling).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UIWidgets
{
    public class ListViewItem : MonoBehaviour
    {
        public int Index = -1;
    }

    // Same shape as a UnityEvent<int, ListViewItem>: listeners get the item index and its component.
    [Serializable]
    public class ListViewBaseEvent
    {
        private readonly List<UnityAction<int, ListViewItem>> m_listeners = new List<UnityAction<int, ListViewItem>>();

        /// <summary>
        /// There is no RemoveListener, so a listener stays for the life of the event. A UnityEvent
        /// can drop it.
        /// </summary>
        public void AddListener(UnityAction<int, ListViewItem> call)
        {
            m_listeners.Add(call);
        }

        public void Invoke(int index, ListViewItem item)
        {
            foreach (UnityAction<int, ListViewItem> call in m_listeners.ToArray())
            {
                call(index, item);
            }
        }
    }

    public class ListViewBase : MonoBehaviour
    {
        public Transform Container;
        public ListViewBaseEvent OnSelect = new ListViewBaseEvent();
        public ListViewBaseEvent OnDeselect = new ListViewBaseEvent();
    }

    public class ListViewCustom<TComponent, TItem> : ListViewBase where TComponent : ListViewItem
    {
        // Template for the item components; each entry of DataSource gets a copy under Container.
        public TComponent DefaultItem;
        public Color DefaultColor = Color.white;
        public Color HighlightedColor = new Color(0.8f, 0.8f, 0.8f);
        public Color SelectedColor = Color.black;

        [SerializeField]
        private ScrollRect scrollRect;

        private ObservableList<TItem> m_dataSource;
        private List<TComponent> m_components = new List<TComponent>();
        private int m_selectedIndex = -1;

        public ObservableList<TItem> DataSource
        {
            get
            {
                if (m_dataSource == null)
                {
                    DataSource = new ObservableList<TItem>();
                }
                return m_dataSource;
            }
            set
            {
                if (m_dataSource != null)
                {
                    m_dataSource.OnChange -= UpdateView;
                }
                m_dataSource = value ?? new ObservableList<TItem>();
                m_dataSource.OnChange += UpdateView;
                UpdateView();
            }
        }

        public ScrollRect ScrollRect
        {
            get
            {
                if (scrollRect == null)
                {
                    scrollRect = GetComponentInChildren<ScrollRect>(true);
                }
                return scrollRect;
            }
            set { scrollRect = value; }
        }

        public int SelectedIndex
        {
            get { return m_selectedIndex; }
            set
            {
                if (value < 0)
                {
                    Deselect();
                }
                else
                {
                    Select(value);
                }
            }
        }

        protected virtual void Awake()
        {
        }

        public virtual void Start()
        {
            if (Container == null)
            {
                Container = transform;
            }
            if (DefaultItem != null)
            {
                DefaultItem.gameObject.SetActive(false);
            }
            UpdateView();
        }

        public int Add(TItem item)
        {
            DataSource.Add(item);
            return DataSource.IndexOf(item);
        }

        public void Clear()
        {
            Deselect();
            DataSource.Clear();
        }

        public void Select(int index)
        {
            if (index < 0 || index >= DataSource.Count || index == m_selectedIndex)
            {
                return;
            }
            Deselect();
            m_selectedIndex = index;
            TComponent component = ComponentAt(index);
            if (component != null)
            {
                SelectColoring(component);
            }
            OnSelect.Invoke(index, component);
        }

        private void Deselect()
        {
            int previous = m_selectedIndex;
            if (previous < 0)
            {
                return;
            }
            m_selectedIndex = -1;
            TComponent component = ComponentAt(previous);
            if (component != null)
            {
                DefaultColoring(component);
            }
            OnDeselect.Invoke(previous, component);
        }

        private TComponent ComponentAt(int index)
        {
            return index >= 0 && index < m_components.Count ? m_components[index] : null;
        }

        // Binds one component per entry (made from DefaultItem as needed); spare components are hidden.
        public void UpdateView()
        {
            if (m_dataSource == null)
            {
                return;
            }
            if (m_selectedIndex >= m_dataSource.Count)
            {
                m_selectedIndex = -1;
            }
            m_components.RemoveAll(c => c == null);
            if (DefaultItem != null)
            {
                while (m_components.Count < m_dataSource.Count)
                {
                    TComponent created = Instantiate(DefaultItem, Container != null ? Container : transform);
                    m_components.Add(created);
                }
            }
            for (int i = 0; i < m_components.Count; i++)
            {
                TComponent component = m_components[i];
                bool used = i < m_dataSource.Count;
                component.gameObject.SetActive(used);
                if (!used)
                {
                    continue;
                }
                component.Index = i;
                SetData(component, m_dataSource[i]);
                if (i == m_selectedIndex)
                {
                    SelectColoring(component);
                }
                else
                {
                    DefaultColoring(component);
                }
            }
        }

        public void ForEachComponent(Action<ListViewItem> action)
        {
            foreach (TComponent component in m_components.ToArray())
            {
                if (component != null && component.gameObject.activeSelf)
                {
                    action(component);
                }
            }
        }

        // Layout, scrolling and visible-range upkeep: there is no layout pass headless.
        public void Resize()
        {
        }

        public void SetNeedResize()
        {
        }

        public void ScrollUpdate()
        {
        }

        public void CalculateMaxVisibleItems()
        {
        }

        public void OnScrollRectUpdate(Vector2 position)
        {
        }

        public void MarkLayoutForRebuild(ListViewItem item)
        {
        }

        protected virtual void SetData(TComponent component, TItem item)
        {
        }

        protected virtual void HighlightColoring(TComponent component)
        {
        }

        protected virtual void SelectColoring(TComponent component)
        {
        }

        protected virtual void DefaultColoring(TComponent component)
        {
        }
    }

    public class TileView<TComponent, TItem> : ListViewCustom<TComponent, TItem> where TComponent : ListViewItem
    {
    }
}
