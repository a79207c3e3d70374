using System;
using System.Data;
using System.Windows.Forms;
using CustomFunctions;
using MP3db;

namespace Muso
{
    public partial class Options : Form
    {
        // Read by the main form after the dialog closes: the library must be reloaded.
        public static bool changedDatabase = false;
        // Read by the main form after the dialog closes: the tag list must be rebuilt.
        public bool saveTags = false;

        bool RescanOnClose = false;
        bool ReshowOnClose = false;
        bool origCopyArt = false;

        DataView composers;
        Watches watchFolders;

        TreeNode playersNode;
        TreeNode hqplayerNode;
        TreeNode defaultplayerNode;

        ExistsClass ec = new ExistsClass(15);

        /// <summary>
        /// Writes the tag names, in-use flags and category headings back to the tag database when
        /// any of them differs from the controls, and raises saveTags so the caller rebuilds its
        /// tag list.
        /// </summary>
        private void SaveTags()
        {
            TagDB db = MyMusic.TagDatabase;

            foreach (TagDB.TagsRow dr in db.Tags)
            {
                CheckBox check = (CheckBox)tagsPanel.Controls.Find("tag" + dr.TagNo, false)[0];
                TextBox label = (TextBox)tagsPanel.Controls.Find("tag" + dr.TagNo + "label", false)[0];

                if (check.Checked != (dr.IsTagInUseNull() ? false : dr.TagInUse) ||
                    label.Text != (dr.IsTagNameNull() ? "" : dr.TagName))
                {
                    MyMusic.SetTag(dr.TagNo, label.Text, check.Checked);
                    saveTags = true;
                }
            }

            foreach (TagDB.TagCategoryRow dr in db.TagCategory)
            {
                if (cat1.Text != (dr.IsCategory1Null() ? "" : dr.Category1) ||
                    cat2.Text != (dr.IsCategory2Null() ? "" : dr.Category2) ||
                    cat3.Text != (dr.IsCategory3Null() ? "" : dr.Category3))
                {
                    dr.Category1 = cat1.Text;
                    dr.Category2 = cat2.Text;
                    dr.Category3 = cat3.Text;
                    saveTags = true;
                }
            }

            if (saveTags)
                MyMusic.SaveTags();
        }

        /// <summary>
        /// The tag names and categories can only be edited while tags are in use.
        /// </summary>
        private void checkTags()
        {
            tagsPanel.Enabled = useTags.Checked;
        }

        /// <summary>
        /// Marks every mapping whose Muso folder (with "&lt;host&gt;" put back to the server host)
        /// does not exist, on the cell and in the status line.
        /// </summary>
        private void validateFolders()
        {
            status.Text = "";
            foreach (DataGridView grid in new DataGridView[] { eqGrid, plGrid })
            {
                foreach (DataGridViewRow row in grid.Rows)
                {
                    if (row.IsNewRow) continue;

                    DataGridViewCell cell = row.Cells["musoPrefix"];
                    string path = cell.Value == null ? "" : cell.Value.ToString();

                    if (path != "" && !ec.DirectoryExists(path.Replace("<host>", SSHost.Text)))
                    {
                        cell.ErrorText = "Not a valid folder";
                        status.Text = path + " is not a valid folder";
                    }
                    else
                        cell.ErrorText = "";
                }
            }
        }
    }
}
