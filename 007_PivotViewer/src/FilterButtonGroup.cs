/*
 * Holds the filter buttons of one group, looked up by label, and tracks which of them are ticked.
 * Add ignores a button whose label is already present, and subscribes to each new button's
 * CheckedChanged so that _tickedButtons follows every toggle. EvaluateVisibility passes the
 * excluded group number to each button. VisibleButtonCount then counts the buttons left with at
 * least one album.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Controls;
using System.Windows;
using MP3db;

namespace PivotViewer
{
    public class FilterButtonGroup : System.Collections.CollectionBase, IEnumerable<FilterButton>
    {
        Hashtable ids = new Hashtable();

        public void Add(FilterButton a)
        {
            if (!ids.Contains(a.Label))
            {
                List.Add(a);
                ids.Add(a.Label, a);
                a.CheckedChanged += new CheckedChangedHandler(a_CheckedChanged);
            }
        }

        private List<FilterButton> _tickedButtons = new List<FilterButton>();

        /// <summary>
        /// Ticking appends the button, and unticking removes its first occurrence from the list.
        /// </summary>
        void a_CheckedChanged(object sender, EventArgs e)
        {
            if (((FilterButton)sender).IsChecked)
            {
                _tickedButtons.Add((FilterButton)sender);
            }
            else
            {
                _tickedButtons.Remove((FilterButton)sender);
            }}

        public bool ContainsID(string id)
        {
            return ids.ContainsKey(id);
        }

        public int ButtonCount()
        {
            return List.Count;
        }
        public FilterButton GetFilterButton(string id)
        {
            if (ids.ContainsKey(id))
            {
                return (FilterButton)ids[id];
            }
            return null;
        }

        public FilterButton this[int index]
        {
            get { return ((FilterButton)List[index]); }
            // The setter writes to the list only, so the label table and the event subscription
            // made by Add are not updated.
            set { List[index] = value; }
        }

        public void EvaluateVisibility(int excludeGroup)
        {
            foreach(FilterButton e in List)
            {
                e.EvaluateVisibility(excludeGroup);
            }
        }

        public int VisibleButtonCount
        {
            get
            {
                int result = 0;
                foreach (FilterButton e in List)
                {
                    if (e.VisibleAlbumCount > 0)
                    {
                        result++;
                    }
                }
                return result;
            }
        }
        public List<FilterButton> TickedButtons
        {
            get
            {
                return _tickedButtons;
            }
        }
        /// <summary>
        /// Sorts the shared list in place by label and returns it, so TickedButtons shows the
        /// sorted order afterwards as well.
        /// </summary>
        public List<FilterButton> SortedTickedButtons
        {
            get
            {
                _tickedButtons.Sort(bComparer);
                return _tickedButtons;
            }
        }
        private int bComparer(FilterButton b1, FilterButton b2)
        {
            return b1.Label.CompareTo(b2.Label);
        }
        /// <summary>
        /// Gives typed enumeration over the buttons for foreach and LINQ, alongside
        /// CollectionBase's untyped one.
        /// </summary>
        public IEnumerator<FilterButton> GetEnumerator()
        {
            foreach (FilterButton button in List)
            {
                yield return button;
            }
        }
    }
}
