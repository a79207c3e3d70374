#region Using Directives
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime;
using System.Security.AccessControl;
using System.Security.Permissions;
using System.Windows.Forms;
using AxWMPLib;
using CatGen;
using CustomControlLibrary;
using CustomFunctions;
using Microsoft.Web.WebView2.Core;
using MP3db;
using MySecurity;
using Muso.Properties;
using Stopwatch = System.Diagnostics.Stopwatch;
using Track = MP3db.Track;
#endregion

namespace Muso
{
    public partial class BrowserForm : Form
    {
        /// <summary>
        /// Runs the search for the current filter box text and refreshes whichever view is showing.
        /// The trimmed text becomes FilterText, and then exactly one path runs: the database grid
        /// is re-queried, the filtered-tracks page is rebuilt, the album browser is opened
        /// ungrouped, or the current album browser is refreshed. The three non-grid paths each
        /// record a trail entry. oldFilter is updated last, so the next call can tell whether the
        /// text really changed.
        /// </summary>
        private void doSearch()
        {
            // oldFilter holds the last applied filter (set at the end of this method and by
            // GoBookmark), so the hierarchical filter state is reset only when the trimmed text
            // differs from it.
            if (filter.Text.Trim() != oldFilter)
            {
                hgen.ResetFilter();
            }
            FilterText = filter.Text.Trim();
            checkFiltered();
            // Empties the collected indexes before a new search; CurrentBookMark passes them to
            // the subtitle builder, so entries left over from the previous search would show up
            // there.
            indexes.Clear();
            if (dbPanel.Visible)
            {
                queryDB();
            }
            else
            {
                // The "*" album id is the page listing every track that matches the filter rather
                // than one album; CurrentBookMark describes it with the filter subtitle. That page
                // is rebuilt in place instead of jumping to the album browser.
                if (_curBrowser == 2 && _currentAlbumID == "*" && browseTracks.Visible)
                {
                    showAlbum("*");
                    RecordTrail();
                }
                else
                {
                    // From any page other than the album browser, a search switches to page 1 with
                    // grouping cleared. The exception is hierarchical grouping, which falls to the
                    // branch below and keeps its grouping.
                    if (_curBrowser != 1 && GroupBy != GroupCollection.GroupField.Hierarchical)
                    {
                        showBrowser(1);
                        showAlbums(GroupCollection.GroupField.NoGrouping, true);
                        RecordTrail();
                    }
                    else
                    {
                        // The hierarchy tree depends on the filter, so it is rebuilt before the
                        // album list is redrawn; otherwise the tree would still show the previous
                        // filter's groups.
                        if (GroupBy == GroupCollection.GroupField.Hierarchical)
                        {
                            hier_BuildTree();
                        }
                        showAlbums(null, true);
                        RecordTrail();
                    }
                }
            }

            oldFilter = FilterText;
        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {
            showBrowser((int)BrowserPage.Welcome);
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// lastFilter is compared untrimmed. A change that only adds or removes outer spaces still
        /// runs doSearch, but doSearch's trimmed comparison then leaves the hierarchical filter
        /// untouched.
        /// </summary>
        private void filter_Validating(object sender, CancelEventArgs e)
        {
            if (filter.Text != lastFilter)
            {
                lastFilter = filter.Text;
                doSearch();
            }
        }

        /// <summary>
        /// Minimizing hides the window to the tray only while serverStatus is checked. Any
        /// non-minimized state removes the tray icon. ShowInTaskbar is then set to the opposite of
        /// the tray icon's visibility, so the window appears in exactly one of the two places.
        /// </summary>
        private void BrowserForm_Resize(object sender, EventArgs e)
        {
            if (FormWindowState.Minimized == this.WindowState && serverStatus.Checked)
            {
                trayIcon.Visible = true;
                this.Hide();
            }
            else
            {
                if (this.WindowState != FormWindowState.Minimized)
                {
                    if (trayIcon.Visible)
                    {
                        trayIcon.Visible = false;
                    }

                }
            }
            this.ShowInTaskbar = !trayIcon.Visible;
        }

        private void skipBack_Click(object sender, EventArgs e)
        {
            // Player can be null when no player is attached, so each transport button does nothing
            // in that case.
            if (Player != null)
            {
                Player.SkipB();
            }
        }

        private void skipFwd_Click(object sender, EventArgs e)
        {
            if (Player != null)
            {
                Player.SkipF();
            }
        }

        private void editLabel2_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The dialog receives the grid and the visible-data-row count worked out in
            // mdbView_SelectionChanged, so that count must be current before the link is clicked.
            EditTracks editTracks = new EditTracks(mdbView, this.mdbView_SelectedRows_Count);
            editTracks.TopMost = this.TopMost;
            if (editTracks.ShowDialog() == DialogResult.OK)
            {
                writeApply.Visible = true;

                // If the edit changed the key of the album being shown, the stored id is moved to
                // the new key, so later lookups in MyMusic._albums use the new key instead of the
                // old one.
                if (editTracks.oldAlbumKey == _currentAlbumID && !string.IsNullOrEmpty(editTracks.newAlbumKey))
                {
                    _currentAlbumID = editTracks.newAlbumKey;
                    LogDebug.WriteLine("EditTracks _currentAlbumID = " + _currentAlbumID);
                }
                // _curPage is the snapshot used for trail and wizard lookups, so its album id is
                // remapped too; otherwise returning to this page would look up the old key.
                if (_curPage != null && editTracks.oldAlbumKey == _curPage.p2Id && !string.IsNullOrEmpty(editTracks.newAlbumKey))
                {
                    _curPage.p2Id = editTracks.newAlbumKey;
                }
            }
        }

        /// <summary>
        /// Recomputes how many track rows are selected, and then runs per-column helpers on the
        /// current column. When the current column is the track-number column, track numbers can be
        /// split out of titles. A common title prefix can also be offered as a group header for the
        /// selection.
        /// </summary>
        private void mdbView_SelectionChanged(object sender, EventArgs e)
        {
            // With album grouping on, the grid can hold selected rows that are not
            // DataRowView-bound or are hidden. Only visible bound rows are counted, so selecting
            // two tracks plus one such row gives 2, not 3.
            if (groupByAlbum.Checked)
            {
                int i = 0;
                foreach (DataGridViewRow row in mdbView.SelectedRows)
                {
                    if (row.DataBoundItem is DataRowView && row.Visible)
                    {
                        i++;
                    }
                }
                mdbView_SelectedRows_Count = i;
            }
            else
            {
                mdbView_SelectedRows_Count = mdbView.SelectedRows.Count;
            }

            // Nothing else runs while DBquerying is set or when there is no current cell, so
            // selection changes fired while a query fills the grid are ignored.
            if (!DBquerying && mdbView.CurrentCell != null)
            {
                // With the FullPath column current, each selected visible track row is passed to
                // checkFileExists.
                if (mdbView.CurrentCell.OwningColumn.DataPropertyName == "FullPath")
                {
                    LogDebug.WriteLine("mdbView_SelectionChanged");
                    foreach (DataGridViewRow row in mdbView.SelectedRows)
                    {
                        if (row.DataBoundItem is DataRowView && row.Visible)
                        {
                            LogDebug.WriteLine(". row");
                            MusicDB.TrackRow tr = (MP3db.MusicDB.TrackRow)((System.Data.DataRowView)(row.DataBoundItem)).Row;
                            checkFileExists(tr);
                        }
                    }
                }
                // Under MyMusic.BralenixOnly, with the TrackNumber column current, a leading
                // number is moved out of each selected title that has no track number. Unlike the
                // other loops here, hidden rows are included.
                if (MyMusic.BralenixOnly)
                {
                    if (mdbView.CurrentCell.OwningColumn.DataPropertyName == "TrackNumber")
                    {
                        try
                        {
                            foreach (DataGridViewRow row in mdbView.SelectedRows)
                            {
                                if (row.DataBoundItem is DataRowView)
                                {
                                    MusicDB.TrackRow tr = (MP3db.MusicDB.TrackRow)((System.Data.DataRowView)(row.DataBoundItem)).Row;
                                    if (tr.IsTrackNumberNull())
                                    {
                                        // The prefix is taken after leading '[' and '(' are
                                        // stripped, and it must parse as a short once trailing
                                        // dots are removed. For a prefix of "03." the track number
                                        // becomes 3.
                                        string pfx = GenericFunctions.Prefix(tr.Title.TrimStart('[', '('), '.', '1', '2', '3', '4', '5', '6', '7', '8', '9', '0');
                                        if (!string.IsNullOrEmpty(pfx))
                                        {
                                            tr.TrackNumber = short.Parse(pfx.TrimEnd('.'));
                                            // Only the first six characters are searched for the
                                            // prefix. For the title "[03. Song", "[03. S" becomes
                                            // "[ S", which trims to "S", and adding back "ong"
                                            // from index 6 gives "Song".
                                            tr.Title = tr.Title.Substring(0, 6).Replace(pfx, "").TrimStart('[', '(', ')', ']', '-', ' ') + tr.Title.Substring(6);
                                        }
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                // Search and replace is offered only for multi-row selections. The group-header
                // panel is hidden here and shown again below only when a common prefix is found.
                gridSearchReplace.Visible = mdbView_SelectedRows_Count > 1;
                groupHeaderOrgPanel.Visible = false;
                if (mdbView_SelectedRows_Count > 1)
                {
                    try
                    {
                        // Collects one string per selected visible row that has a title. A
                        // non-empty group header is placed in front with its '=' characters
                        // trimmed, so the header "==Act 1==" and the title "Overture" give "Act 1
                        // Overture".
                        ArrayList tracks = new ArrayList();
                        foreach (DataGridViewRow row in mdbView.SelectedRows)
                        {
                            if (row.DataBoundItem is DataRowView && row.Visible)
                            {
                                MusicDB.TrackRow tr = (MP3db.MusicDB.TrackRow)((System.Data.DataRowView)(row.DataBoundItem)).Row;
                                if (!tr.IsTitleNull())
                                {
                                    if (tr.IsGroupHeaderNull() || tr.GroupHeader == "")
                                    {
                                        tracks.Add(tr.Title);
                                    }
                                    else
                                    {
                                        tracks.Add(tr.GroupHeader.Trim('=') + " " + tr.Title);
                                    }
                                }
                            }
                        }
                        {
                            // Shrinks the first string to the longest prefix that every string
                            // shares, comparing characters without regard to case. The casing of
                            // the first string is kept. A single string gives no prefix, because
                            // tracks.Count must exceed 1.
                            string prefix = "";
                            if (tracks.Count > 1)
                            {
                                prefix = tracks[0].ToString();  // seed it with first track
                                for (int ix = 1; ix < tracks.Count; ix++)
                                {
                                    string track = tracks[ix].ToString();
                                    int newprefixpoint = -1;
                                    for (int p = 0; p < prefix.Length; p++)
                                    {
                                        // Indexing past the end of a shorter string throws, and
                                        // the catch ends the comparison. "Abc" compared with "Ab"
                                        // therefore leaves "Ab".
                                        try
                                        {
                                            if (track[p].ToString().ToUpper() == prefix[p].ToString().ToUpper())
                                            {
                                                newprefixpoint = p;
                                            }
                                            else
                                            {
                                                break;
                                            }
                                        }
                                        catch
                                        {
                                            break;
                                        }
                                    }
                                    // A first character that differs leaves newprefixpoint at -1,
                                    // so the prefix is cleared and no further strings are
                                    // compared.
                                    if (newprefixpoint == -1)
                                    {
                                        prefix = "";
                                        break; // stop - no commonality
                                    }
                                    // newprefixpoint is the last matching index, so the prefix
                                    // keeps newprefixpoint + 1 characters. For "Symphony 5 I" and
                                    // "Symphony 5 II", every one of the 12 characters matches, and
                                    // the prefix stays "Symphony 5 I".
                                    prefix = prefix.Substring(0, newprefixpoint + 1);
                                }
                            }
                            if (!string.IsNullOrEmpty(prefix))
                            {
                                // The trims run in order: trailing 'I', then 'i', then 'A', then
                                // spaces, dashes and colons. "Symphony 5 I" becomes "Symphony 5",
                                // and "Part A" becomes "Part".
                                prefix = prefix.TrimEnd('I').TrimEnd('i').TrimEnd('A').Trim(' ', '-', ':');  // handle numbered options, under 10
                                groupHeaderOrgPanel.Visible = true;
                                prefixGroup.Text = prefix;

                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Applies the text in prefixGroup, which the user may have edited, as the group header of
        /// every selected visible row. The text is also removed from each title. If prefixGroup is
        /// empty, headers are cleared and titles are left alone.
        /// </summary>
        private void groupConfirm_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            foreach (DataGridViewRow dgvr in mdbView.SelectedRows)
            {
                if (dgvr.DataBoundItem is DataRowView && dgvr.Visible)
                {
                    MusicDB.TrackRow tr = (MP3db.MusicDB.TrackRow)((System.Data.DataRowView)(dgvr.DataBoundItem)).Row;
                    tr.GroupHeader = prefixGroup.Text;
                    if (prefixGroup.Text != "" && !tr.IsTitleNull())
                    {
                        // Replace removes every occurrence, not only a leading one, and then
                        // leading separators are trimmed. With the prefix "Symphony 5", the title
                        // "Symphony 5 - Allegro" becomes "Allegro".
                        tr.Title = tr.Title.Replace(prefixGroup.Text, "").TrimStart(' ', '-', ':', ',');
                    }
                    // The Apply link appears as soon as any row is actually in the Modified state.
                    // Rows whose values ended up unchanged do not turn it on.
                    if (tr.RowState == DataRowState.Modified)
                    {
                        writeApply.Visible = true;
                    }
                }
            }
        }

        void filter_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter is swallowed and focus moves to the next control. Leaving the filter box
            // raises filter_Validating, which runs the search.
            if (e.KeyChar == 0x0D)
            {
                e.Handled = true;
                this.ProcessTabKey(true);
            }
        }

        private void drivesToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// drives is the set of included drive keys. Checking or unchecking a drive item adds or
        /// removes its text. Albums are then collated again against the new set, and the grid is
        /// re-queried or the browser reloaded, whichever is in view.
        /// </summary>
        private void t_CheckedChanged(object sender, EventArgs e)
        {
            ToolStripMenuItem t = (ToolStripMenuItem)sender;
            if (t.CheckState == CheckState.Checked)
            {
                drives.Add(t.Text);
            }
            else
            {
                drives.Remove(t.Text);
            }
            LogDebug.WriteLine("drives changed");
            ShowStatus("Re-collating albums ...", true);
            MyMusic.CollateAlbums(AlbumQualification, AlbumQualificationDuration, drives, excluded_filetypes);
            ShowStatus("Re-collation complete", false);
            if (dbPanel.Visible)
            {
                queryDB();
            }
            else
            {
                doReload();
            }
        }

        private void drivesToolStripMenuItem_DropDownOpened(object sender, EventArgs e)
        {
            // The menu is built only while drives is null. After the first opening, the list and
            // its items stay fixed for the rest of the session.
            if (drives == null)
            {
                drives = new ArrayList();
                this.drivesToolStripMenuItem.DropDownItems.Clear();
                foreach (Track t in MyMusic._tracks.Values)
                {
                    string d;
                    // Each path gives an uppercase drive key. "\\server\share\a.mp3" gives
                    // "SERVER", because the text between index 2 and the next backslash at 8 is
                    // "server". "\folder\a.mp3" gives "FOLDER". "c:\Music\a.mp3" gives "C".
                    // Duplicates are skipped.
                    if (t.FullPath.StartsWith(@"\\"))
                    {
                        d = t.FullPath.Substring(2, t.FullPath.IndexOf(@"\", 2) - 2);
                    }
                    else if (t.FullPath.StartsWith(@"\"))
                    {
                        d = t.FullPath.Substring(1, t.FullPath.IndexOf(@"\", 2) - 1);
                    }
                    else
                    {
                        d = t.FullPath.Substring(0, 1);
                    }
                    if (!drives.Contains(d.ToUpper()))
                    {
                        drives.Add(d.ToUpper());
                    }
                }
                // Every drive item starts checked, which matches the initial drives list
                // containing all of them. Each toggle then runs t_CheckedChanged.
                foreach (object d in drives)
                {
                    ToolStripMenuItem driveOption = new ToolStripMenuItem(d.ToString());
                    driveOption.CheckState = CheckState.Checked;
                    driveOption.CheckOnClick = true;
                    driveOption.CheckedChanged += new EventHandler(this.t_CheckedChanged);
                    this.drivesToolStripMenuItem.DropDownItems.Add(driveOption);
                }
            }
        }

        #region Hilight Tracks
        /// <summary>
        /// Sets or clears a tag on every track of an album. This happens only when the second
        /// browser is visible or a highlight tag is active (hiliteTag above -1). An unknown albumId
        /// does nothing.
        /// </summary>
        public void SetTagOnAlbum(short tagno, string albumId, bool tagOn)
        {
            if (MyMusic._albums.ContainsKey(albumId))
            {
                if (this.secondBrowser.Visible || this.hiliteTag > -1)
                {
                    Album al = MyMusic._albums[albumId];
                    foreach (Track t in al.Tracks())
                    {
                        t.SetTagNo(tagno, tagOn);
                    }
                    if (this.secondBrowser.Visible)
                    {
                        hgen.IncNumberOfTags(tagOn);
                        // When the album page is showing, the tracks block is regenerated and
                        // pushed into the page through its injectHTML script. The playing track is
                        // highlighted again afterwards, because the injected markup replaces the
                        // old highlight.
                        string tracks = hgen.embedTheme(hgen.MakeTracks(al));
                        if (this.secondBrowser.Document != null)
                        {
                            this.secondBrowser.Document.InvokeScript("injectHTML", new Object[] { "tracks", tracks, "block" });
                        }
                        if (playingTrack != null)
                        {
                            hiliteTrack(playingTrack, true);
                        }
                    }
                    // Tag changes count as database changes, so the Save and Rollback buttons are
                    // re-evaluated.
                    this.CheckSave();
                }
            }
        }

        public void SetTagOnTrack(short tagno, int trackId, bool tagOn)
        {
            // Holding Ctrl forces the tag on and clears it from every other track of the same
            // album, so the tag ends up on exactly one track there.
            bool setAll = Control.ModifierKeys == Keys.Control;
            if (setAll)
            {
                tagOn = true;
            }
            if (MyMusic._tracks.ContainsKey(trackId))
            {
                Track t = MyMusic._tracks[trackId];
                t.SetTagNo(tagno, tagOn);

                if (setAll) // clear from other tracks
                {
                    Album al = MyMusic._albums[t.AlbumKey];
                    if (al != null)
                    {
                        foreach (Track t2 in al.UnsortedTracks)
                        {
                            if (t2.TrackDatabaseID != t.TrackDatabaseID)
                            {
                                t2.SetTagNo(tagno, false);
                            }
                        }
                        // Only the Ctrl path rewrites the tracks block, because it is the only
                        // path that changes tracks other than the clicked one.
                        string tracks = hgen.MakeTracks(al);
                        if (this.secondBrowser.Document != null)
                        {
                            this.secondBrowser.Document.InvokeScript("injectHTML", new Object[] { "tracks", tracks, "block" });
                        }
                    }
                }
                this.CheckSave();
            }
        }
        #endregion

        private void BrowserForm_Move(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Save and Rollback are always enabled or disabled together, following whether the music
        /// database reports pending changes.
        /// </summary>
        private void CheckSave()
        {
            if (MyMusic.MusicDatabaseChanged())
            {
                this.btnSave.Enabled = true;
                this.btnRollback.Enabled = true;
            }
            else
            {
                this.btnSave.Enabled = false;
                this.btnRollback.Enabled = false;
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            LogDebug.WriteLine("Manual Save");
            applySave(true, false);
            CheckSave();
        }

        /// <summary>
        /// After the changes are cancelled, albums are collated again and the view reloaded, so
        /// nothing on screen still shows the discarded values.
        /// </summary>
        private void btnRollback_Click(object sender, EventArgs e)
        {
            LogDebug.WriteLine("Manual Rollback");
            applyCancel();
            CheckSave();
            reCollate();
            doReload(true);
        }

        public void GoOptionsTab(string pageName)
        {
            showOptions(pageName);
        }

        private void tagsToggle_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                // Opening the panel only swaps the arrow image. Closing it drops the tag filter,
                // the rating filter and the unrated flag, and then refreshes the album list when
                // the album browser is showing.
                tagsOpen = !tagsOpen;
                if (tagsOpen)
                {
                    this.tagsToggle.Image = Muso.Properties.Resources.x_up;
                }
                else
                {
                    tagsApplied = null;
                    ratingApplied = 0;
                    ratingZero = false;
                    showRatingApplied();
                    checkFiltered();

                    if (_curBrowser == 1)
                    {
                        if (GroupBy == GroupCollection.GroupField.Hierarchical)
                        {
                            hier_BuildTree();
                        }
                        showAlbums(null);
                    }

                    this.tagsToggle.Image = Muso.Properties.Resources.x_down;
                }
                showTags();
            }
            catch (Exception ex)
            {
                LogDebug.WriteLine("Exception in tagsToggle_MouseClick: " + ex.Message);
            }
        }

        private void bookmarkThisViewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The snapshot is built from the persistent bookmark table with the filter included.
            // Its generated description pre-fills the dialog, and the user's label then replaces
            // it.
            BookmarkDB.BookmarkRow a = CurrentBookMark(MyMusic.bookmarkDatabase, true);
            AddBookmark ab = new AddBookmark("Add Bookmark", a.Description);
            ab.TopMost = this.TopMost;
            ab.Location = new Point(this.Location.X + 170, this.Location.Y + 52);
            if (ab.ShowDialog() == DialogResult.OK)
            {
                a.Description = ab.Label;
                a.orderNo = 9999;
                // The row is added to the bookmark menu first, then to the table, and the table is
                // saved, so the new bookmark is both visible and stored.
                addBookmark(a);
                MyMusic.bookmarkDatabase.Bookmark.AddBookmarkRow(a);
                MyMusic.SaveBookmarks();
                ShowWarning("Bookmark Saved");
            }
        }

        /// <summary>
        /// Snapshots the current view as a row of the trail table and hands it to bTrail.Go. The
        /// same row becomes _curPage, the page record that wizArtist, wizSimilar and the edit
        /// dialog read.
        /// </summary>
        private void RecordTrail()
        {
            _curPage = CurrentBookMark(trailBookmarks, true);
            bTrail.Go(_curPage);
        }

        /// <summary>
        /// Captures the current view as a bookmark row. Every column is first given a default so
        /// that page-type fields not used by this view are not left null. Then the filter, the
        /// page-specific fields and a readable description are filled in. GoBookmark reverses this
        /// mapping field by field.
        /// </summary>
        private BookmarkDB.BookmarkRow CurrentBookMark(BookmarkDB db, bool includeFilter)
        {
            BookmarkDB.BookmarkRow r;
            // The row comes from the table's row factory but is not added to it here; callers
            // decide whether to store it.
            r = db.Bookmark.NewBookmarkRow();
            r.PageType = _curBrowser;
            r.p1Filter = "";
            r.p1GroupBy = 0;
            r.p1GrouPSortBy = 0;
            r.p1Rating = 0;
            r.p1SortBy = 0;
            r.p1Tags1 = 0;
            r.p1Tags2 = 0;
            r.p2Id = "";
            r.p2Type = 0;
            r.p3Url = "";
            r.p4TrackId = 0;
            r.dateCreated = DateTime.Now;
            r.modeM = MyMusic.ModeM;
            r.modeR = MyMusic.ModeR;
            r.modeC = MyMusic.ModeC;
            r.modeJ = MyMusic.ModeJ;
            r.modeA = MyMusic.ModeA;

            string description;
            if (includeFilter)
            {
                r.p1Filter = FilterText;
                r.p1Rating = ratingApplied;
                r.p1Unrated = ratingZero;
                // The tag filter bits are split across two ints. Tags at bits 0 and 33 give
                // p1Tags1 = 1 and p1Tags2 = 2. GoBookmark rebuilds the same BitArray from this
                // pair.
                if (tagsApplied != null)
                {
                    int[] ints = new int[2];
                    tagsApplied.CopyTo(ints, 0);
                    r.p1Tags1 = ints[0];
                    r.p1Tags2 = ints[1];
                }
            }
            description = "";

            if (_curBrowser == 1)
            {
                r.p1GroupBy = (short)GroupBy;
                r.p1GrouPSortBy = (short)GroupSortBy;
                r.p1SortBy = (short)SortBy;
                // Groupings whose enum names start with "NoGrouping", other than NoGrouping
                // itself, are described by their title alone.
                if (GroupBy != GroupCollection.GroupField.NoGrouping && GroupBy.ToString().StartsWith("NoGrouping"))
                {
                    description = hgen.GetTitle(GroupBy);
                }
                else if (GroupBy == GroupCollection.GroupField.Hierarchical)
                {
                    // Levels are joined with '|', which GoBookmark splits on. Each non-empty level
                    // adds "by <name> ". The name is found through lookupNameById, or the raw id
                    // is used when it is not there.
                    r.hierLevels = string.Join("|", hierLevels.ToArray());
                    foreach (string level in hierLevels)
                    {
                        if (!string.IsNullOrEmpty(level))
                        {
                            description = description + "by " + (lookupNameById.ContainsKey(level) ? lookupNameById[level].ToString() : level) + " ";
                        }
                    }
                    if (includeFilter)
                    {
                        description = description.Trim() + hgen.filterSubTitle(FilterText, tagsApplied, ratingApplied, ratingZero);
                    }
                }
                else
                {
                    // Every other grouping is described as its title, a comma, then a subtitle
                    // built from grouping, sort order, filter, ratings, indexes and the fullAlbums
                    // option.
                    description = hgen.GetTitle(GroupBy) + ", " + hgen.GetSubTitle(GroupBy, GroupSortBy, SortBy, FilterText, tagsApplied, ratingApplied, ratingZero, indexes, indexes2, fullAlbums.Checked);
                }
            }
            else if (_curBrowser == 2)
            {
                r.p2Type = (short)b2_type;
                r.p2Id = b2_id;
                // A missing album simply leaves the description empty. The "*" page is excluded
                // here because it is not a real album key.
                if (b2_type == b2pageType.albumPage && b2_id != "*")
                {
                    Album al = MyMusic._albums[b2_id];
                    if (al != null)
                    {
                        description = al.TitledArtists + " - " + al.Name + " (Album Page)";
                    }
                }
                else if (b2_type == b2pageType.albumPage && b2_id == "*")
                {
                    // The filtered-tracks page reuses the filter subtitle. Each ", f" in it
                    // becomes "Tracks f", so the text reads as a track list rather than a
                    // continuation.
                    description = hgen.filterSubTitle(FilterText, tagsApplied, ratingApplied, ratingZero).Replace(", f", "Tracks f");
                }
                else if (b2_type == b2pageType.artistPage)
                {
                    description = b2_id + " (Artist Page)";
                }
                else if (b2_type == b2pageType.statsPage)
                {
                    description = "Library Statistics";
                }
            }
            else if (_curBrowser == 3)
            {
                description = "";
                // Web pages store only their absolute URL and get an empty description.
                r.p3Url = thirdBrowser.Source.AbsoluteUri.ToString();
            }
            else if (_curBrowser == 4)
            {
                // Track pages store the track's database id, which GoBookmark looks up in
                // MyMusic._tracks.
                description = _currentTrack.PrimaryAttribute + " - " + _currentTrack.Name + " (Track Page)";
                r.p4TrackId = _currentTrack.TrackDatabaseID;
            }
            r.Description = description;
            return r;
        }



        private void bookmark_Click(object sender, EventArgs e)
        {
            // Bookmark menu items carry their row in Tag, so the click opens that row directly and
            // adds it to the trail.
            BookmarkDB.BookmarkRow r = (BookmarkDB.BookmarkRow)((ToolStripMenuItem)sender).Tag;
            GoBookmark(r, true);
        }

        /// <summary>
        /// Restores the view stored in a bookmark row. Unless keepFilter is set, it first restores
        /// the filter text, modes, theme, tags and ratings. It then opens the stored page type.
        /// addToTrail picks the navigation methods that go through the trail rather than plain
        /// display. _curPage is set to the row at the end.
        /// </summary>
        void GoBookmark(BookmarkDB.BookmarkRow r, bool addToTrail, bool keepFilter = false)
        {
            if (r == null) { return; }

            if (!keepFilter)
            {
                FilterText = r.Isp1FilterNull() ? "" : r.p1Filter;
                // Setting oldFilter to the restored text means a later doSearch with the same text
                // does not reset the hierarchical filter state.
                oldFilter = FilterText;
                filter.Text = FilterText;
                
                // modeM is written straight to MyMusic. The other modes go through their option
                // controls, and only modes stored in the row are changed. showMode then applies
                // the result.
                if (!r.IsmodeMNull()) { MyMusic.ModeM = r.modeM; }
                if (!r.IsmodeRNull()) { oRockpop.Checked = r.modeR; }
                if (!r.IsmodeCNull()) { oClassical.Checked = r.modeC; }
                if (!r.IsmodeJNull()) { oJazz.Checked = r.modeJ; }
                if (!r.IsmodeANull()) { oAudiobook.Checked = r.modeA; }
                showMode();
                // The theme is read again only when one of the classical, jazz or audiobook
                // categories is enabled, since those settings are what make the theme depend on
                // the mode just restored.
                if (Muso.Properties.Settings.Default.classicalSpecialized || Muso.Properties.Settings.Default.jazzCategory || Muso.Properties.Settings.Default.audiobookCategory)
                {
                    string t = RetrieveTheme();
                    themeCombo.Text = t;  // after mode 
                }

                // Restore the tagging
                if (r.Isp1Tags1Null() || (r.p1Tags1 == 0 && r.p1Tags2 == 0))
                {
                    tagsApplied = null;
                    showTagsApplied();
                }
                else
                {
                    // The tags panel is opened when a stored tag filter is restored, and likewise
                    // below when a rating or unrated flag is stored, so the restored filter is
                    // visible.
                    tagsApplied = new BitArray(new int[] { r.p1Tags1, r.p1Tags2 });
                    if (! tagsOpen)
                    {
                        tagsOpen = true;
                        this.tagsToggle.Image = Muso.Properties.Resources.x_up;
                        showTags(false);
                    }
                    showTagsApplied();
                }
                // restore ratings
                if (!r.Isp1RatingNull())
                {
                    ratingApplied = r.p1Rating;
                    if (!tagsOpen)
                    {
                        tagsOpen = true;
                        this.tagsToggle.Image = Muso.Properties.Resources.x_up;
                        showTags(false);
                    }
                }
                else
                {
                    ratingApplied = 0;
                }
                if (!r.Isp1UnratedNull())
                {
                    ratingZero = r.p1Unrated;
                    if (!tagsOpen)
                    {
                        tagsOpen = true;
                        this.tagsToggle.Image = Muso.Properties.Resources.x_up;
                        showTags(false);
                    }
                }
                else
                {
                    ratingZero = false;
                }

                showRatingApplied();
                checkFiltered();
            }

            if (r.PageType == 1)
            {
                GroupBy = (GroupCollection.GroupField)r.p1GroupBy;
                GroupSortBy = (AlbumCollection.SortField)r.p1GrouPSortBy;
                SortBy = (AlbumCollection.SortField)r.p1SortBy;

                if (GroupBy == GroupCollection.GroupField.Hierarchical)
                {
                    // The stored level string is split back into the list, and the chosen values
                    // are reset to an empty list, so the restored tree starts at its top level.
                    hierLevels = r.hierLevels.Split(new char[] { '|' }).ToList();
                    hierValues = new List<string>();
                    hier_BuildTree();
                }

                checkFiltered();
                Cursor.Current = Cursors.WaitCursor;
                showAlbums(null, true);
                Cursor.Current = Cursors.Default;
            }
            else if (r.PageType == 2)
            {
                b2pageType pt = (b2pageType)r.p2Type;
                if (pt == b2pageType.albumPage)
                {
                    // The filtered-tracks page "*" is always shown directly with showAlbum. Real
                    // album ids go through GoAlbum when trail recording is wanted.
                    if (addToTrail && r.p2Id != "*")
                    {
                        GoAlbum(r.p2Id);
                    }
                    else
                    {
                        showAlbum(r.p2Id);
                    }
                }
                else if (pt == b2pageType.artistPage)
                {
                    if (addToTrail)
                    {
                        GoArtist(r.p2Id);
                    }
                    else
                    {
                        showArtist(r.p2Id);
                    }
                }
                else if (pt == b2pageType.statsPage)
                {
                    showStats(addToTrail);
                }
            }
            else if (r.PageType == 3)
            {
                // The stored URL is kept in last3BUrl only when the trail is not being extended.
                // An empty URL leaves the current page as it is.
                if (!addToTrail)
                {
                    last3BUrl = r.p3Url;
                }
                if (!string.IsNullOrEmpty(r.p3Url))
                {
                    this.thirdBrowser.Source = new Uri(r.p3Url);
                    showBrowser(3);
                }
            }
            else if (r.PageType == 4)
            {
                // A track id no longer in MyMusic._tracks shows nothing, but the row still becomes
                // _curPage below.
                if (MyMusic._tracks.ContainsKey(r.p4TrackId))
                {
                    showBrowser((int)BrowserPage.NowPlaying);
                    Track t = MyMusic._tracks[r.p4TrackId];
                    if (addToTrail)
                    {
                        GoTrack(t, false);
                    }
                    else
                    {
                        showTrack(t, false);
                    }
                }
            }
            // This runs for every row, including one whose page could not be shown, so _curPage
            // always matches the last bookmark requested.
            _curPage = r;
        }

        private void dbPanel_Paint(object sender, PaintEventArgs e)
        {

        }

        private void toggleView_Click(object sender, EventArgs e)
        {

        }

        private void allAlbumsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FindArtwork(false, true, 1);
        }

        private void FULLAlbumsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FindArtwork(false, true, 0);
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string srcVar = " (free)";
            // The build number is the executing assembly's version. The null-conditional yields
            // null when no version is present, and that null adds nothing to the concatenated
            // text.
            MessageBox.Show("fenlabex\n\nVersion " + MyMusic.Version + "\n\nBuild " + Assembly.GetExecutingAssembly().GetName().Version?.ToString() + "\n\n" + srcVar, "Help/About");
        }
        private void toolStripMenuItem5_Click(object sender, EventArgs e)
        {

        }

        private void clearDatabaseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // CheckSave runs whichever answer is given, so the buttons also reflect the state
            // after a cancelled prompt.
            if (MessageBox.Show("This will clear your database of all tracks. Are you sure you want to do this?", "Clear Database", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Yes)
            {
                MyMusic.ClearDatabase();
                doReload(true);
            }
            this.CheckSave();
        }
        private void browseLink5_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            linkBrowse(GroupCollection.GroupField.Composer);
        }

        private void volUp_Click(object sender, EventArgs e)
        {
            if (Player != null)
            {
                // Volume moves in steps of 5, clamped to 0–100. At 97, Up gives 102, which is
                // capped at 100. At 3, Down gives -2, which becomes 0.
                int volume = Player.GetVolume();
                volume = volume + 5;
                if (volume > 100) { volume = 100;}
                Player.SetVolume(volume);
            }
        }

        private void volDown_Click(object sender, EventArgs e)
        {
            if (Player != null)
            {
                int volume = Player.GetVolume();
                volume = volume - 5;
                if (volume < 0) { volume = 0; }
                Player.SetVolume(volume);
            }
        }

        private void volUp_MouseDown(object sender, MouseEventArgs e)
        {

        }

        private void goPlaylist_Click(object sender, EventArgs e)
        {
            // checkStart and checkEnd bracket the whole action, including the early exits when
            // there is no player or it is not connected.
            checkStart();
            if (Player != null)
            {
                if (Player.IsConnected())
                {
                    if (Player is SlimServerPlayer)
                    {
                        // For this player type, the player's web interface is opened at the
                        // configured host and web port. The saved user name and password are put
                        // in front of the host only when both are non-empty.
                        string cmd = string.Format("http://{0}:{1}", Properties.Settings.Default.ssHost, Properties.Settings.Default.wsPort);
                        if (Properties.Settings.Default.secUser != "" && Properties.Settings.Default.secPass != "")
                        {
                            cmd = string.Format("http://{0}:{1}@{2}:{3}", Properties.Settings.Default.secUser, Properties.Settings.Default.secPass, Properties.Settings.Default.ssHost, Properties.Settings.Default.wsPort);
                        }
                        ClickLink(cmd); // direct, as ClickLink is routed out to player
                    }
                    else
                    {
                        // Player types other than SlimServerPlayer are simply focused.
                        Player.Focus();
                    }
                }
            }
            checkEnd();
        }

        private void q10_Click(object sender, EventArgs e)
        {
            wizMain();
        }

        /// <summary>
        /// Each of these grid options re-runs the database query so the grid follows the checkbox
        /// state at once.
        /// </summary>
        private void justImported_CheckedChanged(object sender, EventArgs e)
        {
            queryDB();
        }

        private void justViewed_CheckedChanged(object sender, EventArgs e)
        {
            queryDB();
        }

        private void filtered_CheckedChanged(object sender, EventArgs e)
        {
            queryDB();
        }

        /// <summary>
        /// Plays a wizard selection for the artists of the page in view: the album's titled
        /// artists, the artist page's id or the current track's primary attribute. Holding Ctrl
        /// resets the wizard first. Pages outside these cases leave artists empty, so nothing is
        /// played.
        /// </summary>
        public void wizArtist()
        {
            string artists = "";
            if ((Control.ModifierKeys & Keys.Control) != 0)
            {
                hgen.ResetWiz();
            }
            if (_curBrowser == 2 && _curPage.p2Type == (int)b2pageType.albumPage)
            {
                artists = MyMusic._albums[_currentAlbumID].TitledArtists;
            }
            else if (_curBrowser == 2 && _curPage.p2Type == (int)b2pageType.artistPage)
            {
                artists = _curPage.p2Id;
            }
            else if (_curBrowser == 4)
            {
                artists = _currentTrack.PrimaryAttribute;
            }
            if (!string.IsNullOrEmpty(artists))
            {
                PlayWizArtists(artists,false);
            }
        }
        /// <summary>
        /// Builds a delimited list of similar artists for the artists of the page in view and plays
        /// the wizard with it. Only similar artists that have a group in MyMusic._artistGroups are
        /// kept, and each is kept only once. The starting artists are included only when the
        /// similarity lookup returns them.
        /// </summary>
        public void wizSimilar(string artistKey)
        {
            bool classical = false;
            string artists = "";
            LogDebug.WriteLine("wizSimilar: {0}", artists);
            if ((Control.ModifierKeys & Keys.Control) != 0)
            {
                hgen.ResetWiz();
            }
            if (_curBrowser == 2 && _curPage.p2Type == (int)b2pageType.albumPage)
            {
                var album = MyMusic._albums[_currentAlbumID];
                artists = album.TitledArtists;
                classical = album.IsClassical;
            }
            else if (_curBrowser == 2 && _curPage.p2Type == (int)b2pageType.artistPage)
            {
                artists = artistKey;
            }
            else if (_curBrowser == 4)
            {
                artists = _currentTrack.PrimaryAttribute;
                classical = _currentTrack.IsClassicalTrack;
            }
            if (!string.IsNullOrEmpty(artists))
            {
                var expandedArtists = "";
                foreach (string artist in MyMusic.AllItems(artists))
                {
                    LogDebug.WriteLine("+ sim artists than {0}", artist);
                    // The minimum match threshold is 70, raised to 80 when the album or track is
                    // classical, so fewer, closer matches are accepted.
                    int minMatch = 70;
                    if (classical)
                    {
                        minMatch = 80;
                    }
                    var sim = AlbumDataManager.GetLastFMSimilarArtists(artist, minMatch, 7);
                    if (sim.Count > 0)
                    {
                        foreach (var o in sim.Values)
                        {
                            string sa = MyMusic.ArtistKey(o.ToString());
                            // Each similar name is first turned into an artist key, and the
                            // duplicate check and group lookup use that key. After the artists "a"
                            // and "b" are kept, the string is Delimiters[0] + "a" + Delimiters[0]
                            // + "b".
                            if (! MyMusic.ItemInItems(sa,expandedArtists))
                            {
                                if (MyMusic._artistGroups.FindGroup(sa) != null)
                                {
                                    expandedArtists = expandedArtists + string.Format("{0}{1}", MyMusic.Delimiters[0], sa); // start with a delimiter so a name doesn't match part of a longer one
                                    LogDebug.WriteLine(".{0} added to expandedArtists", sa);
                                }
                                else
                                {
                                    LogDebug.WriteLine(".{0} has no music in fenlabex", sa);
                                }
                            }
                            else
                            {
                                LogDebug.WriteLine(".{0} already in expandedArtists", sa);
                            }
                        }
                    }
                }
                // The expanded list is played even when no similar artist was kept, in which case
                // an empty string is passed.
                PlayWizArtists(expandedArtists, true);
            }
        }

    }
}
