using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using MP3db;

namespace Muso
{
    /// <summary>
    /// Sets fields of every selected track in the library grid at once. A field is written only
    /// when its box is ticked (typing into it ticks it); an empty value clears the field.
    /// </summary>
    public partial class EditTracks : System.Windows.Forms.Form
    {
        // the album key of the first selected track before and after the edit
        public string oldAlbumKey = "";
        public string newAlbumKey = "";

        private List<MusicDB.TrackRow> rows = new List<MusicDB.TrackRow>();

        private static readonly string[] fields = { "Artist", "AlbumArtist", "Album", "Genre", "Composer", "Conductor", "Band", "Soloist",
            "Label", "Year", "DiskNumber", "TotalDisks", "TotalTracks", "GroupHeader", "AlbumSubheader", "DiskSubheader", "Comment" };

        public EditTracks(DataGridView grid, int selectedCount)
        {
            InitializeComponent();

            // with album grouping on, header rows are selected too: only visible track rows count
            foreach (DataGridViewRow r in grid.SelectedRows)
            {
                if (r.DataBoundItem is DataRowView && r.Visible)
                    rows.Add((MusicDB.TrackRow)((DataRowView)r.DataBoundItem).Row);
            }
            countLabel.Text = selectedCount.ToString() + " track(s) selected";

            tbComposer.AutoCompleteCustomSource = allComposers();

            // a field shows its value when every selected track holds the same one
            foreach (string f in fields)
            {
                string common = null;
                bool same = true;
                foreach (MusicDB.TrackRow row in rows)
                {
                    string v = row[f].ToString();
                    if (common == null) common = v;
                    else if (v != common) same = false;
                }
                if (same && common != null) Controls["tb" + f].Text = common;
                ((CheckBox)Controls["cb" + f]).Checked = false;
            }
        }

        /// <summary>
        /// The composer names of the reference database, for suggestions while typing.
        /// </summary>
        public static AutoCompleteStringCollection allComposers()
        {
            AutoCompleteStringCollection names = new AutoCompleteStringCollection();
            foreach (ReferenceDB.ComposerRow r in MyMusic.ReferenceDatabase.Composer.Rows)
                names.Add(r.Name);
            return names;
        }

        private void field_TextChanged(object sender, EventArgs e)
        {
            ((CheckBox)Controls["cb" + ((Control)sender).Name.Substring(2)]).Checked = true;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (rows.Count == 0)
            {
                DialogResult = DialogResult.Cancel;
                return;
            }

            // every value is checked before any track is changed
            Dictionary<string, object> values = new Dictionary<string, object>();
            foreach (string f in fields)
            {
                if (!((CheckBox)Controls["cb" + f]).Checked) continue;

                string text = Controls["tb" + f].Text.Trim();
                DataColumn col = rows[0].Table.Columns[f];
                if (text == "")
                    values[f] = DBNull.Value;
                else if (col.DataType == typeof(short))
                {
                    short n;
                    if (!short.TryParse(text, out n))
                    {
                        MessageBox.Show(f + " must be a number.", "Edit Tracks", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    values[f] = n;
                }
                else
                    values[f] = text;
            }

            oldAlbumKey = rows[0].IsAlbumKeyNull() ? "" : rows[0].AlbumKey;
            foreach (MusicDB.TrackRow row in rows)
            {
                foreach (KeyValuePair<string, object> v in values)
                {
                    if (!row[v.Key].Equals(v.Value))
                        row[v.Key] = v.Value;
                }
            }
            // the main form's column-changed handler rekeys an album whose name or artist changed
            newAlbumKey = rows[0].IsAlbumKeyNull() ? "" : rows[0].AlbumKey;

            DialogResult = DialogResult.OK;
        }
    }
}
