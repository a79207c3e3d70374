/*
 * Keeps two lists in step, rows and bookmarkList.Items, so one index finds both the database row
 * and its shown name. Rename, Up, Down and Delete change only these lists and the deleted list,
 * never a row. btnOK_Click copies the names and positions back into the rows, deletes the removed
 * rows, then saves, so closing without OK leaves the database unchanged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using MP3db;

namespace Muso
{
    /// <summary>
    /// Lists the saved bookmarks in menu order to rename, reorder and delete them. Changes are
    /// held here and written to the bookmark database only on OK.
    /// </summary>
    public partial class ManageBookmarks : System.Windows.Forms.Form
    {
        // rows in list order, parallel to bookmarkList.Items
        private List<BookmarkDB.BookmarkRow> rows = new List<BookmarkDB.BookmarkRow>();
        /// <summary>
        /// Rows taken out of the list; they are deleted only on OK.
        /// </summary>
        private List<BookmarkDB.BookmarkRow> deleted = new List<BookmarkDB.BookmarkRow>();

        public ManageBookmarks()
        {
            InitializeComponent();

            // the same order as the bookmarks menu
            foreach (DataRowView v in new DataView(MyMusic.bookmarkDatabase.Bookmark, "", "orderNo,PageType,p1GroupBy,p1GroupSortBy,p1SortBy,p2Type desc,Description", DataViewRowState.CurrentRows))
            {
                BookmarkDB.BookmarkRow r = (BookmarkDB.BookmarkRow)v.Row;
                rows.Add(r);
                // A null Description is shown as an empty name, and OK writes that empty text back
                // into the row.
                bookmarkList.Items.Add(r.IsDescriptionNull() ? "" : r.Description);
            }
        }

        private void bookmarkList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, such as after a delete.
            if (bookmarkList.SelectedIndex >= 0)
                nameText.Text = bookmarkList.Items[bookmarkList.SelectedIndex].ToString();
        }

        private void btnRename_Click(object sender, EventArgs e)
        {
            int i = bookmarkList.SelectedIndex;
            if (i >= 0)
                bookmarkList.Items[i] = nameText.Text;
        }

        private void btnUp_Click(object sender, EventArgs e)
        {
            MoveEntry(bookmarkList.SelectedIndex, bookmarkList.SelectedIndex - 1);
        }

        private void btnDown_Click(object sender, EventArgs e)
        {
            MoveEntry(bookmarkList.SelectedIndex, bookmarkList.SelectedIndex + 1);
        }

        private void MoveEntry(int from, int to)
        {
            // Up on the first entry gives to = -1 and Down on the last gives to = Count; both are
            // ignored.
            if (from < 0 || to < 0 || to >= rows.Count) return;

            BookmarkDB.BookmarkRow r = rows[from];
            object item = bookmarkList.Items[from];
            // Remove, then insert at the target. With rows [A,B,C], moving 1 to 2 gives [A,C] and
            // then [A,C,B].
            rows.RemoveAt(from);
            bookmarkList.Items.RemoveAt(from);
            rows.Insert(to, r);
            bookmarkList.Items.Insert(to, item);
            // Reselecting fires SelectedIndexChanged, which refreshes nameText.
            bookmarkList.SelectedIndex = to;
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            int i = bookmarkList.SelectedIndex;
            if (i < 0) return;

            deleted.Add(rows[i]);
            rows.RemoveAt(i);
            bookmarkList.Items.RemoveAt(i);
            nameText.Text = "";
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // the list position becomes the menu order
            for (int i = 0; i < rows.Count; i++)
            {
                rows[i].Description = bookmarkList.Items[i].ToString();
                // Numbers run 0 to Count-1, so gaps left by deleted rows close.
                rows[i].orderNo = i;
            }
            foreach (BookmarkDB.BookmarkRow r in deleted)
                r.Delete();

            MyMusic.SaveBookmarks();
            // Setting DialogResult closes the modal dialog.
            DialogResult = DialogResult.OK;
        }
    }
}
