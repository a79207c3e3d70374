/*
 * Bulk tag editing for the music grid and album context menus, plus a few unrelated form handlers.
 * Search/replace and column swap/move edit the TrackRow objects behind the selected grid rows and
 * reveal writeApply once a row is Modified. Writing tags to files runs in two ways: for one album
 * on a BackgroundWorker, or for the grid selection directly on the UI thread. The album path
 * shares fields with its handlers: staticTags, dynamicTags and tagsAlbum are set before the worker
 * starts, and the counters and errs are filled by DoWork and read by the completion handler.
 * Attribute submenus rebuild on each opening and fill their item lists on first expansion.
 */
using MP3db;
using Muso.Properties;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CustomControlLibrary;
using CustomFunctions;

namespace Muso
{
    public partial class BrowserForm : Form
    {
        private void navPanel_Paint(object sender, PaintEventArgs e)
        {
            using (Pen p = new Pen(Color.FromArgb(0xbb, 0xbb, 0xbb)))
            {
                // Draws a grey vertical line one pixel inside navPanel's right edge, running from
                // its Top to its Bottom; the using block disposes the pen after each paint.
                e.Graphics.DrawLine(p, new Point(navPanel.Right - 1, navPanel.Top), new Point(navPanel.Right - 1, navPanel.Bottom));
            }

        }




        private void lpSectionPaint(object sender, PaintEventArgs e)
        {
        }

        private void doReplace_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // An empty search text does nothing, but an empty replaceText is allowed and deletes
            // the match. For example, Title "Live at Home" with search "Live " and an empty
            // replace becomes "at Home".
            if (!string.IsNullOrEmpty(searchText.Text))
            {
                // Any exception silently ends the loop. Rows already edited keep their new values.
                try
                {
                    foreach (DataGridViewRow dataGridViewRow in mdbView.SelectedRows)
                    {
                        // Only rows bound to a DataRowView are edited; any other row in the
                        // selection is skipped.
                        if (dataGridViewRow.DataBoundItem is DataRowView){
                            // Edits go straight into the bound TrackRow, so the grid shows them at
                            // once and the row's state becomes Modified.
                            MusicDB.TrackRow TrackRow = (MusicDB.TrackRow)((DataRowView)(dataGridViewRow.DataBoundItem)).Row;
                            if (TrackRow.Title.ContainsIgnoreCase(searchText.Text))
                            {
                                TrackRow.Title = TrackRow.Title.Replace(searchText.Text, replaceText.Text);
                            }
                            if (TrackRow.Album.ContainsIgnoreCase(searchText.Text))
                            {
                                TrackRow.Album = TrackRow.Album.Replace(searchText.Text, replaceText.Text);
                            }
                            if (TrackRow.GroupHeader.ContainsIgnoreCase(searchText.Text))
                            {
                                TrackRow.GroupHeader = TrackRow.GroupHeader.Replace(searchText.Text, replaceText.Text);
                            }
                            if (TrackRow.Artist.ContainsIgnoreCase(searchText.Text))
                            {
                                TrackRow.Artist = TrackRow.Artist.Replace(searchText.Text, replaceText.Text);
                            }
                            if (TrackRow.AlbumArtist.ContainsIgnoreCase(searchText.Text))
                            {
                                TrackRow.AlbumArtist = TrackRow.AlbumArtist.Replace(searchText.Text, replaceText.Text);
                            }
                            // The Apply link is only ever revealed here, never hidden. A row whose
                            // state stays Added or Unchanged does not trigger it.
                            if (TrackRow.RowState == DataRowState.Modified)
                            {
                                writeApply.Visible = true;
                            }
                        }
                    }
                }
                catch
                {
                }
            }
        }

