using System.Collections;
using System.Collections.Generic;

/*
 * This class is used to store a group of FilterCheckboxes for sorting and filtering purposes.
 */
namespace PivotViewer
{
    public class FilterCheckboxGroup : CollectionBase, IEnumerable<FilterCheckbox>
    {
        private Hashtable ids=new Hashtable();
        
        // A list of the checkboxes that have been ticked for filtering
        private List<FilterCheckbox> _tickedBoxes=new List<FilterCheckbox>();

        public void Add(FilterCheckbox a)
        {
            // Add the checkbox to the list, the associative array of Ids, and ensure selection events are handled
            if (!ids.Contains(a.Id))
            {
                this.List.Add(a);
                ids.Add(a.Id, a);
                a.Checked += new System.Windows.RoutedEventHandler(a_Checked);
                a.Unchecked += new System.Windows.RoutedEventHandler(a_Unchecked);
            }
        }

        private void a_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            // Remove the checkbox from the ticked boxes collection when unticked
            _tickedBoxes.Remove((FilterCheckbox)sender);
        }

        private void a_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            // Add the checkbox to the ticked boxes collection when ticked
            _tickedBoxes.Add((FilterCheckbox)sender);
        }

        public bool ContainsID(string id)
        {
            // Does the checkbox Id exist?
            return (ids.ContainsKey(id));
        }

        // Returns the number of checkboxes
        public int CheckBoxCount()
        {
            return this.List.Count;
        }

        // Given an ID will return the associated checkbox
        public FilterCheckbox GetFilterCheckbox(string id)
        {
            return (ids.ContainsKey(id)) ? (FilterCheckbox)ids[id] : null;
        }

        // indexing method allows class to behave as an array
        public FilterCheckbox this[int index]
        {
            get { return ((FilterCheckbox)this.List[index]); }
            // The setter replaces the list entry without updating the Id table or event handlers,
            // so GetFilterCheckbox can still return the box that was replaced.
            set { this.List[index] = value; }
        }

        public enum SortField {SortbyName, SortbyCount};

        public void Sort(SortField sortField)
        {
            // Sort the checkbox array by name or count depending upon sortField
            System.Collections.IComparer sorter=null;
            switch (sortField)
            {
                case SortField.SortbyName:
                    sorter = new NameComparer();
                    break;
                case SortField.SortbyCount:
                    sorter = new CountComparer();
                    break;
            }
            // A null comparer makes ArrayList.Sort use each element's IComparable, which
            // FilterCheckbox must then implement or the sort throws; that path only arises for a
            // SortField value outside the two cases.
            InnerList.Sort(sorter);
        }

        // Inner class used to perform sort by name (empty text sorts last)
        private class NameComparer : System.Collections.IComparer
        {
            public int Compare(object x, object y)
            {
                FilterCheckbox a = (FilterCheckbox)x;
                FilterCheckbox b = (FilterCheckbox)y;
                string keyA = a.SortKey;
                string keyB = b.SortKey;

                // Two empty or null keys compare equal, and an empty key sorts after any non-empty
                // one, so unlabelled boxes collect at the end whatever their position before the
                // sort.
                if (string.IsNullOrEmpty(keyA) && string.IsNullOrEmpty(keyB))
                {
                    return 0;
                }

                if (string.IsNullOrEmpty(keyA))
                {
                    return 1;
                }

                if (string.IsNullOrEmpty(keyB))
                {
                    return -1;
                }

                return keyA.CompareTo(keyB);
            }
        }

        // Inner class to perform sort by count (highest count first, ties resolved by name)
        private class CountComparer : System.Collections.IComparer
        {
            public int Compare(object x, object y)
            {
                FilterCheckbox a = (FilterCheckbox)x;
                FilterCheckbox b = (FilterCheckbox)y;
                if (a.VisibleAlbumCount == b.VisibleAlbumCount)
                {
                    // Here a null SortKey on the first box throws, unlike the name sort, which
                    // tolerates empty keys.
                    return a.SortKey.CompareTo(b.SortKey);
                }
                else
                {
                    // Operands are reversed so higher counts come first: counts 5, 12, 0 sort as
                    // 12, 5, 0.
                    return b.VisibleAlbumCount.CompareTo(a.VisibleAlbumCount);
                }
            }
        }

        // Asks each checkbox in the group to re-evaluate its visibility
        public void EvaluateVisibility(int excludeGroup)
        {
            foreach (FilterCheckbox fcb in this.List)
            {
                fcb.EvaluateVisibility(excludeGroup);
            }
        }

        // How many checkboxes in the group are visible?
        public int VisibleCheckboxCount
        {
            get
            {
                int result = 0;
                foreach (FilterCheckbox fcb in this.List)
                {
                    // A box counts as visible when it has at least one visible album, not by its
                    // WPF Visibility property.
                    if (fcb.VisibleAlbumCount > 0)
                        result++;
                }

                return result;
            }
        }

        // Returns all the ticked checkboxes, unsorted, so sort before use!
        public List<FilterCheckbox> TickedBoxes
        {
            get { return _tickedBoxes; }
        }

        // Returns all the ticked checkboxes, sorted.
        public List<FilterCheckbox> SortedTickedBoxes
        {
            get
            {
                // This sorts the shared list in place, so the order seen through TickedBoxes
                // changes too.
                _tickedBoxes.Sort(cbComparer);
                return _tickedBoxes;
            }
        }

        // method used to perform sort of filter boxes by sortkey
        private int cbComparer(FilterCheckbox b1, FilterCheckbox b2)
        {
            return (b1.SortKey.CompareTo(b2.SortKey));
        }

        /// <summary>
        /// Gives typed iteration over the boxes in their current sorted order.
        /// </summary>
        public IEnumerator<FilterCheckbox> GetEnumerator()
        {
            foreach (FilterCheckbox fcb in this.List)
            {
                yield return fcb;
            }
        }
    }

    // Signature of delegate for layout change event handler
    public delegate void LayoutChangeHandler(object sender, LayoutChangeEventArgs e);
}
