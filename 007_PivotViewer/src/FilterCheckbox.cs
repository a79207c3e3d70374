/*
 * A CheckBox that carries an id, a display label and a sort key for one filter value, and records
 * the albums having that value. EvaluateVisibility counts the albums that
 * Album.VisibleForAllExcept accepts for the excluded group number. VisibleAlbumCount returns the
 * count from the last evaluation, or 0 before the first.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MP3db;


namespace PivotViewer
{
    public class FilterCheckbox : CheckBox
    {
        public FilterCheckbox(string id, string label, string sortkey)
        {
            Label = label;
            SortKey = sortkey;
            Id = id;
        }
        public string Label = "";
        public string SortKey = "";
        public string Id = "";
        MP3db.AlbumCollection _Albums = new MP3db.AlbumCollection();
        System.Collections.ArrayList _AlbumIDs = new System.Collections.ArrayList();

        private int qualCount;
        
        public void AddAlbum(Album a)
        {
            _Albums.Add(a);
            _AlbumIDs.Add(a.Id);
        }

        /// <summary>
        /// A linear search through the stored album ids.
        /// </summary>
        public bool ContainsAlbumID(string aid)
        {
            return _AlbumIDs.Contains(aid);
        }

        public int VisibleAlbumCount
        {
            get
            {
                return qualCount;
            }
        }

        public void EvaluateVisibility(int excludeMatrixNumber)
        {
            int count = 0;

            foreach (Album album in _Albums)
            {
                if (album.VisibleForAllExcept(excludeMatrixNumber))
                {
                    count++;
                }
            }
            qualCount = count;
        }
    }
}
