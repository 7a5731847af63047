// Stand-in for EnhancedScroller (the maker's modified version the app was written against); not EnhancedScroller's code. Written by the DOTween/EnhancedScroller developer.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EnhancedUI
{
    /// <summary>A growable list with the calls the app makes (Insert takes the item first).</summary>
    public class SmallList<T>
    {
        readonly List<T> m_items = new List<T>();
        public int Count { get { return m_items.Count; } }
        public T this[int index] { get { return m_items[index]; } }
        public void Add(T item) { m_items.Add(item); }
        public void Insert(T item, int index) { m_items.Insert(index, item); }
        public void Remove(T item) { m_items.Remove(item); }
        public void Clear() { m_items.Clear(); }
    }
}

namespace EnhancedUI.EnhancedScroller
{
    /// <summary>Base of every cell; the scroller sets the indexes and reuses views by cellIdentifier.</summary>
    public abstract class EnhancedScrollerCellView : MonoBehaviour
    {
        public string cellIdentifier;
        public string product_id;
        [NonSerialized] public int dataIndex;
        [NonSerialized] public int cellIndex;
        [NonSerialized] public bool active;
        [NonSerialized] internal EnhancedScrollerCellView m_prefab;

        /// <summary>Redraws the cell from the data it holds.</summary>
        public virtual void RefreshCellView() { }
        /// <summary>Sets the cell's data again after that data changed.</summary>
        public virtual void RefreshAllDataCellView() { }
    }
}
