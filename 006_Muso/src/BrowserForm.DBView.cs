/*
 * Reacts to HTML fragments the generator fetches, moves between tracks, switches which browser
 * panel is visible, applies theme and font settings, shuts the form down, and drives the editable
 * track database grid. A fetched fragment is injected into the artist or now-playing browser only
 * while it still matches the album or track on show. showTrack and the prev/next methods set
 * _currentTrack and trackSource, which those checks and the track navigation rely on. showBrowser
 * is the one switch between panels, and it leaves the database panel through exitDB. The grid is
 * bound to a DataView over the Track table; its paint and click handlers compare each row's
 * Original and Current versions to mark, revert and toggle edits, and they share an 18-pixel slot
 * layout for tag icons.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.IO;
using System.Security.Permissions;
using System.Diagnostics;
using System.Windows.Forms;

using MP3db;


using ScreenSaver;

using CustomFunctions;

using Microsoft.Web.WebView2.WinForms;
using PivotViewer;


using CustomControlLibrary;
using static CustomControlLibrary.Imaging;

namespace Muso
{
    public partial class BrowserForm : Form
    {
        #region Artist Pane and track fetch handling
        /// <summary>
        /// Handles one fragment from the HTML generator. It passes the fragment to the page's
        /// injectHTML script in the browser that asked for it, then runs follow-up steps chosen by
        /// the div tag. Every exception is swallowed, so a late or malformed result cannot break
        /// the handler.
        /// </summary>
        void hgen_DivContentFetched(object sender, DivContentEventArgs e)
        {
            try
            {
                string divTag = e.htmlTag;
                string albumId = e.albumId;

                // Drops results for an album the artist browser has already left (b2_id no longer
                // matches), so old HTML does not land in the new page.
                if (secondBrowser.Visible && b2_id != albumId)
                {
                    // user has moved on elsewhere and this content is consequently defunct - ignore
                    return;
                }

                // Does the same for the now-playing browser, matching on the track's database id
                // instead of the album.
                if (npBrowser.Visible && _currentTrack.TrackDatabaseID != e.trackId)
                {
                    // user has moved on elsewhere and this content is consequently defunct - ignore
                    return;
                }

                string htmc = e.htmContent;

                // "DONE" is a sentinel tag that ends a fetch batch rather than naming a div; it
                // only updates the status line.
                if (e.htmlTag == "DONE")
                {
                    ShowStatus("Done.");
                }
                else if (htmc != "")
                {
                    // A trackId of -1 marks album-level content for the artist browser; any other
                    // id targets the now-playing browser. The Document null checks skip injection
                    // while no page is loaded.
                    if (e.trackId == -1)
                    {
                        if (secondBrowser.Document != null) secondBrowser.Document.InvokeScript("injectHTML", new object[] { divTag, htmc, "" });
                    }
                    else
                    {
                        if (npBrowser.Document != null) npBrowser.Document.InvokeScript("injectHTML", new object[] { divTag, htmc, "" });
                    }
                }

                // if fetching the lyrics check if we should autosave them
                if (e.htmlTag == "lyrics") CheckSave();

                // When the track list arrives, the playing track is highlighted. Unless grouping
                // is by album, the filter text and the highlighted artist are then marked inside
                // #tracks through the page's doMark script.
                if (e.htmlTag == "tracks")
                {
                    hiliteTrack(playingTrack, true);

                    if (GroupBy != GroupCollection.GroupField.AlbumGrp)
                    {
                        // mark any text in filter textbox
                        if (secondBrowser.Document != null && filter.Text.Trim() != "")
                        {
                            // A filter that starts with a double quote has its quotes removed and
                            // its spaces turned into '+'. For example, "red house" in quotes is
                            // passed as red+house. Any other filter is passed trimmed and
                            // otherwise unchanged.
                            if (filter.Text.StartsWith(@""""))
                            {
                                secondBrowser.Document.InvokeScript("doMark", new object[] { "#tracks", filter.Text.Trim().Replace(" ", "+").Replace(@"""", ""), "hiliteText", true });
                            }
                            else
                            {
                                secondBrowser.Document.InvokeScript("doMark", new object[] { "#tracks", filter.Text.Trim(), "hiliteText", true });
                            }
                        }

                        if (secondBrowser.Document != null && hiliteArtist != "")
                        {
                            secondBrowser.Document.InvokeScript("doMark", new object[] { "#tracks", hiliteArtist.Replace(" ", "+"), "hiliteText", false });

                            // Artist names beginning with "The " are marked a second time without
                            // the article. For example, "The Beatles" adds a mark for "Beatles",
                            // because Substring(4) drops the four characters "The ".
                            if (hiliteArtist.ToLower().StartsWith("the "))
                            {
                                secondBrowser.Document.InvokeScript("doMark", new object[] { "#tracks", hiliteArtist.Substring(4).Replace(" ", "+"), "hiliteText", false });
                            }
                        }

                    }
                }
            }
            catch { };

            // Processes pending window messages so the browsers can repaint between fragments,
            // since these handlers are called repeatedly while a page fills in.
            Application.DoEvents();
        }

        /// <summary>
        /// The artist-pane counterpart of the handler above. Content always goes to the artist
        /// browser, and there is no stale album or track check.
        /// </summary>
        void hgen_ArtistDivContentFetched(object sender, ArtistDivContentEventArgs e)
        {
            try
            {
                string divTag = e.htmlTag;

                string htmc = e.htmContent;

                if (e.htmlTag == "DONE")
                {
                    // hilite track here because code may be racing ahead of itself with respect to data referenced by grid
                    hiliteTrack(playingTrack, true);
                    ShowStatus("Done.");
                }
                else if (htmc != "" && secondBrowser.Document != null)
                {
                    secondBrowser.Document.InvokeScript("injectHTML", new object[] { divTag, htmc, "" });
                }
            }
            catch { };

            Application.DoEvents();
        }

        #endregion

        #region Track View

        /// <summary>
        /// Records the source, where "P" makes prev/next follow the play queue. It then sets
        /// _currentAlbumID and _currentTrack, which later fragments are matched against, gets the
        /// track page address from the generator, navigates npBrowser there and shows panel 4. A
        /// null track does nothing.
        /// </summary>
        void showTrack(Track t, bool nowPlaying, string source = "")
        {
            if (t != null)
            {
                trackSource = source;
                ShowStatus("Loading ...");

                // Lets "Loading ..." paint before the page is generated.
                Application.DoEvents();

                _currentAlbumID = t.AlbumKey;
                _currentTrack = t;

                string link = hgen.TrackHTML(t, nowPlaying);
                CustomFunctions.LogDebug.WriteLine("showTrack: nav to " + link);
                npBrowser.Url = new Uri(link);

                showBrowser((int)BrowserPage.NowPlaying);
            }
        }

        /// <summary>
        /// Steps to the previous track and wraps from the first to the last. With source "P" the
        /// order comes from the play queue's items; otherwise it comes from the current album's
        /// track array. If the current track is not found in that list, nothing changes.
        /// </summary>
        public void showPrevTrack()
        {
            if (_currentTrack != null)
            {
                int i = 0;
                if (trackSource == "P")
                {
                    foreach (ListViewItem item in queue.Items)
                    {
                        // The index i counts every queue item, including items whose Tag is not a
                        // Track, so it stays aligned with queue.Items.
                        if (item.Tag is Track && ((Track)item.Tag).TrackDatabaseID == _currentTrack.TrackDatabaseID)
                        {
                            // Wraps at the start: at i 0 in a 5-item queue, item 4 is shown. The
                            // second argument tells showTrack whether the chosen track is the one
                            // playing.
                            Track at = i == 0 ? (Track)queue.Items[queue.Items.Count - 1].Tag : (Track)queue.Items[i - 1].Tag;
                            showTrack(at, playingTrack != null && at.TrackDatabaseID == playingTrack.TrackDatabaseID, trackSource);
                            return;
                        }
                        i++;
                    }
                }
                else if (MyMusic._albums.ContainsKey(_currentTrack.AlbumKey))
                {
                    // Used when the source is not "P". Only works if the current album is still in
                    // _albums; otherwise there is nothing to step through.
                    Track[] t = MyMusic._albums[_currentTrack.AlbumKey].Tracks();
                    foreach (Track tt in t)
                    {
                        if (_currentTrack.TrackDatabaseID == tt.TrackDatabaseID)
                        {
                            // Wraps the same way over album tracks: at i 0 in a 12-track album,
                            // t[11] is shown.
                            Track at = i == 0 ? t[t.Length - 1] : t[i - 1];
                            showTrack(at, playingTrack != null && at.TrackDatabaseID == playingTrack.TrackDatabaseID, trackSource);
                            return;
                        }
                        i++;
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of showPrevTrack, stepping forward and wrapping from the last track to the first,
        /// with the same queue or album choice and the same silence when the track is not found.
        /// </summary>
        public void showNextTrack()
        {
            if (_currentTrack != null)
            {
                int i = 0;
                if (trackSource == "P")
                {
                    foreach (ListViewItem item in queue.Items)
                    {
                        if (item.Tag is Track && ((Track)item.Tag).TrackDatabaseID == _currentTrack.TrackDatabaseID)
                        {
                            // At the last index the step wraps to item 0. For example, at i 4 in a
                            // 5-item queue, item 0 is shown.
                            Track at = i < queue.Items.Count - 1 ? (Track)queue.Items[i + 1].Tag : (Track)queue.Items[0].Tag;
                            showTrack(at, playingTrack != null && at.TrackDatabaseID == playingTrack.TrackDatabaseID, trackSource);
                            return;
                        }
                        i++;
                    }
                }
                else if (MyMusic._albums.ContainsKey(_currentTrack.AlbumKey))
                {
                    Track[] t = MyMusic._albums[_currentTrack.AlbumKey].Tracks();
                    foreach (Track tt in t)
                    {
                        if (_currentTrack.TrackDatabaseID == tt.TrackDatabaseID)
                        {
                            // For a 12-track album, i 11 wraps to t[0]; any lower i moves to t[i +
                            // 1].
                            Track at = i < t.Length - 1 ? t[i + 1] : t[0];
                            showTrack(at, playingTrack != null && at.TrackDatabaseID == playingTrack.TrackDatabaseID, trackSource);
                            return;
                        }
                        i++;
                    }
                }
            }

        }

        #endregion

        #region Browser panel switching

        /// <summary>
        /// Shows exactly one panel by number: -1 database grid, 0 welcome, 1 main, 2 second
        /// (artist), 3 webview2, 4 now playing. Leaving the grid for any other panel runs exitDB
        /// first. A value of -1 leaves _curBrowser as it was, so the last web panel number is kept.
        /// Afterwards the method refreshes the timeline, the forward/back state and the summary
        /// counts.
        /// </summary>
        private void showBrowser(int num)
        {
            CustomFunctions.LogDebug.WriteLine("showBrowser " + num.ToString());
            if (this.dbPanel.Visible && num != -1)
            {
                exitDB();
            }

            if (num != -1)
                _curBrowser = num;

            this.dbPanel.Visible = (num == -1);
            this.welcomePanel.Visible = (num == 0);
            this.mainBrowserPanel.Visible = (num == 1);
            this.secondBrowser.Visible = (num == 2);
            this.webview2panel.Visible = (num == 3);
            // WebView2 paints through user32, which Mono lacks: there only its fallback panel shows.
            this.thirdBrowser.Visible = (num == 3) && Type.GetType("Mono.Runtime") == null;
            this.npBrowser.Visible = (num == 4);

            // The timeline is shown only when it is enabled and the window is not minimised.
            MyMusic.TimeLineVisible = MyMusic.TimeLine && !(WindowState == FormWindowState.Minimized);
            ShowHideTimeline();

            RefreshUrlFwdBack();

            // The welcome page is fully reloaded each time it is shown.
            if (num == 0)
            {
                welcomePage.Refresh(WebBrowserRefreshOption.Completely);
            }

            // code to update summary information in browser panel
            // do nothing if music database hasn't read yet
            if (MyMusic._tracks != null)
            {
                // Converts bytes to gigabytes with one decimal. For example, 1610612736 bytes /
                // 1073741824 gives "1.5 Gb". A size of zero shows as blank.
                dbsize.Text = MyMusic._size == 0 ? "" : Math.Round(MyMusic._size / (1024 * 1024 * 1024.0), 1).ToString("###,###,##0.0") + " Gb";
                tracks.Text = MyMusic._tracks.Count.ToString("###,###,##0");
                albums.Text = MyMusic._allAlbums.FullAlbumCount().ToString("###,###,##0");
                artists.Text = MyMusic._artistGroups.Count.ToString("###,###,##0");
                CustomFunctions.LogDebug.WriteLine("TOTAL TRACKS IN DB: " + MyMusic._tracks.Count.ToString());
                // Bookmarking is enabled only for web panels numbered 1 and up; the grid (-1) and
                // the welcome page (0) cannot be bookmarked.
                bookmarkThisViewToolStripMenuItem.Enabled = num > 0;
            }
            else
            {
                tracks.Text = "";
                albums.Text = "";
                artists.Text = "";
            }

            // The ldbPanel is disabled only while the database grid (-1) is shown.
            ldbPanel.Enabled = num >= 0;

            // Showing panel 2 keeps the artist browser but clears the now-playing one. Panels 3
            // and 4 keep both. Panels -1 to 1 clear both.
            if (num < 2)
            {
                // no point in keeping second (artist) browser so clear it - speeds next refresh
                secondBrowser.DocumentText = "";
            }
            if (num < 3)
            {
                // no point in keeping now playing browser (track details) so clear it - speeds refresh
                npBrowser.DocumentText = "";
            }
        }
        #endregion


        #region Theming

        private void toolsToolStripMenuItem1_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Refills the theme combo with the names of the subfolders of the themes folder and keeps
        /// the current text. When disableEvents is true, SelectedIndexChanged is detached during
        /// the refill, so clearing and restoring the text do not trigger a theme change.
        /// </summary>
        private void GetThemes(bool disableEvents)
        {
            CustomFunctions.LogDebug.WriteLine("GetThemes (BF)");
            if (disableEvents) themeCombo.SelectedIndexChanged -= new EventHandler(theme_SelectedIndexChanged);
            string selected = themeCombo.Text;
            themeCombo.Items.Clear();
            DirectoryInfo info = new DirectoryInfo(MP3db.HTMLGenerator.themesFolder);
            foreach (DirectoryInfo di in info.GetDirectories())
            {
                themeCombo.Items.Add(di.Name);
            }
            themeCombo.Text = selected;
            if (disableEvents) themeCombo.SelectedIndexChanged += new EventHandler(theme_SelectedIndexChanged);
        }

        /// <summary>
        /// Hands the current theme and every font, size and case setting to the generator, which
        /// uses them for the pages it builds. It also calls the tree browser page's SetTheme script
        /// so that page follows the same theme.
        /// </summary>
        private void SetAppearance()
        {
            hgen.SetAppearance(theme, Properties.Settings.Default.webFont, Properties.Settings.Default.webFontSize,
                Properties.Settings.Default.headingFont, Properties.Settings.Default.headingFontSize, Properties.Settings.Default.headingCase,
                Properties.Settings.Default.artistFont, Properties.Settings.Default.artistFontSize, Properties.Settings.Default.artistCase,
                Properties.Settings.Default.composerFont, Properties.Settings.Default.composerFontSize, Properties.Settings.Default.composerCase,
                Properties.Settings.Default.albumFont, Properties.Settings.Default.albumFontSize, Properties.Settings.Default.albumCase,
                Properties.Settings.Default.CoverSize);

            // Mono's WebBrowser has no HTML engine, so it has no Document.
            treeBrowser.Document?.InvokeScript("SetTheme", new string[] { theme });
        }
        #endregion

        #region Webview Font Handling
        /// <summary>
        /// Lowers the web font size setting by 10 from its current value (normal is 100), rebuilds
        /// the appearance and reloads the pages.
        /// </summary>
        private void toolStripMenuItem1_Click(object sender, EventArgs e)
        {
            Properties.Settings.Default.webFontSize -= 10;
            SetAppearance();
            doReload(false, false);
        }

        /// <summary>
        /// Raises the web font size setting by 10, then rebuilds the appearance and reloads, as the
        /// step above does.
        /// </summary>
        private void toolStripMenuItem2_Click(object sender, EventArgs e)
        {
            Properties.Settings.Default.webFontSize += 10;
            SetAppearance();
            doReload(false, false);
        }

        /// <summary>
        /// Restores the normal web font size of 100 and reloads.
        /// </summary>
        private void normalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Properties.Settings.Default.webFontSize = 100;
            SetAppearance();
            doReload(false, false);
        }
        #endregion

        #region Status Handling
        /// <summary>
        /// Logs the message, shows it, and processes pending messages so the text appears right
        /// away during long work. ShowWarning below skips that last step.
        /// </summary>
        public void ShowMessage(string msg)
        {
            CustomFunctions.LogDebug.WriteLine(msg);
            ShowStatus(msg);
            Application.DoEvents();
        }

        void ShowWarning(string msg)
        {
            CustomFunctions.LogDebug.WriteLine("WARNING: " + msg);
            ShowStatus(msg);
        }
        #endregion

        #region Form Closing / Closed
        /// <summary>
        /// Runs after the form has closed. It hides the form, stops the player's track-change
        /// listener and removes the three player handlers before disposing the player, so no player
        /// event reaches the closed form.
        /// </summary>
        private void BrowserForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            CustomFunctions.LogDebug.WriteLine("FormClosed");
            Cursor.Current = Cursors.Default;

            this.Visible = false;

            if (Player != null)
            {
                CustomFunctions.LogDebug.WriteLine("Switch off player on exit");
                Player.StopTrackChangeListener();
                Player.TrackPlayed -= new TrackPlayedHandler(Player_TrackPlayed);
                Player.TrackPlaying -= new TrackPlayingHandler(Player_TrackPlaying);
                Player.TrackStat -= new TrackStatHandler(Player_TrackStat);
                Player.Dispose();
            }
        }

        /// <summary>
        /// Runs before closing. It cancels any running background scan, leaves the grid through
        /// exitDB, stops the remote, saves settings, runs the database garbage collection and then
        /// force-saves both databases. It closes pwin and stops the screen saver. If the database
        /// still reports changes after the save, the user is asked, and answering No cancels the
        /// close.
        /// </summary>
        void BrowserForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            CustomFunctions.LogDebug.WriteLine("FormClosing");

            // The three scanners each expose a static ScanWorker; CancelAsync is only requested
            // for a worker that exists and is busy.
            if (SqueezeCenterSQLite.ScanWorker != null && SqueezeCenterSQLite.ScanWorker.IsBusy) SqueezeCenterSQLite.ScanWorker.CancelAsync();
            if (MP3Scanner.ScanWorker != null && MP3Scanner.ScanWorker.IsBusy) MP3Scanner.ScanWorker.CancelAsync();
            if (iTunes.ScanWorker != null && iTunes.ScanWorker.IsBusy) iTunes.ScanWorker.CancelAsync();

            if (dbPanel.Visible) exitDB();

            stopRemote();

            SaveImplicitSettings();

            if (MyMusic.MusicDatabaseChanged())
            {
                ShowStatus("Saving && Closing ...");
                Cursor.Current = Cursors.WaitCursor;
                Application.DoEvents();
            }
            else
            {
                ShowStatus("Closing ...");
                Cursor.Current = Cursors.WaitCursor;
                Application.DoEvents();
            }

            Cursor.Current = Cursors.WaitCursor;

            MyMusic.GarbageCollection();

            MyMusic.SaveMusicDB(true);  // force save on exit
            MyMusic.SaveReferenceDB();

            if (pwin != null) pwin.Close();

            ScreenSaverUI.Abort();
            // The inactivity poller is ended only when the screen-saver setting is on.
            if (Properties.Settings.Default.ScreenSaver) EndInactivityPoller();

            // give user chance to cancel
            if (MyMusic.MusicDatabaseChanged())
            {
                Cursor.Current = Cursors.Default;
                // Used as a check after saving: changes still pending after SaveMusicDB mean the
                // save did not clear them.
                if (DialogResult.No == MessageBox.Show("There may have been a problem saving your database. Oustanding changes unsaved. Are you sure you want to exit?", "WARNING", MessageBoxButtons.YesNo))
                {
                    e.Cancel = true;
                }
            }
        }
        
        #endregion

        #region MusicDB view events

        /// <summary>
        /// Builds the track grid. The star and collate columns are added before binding, so they
        /// stand where the table's Rating and CollateType columns would be generated. It then binds
        /// a DataView over the Track table, wires the grid and table handlers, and hides, relabels,
        /// locks and dims generated columns by name. It reads MusicDatabase.Track, so the database
        /// must already be loaded.
        /// </summary>
        private void InitDBView()
        {
            CustomFunctions.LogDebug.WriteLine("InitDBView");

            mdbView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;

            // star rating column
            StarGridColumn stars = new StarGridColumn();
            stars.DataPropertyName = "Rating";
            stars.HeaderText = "Stars";
            stars.Name = "Rating";
            stars.ValueType = typeof(Int32);
            mdbView.Columns.Add(stars);
            // CellMouseClick gets two handlers, trackView_CellMouseClick here and
            // mdbView_CellMouseClick below; they run in the order they were added.
            mdbView.CellMouseClick += trackView_CellMouseClick;

            CollateGridColumn collate = new CollateGridColumn();
            collate.DataPropertyName = "CollateType";
            collate.HeaderText = "Organisation";
            collate.Name = "CollateType";
            collate.ValueType = typeof(Int32);
            mdbView.Columns.Add(collate);

            mdbView.CellMouseDoubleClick += mdbView_CellMouseDoubleClick;
            mdbView.CellMouseClick += mdbView_CellMouseClick;

            albumView.CellMouseDoubleClick += new DataGridViewCellMouseEventHandler(albumView_CellMouseDoubleClick);

            currentView = new DataView(MyMusic.MusicDatabase.Track);
            // Mono's grid makes its generated columns anew when its handle is made (at its first
            // show), which undid the column settings below: the handle is made before binding.
            _ = mdbView.Handle;
            mdbView.DataSource = currentView;

            mdbView.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(mdbView_EditingControlShowing);
            mdbView.CellPainting += new DataGridViewCellPaintingEventHandler(mdbView_CellPainting);
            mdbView.CellValueChanged += new DataGridViewCellEventHandler(mdbView_CellValueChanged);
            mdbView.CellMouseDoubleClick += new DataGridViewCellMouseEventHandler(mdbView_CellDoubleClick);

            CustomFunctions.LogDebug.WriteLine("Hiding columns:");
            // Table-level ColumnChanged means any change to a track row, whether from the grid or
            // from code, goes through the album key check.
            MyMusic.MusicDatabase.Track.ColumnChanged += Track_ColumnChanged;
            MyMusic.MusicDatabase.Track.RowDeleted += Track_RowDeleted;

            mdbView.Columns["TrackID"].Visible = false;
            mdbView.Columns["LastFolder"].Visible = false;
            mdbView.Columns["FileName"].Visible = false;
            mdbView.Columns["AlbumKey"].Visible = false;
            mdbView.Columns["mb_album"].Visible = false;
            mdbView.Columns["mb_releasetrack"].Visible = false;
            mdbView.Columns["mb_track"].Visible = false;
            // Rating and Tags1 stay visible only if they already were and their feature (ratings
            // or tags) is in use.
            mdbView.Columns["Rating"].Visible = mdbView.Columns["Rating"].Visible && MyMusic.UseRatings;
            mdbView.Columns["Tags1"].Visible = mdbView.Columns["Tags1"].Visible && MyMusic.UseTags;
            mdbView.Columns["Tags1"].ReadOnly = true;
            mdbView.Columns["Tags1"].HeaderText = "Tags";
            mdbView.Columns["Tags2"].Visible = false;

            mdbView.Columns["TrackID"].Tag = "x";
            mdbView.Columns["LastFolder"].Tag = "x";
            mdbView.Columns["FileName"].Tag = "x";
            mdbView.Columns["Tags2"].Tag = "x";
            mdbView.Columns["AlbumKey"].Tag = "x";

            CustomFunctions.LogDebug.WriteLine("Readonly columns:");
            mdbView.Columns["Duration"].ReadOnly = true;
            mdbView.Columns["FullPath"].ReadOnly = true;
            mdbView.Columns["PlayCount"].ReadOnly = true;
            mdbView.Columns["LastPlayed"].ReadOnly = true;
            mdbView.Columns["DateAdded"].ReadOnly = true;
            mdbView.Columns["Updated"].ReadOnly = true;

            // Changing the cell template style greys existing and new cells in the read-only
            // columns.
            mdbView.Columns["Duration"].CellTemplate.Style.ForeColor = Color.DimGray;
            mdbView.Columns["FullPath"].CellTemplate.Style.ForeColor = Color.DimGray;
            mdbView.Columns["LastPlayed"].CellTemplate.Style.ForeColor = Color.DimGray;
            mdbView.Columns["PlayCount"].CellTemplate.Style.ForeColor = Color.DimGray;
            mdbView.Columns["DateAdded"].CellTemplate.Style.ForeColor = Color.DimGray;
            mdbView.Columns["Updated"].CellTemplate.Style.ForeColor = Color.DimGray;

            mdbView.Columns["Lyrics"].HeaderText = "Track Notes / Lyrics";
            mdbView.Columns["Selected"].HeaderText = "Include";

            // Automatic sort mode lets a header click sort these two columns.
            mdbView.Columns["Selected"].SortMode = DataGridViewColumnSortMode.Automatic;
            mdbView.Columns["Compilation"].SortMode = DataGridViewColumnSortMode.Automatic;

            mdbView.Columns["Soloist"].HeaderText = "Performer(s)";

            mdbView.Columns["external_trackid"].Visible = false;
            mdbView.Columns["external_trackid"].Tag = "x";
            mdbView.Columns["Size"].Visible = false;
            mdbView.Columns["Size"].Tag = "x";
            mdbView.Columns["Bitrate"].Visible = false;
            mdbView.Columns["Samplerate"].Visible = false;
            mdbView.Columns["Samplesize"].Visible = false;
            mdbView.Columns["Bitrate"].Tag = "x";
            mdbView.Columns["Samplerate"].Tag = "x";
            mdbView.Columns["Samplesize"].Tag = "x";

            mdbView.Columns["Bonus"].HeaderText = "Bonus Track";

            addCustomColumns();
        }

        private void Track_RowDeleted(object sender, DataRowChangeEventArgs e)
        {
        }

        /// <summary>
        /// Every column change recomputes the row's album key. The key is only assigned when it
        /// differs, so the ColumnChanged raised by that assignment finds the same key and stops
        /// there.
        /// </summary>
        private void Track_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            DetectChangeRowAlbumKey((MusicDB.TrackRow)e.Row);
        }

        /// <summary>
        /// Double-clicking a changed cell puts back its Original value. Header clicks (index -1)
        /// are ignored. The grid column index is used directly against the table row, with the same
        /// alignment explained in the paint handler.
        /// </summary>
        void mdbView_CellDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                if (e.RowIndex != -1 && e.ColumnIndex != -1)
                {
                    MusicDB.TrackRow row = (MusicDB.TrackRow)((DataRowView)mdbView.Rows[e.RowIndex].DataBoundItem).Row;

                    if (row.RowState == DataRowState.Modified && row.HasVersion(DataRowVersion.Original))
                    {
                        if (row[e.ColumnIndex, DataRowVersion.Original].ToString() != row[e.ColumnIndex, DataRowVersion.Current].ToString())
                        {
                            row[e.ColumnIndex] = row[e.ColumnIndex, DataRowVersion.Original];
                        }
                    }
                }
            }
            catch { }
        }

        private void DetectChangeRowAlbumKey(MusicDB.TrackRow tr)
        {
            // A null album key is treated as "" so it can be compared with the newly computed key.
            string curalbum = tr.IsAlbumKeyNull() ? "" : tr.AlbumKey;

            string newalbum = MyMusic.NewAlbumKey(tr);
            if (newalbum != curalbum) tr.AlbumKey = newalbum;
        }

        /// <summary>
        /// Each edited cell commits its value and shows the writeApply control.
        /// </summary>
        void mdbView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // v89 This forces any changed cell to save its new value
            this.BindingContext[mdbView.DataSource].EndCurrentEdit();
            writeApply.Visible = true;
        }

        /// <summary>
        /// Owner-draws changed cells. For Tags1 it draws an icon for each tag set in the Original
        /// value, shown at 25% opacity if the tag is cleared in the Current value. A modified cell
        /// gets an orange border and a moccasin corner triangle. The DateAdded cell of an added row
        /// gets a red border and a pink triangle. Setting e.Handled stops the default painting.
        /// </summary>
        void mdbView_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            try
            {
                if (e.RowIndex != -1 && e.ColumnIndex != -1)
                {
                    MusicDB.TrackRow row = (MusicDB.TrackRow)((DataRowView)mdbView.Rows[e.RowIndex].DataBoundItem).Row;

                    if (MyMusic.MusicDatabase.Track.Columns[e.ColumnIndex].ColumnName == "Tags1")
                    {
                        // A BitArray built from two ints holds 64 bits: bits 0-31 come from Tags1
                        // and bits 32-63 from Tags2, and only the first 48 are read. Bit i stands
                        // for tag i+1; for example, tag 35 is bit 34, which is bit 2 of Tags2.
                        BitArray origarray = new BitArray(new int[] { (int)row["Tags1", DataRowVersion.Original], (int)row["Tags2", DataRowVersion.Original] });
                        BitArray newarray = new BitArray(new int[] { row.Tags1, row.Tags2 });
                        e.PaintBackground(e.ClipBounds, true);

                        if (row.RowState == DataRowState.Modified && row.HasVersion(DataRowVersion.Original))
                        {
                            if (row["Tags1", DataRowVersion.Original].ToString() != row["Tags1", DataRowVersion.Current].ToString() ||
                                row["Tags2", DataRowVersion.Original].ToString() != row["Tags2", DataRowVersion.Current].ToString())
                            {
                                e.Graphics.DrawRectangle(Pens.Orange, new Rectangle(e.CellBounds.Left, e.CellBounds.Top + 1, e.CellBounds.Width - 2, e.CellBounds.Height - 3));
                                e.Graphics.FillPolygon(Brushes.Moccasin, new Point[] { new Point(e.CellBounds.Right - 2, e.CellBounds.Top + 2), new Point(e.CellBounds.Right - 2, e.CellBounds.Top + 10), new Point(e.CellBounds.Right - 10, e.CellBounds.Top + 2) });
                            }
                        }

                        // The icon count decides placement: each icon starts at 4 + 18 * pics
                        // pixels from the cell's left. The click handler uses the same layout in
                        // reverse.
                        int pics = 0;

                        for (short i = 0; i < 48; i++)
                        {
                            try
                            {
                                // The inner try covers each bit on its own, so a missing tag
                                // picture skips only that icon, not the rest of the row.
                                if (origarray[i] && tagPics[i] != null)
                                {
                                    PictureBox pic = tagPics[i];
                                    DrawImage(e.Graphics, newarray[i] ? pic.Image : SetImageOpacity(pic.Image, 0.25f), 4 + e.CellBounds.Left + (pics * 18), e.CellBounds.Top + 3);
                                    pics++;
                                }
                            }
                            catch { }
                        }

                        e.Handled = true;
                    }
                    else if (row.RowState == DataRowState.Modified)
                    {
                        if (row.HasVersion(DataRowVersion.Original))
                        {
                            if (row[e.ColumnIndex, DataRowVersion.Original].ToString() != row[e.ColumnIndex, DataRowVersion.Current].ToString())
                            {
                                // The column index is used against both the grid row and the
                                // DataTable: the StarGridColumn and CollateGridColumn, added before
                                // the DataSource is set, stand where the table has its first two
                                // columns, Rating and CollateType.
                                mdbView.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = "Double-click to revert to: " + row[e.ColumnIndex, DataRowVersion.Original].ToString();

                                e.PaintBackground(e.ClipBounds, true);
                                e.Graphics.DrawRectangle(Pens.Orange, new Rectangle(e.CellBounds.Left, e.CellBounds.Top + 1, e.CellBounds.Width - 2, e.CellBounds.Height - 3));
                                e.Graphics.FillPolygon(Brushes.Moccasin, new Point[] { new Point(e.CellBounds.Right - 2, e.CellBounds.Top + 2), new Point(e.CellBounds.Right - 2, e.CellBounds.Top + 10), new Point(e.CellBounds.Right - 10, e.CellBounds.Top + 2) });
                                // The content is painted after the border and triangle, so the
                                // cell text draws on top of them.
                                e.PaintContent(e.ClipBounds);

                                e.Handled = true;
                            }
                        }
                    }
                    else if (e.ColumnIndex > -1 && row.RowState == DataRowState.Added && MyMusic.MusicDatabase.Track.Columns[e.ColumnIndex].ColumnName == "DateAdded")
                    {
                        e.PaintBackground(e.ClipBounds, true);
                        e.Graphics.DrawRectangle(Pens.Red, new Rectangle(e.CellBounds.Left, e.CellBounds.Top + 1, e.CellBounds.Width - 2, e.CellBounds.Height - 3));
                        e.Graphics.FillPolygon(Brushes.Pink, new Point[] { new Point(e.CellBounds.Right - 2, e.CellBounds.Top + 2), new Point(e.CellBounds.Right - 2, e.CellBounds.Top + 10), new Point(e.CellBounds.Right - 10, e.CellBounds.Top + 2) });
                        e.PaintContent(e.ClipBounds);
                        e.Handled = true;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Hides Custom1 to Custom10, then shows each field named by CustomTags rows 1 to 15 that
        /// has a format or a header. Each shown field gets the header "Header (CustomN)" and is
        /// added to both transfer column lists. An exception ends the remaining rows.
        /// </summary>
        private void addCustomColumns()
        {
            for (int i = 1; i <= 10; i++)
            {
                mdbView.Columns["Custom" + i.ToString()].Visible = false;
            }

            if (Properties.Settings.Default.customTags)
            {
                try
                {
                    // on locked column tags
                    for (int i = 1; i <= 15; i++)
                    {
                        MusicDB.CustomTagsRow ct = MyMusic.MusicDatabase.CustomTags.FindByCustomTagNo(i);
                        if (ct != null)
                        {
                            if ((!ct.IsFormatValueNull() && ct.FormatValue != "") || (!ct.IsCustomTagHeaderNull() && ct.CustomTagHeader != ""))
                            {
                                if (!ct.IsCustomTagFieldNull())
                                {
                                    string cf = ct.CustomTagField;
                                    // Only fields whose name begins with "Custom" are handled. An
                                    // empty header keeps the column's default header text, while
                                    // the lists get " (CustomN)".
                                    if (cf.StartsWith("Custom"))
                                    {
                                        mdbView.Columns[cf].Visible = true;
                                        string hdr = ct.IsCustomTagHeaderNull() ? "" : ct.CustomTagHeader;
                                        if (hdr != "") mdbView.Columns[cf].HeaderText = hdr + " (" + cf + ")";

                                        // add to transfer page as well
                                        fromColumn.Items.Add(hdr + " (" + cf + ")");
                                        toColumn.Items.Add(hdr + " (" + cf + ")");

                                    }
                                }
                            }
                        }
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// In classical mode, a Composer cell's editor gets the suggest box filled with all
        /// composers. The TextBox's own autocomplete mode is switched off so only the suggest box
        /// offers entries. Any other cell detaches the suggest box so it does not stay attached to
        /// a different editor.
        /// </summary>
        void mdbView_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (MyMusic.ClassicalSpecialized && mdbView.CurrentCell.OwningColumn.Name == "Composer" && (e.Control is DataGridViewTextBoxEditingControl))
            {
                DataGridViewTextBoxEditingControl tb = (DataGridViewTextBoxEditingControl)e.Control;
                tb.AutoCompleteMode = AutoCompleteMode.None;
                tb.AutoCompleteSource = AutoCompleteSource.CustomSource;
                tb.AutoCompleteCustomSource = EditTracks.allComposers();
                // The separators come from MyMusic.DelimiterString.
                gridSuggestBox.SeparatorCharacters = MyMusic.DelimiterString;
                gridSuggestBox.AttachTo(tb);
            }
            else
            {
                gridSuggestBox.Detach();
            }
        }

        void mdbView_ColumnDisplayIndexChanged(object sender, DataGridViewColumnEventArgs e)
        {
            CustomFunctions.LogDebug.WriteLine("** display index changed " + e.Column.Name + " = " + e.Column.DisplayIndex.ToString());
        }

        /// <summary>
        /// A click in a Tags1 cell toggles the tag under the pointer. (e.X - 4) / 18 gives the icon
        /// slot; for example, X 45 gives slot 2, the third icon. Integer division truncates toward
        /// zero, so X 0-3 also gives slot 0.
        /// </summary>
        void mdbView_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                if (e.RowIndex > -1 && e.ColumnIndex > -1)
                {
                    if (MyMusic.MusicDatabase.Track.Columns[e.ColumnIndex].ColumnName == "Tags1")
                    {
                        MusicDB.TrackRow row = (MusicDB.TrackRow)((DataRowView)mdbView.Rows[e.RowIndex].DataBoundItem).Row;
                        int tn = (e.X - 4) / 18;

                        int pics = 0;

                        BitArray newarray = new BitArray(new int[] { row.Tags1, row.Tags2 });
                        BitArray origarray = new BitArray(new int[] { (int)row["Tags1", DataRowVersion.Original], (int)row["Tags2", DataRowVersion.Original] });
                        // The loop counts icons through the Original bits in the same order
                        // painting uses, so slot n is the n-th set bit. That tag (i+1) is set to
                        // the opposite of its Current state.
                        for (short i = 0; i < 48; i++)
                        {
                            try
                            {
                                if (origarray[i])
                                {
                                    if (tn == pics) SetTagOnTrack((short)(i + 1), row.TrackID, !newarray[i]);
                                    pics++;
                                }
                            }
                            catch { }
                        }
                    }
                }
            }
            catch { }
        }
        #endregion
    }
}
