/*
 * Handles the browser form's layout, drag-and-drop, shuffle, bookmark and filter-preset events.
 * SetFilterPresets builds the filter combo's list from the year groups, the classical reference
 * tables and the genre groups, with an uppercase heading before each section. filter_DrawItem then
 * draws those headings as shaded rows, telling them apart from presets by case alone. Dropped
 * folders pass from DragDrop through DropFolders into the import routine. The shuffle handlers
 * work together with the player's capabilities to decide whether the queue can be drag-sorted.
 */
using System;
using System.Windows.Forms;
using System.Data;
using MP3db;
using CustomFunctions;
using System.Security.Permissions;
using Muso.Properties;
using Muso;
using CustomControlLibrary;
using System.IO;
using System.Xml.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics;
using System.Text.RegularExpressions;
using Group = MP3db.Group;
using Microsoft.Web.WebView2.WinForms;

namespace Muso
{
    public partial class BrowserForm : Form
    {
        private void npRating_LocationChanged(object sender, EventArgs e)
        {
            npRating.Invalidate();
        }

        private void splitContainer1_Panel1_Resize(object sender, EventArgs e)
        {
            try
            {
                LogDebug.WriteLine("splitContainer1_Panel1_Resize");
                // Resizing happens before the tag database loads, so the tags panel is only
                // resized and redrawn once tags exist. Exceptions are logged rather than raised,
                // because this runs inside a layout event.
                if (MyMusic.TagDatabase != null)
                {
                    LogDebug.WriteLine("splitContainer1_Panel1_Resize " + navPanel.Width.ToString());
                    this.tagsPanel.Width = navPanel.Width - 8;
                    this.showTags(false);
                }
            }
            catch (Exception ex)
            {
                LogDebug.WriteLine("splitContainer1_Panel1_Resize exception " + ex.Message);
            }
        }

        private void mainSplitter_SplitterMoved(object sender, SplitterEventArgs e)
        {
            LogDebug.WriteLine("Main splitter moved to {0}", this.mainSplitter.SplitterDistance);
            // ChangeLeftPanelWidth needs both the old and the new distance. The stored value is
            // updated only after the call, so each move compares against the previous one.
            ChangeLeftPanelWidth(beforeSplitterDistance, this.mainSplitter.SplitterDistance);
            beforeSplitterDistance = this.mainSplitter.SplitterDistance;
        }

        public string GetDiskImage(int trackId)
        {
            Track t = Helper.GetTrackFromID(trackId);
            return hgen.diskImage(t);
        }

        private void genCopyScript_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Collects directories already emitted, so that selecting many tracks from one album
            // logs a single xcopy line per folder.
            ArrayList done = new ArrayList();
            foreach (DataGridViewRow r in this.mdbView.SelectedRows)
            {
                if (r.DataBoundItem is DataRowView && r.Visible)
                {
                    FileInfo fi = new FileInfo(HTMLGenerator.musoPath(((MusicDB.TrackRow)(((DataRowView)r.DataBoundItem).Row)).FullPath));
                    if (!done.Contains(fi.Directory.FullName))
                    {
                        // The command is only written to the debug log, not executed. The
                        // destination swaps a fixed share prefix for a local folder, and paths
                        // outside that prefix come out unchanged.
                        LogDebug.WriteLine("xcopy /D /I \"{0}\" \"{1}\"", fi.Directory.FullName, fi.Directory.FullName.Replace("\\\\192.168.0.49\\files\\music\\flac\\", "C:\\music\\"));
                        done.Add(fi.Directory.FullName);
                    }
                }
            }
        }

