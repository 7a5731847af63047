// Stand-in for EnhancedScroller (the maker's modified version the app was written against); not EnhancedScroller's code. Written by the DOTween/EnhancedScroller developer.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace EnhancedUI.EnhancedScroller
{
    public interface IEnhancedScrollerDelegate
    {
        int GetNumberOfCells(EnhancedScroller scroller);
        float GetCellViewSize(EnhancedScroller scroller, int dataIndex);
        EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex);
    }

    /// <summary>Builds a cell view for every data index (no virtualisation) under its "Container" child and scrolls that container.</summary>
    [RequireComponent(typeof(ScrollRect))]
    public class EnhancedScroller : MonoBehaviour, IDragHandler
    {
        public enum ScrollDirectionEnum { Vertical, Horizontal }
        public enum TweenType { immediate, linear }

        public ScrollDirectionEnum scrollDirection;
        readonly List<EnhancedScrollerCellView> m_cells = new List<EnhancedScrollerCellView>(), m_recycled = new List<EnhancedScrollerCellView>();
        readonly List<float> m_sizes = new List<float>(), m_starts = new List<float> { 0 };
        RectTransform m_container;
        float m_pos, m_lastPos, m_speed, m_tweenFrom, m_tweenTo, m_tweenTime, m_tweenElapsed;

        public IEnhancedScrollerDelegate Delegate { get; set; }

        bool Vertical { get { return scrollDirection == ScrollDirectionEnum.Vertical; } }
        float ViewSize { get { var r = transform as RectTransform; return r == null ? 0 : Vertical ? r.sizeDelta.y : r.sizeDelta.x; } }
        float ScrollSize { get { return Mathf.Max(0, m_starts[m_starts.Count - 1] - ViewSize); } }

        RectTransform Container
        {
            get
            {
                if (!m_container)
                {
                    m_container = transform.Find("Container") as RectTransform ?? (RectTransform)new GameObject("Container", typeof(RectTransform)).transform;
                    m_container.SetParent(transform, false);
                }
                return m_container;
            }
        }

        /// <summary>Data index of the first cell in view.</summary>
        public int StartDataIndex { get { return GetCellViewIndexAtPosition(m_pos); } }
        /// <summary>Data index of the last cell in view; -1 with no cells.</summary>
        public int EndDataIndex { get { return m_cells.Count == 0 ? -1 : GetCellViewIndexAtPosition(m_pos + Mathf.Max(0, ViewSize - 0.01f)); } }
        /// <summary>Content movement over the last frame, per second, as the scroll rect reports it.</summary>
        public Vector2 Velocity { get { return Vertical ? new Vector2(0, m_speed) : new Vector2(-m_speed, 0); } }

        /// <summary>Index of the cell covering a position along the scroll axis (0 at the content start).</summary>
        public int GetCellViewIndexAtPosition(float position)
        {
            int i = m_starts.BinarySearch(position);
            if (i < 0) i = ~i - 1;
            return Math.Max(0, Math.Min(i, m_cells.Count - 1));
        }

        /// <summary>Recycles every cell, scrolls to the start and builds a cell for each index the delegate counts.</summary>
        public void ReloadData()
        {
            foreach (var c in m_cells) Recycle(c);
            m_cells.Clear();
            m_sizes.Clear();
            m_tweenTime = 0;
            m_pos = 0;
            AddData();
        }

        /// <summary>Builds cells only for the indexes added since the last build, keeping the scroll position.</summary>
        public void AddData()
        {
            int n = Delegate == null ? 0 : Delegate.GetNumberOfCells(this);
            if (n < m_cells.Count)
            {
                float keep = m_pos;
                ReloadData();
                SetPosition(keep);
                return;
            }
            for (int i = m_cells.Count; i < n; i++)
            {
                m_sizes.Add(Delegate.GetCellViewSize(this, i));
                var v = Delegate.GetCellView(this, i, i);
                v.transform.SetParent(Container, false);
                v.transform.SetAsLastSibling();
                v.gameObject.SetActive(true); // a recycled view wakes only now that the delegate has given it its data
                v.dataIndex = v.cellIndex = i;
                v.active = true;
                m_cells.Add(v);
            }
            _RefreshActive();
        }

        /// <summary>Rebuilds after items were inserted or removed, keeping the scroll position, then lets the changed list's counter redraw.</summary>
        public void refreshActiveCellViewsAfterChangeData(Action onChanged, IList changedData)
        {
            float keep = m_pos;
            ReloadData();
            SetPosition(keep);
            if (changedData != null && onChanged != null) onChanged();
        }

        public void RefreshActiveCellViews()
        {
            foreach (var c in m_cells.ToArray()) if (c) c.RefreshCellView();
        }

        public void RefreshAllDataActiveViews()
        {
            foreach (var c in m_cells.ToArray()) if (c) c.RefreshAllDataCellView();
        }

        /// <summary>A recycled view made from this prefab, else a new instance of it.</summary>
        public EnhancedScrollerCellView GetCellView(EnhancedScrollerCellView cellPrefab)
        {
            return GetCellView(cellPrefab, cellPrefab?.cellIdentifier);
        }

        /// <summary>A recycled view (still inactive) of this prefab whose cellIdentifier is the given id, else a new instance carrying that id.</summary>
        public EnhancedScrollerCellView GetCellView(EnhancedScrollerCellView cellPrefab, string cellIdentifier)
        {
            m_recycled.RemoveAll(c => !c);
            var v = m_recycled.Find(c => c.m_prefab == cellPrefab && c.cellIdentifier == cellIdentifier);
            if (v != null) m_recycled.Remove(v);
            else
            {
                v = Instantiate(cellPrefab, Container);
                v.m_prefab = cellPrefab;
                v.cellIdentifier = cellIdentifier;
            }
            return v;
        }

        /// <summary>Scrolls to put the point cellOffset (0..1) of the cell at scrollerOffset (0..1) of the view; linear moves over tweenTime of game time.</summary>
        public void JumpToDataIndex(int dataIndex, float scrollerOffset, float cellOffset, bool useSpacing, TweenType tweenType, float tweenTime)
        {
            if (m_cells.Count == 0) return;
            dataIndex = Math.Max(0, Math.Min(dataIndex, m_cells.Count - 1));
            float to = Mathf.Clamp(m_starts[dataIndex] + cellOffset * m_sizes[dataIndex] - scrollerOffset * ViewSize, 0, ScrollSize);
            m_tweenTime = 0;
            if (tweenType == TweenType.immediate || tweenTime <= 0)
            {
                SetPosition(to);
                return;
            }
            m_tweenFrom = m_pos;
            m_tweenTo = to;
            m_tweenTime = tweenTime;
            m_tweenElapsed = 0;
        }

        /// <summary>The scroll rect's value-changed handler: a normalized position (vertical 1 = top).</summary>
        public void _ScrollRect_OnValueChanged(Vector2 val)
        {
            SetPosition((Vertical ? 1f - Mathf.Clamp01(val.y) : Mathf.Clamp01(val.x)) * ScrollSize);
        }

        /// <summary>Lays the cells out end to end by their sizes and places the container at the scroll position.</summary>
        public void _RefreshActive()
        {
            m_starts.RemoveRange(1, m_starts.Count - 1);
            float at = 0;
            for (int i = 0; i < m_cells.Count; i++)
            {
                var c = m_cells[i];
                if (c)
                {
                    c.transform.localPosition = Vertical ? new Vector3(0, -at, 0) : new Vector3(at, 0, 0);
                    if (c.transform is RectTransform r) r.sizeDelta = Vertical ? new Vector2(r.sizeDelta.x, m_sizes[i]) : new Vector2(m_sizes[i], r.sizeDelta.y);
                }
                at += m_sizes[i];
                m_starts.Add(at);
            }
            var ct = Container;
            ct.sizeDelta = Vertical ? new Vector2(ct.sizeDelta.x, at) : new Vector2(at, ct.sizeDelta.y);
            SetPosition(m_pos);
        }

        public void OnDrag(PointerEventData eventData)
        {
            m_tweenTime = 0;
            SetPosition(m_pos + (Vertical ? eventData.delta.y : -eventData.delta.x));
        }

        void Update()
        {
            if (m_tweenTime > 0)
            {
                m_tweenElapsed += Time.deltaTime;
                if (m_tweenElapsed >= m_tweenTime)
                {
                    m_tweenTime = 0;
                    SetPosition(m_tweenTo);
                }
                else SetPosition(Mathf.Lerp(m_tweenFrom, m_tweenTo, m_tweenElapsed / m_tweenTime));
            }
            m_speed = Time.deltaTime > 0 ? (m_pos - m_lastPos) / Time.deltaTime : 0;
            m_lastPos = m_pos;
        }

        void SetPosition(float position)
        {
            m_pos = Mathf.Clamp(position, 0, ScrollSize);
            Container.localPosition = Vertical ? new Vector3(0, m_pos, 0) : new Vector3(-m_pos, 0, 0);
        }

        void Recycle(EnhancedScrollerCellView c)
        {
            if (!c) return;
            c.active = false;
            c.gameObject.SetActive(false);
            m_recycled.Add(c);
        }
    }
}