        private void swapmove_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (fromColumn.SelectedItem != null)
            {
                if (toColumn.SelectedItem != null)
                {
                    try
                    {
                        // The combo texts become column names by removing spaces, so "Album
                        // Artist" becomes AlbumArtist. A few display names are then mapped to
                        // different columns below.
                        string from = fromColumn.SelectedItem.ToString().Replace(" ", "");
                        string to = toColumn.SelectedItem.ToString().Replace(" ", "");
                        // Performer is shown to the user but stored in the Soloist column.
                        if (from == "Performer")
                        {
                            from = "Soloist";
                        }
                        if (from == "TrackNotes")
                        {
                            from = "Lyrics";
                        }
                        else if (from.Contains("Custom"))
                        {
                            // Keeps "Custom" plus the next two characters and trims a closing
                            // bracket. "Mood (Custom3)" gives "Custom3)" and then "Custom3"; "X
                            // (Custom12)" gives "Custom12". If fewer than 8 characters follow
                            // "Custom", Substring throws and the catch ends the whole operation.
                            from = from.Substring(from.IndexOf("Custom"), 8).TrimEnd(new char[] { ')' });
                        }
                        if (to == "Performer")
                        {
                            to = "Soloist";
                        }
                        if (to == "TrackNotes")
                        {
                            to = "Lyrics";
                        }
                        else if (to.Contains("Custom"))
                        {
                            to = to.Substring(to.IndexOf("Custom"), 8).TrimEnd(new char[] { ')' });
                        }
                        // A swap needs the link named "swap" and a source other than FileName.
                        // Every other case, including a swap from FileName, copies the value
                        // instead.
                        bool doSwap = ((LinkLabel)sender).Name == "swap" && from != "FileName";
                        foreach (DataGridViewRow dataGridViewRow in mdbView.SelectedRows)
                        {
                            if (dataGridViewRow.DataBoundItem is DataRowView)
                            {
                                MusicDB.TrackRow TrackRow = (MusicDB.TrackRow)((DataRowView)(dataGridViewRow.DataBoundItem)).Row;
                                if (doSwap)
                                {
                                    // The old target value is kept as a string, so a null target
                                    // is written back to the source as an empty string.
                                    string oldTo = TrackRow[to].ToString();
                                    TrackRow[to] = TrackRow[from];
                                    TrackRow[from] = oldTo;
                                }
                                else
                                {
                                    // A move copies the value; the source column keeps its own
                                    // value.
                                    TrackRow[to] = TrackRow[from];
                                }
                                if (TrackRow.RowState == DataRowState.Modified)
                                {
                                    writeApply.Visible = true;
                                }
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
        /// Both recalculations run on each resize, so the child panels and the playlist height
        /// follow the left panel's new size.
        /// </summary>
        private void flowPanelLeft_Resize(object sender, EventArgs e)
         {
            sizeFlowPanels();
            sizePlaylist();
        }

        /// <summary>
        /// Stretches every child of flowPanelLeft to the panel's width. A failure is only logged.
        /// </summary>
        private void sizeFlowPanels()
        {
            try
            {
                foreach (var panel in flowPanelLeft.Controls)
                {
                    ((Control)panel).Width = flowPanelLeft.Width;
                }
            }
            catch (Exception ex)
            {
                LogDebug.WriteLine("Exception in sizeFlowPanels: " + ex.Message);
            }
        }

        private void sizePlaylist()
        {
            try
            {

                // The playlist fills the parent from its own top down, less the process panel when
                // that panel is visible. Example: parent 600, Top 200 and a visible 40-pixel
                // process panel give 600 - 200 - 40 = 360.
                playlistPanel.Height = playlistPanel.Parent.Height - playlistPanel.Top - (processPanel.Visible ? processPanel.Height : 0);
            }
            catch (Exception ex)
            {
                LogDebug.WriteLine("Exception in sizePlaylist: " + ex.Message);
            }
        }


        /// <summary>
        /// Writes file tags for the right-clicked album on a background worker so the UI stays
        /// responsive.
        /// </summary>
        private void writeTagsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Only one background process may run at a time; a busy state ignores the click.
            if (this.processBusy())
            {
                return;
            }
            // The menu item that was clicked decides the tag kinds: the all-tags item sets both
            // flags, and the other two items set one flag each.
            staticTags = (sender == staticTagsOnlyToolStripMenuItem1 || sender == allTagsToolStripMenuItem);
            dynamicTags = (sender == allTagsToolStripMenuItem || sender == dynamicTagsToolStripMenuItem);

            // The confirmation is shown once; after a Yes, later album writes skip it. Nothing
            // here resets saidYes2, and it is separate from saidYes, which the grid-selection
            // writer uses.
            if (!saidYes2)
            {
                if ((staticTags & dynamicTags ? MessageBox.Show("This function writes track info (for the album) back to the file tags, including both static & dynamic tags." + "\n\n" + "Do you wish to proceed?", "Write All Tags Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Question) :
                    (staticTags ? MessageBox.Show("This function writes static track info (for the album: those edited via database view) back to the file tags, excluding dynamic tags." + "\n\n" + "Do you wish to proceed?", "Write Static Tags Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Question) :
                    MessageBox.Show("This function writes dynamic track info (for the album: rating, play count, last played and any lyrics) back to the file tags, excluding static tags." + "\n\n" + "Do you wish to proceed?", "Write Dynamic Tags Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Question))) == DialogResult.No)
                {
                    return;
                }
                saidYes2 = true;
            }
            // The album is kept in a field so DoWork and the completion handler both work on the
            // same album, even if another album is right-clicked meanwhile.
            tagsAlbum = MyMusic._albums[_rClickAlbumID];
            // A fresh worker is made for each run, so handlers from a previous run are not carried
            // over.
            expWorker2 = new BackgroundWorker();
            expWorker2.DoWork += ew_DoWork2;
            expWorker2.WorkerReportsProgress = true;
            expWorker2.WorkerSupportsCancellation = true;
            // The worker supports cancellation, which DoWork checks between tracks. RunWorkerAsync
            // is called only after both handlers are attached, so no progress or completion event
            // is missed.
            this.processStart("Writing tags for album ...", ProgressBarStyle.Marquee, expWorker2);
            expWorker2.ProgressChanged += ew_ProgressChanged2;
            expWorker2.RunWorkerCompleted += ew_RunWorkerCompleted2;
            expWorker2.RunWorkerAsync();
        }

        private void ew_RunWorkerCompleted2(object sender, RunWorkerCompletedEventArgs e)
        {
            // The process UI is released before anything else, so a cancelled run also clears it.
            processEnd();
            if (e.Cancelled)
            {
                ShowStatus("Writing tags cancelled.", null);
                return;
            }
            // The folder suffix stays empty unless something changed and the player is the
            // SlimServer type.
            string changedFolders = "";
            if (changedCount > 0 && Player is SlimServerPlayer)
            {
                SlimServer.SlimServerAPI mySS = ((SlimServerPlayer)Player).mySS;
                ArrayList paths = new ArrayList();
                // Collects each distinct folder of the album's tracks. An album spread over CD1
                // and CD2 folders gives two entries, so two rescan commands are sent.
                foreach (Track track in tagsAlbum.UnsortedTracks)
                {
                    string dir = Pathing.GetDirectoryName(track.FullPath);
                    if (!paths.Contains(dir))
                    {
                        paths.Add(dir);
                    }
                }
                foreach (string path in paths)
                {
                    string serverPath = MP3db.HTMLGenerator.scPath(path);
                    if (mySS.IsConnected)
                    {
                        // escaped like every path the server is sent: a space would end the term
                        string ss = string.Format("musicfolder 0 999 url:{0}", myFormatting.SQEncode(serverPath));
                        LogDebug.WriteLine(ss);
                        LogDebug.WriteLine(mySS.Send(ss));
                    }
                }
                // The count reflects the folders collected, whether or not each send ran.
                changedFolders = $". Pushed {paths.Count} folder(s) to LMS.";
            }
            // The counters read here were filled by DoWork; the completion event runs after DoWork
            // has finished.
            ShowStatus($"Written Tags: {changedCount} changed, {nochangeCount} not changed, {errCount} errors{changedFolders}", null);
            if (errCount > 0)
            {
                // errs holds one line per failed track, built in DoWork.
                MessageBox.Show(errs, errCount.ToString() + " Write Tag Errors:");
            }
        }

        private void ew_ProgressChanged2(object sender, ProgressChangedEventArgs e)
        { // The progress percentage is a property of e 
            // UserState is the three-element array from DoWork, in the order changed, not changed,
            // errors. ProgressPercentage carries the running number of tracks handled, not a
            // percentage.
            int[] userState = (int[])e.UserState;
            string stats = $"{userState[0]} changed, {userState[1]} not changed, {userState[2]} errors";
            this.processProgress(e.ProgressPercentage, stats);
        }

        private void ew_DoWork2(object sender, DoWorkEventArgs e)
        {
            // Counters and error text are reset at the start of each run on the worker thread.
            // Their values from the previous run stay visible until then.
            nochangeCount = 0; changedCount = 0; errCount = 0;
            errs = "";
            foreach(Track track in tagsAlbum.UnsortedTracks)
            {
                // A track whose file is missing is skipped and counted in none of the totals.
                if (System.IO.File.Exists(HTMLGenerator.musoPath(track.FullPath)))
                {
                    string infoChanged, errInfo;
                    // WriteTags is called with true as its third argument, unlike
                    // WriteSelectedTags, which passes staticTags there.
                    track.WriteTags(staticTags, dynamicTags, true, out infoChanged, out errInfo);
                    // A track that reports a change counts as changed even if it also returned
                    // error text. Error text alone counts as an error, and neither counts as no
                    // change.
                    if (infoChanged != "")
                        changedCount += 1;
                    else if (errInfo != "")
                    {
                        errCount += 1;
                        errs += errInfo + "\n";
                    }
                    else
                        nochangeCount += 1;
                    // A new array is sent with each report, so the UI thread never reads the
                    // counters while they are being updated.
                    expWorker2.ReportProgress(changedCount + nochangeCount + errCount, new int[] { changedCount, nochangeCount, errCount });
                }
                // Cancellation is checked after each track, so the current track always finishes
                // writing first.
                if (expWorker2.CancellationPending)
                {
                    break;
                }

            }
        }

        private void themeCombo_DropDown(object sender, EventArgs e)
        {
            // The theme list is reloaded each time the combo opens.
            GetThemes(true);
        }
        private void theme_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The chosen theme is saved and stored, then appearance and a full reload are applied.
            // checkBackground is set before SetAppearance so the background is rechecked with the
            // new theme.
            SaveTheme(themeCombo.Text);
            theme = themeCombo.Text;
            checkBackground = true;
            SetAppearance();
            doReload(true, true);
        }

        private void themeCombo_Click(object sender, EventArgs e)
        {
        }

        private void refreshPlaylist_Click(object sender, EventArgs e)
        {
            // Players that cannot report their playlist ignore the refresh.
            if (Player.SupportsGetPlaylist)
            {
                refreshQPlaylist();
            }
        }

        /// <summary>
        /// Fetches the player's playlist on a background worker. No completion handler is attached;
        /// the result arrives through the Player_PlaylistUpdated event.
        /// </summary>
        private void refreshQPlaylist()
        {
            // get the player playlist
            LogDebug.WriteLine("refreshQPlaylist");
            BackgroundWorker playlistWorker = new BackgroundWorker();
            playlistWorker.DoWork += RpWorker_DoWork;
            playlistWorker.RunWorkerAsync();
            LogDebug.WriteLine("refreshQPlaylist called async");
        }

        private void RpWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            Player.GetPlaylist();
            LogDebug.WriteLine("refreshQPlaylist done");
        }

        private void Player_PlaylistUpdated(object sender, PlaylistEventArgs e)
        {
            LogDebug.WriteLine("% Player_PlaylistUpdated, {0} paths", e.tracks.Count);
            // The path list is copied before any thread hop, so the loop works on this snapshot.
            var arr = e.tracks.ToArray();
            // Events raised off the UI thread are marshalled onto it with a blocking Invoke. The
            // current call then returns so the queue is built only once.
            if (queue.InvokeRequired)
            {
                queue.Invoke(new PlaylistUpdatedHandler(Player_PlaylistUpdated), sender, e);
                return;
            }
            try
            {
                // The queue is cleared and rebuilt from the player's list rather than merged with
                // it.
                this.PlaylistCleared();
                queue.SuspendLayout();
                foreach (string encodedPath in arr)
                {
                    string path = myFormatting.SQDecode(encodedPath).Replace("file://", "").Replace("/", "\\").Replace("%20", " ");
                    // A path shorter than three characters throws here. The catch logs it and
                    // skips the rest of the list.
                    if (path.Substring(2, 1) == ":")
                    {
                        path = path.Substring(1);
                    }
                    Track track = Helper.GetTrackFromPath(path);
                    if (track == null)
                    {
                        LogDebug.WriteLine("% Player_PlaylistUpdated, cant find {0}", path);
                        // A track that is not in the library is still shown, by the last segment
                        // of its path, so the queue length matches the player's list.
                        var title = path.Split(new char[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries).Last();
                        queue.Items.Add(title);
                    }
                    else
                    {
                        LogDebug.WriteLine("% Player_PlaylistUpdated, invoke AddToQueue", path);
                        this.AddToQueue(track, "", -1);
                    }
                }

            }
            catch (Exception ex)
            {
                LogDebug.WriteLine("refreshLMSPlaylist:" + ex.Message);
            }
            // ResumeLayout runs after the catch, so layout resumes even when the loop failed.
            queue.ResumeLayout();

        }

        private void staticTagsOnlyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WriteSelectedTags(true, false);
        }
        private void dynamicTagsOnlyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WriteSelectedTags(false, true);
        }
        private void staticDynamicTagsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WriteSelectedTags(true, true);
        }
        /// <summary>
        /// Writes tags synchronously for the grid rows selected, with a wait cursor, and reports
        /// the totals in a message box.
        /// </summary>
        private void WriteSelectedTags(bool staticTags, bool dynamicTags)
        {
            // As with the album writer, Yes is asked only once. This method uses saidYes, its own
            // flag.
            if (!saidYes)
            {
                if (MessageBox.Show((staticTags & dynamicTags ? "This function writes track info (for selected tracks in the grid) back to the file tags, including dynamic tags." :
                    (staticTags ? "This function writes static track info (for selected tracks in the grid) back to the file tags, excluding dynamic tags." :
                    "This function writes dynamic track info (for selected tracks in the grid) to RATING, LAST_PLAYED, PLAY_COUNTER & LYRICS tags.")) + "\n\n" + "Do you wish to proceed?", "Write Tags Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    return;
                }
                saidYes = true;
            }


            Cursor.Current = Cursors.WaitCursor;
            int numErrors = 0;
            int numChanged = 0;
            int numNotChanged = 0;
            string errs = "";
            foreach (DataGridViewRow dataGridViewRow in mdbView.SelectedRows)
            {
                if (dataGridViewRow.DataBoundItem is DataRowView)
                {
                    MusicDB.TrackRow trackRow = (MusicDB.TrackRow)((DataRowView)(dataGridViewRow.DataBoundItem)).Row;
                    // Rows whose file does not exist are skipped silently and counted in no total.
                    if (System.IO.File.Exists(HTMLGenerator.musoPath(trackRow.FullPath)))
                    {
                        // The grid row is matched to its in-memory Track by TrackID. A row with no
                        // such Track counts as an error with its path in the message.
                        Track track = MyMusic._tracks.ContainsKey(trackRow.TrackID) ? MyMusic._tracks[trackRow.TrackID] : null;
                        if (track != null)
                        {

                            string infoChanged, errInfo;
                            // The third argument follows staticTags, so a dynamic-only write
                            // passes false there.
                            track.WriteTags(staticTags, dynamicTags, staticTags, out infoChanged, out errInfo);

                            if (infoChanged != "")
                            {
                                numChanged++;
                            }
                            else if (errInfo != "")
                            {
                                numErrors++;
                                errs += errInfo + "\n";
                            }
                            else
                            {
                                numNotChanged++;
                            }
                        }
                        else
                        {
                            numErrors++;
                            errs += "Track id " + trackRow.TrackID.ToString() + " not found for " + trackRow.FullPath + "\n";
                        }
                    }

                }
            }
            Cursor.Current = Cursors.Default;
            MessageBox.Show($"Changed {numChanged}, {numErrors} errors, {numNotChanged} no change needed", "Write Tag Results");
            if (numErrors > 0)
            {
                MessageBox.Show(errs, numErrors.ToString() + " Write Tag Errors:");
            }
        }
        private void groupByAlbum_CheckedChanged(object sender, EventArgs e)
        {
            // The grouper is created once and reused for later toggles.
            if (grouper == null)
            {
                grouper = new DataGridViewGrouper(mdbView);
            }
            if (groupByAlbum.Checked)
            {
                // Rows are grouped by the AlbumKey column. When Collapse All is checked, groups
                // start collapsed.
                grouper.SetGroupOn("AlbumKey");
                grouper.DisplayGroup += grouper_DisplayGroup;
                if (collapseAllToolStripMenuItem.Checked)
                {
                    grouper.CollapseAll();
                }
            }
            else
            {
                // Unchecking removes the grouping; the grouper object is kept for later use.
                grouper.RemoveGrouping();
            }
        }
        private void collapseAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (grouper != null)
            {
                this.grouper.CollapseAll();
            }
        }
        private void expandAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (grouper != null)
            {
                this.grouper.ExpandAll();
            }
        }
        /// <summary>
        /// Sets the look and text of each album group header. The value shown is built from the
        /// album matching the group key.
        /// </summary>
        private void grouper_DisplayGroup(object sender, GroupDisplayEventArgs e)
        {
            e.BackColor = Color.LemonChiffon;
            e.ForeColor = Color.Black;
            e.Font = new Font("Arial", 11F);
            e.Header = "Album:";
            e.Summary = "(" + e.Group.Count.ToString() + " tracks)";
            string val = e.Value.ToString();
            if (MyMusic._albums.ContainsKey(val))
            {
                Album album = MyMusic._albums[val];
                // Joins name, artists and other contributors, adding the " - " only when both
                // sides exist. "Kind of Blue", "Miles Davis" and contributors ["Bill Evans"] give
                // "Kind of Blue - Miles Davis [Bill Evans]"; with an empty name the result is
                // "Miles Davis". An unknown key leaves DisplayValue unchanged.
                e.DisplayValue = (string.IsNullOrEmpty(album.Name) ? "" : album.Name) + (!string.IsNullOrEmpty(album.Name) && !string.IsNullOrEmpty(album.TitledArtists) ? " - " : "") + (string.IsNullOrEmpty(album.TitledArtists) ? "" : album.TitledArtists) + (album.OtherContributors.Count == 0 ? "" : " [" + string.Join(", ", album.OtherContributors) + "]");


            }

            e.Cancel = false;
        }
        /// <summary>
        /// Rebuilds the attribute submenu on every opening, and only when BralenixOnly is set. The
        /// Composer, Label and Compilation items start empty and are filled by their
        /// DropDownOpening handlers.
        /// </summary>
        private void SetBralenixAlbumOptions()
        {
            if (MyMusic.BralenixOnly)
            {
                setAttributeToolStripMenuItem.Visible = true;
                setAttributeToolStripMenuItem.DropDownItems.Clear();
                var mi = new ToolStripMenuItem("Composer");
                setAttributeToolStripMenuItem.DropDownItems.Add(mi);

                // One submenu per initial letter A to Z. Composer names are added only when a
                // letter is opened.
                for (char letter = 'A'; letter <= 'Z'; letter++)
                {
                    var mLetter = new ToolStripMenuItem(letter.ToString());
                    mi.DropDownItems.Add(mLetter);
                    mLetter.DropDownOpening += new EventHandler(this.compmenuletter_DropDownOpening);
                }
                var milabel = new ToolStripMenuItem("Label");
                setAttributeToolStripMenuItem.DropDownItems.Add(milabel);
                milabel.DropDownOpening += new EventHandler(this.labmenu_DropDownOpening);
                var micomp = new ToolStripMenuItem("Compilation");
                setAttributeToolStripMenuItem.DropDownItems.Add(micomp);
                micomp.DropDownOpening += new EventHandler(this.compilationmenu_DropDownOpening);
                if (Muso.Properties.Settings.Default.customTags)
                {
                    try
                    {
                        // Custom tags 1 to 15 are checked. A tag gets a menu only when its field
                        // name starts with "Custom" and its header is non-empty; any exception
                        // stops the loop, and the items already added stay.
                        for (int i = 1; i <= 15; i++)
                        {
                            var custlabel = MyMusic.MusicDatabase.CustomTags.FindByCustomTagNo(i);
                            if (custlabel != null)
                            {
                                if ((!custlabel.IsFormatValueNull() && custlabel.FormatValue != "") ||
                                    (!custlabel.IsCustomTagHeaderNull() && custlabel.CustomTagHeader != ""))
                                {
                                    if (!custlabel.IsCustomTagFieldNull())
                                    {
                                        string custfield = custlabel.CustomTagField;
                                        if (custfield.StartsWith("Custom") && !custlabel.IsCustomTagHeaderNull() && custlabel.CustomTagHeader != "")
                                        {
                                            var micustmenu = new ToolStripMenuItem(custlabel.CustomTagHeader);
                                            // The field name is stored in Tag, so the value items
                                            // and set_Click know which column to write.
                                            micustmenu.Tag = custfield;
                                            setAttributeToolStripMenuItem.DropDownItems.Add(micustmenu);
                                            micustmenu.DropDownOpening += new EventHandler(this.custmenu_DropDownOpening);
                                        }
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
        }

        private void custmenu_DropDownOpening(object sender, EventArgs e)
        {
            // A submenu is filled once; because the parent rebuilds on every opening, it is
            // refilled each time the menu is shown again.
            if (((ToolStripMenuItem)sender).DropDownItems.Count == 0)
            {
                var album = MyMusic._albums[_rClickAlbumID];
                var vals = new SortedList();
                var custField = ((ToolStripMenuItem)sender).Tag.ToString();
                string fno = custField.Replace("Custom", "");
                // Selects tracks with a non-empty value in this custom column. For Custom2, a
                // classical album with a single titled artist (no ';') is further limited to that
                // composer, and quotes are doubled for the filter expression.
                string filter = "Custom" + fno + "<>''";
                if (fno == "2")
                {
                    if (album.IsClassical & album.TitledArtists != "" && !album.TitledArtists.Contains(";"))
                    {
                        filter += " and Composer='" + album.TitledArtists.Replace("'", "''") + "'";
                    }
                }

                foreach (MusicDB.TrackRow row in (MusicDB.TrackRow[])MyMusic.MusicDatabase.Track.Select(filter))
                {
                    foreach (string val in MyMusic.Split(row["Custom" + fno].ToString(), false))
                    {
                        var trimval = val.Trim();
                        // Values are unique regardless of case: the upper-case form is the key,
                        // and the first casing seen is what is shown. The SortedList orders the
                        // items by that upper-case key.
                        if (!vals.ContainsKey(trimval.ToUpper()))
                        {
                            vals.Add(trimval.ToUpper(), trimval);
                        }
                    }
                }
                var customfields = album.CustomFields;
                foreach (string val in vals.Values)
                {
                    var mi = new ToolStripMenuItem(val);
                    ((ToolStripMenuItem)sender).DropDownItems.Add(mi);
                    mi.Tag = custField;
                    // A value is checked when the album's CustomFields contains it wrapped in '|'
                    // delimiters, ignoring case.
                    if (customfields.ContainsIgnoreCase("|" + val + "|"))
                    {
                        mi.Checked = true;
                    }
                    mi.Click += new EventHandler(this.set_Click);
                }
            }
        }

        private void set_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem mi = (ToolStripMenuItem)sender;
            Album album = MyMusic._albums[_rClickAlbumID];
            // All pending changes in MusicDatabase are accepted first, so the edits below are the
            // ones left pending for CheckSave.
            MyMusic.MusicDatabase.AcceptChanges();
            foreach (Track track in album.Tracks())
            {
                // Writes the chosen text into the column named by Tag on every track of the album.
                // Clicking an already checked item writes the same value again; it does not clear
                // it.
                track.TrackRow[mi.Tag.ToString()] = mi.Text;
            }
            CheckSave();
        }
        private void compmenuletter_DropDownOpening(object sender, EventArgs e)
        {
            if (((ToolStripMenuItem)sender).DropDownItems.Count == 0)
            {
                ToolStripMenuItem mi = (ToolStripMenuItem)sender;
                Album album = MyMusic._albums[_rClickAlbumID];
                foreach (ReferenceDB.ComposerRow compRow in MyMusic.ReferenceDatabase.Composer.Rows)
                {
                    // Lists reference composers whose PersonName form begins with the opened
                    // letter. This StartsWith is case-sensitive.
                    if (AlbumCollection.PersonName(compRow.Name).StartsWith(mi.Text))
                    {
                        var mi2 = new ToolStripMenuItem(compRow.Name);
                        mi.DropDownItems.Add(mi2);
                        mi2.Tag = "Composer";
                        foreach (string comp in album.Composers)
                        {
                            // A composer is checked when it matches any of the album's composers
                            // under ArtistMatch.
                            if (MyMusic.ArtistMatch(comp, compRow.Name, false, false))
                            {
                                mi2.Checked = true;
                            }
                        }
                        mi2.Click += new EventHandler(this.set_Click);
                    }
                }
            }

        }

        private void compilationmenu_DropDownOpening(object sender, EventArgs e)
        {
            if (((ToolStripMenuItem)sender).DropDownItems.Count == 0)
            {
                ToolStripMenuItem mi = (ToolStripMenuItem)sender;
                Album album = MyMusic._albums[_rClickAlbumID];
                {
                    var mi2 = new ToolStripMenuItem("All Compilation field set");
                    mi.DropDownItems.Add(mi2);
                    mi2.Tag = "compilation";
                    // Checked only when every track already has the compilation flag set.
                    if (album.AllCompilationFlagsSet)
                    {
                        mi2.Checked = true;
                    }
                    mi2.Click += new EventHandler(this.Mi_Comp_Click);
                }
            }

        }
        private void Mi_Comp_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem mi = (ToolStripMenuItem)sender;
            Album album = MyMusic._albums[_rClickAlbumID];
            MyMusic.MusicDatabase.AcceptChanges();
            foreach (Track track in album.Tracks())
            {
                // Flips the state shown: a checked item clears the flag on all tracks, an
                // unchecked one sets it on all. The result is then saved and the view reloaded.
                track.TrackRow.Compilation = !mi.Checked;
            }
            doSave(false,false,false);
            doReload(true, false);
        }


        private void labmenu_DropDownOpening(object sender, EventArgs e)
        {
            if (((ToolStripMenuItem)sender).DropDownItems.Count == 0)
            {
                Album album = MyMusic._albums[_rClickAlbumID];
                // Distinct Label values are taken from the rows visible through the track table's
                // DefaultView, and blanks are then filtered out.
                DataTable dt = MyMusic.MusicDatabase.Track.DefaultView.ToTable(true, "Label");
                dt.DefaultView.RowFilter = "Label <> ''";
                foreach (DataRowView labl in dt.DefaultView)
                {
                    string val = labl["Label"].ToString().Trim();
                    var mi = new ToolStripMenuItem(val);
                    {
                        ((ToolStripMenuItem)sender).DropDownItems.Add(mi);
                        mi.Tag = "Label";
                        // The exact, case-sensitive match to the album's label is checked.
                        if (album.Label == val)
                        {
                            mi.Checked = true;
                        }
                        mi.Click += new EventHandler(this.set_Click);
                    }
                }
            }
        }
        private void setAttributeToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            SetBralenixAlbumOptions();
        }
        private void goUrl_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(urlAddress.Text))
            {
                return;
            }
            if (!urlAddress.Text.StartsWith("http://") && !urlAddress.Text.StartsWith("https://") && !urlAddress.Text.StartsWith("file://"))
            {
                urlAddress.Text = "http://" + urlAddress.Text;
            }
            thirdBrowser.Source = new Uri(urlAddress.Text);
            showBrowser(3);
        }
        public void rejectLastFMAlbum(string AlbumKey)
        {
            // If the album has no reference row, nothing is asked or changed.
            ReferenceDB.AlbumRow albumRow = MyMusic.GetAlbumRow(AlbumKey);
            if (albumRow != null)
            {
                DialogResult reject = System.Windows.Forms.MessageBox.Show("Always hide this summary of the album?", "Please confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (reject == DialogResult.Yes)
                {
                    // On Yes, the stored info and summary are cleared and LastFMDisable is set.
                    albumRow.LastFMDisable = true;
                    albumRow.SetAlbumInfoNull();
                    albumRow.SetAlbumSummaryNull();
                }
            }
        }

        public void rejectLastFMArtist(string ArtistKey)
        {
            // If the artist has no reference row, nothing is asked or changed; on Yes, the row is
            // marked and its stored info and summary are cleared.
            ReferenceDB.ArtistRow artistRow = MyMusic.GetArtistRow(ArtistKey);
            if (artistRow != null)
            {
                DialogResult reject = System.Windows.Forms.MessageBox.Show("Always hide the summary of this artist?", "Please confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (reject == DialogResult.Yes)
                {
                    artistRow.LastFMDisable = true;
                    artistRow.SetArtistInfoNull();
                    artistRow.SetArtistSummaryNull();
                }
            }
        }
        private void tagbasedPlaylistsToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            // Both playlist menus use the same builder. The second argument, "#" here and "$" for
            // the genre menu, selects which playlists are listed.
            BuildPlaylistMenu((ToolStripMenuItem)sender, "#");
        }

        private void genrebasedPlaylistsToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            BuildPlaylistMenu((ToolStripMenuItem)sender, "$");
        }

    }
}