        private void filter_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Refocusing the combo and sending two Tab keys moves focus past it once a preset is
            // picked.
            filter.Focus();
            SendKeys.Send("{TAB}{TAB}");
        }

        public void SetFilterPresets()
        {
			try
			{ 
				// Rebuilding is skipped while the user has typed filter text, so the list is never
				// replaced under them.
				if (filter.Text != "") return;
                LogDebug.WriteLine("SetFilterPresets");
                presetLookup.Clear();
                AutoCompleteStringCollection filterPresets = new AutoCompleteStringCollection();
                // The leading empty entry gives the list a blank choice for clearing the filter.
                filterPresets.Add("");

				MyMusic._yearGroups.Sort(MP3db.GroupCollection.GroupField.GroupTitle);
                // The flag makes each section heading appear once, just before its first entry. A
                // section with no rows adds no heading.
                bool flag = false;
                foreach (Group group in MyMusic._yearGroups)
                {
                    if (!flag) filterPresets.Add("YEARS / DECADES");
                    int iYear = (int)group.Key;
                    // Rounds the year down to its decade, for example 1987 - 1987 % 10 = 1980,
                    // giving "Decade:1980's". The Contains check stops later years of the same
                    // decade from adding it again.
                    int decade = iYear - iYear % 10;
                    if (!filterPresets.Contains("Decade:" + decade + "'s"))
                        filterPresets.Add("Decade:" + decade + "'s");
					filterPresets.Add("Year:" + group.GroupTitle);
					flag = true;
                }

                if (MyMusic.ClassicalSpecialized && MyMusic.ModeC)
                {
                    flag = false;
                    foreach (ReferenceDB.ClassicalPeriodRow row in MyMusic.ReferenceDatabase.ClassicalPeriod.Rows)
                    {
                        if (!flag) filterPresets.Add("CLASSICAL PERIODS");
						// Spaces are removed from the preset text, and presetLookup maps it back
						// to the real period name with spaces.
						filterPresets.Add("Period:" + row.Name.Replace(" ", ""));
                        presetLookup.Add("Period:" + row.Name.Replace(" ", ""), row.Name);
						flag = true;
					}

                    SortedList countryCodes = new SortedList();
                    flag = false;
                    foreach (ReferenceDB.ComposerRow row in MyMusic.ReferenceDatabase.Composer.Rows)
                    {
                        // Composers with a null or empty country code are skipped. Checking the
                        // preset list first keeps countryCodes.Add from meeting a duplicate key,
                        // which SortedList would reject with an exception.
                        if (!row.IsCountryCodeNull() && row.CountryCode != "" && !filterPresets.Contains("Country:" + row.CountryCode))
                        { 
                            if (!flag) filterPresets.Add("CLASSICAL HOMELANDS");
                            filterPresets.Add("Country:" + row.CountryCode);
                            countryCodes.Add(row.CountryCode, "");
                            flag = true;
                        }
                    }
                }
             
                // Genres are sorted by group count, not by title, unlike the years.
                MyMusic._genreGroups.Sort(MP3db.GroupCollection.GroupField.GroupCount);
                flag = false;
                foreach (Group group in MyMusic._genreGroups)
                {
                    // A genre is offered in pre-filter mode or mode M, or when it belongs to the
                    // active specialised category (classical, jazz or audiobook). In mode R it is
                    // offered only if it is not claimed by any enabled special category.
                    if (MyMusic.preFilterMode || 
                       (MyMusic.ModeM) ||
                       (MyMusic.ModeC && MyMusic.ClassicalSpecialized && MyMusic.IsClassicalGenre(group.GroupTitle)) ||
                       (MyMusic.ModeJ && MyMusic.JazzCategory && MyMusic.IsJazzGenre(group.GroupTitle)) ||
                       (MyMusic.ModeA && MyMusic.AudiobookCategory && MyMusic.IsAudiobookGenre(group.GroupTitle)) ||
                       (MyMusic.ModeR &&
                       (!MyMusic.ClassicalSpecialized || !MyMusic.IsClassicalGenre(group.GroupTitle)) &&
                       (!MyMusic.JazzCategory || !MyMusic.IsJazzGenre(group.GroupTitle)) &&
                       (!MyMusic.AudiobookCategory || !MyMusic.IsAudiobookGenre(group.GroupTitle)))
                    )
                    {
                        // Duplicates are tested on the space-stripped text, so two titles
                        // differing only in spaces produce one preset. Their lookup then keeps the
                        // first title seen.
                        if (!filterPresets.Contains("Genre:" + group.GroupTitle.Replace(" ", "")))
                        {
                            if (!flag) filterPresets.Add("GENRES");
                            filterPresets.Add("Genre:" + group.GroupTitle.Replace(" ", ""));
                            presetLookup.Add("Genre:" + group.GroupTitle.Replace(" ", ""), group.GroupTitle);
                            flag = true;
                        }
                    }
                }
                // The list is bound only if every step succeeds; any exception leaves the previous
                // data source in place.
                filter.DataSource = filterPresets;
            }
            catch (Exception ex)
            {
                LogDebug.WriteLine("Exception in SetFilterPresets: " + ex.Message);
            }
        }

        private void filter_MouseClick(object sender, MouseEventArgs e)
        {
        }

        private void filter_DrawItem(object sender, DrawItemEventArgs e)
        {
            // An index of -1 occurs when there is no item to draw.
            if (e.Index < 0)
                return;

            // The edit box area is left to the default drawing; only dropdown rows are custom
            // drawn.
            if ((e.State & DrawItemState.ComboBoxEdit) == DrawItemState.ComboBoxEdit)
                return;

            var text = filter.Items[e.Index];

            // A non-empty entry equal to its own uppercase form is treated as a section heading.
            // Presets such as "Year:1990" fail this test because of their lowercase letters.
            if (text.ToString() != "" && text.ToString() == text.ToString().ToUpper())
            {
                e.Graphics.FillRectangle(Brushes.LightBlue, e.Bounds);
                e.Graphics.DrawString(text.ToString(), filter.Font, Brushes.Black,
                    new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height),
                    DrawHelp.StringFormatCentre);
            }
            else
            {
                e.Graphics.FillRectangle(Brushes.White, e.Bounds);
                e.Graphics.DrawString(text.ToString(), filter.Font, Brushes.Black,
                    new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));
            }
        }

        private void BrowserForm_DragEnter(object sender, DragEventArgs e)
        {
            LogDebug.WriteLine("Form DragEnter " + string.Join(",", e.Data.GetFormats()));
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // The dropped paths are kept in dropPaths already at drag enter. The Move effect
                // is shown only for file drops.
                dropPaths = (string[])e.Data.GetData(DataFormats.FileDrop);
                e.Effect = DragDropEffects.Move;
            }
            else
                e.Effect = DragDropEffects.None;
        }

        private void BrowserForm_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // The list is read again from the drop data rather than from dropPaths.
                string[] folders = (string[])e.Data.GetData(DataFormats.FileDrop);
                LogDebug.WriteLine("Form DragDrop " + folders.Length.ToString());
                DropFolders(folders);
            }
        }

        private void DropFolders(string[] paths)
        {
            List<DirectoryInfo2> addFolders = new List<DirectoryInfo2>();
            foreach (string path in paths)
            {
                // Each path is mapped through musoPath first. Entries that are not existing
                // directories, such as single files, are silently skipped.
                string p = MP3db.HTMLGenerator.musoPath(path);
                if (System.IO.Directory.Exists(p))
                    addFolders.Add(new DirectoryInfo2(new System.IO.DirectoryInfo(p), true));
            }
            // applyAccept runs before ImportFS, and only when at least one folder qualifies.
            if (addFolders.Count > 0)
            {
                applyAccept();
                ImportFS(false, 0, addFolders, false);
            }
        }

        private void shuffle_Click(object sender, EventArgs e)
        {
            // When the player lacks shuffle support the click hides the button instead of toggling
            // it. A hidden button then counts as not shuffled in shuffle_CheckedChanged.
            if (Player != null && Player.SupportsShuffleMode)
            {
                shuffle.Checked = !shuffle.Checked;
                Player.SetShuffle(shuffle.Checked);
            }
            else
            {
                this.shuffle.Visible = false;
            }
        }

        private void shuffle_CheckedChanged(object sender, EventArgs e)
        {
            shuffle.Image = shuffle.Checked ?
                  Resources.shuffle_on1
                : Resources.shuffle_off1;

            // Drag reordering of the queue needs player support for moving playlist entries, and
            // is turned off while shuffle is visible and on.
            queue.AllowDragSort = Player != null && Player.SupportsMovePlaylistEntry
                && (!this.shuffle.Visible || !this.shuffle.Checked);
        }

        private void refreshToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.doReload();
        }

        private void groupMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Play-next is hidden while shuffle is on.
            playGroupNext.Visible = !shuffle.Checked;
        }

        private void browseTracks_MouseClick(object sender, MouseEventArgs e)
        {
            // Passes "*" to showAlbum, then records the step in the trail.
            showAlbum("*"); RecordTrail();
        }

        private void StatusLabel_Click(object sender, EventArgs e)
        {

        }

        private void showHist_Click(object sender, EventArgs e)
        {
            TempWindow w = new TempWindow("", statusHistory);
            w.ShowDialog();
        }

        private void linkLabel1_LinkClicked_1(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Search-and-replace over the FullPath of the selected rows. An empty search text does
            // nothing.
            if (!string.IsNullOrEmpty(searchText.Text))
            {
                try
                {
                    foreach (DataGridViewRow r in this.mdbView.SelectedRows)
                    {
                        if (r.DataBoundItem is DataRowView)
                        {
                            var row = ((MusicDB.TrackRow)(((DataRowView)r.DataBoundItem).Row));
                            // The match test ignores case, but Replace is the ordinary string
                            // replace.
                            if (row.FullPath.ContainsIgnoreCase(searchText.Text))
                                row.FullPath = row.FullPath.Replace(searchText.Text, replaceText.Text);
                            // The write/apply link appears once any row has unsaved changes.
                            // Exceptions from the loop are discarded.
                            if (row.RowState == DataRowState.Modified)
                                writeApply.Visible = true;
                        }
                    }
                }
                catch { }
            }
        }

        private void bookmarkWebPageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AddWebBookmark n = new AddWebBookmark("Add Web Bookmark", "", "");
            n.TopMost = this.TopMost;
            // The dialog copies the form's TopMost setting and opens at a fixed offset from the
            // form's corner.
            n.Location = new Point(this.Location.X + 170, this.Location.Y + 52);
            if (n.ShowDialog() == DialogResult.OK)
            {
                BookmarkDB.BookmarkRow bookmarkRow = MyMusic.bookmarkDatabase.Bookmark.NewBookmarkRow();
                // Page type 3 marks a web bookmark. Only the description, URL, order number and
                // creation time carry meaning, while the other page fields get empty or zero
                // defaults.
                bookmarkRow.PageType = 3;
                bookmarkRow.Description = n.Label;
                bookmarkRow.p3Url = n.Url;
                bookmarkRow.orderNo = 9999;
                bookmarkRow.p1Filter = "";
                bookmarkRow.p1GroupBy = 0;
                bookmarkRow.p1GrouPSortBy = 0;
                bookmarkRow.p1Rating = 0;
                bookmarkRow.p1SortBy = 0;
                bookmarkRow.p1Tags1 = 0;
                bookmarkRow.p1Tags2 = 0;
                bookmarkRow.p2Id = "";
                bookmarkRow.p2Type = 0;
                bookmarkRow.p4TrackId = 0;
                bookmarkRow.dateCreated = System.DateTime.Now;
                // The bookmark is added to the UI list, then to the table, and the table is saved
                // before the confirmation is shown.
                addBookmark(bookmarkRow);
                MyMusic.bookmarkDatabase.Bookmark.AddBookmarkRow(bookmarkRow);
                MyMusic.SaveBookmarks();
                ShowWarning("Web Bookmark Saved");
            }
        }

        private void webview2link_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start("https://developer.microsoft.com/en-us/microsoft-edge/webview2/#download-section");
        }

        private void closeWeblink2_Click(object sender, EventArgs e)
        {
            webview2panel.Visible = false;
        }

        private void rescanToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The rescan uses the server host, port and credentials stored in the application
            // settings.
            MP3db.SqueezeCenterFn.RescanAll(openLog, Settings.Default.ssHost, Settings.Default.ssPort, Settings.Default.secUser, Settings.Default.secPass);
        }

        protected override void Dispose(bool disposing)
        {
            // Standard designer disposal: the components are released only on an explicit Dispose,
            // not from the finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
