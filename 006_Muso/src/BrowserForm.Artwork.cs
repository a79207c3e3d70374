/*
 * Builds the pictures-and-notes panel for the album or now-playing page and injects it as HTML. It
 * runs a background search for missing album covers and handles the album/track context menu, the
 * listening-mode toggles, and jumps into the database editor. FindArtwork puts every album without
 * a cached cover into ac and starts bg. bg_DoWork fetches covers one at a time, keeps the current
 * album label in ca for bg_ProgressChanged, and shows each new thumbnail in one of four picture
 * boxes in rotation. bg_RunWorkerCompleted unhooks the handlers and reloads only if a cover was
 * found. Most menu handlers act on the album or track id held in _rClickAlbumID or _rClickTrackID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Text;
using System.Threading;
using System.Windows.Forms;


using System.Collections;


using MP3db;
using CustomControlLibrary;
using CustomFunctions;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;
using System.Drawing.Imaging;

namespace Muso
{
    [PermissionSetAttribute(SecurityAction.Demand, Name="FullTrust")]
    public partial class BrowserForm : Form
    {
        /// <summary>
        /// Collects image paths and note file paths from the open album (browser 2) or the current
        /// track (browser 4). It returns without output for any other browser or when both lists
        /// are empty. Otherwise it builds a thumbnail strip, the note links, a focus image and a
        /// zoom overlay, and passes the markup to the page's injectHTML script for element
        /// scroll_inner.
        /// </summary>
        public void ShowImages()
        {
            string[] jpgs = null;
            string[] txts = null;

            // The album branch runs only while the page id is still a key in the album dictionary;
            // an unknown id falls through to the return below.
            if (_curBrowser == 2 && MyMusic._albums.ContainsKey(_curPage.p2Id))
            {
                Album a = MyMusic._albums[_curPage.p2Id];
                jpgs = a.Images;
                txts = a.InfoFiles;                
            }
            else if (_curBrowser == 4)
            {
                jpgs = _currentTrack.Images;
                // A track has no note files, so an empty array lets the loops and length checks
                // below run unchanged.
                txts = new string[0];
            }
            else
                return;

            if (jpgs.Length == 0 && txts.Length == 0)
                return;

            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("<div id='picThumbs'>");  
            sb.AppendLine("<div>Roll-over the thumbnails (or click to \"fix\") to show a larger image (reduced to fit, click on the larger image to zoom).</div>");
            foreach (string s in jpgs)
            {
                FileInfo fi = new FileInfo(s);
                // Paths missing on disk produce no thumbnail. Path and file name are both
                // HTML-encoded because they are placed inside attribute values.
                if (File.Exists(s))
                    sb.AppendFormat("<img class='picThumb' src=\"{0}\" alt='{1}' onClick='showPicFix(this);' onmouseover='showPic(this);' onload='imgLoaded(this);'/>", System.Net.WebUtility.HtmlEncode(s), System.Net.WebUtility.HtmlEncode(fi.Name));
            }
            // n counts every note entry, including files that no longer exist, so txtlnk_n and
            // txt_n always pair a link with its hidden text. For example, with three notes where
            // the second is missing, only ids 1 and 3 are written.
            int n = 0;
            foreach (string s in txts)
            {
                n++;
                FileInfo fi = new FileInfo(s);
                if (fi.Exists)
                {
                    // The whole note is read into memory and inserted into the page as text.
                    StreamReader sr = new StreamReader(s, Encoding.Default);
                    string txt = sr.ReadToEnd();
                    sr.Close();
                    // The note text is HTML-encoded first and only then given line breaks and
                    // non-breaking spaces. Doing it in the other order would encode the inserted
                    // <br> and &nbsp; as well.
                    sb.AppendFormat("<span id='txtlnk_{0}' class='txtThumb' onClick='showTxtFix(this);' alt='{2}' onmouseover='showTxt(this);'>{1}</span><span class='hidden' id='txt_{0}'>{3}</span>", n, System.Net.WebUtility.HtmlEncode(fi.Name.Replace(".txt","")), System.Net.WebUtility.HtmlEncode(fi.Name), System.Net.WebUtility.HtmlEncode(txt).Replace("\n", "<br>").Replace("  ", "&nbsp;&nbsp;").Replace("\t", "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;"));
                }
            }
                // Closes the picThumbs container opened at the start, so the focus area below sits
                // outside the thumbnail strip.
                sb.AppendFormat("</div>");

            // The "use as cover" and "open" links call page scripts that act on the focused image,
            // so they are written only when there is at least one image.
            if (jpgs.Length != 0)
                sb.AppendLine("<span id='use'><a href=\"#\" onclick='useImage();'>Use image as album cover</a> | <a href=\"#\" onclick='openImage();'>Open image</a></span>&nbsp;");            
            sb.AppendFormat("<div id='txtFocus'></div>");  
            if (jpgs.Length != 0)
            {
                // The first entry of jpgs is shown as the initial large picture; clicking it
                // toggles zoom within scroll_area. The zoom background and image that follow give
                // swapZoom its targets.
                sb.AppendFormat("<img id='picFocus' class='picture' src=\"{0}\" onLoad=\"this.style.width=widthOf2(this);\" onClick=\"swapZoom(this,'scroll_area');\"/>", System.Net.WebUtility.HtmlEncode(jpgs[0]));
                sb.AppendLine("<div id='zoomImageBackground' class='zoomImageBackground' onclick='swapZoom();'>");
                sb.AppendLine("<img id='zoomImage' class='zoomImage' />");
                sb.AppendLine("</div>");
            }

            // The script is invoked only once a document is loaded, but expandedPictures is set in
            // either case.
            if (_curBrowser == 2)
            {
                if (secondBrowser.Document != null)
                    secondBrowser.Document.InvokeScript("injectHTML", new object[] { "scroll_inner", sb.ToString(), "block" });
                expandedPictures = true;
            }
            else if (_curBrowser == 4)
            {
                if (npBrowser.Document != null)
                    npBrowser.Document.InvokeScript("injectHTML", new object[] { "scroll_inner", sb.ToString(), "block" });
                expandedPictures = true;
            }
        }

        /// <summary>
        /// Queues albums whose cover is not cached and starts bg to fetch them. With newOnly, only
        /// albums updated within the last hour are checked, or the last 200 hours when
        /// preserveSourceDate is set. retryIfPreviouslyNotFound also takes albums whose cache
        /// status is -1. albumType 0 skips consolidated and in-work albums; any other value keeps
        /// every category.
        /// </summary>
        public void FindArtwork(bool newOnly = true, bool retryIfPreviouslyNotFound = false, int albumType = 1)
        {
            // Returns before touching importing when another process is already running.
            if (processBusy())
                return;

            // importing is set here and cleared in bg_RunWorkerCompleted. If no album needs a
            // cover the worker never starts, so the flag is cleared at the end of this call.
            importing = true;

            LogDebug.WriteLine("FINDARTWORK " );

            if (bg != null && bg.IsBusy)
                LogDebug.WriteLine(". is already busy");

            if (retryIfPreviouslyNotFound)
                LogDebug.WriteLine(". Retry if prevously not found");

            LogDebug.WriteLine(". album type "+albumType);

            // Kept in a field because bg_DoWork reads it on the worker thread.
            Retry = retryIfPreviouslyNotFound;

            // ac and blanks are fields shared with bg_DoWork; blanks is the divisor for its
            // progress percentages.
            ac = new AlbumCollection();
            blanks = 0;
            IEnumerable<Album> albumQ;
            // Both branches pick the same album source and turn on LookInSongFolder, so albumType
            // only matters in the category test inside the loop.
            if (albumType == 0)
            {
                albumQ = MyMusic._allAlbums;
                LogDebug.WriteLine(". set ac to full albums");
                LookInSongFolder = true;
            }
            else
            {
                albumQ = MyMusic._allAlbums;
                LogDebug.WriteLine(". set");
                LookInSongFolder = true;
            }

            if (newOnly)
            {
                int checkHoursBack = 1;
                if (Muso.Properties.Settings.Default.preserveSourceDate)
                            checkHoursBack = 200;
                // The Where is deferred, so the count on the next line and the foreach each
                // enumerate it and evaluate DateTime.Now afresh. With checkHoursBack 1, an album
                // updated 90 minutes ago is left out.
                albumQ = albumQ.Where(a => a.Updated > DateTime.Now.Subtract(new TimeSpan(checkHoursBack,0,0)));
                LogDebug.WriteLine(". limit to {0} recently modified albums", albumQ.Count());
            }

            foreach (Album al in albumQ)
            {
                // When albumType is non-zero the whole condition is true; only when it is 0 are
                // consolidated and in-work albums skipped.
                if ((albumType != 0) || (al._albumCategory != Album.AlbumCategory.Consolidated && al._albumCategory != Album.AlbumCategory.InWork))
                {
                    int status = AlbumDataManager.CoverCached(al);
                    // && binds tighter than ||, so this reads as NotCached, or (status -1 and
                    // Retry); albums with status -1 are queued only on a retry.
                    if (status == CoverCachingStatus.NotCached || status == -1 && Retry)
                    {
                        blanks++;
                        ac.Add(al);
                    }
                }
            }
            LogDebug.WriteLine(". aggregated {0} albums to find artwork for", ac.Count);
            LogDebug.WriteLine(". blanks count " + blanks);

            // The worker starts only when something needs fetching and bg is idle, so blanks is
            // never 0 inside bg_DoWork. The three handlers are attached for this run and detached
            // in bg_RunWorkerCompleted, so repeated searches never attach them twice.
            if (blanks > 0 && !bg.IsBusy)
            {
                bg.WorkerReportsProgress = true;
                bg.WorkerSupportsCancellation = true;
                bg.DoWork += new DoWorkEventHandler(bg_DoWork);
                LogDebug.WriteLine("FINDARTWORK run worker");
                processStart("Searching for artwork ...", ProgressBarStyle.Blocks, bg);
                bg.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bg_RunWorkerCompleted);
                bg.ProgressChanged += bg_ProgressChanged;
                bg.RunWorkerAsync();
            }
            else if (!bg.IsBusy)
                importing = false;
            LogDebug.WriteLine("FINDARTWORK end");
        }

        /// <summary>
        /// Runs on the worker thread. It rechecks each queued album's cache status before fetching,
        /// and changes picture boxes only through Invoke. It stores the number of covers found in
        /// e.Result. An exception is logged and leaves Result null, so the completion handler does
        /// not reload.
        /// </summary>
        void bg_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                LogDebug.WriteLine("FINDARTWORK doWork");
                int n = 0;
                int len = 0;

                foreach (Album al in ac)
                {
                    // Cancellation is checked only between albums; a GetCover call already running
                    // finishes first.
                    if (bg.CancellationPending)
                        break;

                    int status = AlbumDataManager.CoverCached(al);
                    if (status == CoverCachingStatus.NotCached || status == -1 && Retry)
                    {
                        LogDebug.WriteLine(". album#" + n + " " + al.TitledArtists + " - " + al.Name);
                        // Builds the progress label read by bg_ProgressChanged: artist "X" and
                        // album "Y" give "X / Y", and a blank part leaves only the other one.
                        if (al.TitledArtists == "")
                            ca = al.Name;
                        else if (al.Name == "")
                            ca = al.TitledArtists;
                        else
                            ca = al.TitledArtists + " / " + al.Name;
                        // Progress is reported before and after each album. n counts albums
                        // processed, so with blanks 4 the report after the second album is 2*100/4
                        // = 50.
                        bg.ReportProgress(n * 100 / blanks);
                        Image AlbumCover = AlbumDataManager.GetCover(al, true, Retry, LookInSongFolder, Muso.Properties.Settings.Default.fileSpec, Muso.Properties.Settings.Default.autoWeb);
                        if (AlbumCover != null)
                        {
                            LogDebug.WriteLine(". got image");
                            // The thumb is copied into a local for the closure. Invoke blocks
                            // until the UI thread runs it, so len holds this album's count. len 1
                            // goes to pictureBox1 and len 4 to pictureBox4; len 5 wraps back to
                            // pictureBox1.
                            Image x = al.Thumb;
                            len++;
                            this.Invoke((Action)(() =>
                            {
                                if (len % 4 == 1)
                                    pictureBox1.Image = x;
                                else if (len % 4 == 2)
                                    pictureBox2.Image = x;
                                else if (len % 4 == 3)
                                    pictureBox3.Image = x;
                                else
                                    pictureBox4.Image = x;
                            }));
                        }
                        n++;
                        bg.ReportProgress(n * 100 / blanks);
                    }
                }
                // Counts only albums for which GetCover returned an image, not every album tried.
                e.Result = len;
                LogDebug.WriteLine("FINDARTWORK doWork end");
            }
            catch (Exception err)
            {
                LogDebug.WriteLine("Exception in artwork dowork: " + err.Message);
                LogDebug.WriteLine("FINDARTWORK doWork end");
            }
        }

        /// <summary>
        /// Label of the album being fetched; bg_DoWork writes it and bg_ProgressChanged reads it.
        /// </summary>
        string ca;

        void bg_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Passes the percentage with the most recent album label to the shared progress
            // display.
            processProgress(e.ProgressPercentage, ca);
        }

        /// <summary>
        /// Clears importing, detaches the handlers that FindArtwork attached, and ends the progress
        /// display. It reloads the view only when the worker reported at least one new cover.
        /// </summary>
        void bg_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            LogDebug.WriteLine("FINDARTWORK worker completed");

            importing = false;

            Thread.Sleep(50);
            // Detaching here lets the next FindArtwork attach each handler exactly once again.
            bg.DoWork -= bg_DoWork;
            bg.RunWorkerCompleted -= bg_RunWorkerCompleted;
            bg.ProgressChanged -= bg_ProgressChanged;
            processEnd();
            // Result is null when bg_DoWork caught an exception; a count of 0 also skips the
            // reload.
            if (e.Result!= null && int.Parse(e.Result.ToString()) > 0)
            {                
                doReload(true,false);
            }

            LogDebug.WriteLine("FINDARTWORK end");
        }

        /// <summary>
        /// Each import button first calls applyAccept and then starts its own import variant.
        /// </summary>
        private void importSSb_Click(object sender, EventArgs e)
        {
            applyAccept();
            ImportSS(false,false,false);
            
        }

        private void importITb_Click(object sender, EventArgs e)
        {
            applyAccept();
            ImportIT(false);
        }

        private void importQFb_Click(object sender, EventArgs e)
        {
            applyAccept();
            ImportFS(false, 1);
        }

        private void importDFb_Click(object sender, EventArgs e)
        {
            applyAccept();
            ImportFS(false, 2);
        }

        private void importNFb_Click(object sender, EventArgs e)
        {
            applyAccept();
            ImportFS(false, 0);
        }

       

        /// <summary>
        /// One menu serves both albums and tracks, and the item names decide what shows. menuTitle
        /// is always visible. Names starting with "track" belong to the track menu, and names
        /// ending in "Next" need a player that supports play-next. The menu is cancelled when the
        /// pointer is over neither an album nor a track.
        /// </summary>
        private void albumMenu_Opening(object sender, CancelEventArgs e)
        {
            if (overAlbum && !string.IsNullOrEmpty(_rClickAlbumID) && MyMusic._albums.ContainsKey(_rClickAlbumID))
            {
                foreach (ToolStripItem tsmi in albumMenu.Items)
                {
                    // For example, trackNext is hidden here because it starts with "track", and
                    // playAlbumNext shows only when Player exists and supports play-next.
                    tsmi.Visible = tsmi.Name == "menuTitle" || (!tsmi.Name.StartsWith("track") && ((Player != null && Player.SupportsPlayNext()) || !tsmi.Name.EndsWith("Next")));
                }
                galdaTiaToolStripMenuItem.Visible = MyMusic.BralenixOnly;
                tagAlbumToolStripMenuItem.Visible = hiliteTag > -1 ;                
                menuTitle.Text = MyMusic._albums[_rClickAlbumID].Name;
                // The play-next item is hidden while shuffle is on, even if the loop above made it
                // visible.
                playAlbumNext.Visible = !shuffle.Checked;
            }
            else if (overTrack && _rClickTrackID != -1)
            {
                foreach (ToolStripItem tsmi in albumMenu.Items)
                {
                    tsmi.Visible = tsmi.Name == "menuTitle" || (tsmi.Name.StartsWith("track") && ((Player != null && Player.SupportsPlayNext()) || !tsmi.Name.EndsWith("Next")));
                }
                // The title falls back to "Track Menu" when the id is not in the track dictionary.
                menuTitle.Text = MyMusic._tracks.ContainsKey(_rClickTrackID) ? MyMusic._tracks[_rClickTrackID].Name : "Track Menu";
                trackNext.Visible = !shuffle.Checked;
            }
            else
                e.Cancel = true;

        }

        private void copyToF_Click(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Play now, play next and enqueue differ only in the arguments passed to PlayAlbum.
        /// </summary>
        void playAlbumNow_Click(object sender, EventArgs e)
        {
            PlayAlbum(_rClickAlbumID, 0);
        }

        void playAlbumNext_Click(object sender, EventArgs e)
        {
            PlayAlbum(_rClickAlbumID, 0, true);
        }

        void enqAlbum_Click(object sender, EventArgs e)
        {
            PlayAlbum(_rClickAlbumID, 1);
        }

        

        /// <summary>
        /// Offers three choices with No as the default; Cancel changes nothing. Yes deletes the
        /// song files in the background, removes the album, saves and reloads. No only removes the
        /// album from the library and leaves the view unchanged until the next refresh.
        /// </summary>
        private void removeAlbumToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DialogResult dr = MessageBox.Show("Do you want to delete actual song files?", "Delete files", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
            if (dr != DialogResult.Cancel)
            {
                Album a = MyMusic._albums[_rClickAlbumID];
                if (dr == DialogResult.Yes)
                {
                    BackgroundWorker bw = new BackgroundWorker();
                    // File paths are collected through musoPath before RemoveAlbum runs. The
                    // worker deletes them while the removal, save and reload continue on this
                    // thread.
                    ArrayList al = new ArrayList();
                    foreach (Track tr in a.UnsortedTracks)
                        al.Add(HTMLGenerator.musoPath(tr.FullPath));
                    bw.DoWork += bw_DoWork;
                    bw.RunWorkerAsync(al);

                    MyMusic.RemoveAlbum(a);
                    doSave(false, false,false);
                    doReload();
                }
                else
                {
                    MyMusic.RemoveAlbum(a);
                    ShowStatus(a.TitledArtists + " " + a.Name + " removed. Changes will be reflected next time you Refresh the album browse view.");                    
                }
            }

        }

        /// <summary>
        /// Deletes each path in the list. The try encloses the whole loop, so the first failed
        /// delete is logged and the remaining files are left in place.
        /// </summary>
        void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                ArrayList al = (ArrayList)e.Argument;
                LogDebug.WriteLine("Delete album tracks");
                foreach (string s in al)
                {
                    LogDebug.WriteLine(". delete " + s);
                    File.Delete(s);
                }
            }
            catch (Exception oops)
            {
                LogDebug.WriteLine("Exception removing album tracks: " + oops.Message);
            }
        }

        /// <summary>
        /// Excludes the album without reloading; the status line tells the user the view changes on
        /// the next refresh.
        /// </summary>
        private void excludeAlbumToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Album a = MyMusic._albums[_rClickAlbumID];
            MyMusic.ExcludeAlbum(a);
            
            
            ShowStatus(a.TitledArtists + " " + a.Name + " excluded. Changes will be reflected next time you Refresh the album browse view.");
        }

        /// <summary>
        /// Toggles tag display in hgen. On the "*" page it reloads the whole view. On an album page
        /// it counts the album's set tags and rebuilds only the track list, then highlights the
        /// playing track again because the new HTML replaces the old highlight.
        /// </summary>
        public void ToggleTrackTags()
        {
            hgen.ToggleTrackTags();
            if (_curPage.p2Id == "*")
                doReload();
            else
            {
                Album a = MyMusic._albums[_curPage.p2Id];
                if (a != null)
                {
                    int ntags = 0;
                    System.Collections.BitArray tags = a.GetTags();
                    if (tags != null)
                    {
                        // Only bits 0 to 47 are counted; an album with bits 2 and 5 set gives
                        // ntags 2.
                        for (int o = 0; o < 48; o++)
                            if (tags[o])
                                ntags++;
                    }
                    hgen.SetNumberOfTags(ntags);
                    string h = hgen.MakeTracks(a);
                    if (secondBrowser.Document != null)
                        secondBrowser.Document.InvokeScript("injectHTML", new object[] { "tracks", h, "block" });
                    if (playingTrack != null)
                        hiliteTrack(playingTrack, true);
                }
            }
        }

        /// <summary>
        /// The three link labels open the browse view grouped by genre, source or type.
        /// </summary>
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            linkBrowse(GroupCollection.GroupField.Genre);
        }
        private void linkLabel2_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            linkBrowse(GroupCollection.GroupField.Source);
        }

        private void linkLabel3_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            linkBrowse(GroupCollection.GroupField.Type);
        }

        

        

        /// <summary>
        /// When multiple modes are not allowed, checking one mode unchecks the other three. Each of
        /// those changes raises its own CheckedChanged and calls showMode again, which ends in the
        /// same state. Unchecking the only mode leaves none checked, which showMode treats as All.
        /// </summary>
        private void oRockpop_CheckedChanged(object sender, EventArgs e)
        {
            if (oRockpop.Checked && !MyMusic.AllowMultipleModes)
            {
                oJazz.Checked = false;
                oClassical.Checked = false;
                oAudiobook.Checked = false;
            }
            showMode();
        }

        private void oClassical_CheckedChanged(object sender, EventArgs e)
        {
            if (oClassical.Checked && !MyMusic.AllowMultipleModes)
            {
                oRockpop.Checked = false;
                oJazz.Checked = false;
                oAudiobook.Checked = false;
            }
            showMode();
        }

        private void oJazz_CheckedChanged(object sender, EventArgs e)
        {
            if (oJazz.Checked && !MyMusic.AllowMultipleModes)
            {
                oRockpop.Checked = false;
                oClassical.Checked = false;
                oAudiobook.Checked = false;
            }
            showMode();
        }

        private void oAudiobook_CheckedChanged(object sender, EventArgs e)
        {
            if (oAudiobook.Checked && !MyMusic.AllowMultipleModes)
            {
                oRockpop.Checked = false;
                oClassical.Checked = false;
                oJazz.Checked = false;
            }
            showMode();
        }

        /// <summary>
        /// Copies the four check boxes into MyMusic's mode flags and derives the mode label and the
        /// grouping menu text. The first checked mode names itself, and each further checked mode
        /// turns the label into "Mixed". For example, Rock/Pop plus Jazz gives "Mixed", keeps "by
        /// Band/Group" and shows the conductor item. All four checked or none checked give "All"
        /// and set ModeM.
        /// </summary>
        private void showMode()
        {
            oMode.Text = "";
            byBandEnsembleToolStripMenuItem.Text = "by Band/Group";
            MyMusic.ModeR = (oRockpop.Checked);
            MyMusic.ModeA = oAudiobook.Checked;
            MyMusic.ModeC = (oClassical.Checked);
            MyMusic.ModeJ = (oJazz.Checked);
            if (oRockpop.Checked)
            {
                oMode.Text = "Rock/Pop";
                
                byBandEnsembleToolStripMenuItem.Text = "by Band/Group";
                byConductorToolStripMenuItem.Visible = false;
            }
            if (oAudiobook.Checked)
            {
                oMode.Text = oMode.Text != "" ? "Mixed" : "Spoken Word";
                byBandEnsembleToolStripMenuItem.Text = "by Group";
                byConductorToolStripMenuItem.Visible = false;
            }
            if (oClassical.Checked)
            {
                oMode.Text = oMode.Text != "" ? "Mixed" : "Classical";
                if (oMode.Text == "Classical")
                    byBandEnsembleToolStripMenuItem.Text = "by Ensemble/Orchestra";
                byConductorToolStripMenuItem.Visible = true;
            }
            if (oJazz.Checked)
            {
                oMode.Text = oMode.Text != "" ? "Mixed" : "Jazz";
                if (oMode.Text == "Jazz")
                    byBandEnsembleToolStripMenuItem.Text = "by Ensemble";
                byConductorToolStripMenuItem.Visible = true;
            }
            if ((oRockpop.Checked && oClassical.Checked && oJazz.Checked && oAudiobook.Checked) || (!oRockpop.Checked && !oClassical.Checked && !oJazz.Checked && !oAudiobook.Checked))
            {
                MyMusic.ModeM = true;
                oMode.Text = "All";
                byBandEnsembleToolStripMenuItem.Text = "by Band/Ensemble";
                byConductorToolStripMenuItem.Visible = true;
            }
            else
                MyMusic.ModeM = false;

            // A checked mode button is drawn at 28x32 and an unchecked one at 24x24. An unchecked
            // button gets a grey-toned copy of its icon from Imaging.SetImageMatrix.
            oRockpop.Size = oRockpop.Checked ? new Size(28, 32) : new Size(24, 24);
            oClassical.Size = oClassical.Checked ? new Size(28, 32) : new Size(24, 24);
            oJazz.Size = oJazz.Checked ? new Size(28, 32) : new Size(24, 24);
            oAudiobook.Size = oAudiobook.Checked ? new Size(28, 32) : new Size(24, 24);

            oRockpop.Image = oRockpop.Checked ? global::Muso.Properties.Resources.guitar2 : Imaging.SetImageMatrix(global::Muso.Properties.Resources.guitar2, Imaging.GreyTone(), 0.5f);
            oClassical.Image = oClassical.Checked ? global::Muso.Properties.Resources.violin2 : Imaging.SetImageMatrix(global::Muso.Properties.Resources.violin2, Imaging.GreyTone(), 0.5f);
            oJazz.Image = oJazz.Checked ? global::Muso.Properties.Resources.saxp_32 : Imaging.SetImageMatrix(global::Muso.Properties.Resources.saxp_32, Imaging.GreyTone(), 0.5f);
            oAudiobook.Image = oAudiobook.Checked ? global::Muso.Properties.Resources.microphone_3_24 : Imaging.SetImageMatrix(global::Muso.Properties.Resources.microphone_3_24, Imaging.GreyTone(), 0.5f);
        }

        /// <summary>
        /// Applies a mode change. When classical is not checked, a filter ending in " (period)" or
        /// " (country)" is cleared. The handler then refreshes filter presets, requeries the grid
        /// if it is showing, and restores the theme when any specialized category setting is on. It
        /// re-collates in pre-filter mode and reloads last.
        /// </summary>
        private void mode_Click(object sender, EventArgs e)
        {
            if (!oClassical.Checked)
                if (filter.Text.EndsWith(" (period)") || filter.Text.EndsWith(" (country)"))
            {
                filter.Text = "";
                FilterText = "";
            }
            SetFilterPresets();
            if (dbPanel.Visible)
                queryDB();
            
            if (Muso.Properties.Settings.Default.classicalSpecialized || Muso.Properties.Settings.Default.jazzCategory || Muso.Properties.Settings.Default.audiobookCategory)
            {
                themeCombo.Text = RetrieveTheme();
            }
            if (MyMusic.preFilterMode)
                reCollate();

            doReload();
        }

        /// <summary>
        /// Saves the grid view state before the column chooser opens. OK restores it with false and
        /// Retry with true; any other result leaves it as saved.
        /// </summary>
        private void showChooseDetails()
        {
            LogDebug.WriteLine("showChooseDetails");
            SaveDBViewState();
            ChooseDetails dlg = new ChooseDetails();
            dlg.TopMost = this.TopMost;
            DialogResult dr = dlg.ShowDialog();
            Cursor.Current = Cursors.WaitCursor;

            if (dr == DialogResult.OK)
                RestoreDBViewState(false);
            else if (dr == DialogResult.Retry)
                RestoreDBViewState(true);            
        }

        /// <summary>
        /// Opens the database grid on the right-clicked album (context 0). The view check boxes are
        /// set inside a suspendQuery bracket, so goDB runs the query once with those options.
        /// </summary>
        private void editTracksToolStripMenuItem_Click(object sender, EventArgs e)
        {
            queryDBcontext = 0;
            queryDBkey = _rClickAlbumID;
            suspendQuery = true;
            justViewed.Enabled = true;
            if (!justViewed.Checked)
                justViewed.Checked = true;
            newFiles.Checked = false;
            filtered.Checked = false;
            gridRatingCheck.Checked = false;

            suspendQuery = false;

            goDB(false);            
        }

        /// <summary>
        /// Like the album menu's edit item, but for the current album. Afterwards, if Control is
        /// held and the clipboard text has several lines, the lines are applied as track titles
        /// through UsePasteBuffer.
        /// </summary>
        public void EditAlbum()
        {
            suspendQuery = true;
            queryDBcontext = 0;
            queryDBkey = _currentAlbumID;
            justViewed.Enabled = true;
            if (!justViewed.Checked)
                justViewed.Checked = true;
            newFiles.Checked = false;
            filtered.Checked = false;
            gridRatingCheck.Checked = false;

            suspendQuery = false;


            goDB(false);

            string text = Clipboard.GetText();
            if ((ModifierKeys & Keys.Control) != 0 && text.Contains("\n"))
                UsePasteBuffer(text);
        }

        /// <summary>
        /// Opens the database grid in context 1, keyed by the artist id of the current page.
        /// </summary>
        public void EditArtist()
        {
            queryDBcontext = 1;
            queryDBkey = _curPage.p2Id;
            suspendQuery = true;
            justViewed.Enabled = true;
            if (!justViewed.Checked)
                justViewed.Checked = true;
            newFiles.Checked = false;
            filtered.Checked = false;
            gridRatingCheck.Checked = false;

            suspendQuery = false;


            goDB(false);
        }

        private void tagsFROMKLARAToolStripMenuItem_Click(object sender, EventArgs e)
        {
            
        }

        private void tagsTOKLARAToolStripMenuItem_Click(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Checks that the destination share answers within 4000 ms and shows a message if it does
        /// not. The copy then runs on a background worker so the UI stays responsive.
        /// </summary>
        private void galdaTiaToolStripMenuItem_Click(object sender, EventArgs e)
        {

            if (!GenericFunctions.DirectoryExistsTimeout(@"\\media-pc.example\music",4000))
            {
                MessageBox.Show(@"\\media-pc.example\music = NOT ACCESSIBLE!!");
                return;
            }
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += K_DoWork;
            bw.RunWorkerAsync();
        }

        /// <summary>
        /// Copies every track of the right-clicked album to the destination share and counts
        /// copied, skipped and failed files. A per-file error is logged and counted, and the loop
        /// continues. The final count goes to the status line and to a message box shown on the UI
        /// thread through Invoke.
        /// </summary>
        private void K_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                LogDebug.WriteLine("Copying album for Galdatia");
                if (!string.IsNullOrEmpty(_rClickAlbumID) && MyMusic._albums.ContainsKey(_rClickAlbumID))
                {
                    Cursor.Current = Cursors.WaitCursor;
                    Album a = MyMusic._albums[_rClickAlbumID];

                    int skipped = 0;
                    int copied = 0;
                    int err = 0;
                    foreach (Track tr in a.Tracks())
                    {
                        string src = HTMLGenerator.musoPath(tr.FullPath);
                        // The destination is made by replacing one of two source prefixes. If
                        // neither matches, dest equals src, which already exists, so the track is
                        // counted as skipped.
                        string dest = src.Replace(@"\\192.168.0.49\files\music\flac", @"\\media-pc.example\music").Replace(@"\\192.168.0.49\files\music\mp3", @"\\media-pc.example\music\mp3");
                        LogDebug.WriteLine(". {0} -> {1}", src, dest);
                        ShowStatus(string.Format("Writing {0} ...", dest));
                        if (!File.Exists(dest))
                        {
                            // extra insurance that destination directory exists (but is slow!)
                            try
                            {
                                FileInfo fi = new FileInfo(dest);
                                if (!fi.Directory.Exists)
                                    fi.Directory.Create();

                                File.Copy(src, dest);
                                copied++;
                            }
                            catch (Exception oopsey)
                            {
                                LogDebug.WriteLine(". . ERROR: " + oopsey.Message);
                                err++;
                            }
                        }else 
                        skipped++;
                    }
                    LogDebug.WriteLine("Copied {0}, skipped {1}, {2} errors.", copied, skipped, err);
                    ShowStatus(string.Format("Copied {0}, skipped {1}, {2} errors.", copied, skipped, err));
                    this.Invoke((Func<DialogResult>)(() => MessageBox.Show(string.Format("Copied {0}, skipped {1}, {2} errors.", copied,skipped,err), "Result",MessageBoxButtons.OK)));
                    Cursor.Current = Cursors.Default;
                }
            }
            catch (Exception oops)
            {
                ShowStatus("PROBLEM!: " + oops.Message);
                this.Invoke((Func<DialogResult>)(() => MessageBox.Show("PROBLEM!: " + oops.Message)));
            }
        }

        /// <summary>
        /// Opens the album editor, then fetches a track list for the album as text split on '['.
        /// For example, "[1]Intro[2]Song" gives "", "1]Intro" and "2]Song", so the titles become
        /// "Intro" and "Song". Titles are applied only when the number of pieces after the first
        /// matches the album's track count.
        /// </summary>
        public void UseTracks()
        {
            EditAlbum();
            Album al = MyMusic._albums[_currentAlbumID];
            string trackList;
            string albumString = "";
            string artist = "";
            AlbumDataManager.GetAmazonAlbumData(al.TitledArtists, al.Name, al.Id, out trackList, out artist, out albumString, 7);
            string[] tracks = albumString.Split('[');
            if (al.TrackCount == tracks.Length - 1)
            {
                for (int n = 1; n < tracks.Length; n++)
                    al.Tracks()[n - 1].TrackRow.Title = tracks[n].Substring(tracks[n].IndexOf("]") + 1); // -1 as tracks[0] is ""            
            }
        }
        
        /// <summary>
        /// Treats each clipboard line as the title of the track in the same position, and applies
        /// titles only when the line count equals the track count. A trailing newline adds an empty
        /// last line and prevents the match. Each line loses its carriage return and any leading
        /// digits, dots, spaces and brackets, so "01. Intro" becomes "Intro".
        /// </summary>
        public void UsePasteBuffer(string pasteBuffer)
        {
            if (pasteBuffer.Contains("\n"))
            {
                    Album a = MyMusic._albums[_currentAlbumID];
                    string[] lines = pasteBuffer.Split('\n');
                    if (a.TrackCount == lines.Length)
                    {
                        for (int n = 0; n < lines.Length; n++)
                        {
                            a.Tracks()[n].TrackRow.Title = lines[n].Replace("\r","").TrimStart('0','1','2','3','4','5','6','7','8','9','.',' ','[',']');
                           
                        }
                    }
            }
             
        }

        private void trackMenu_Opening(object sender, CancelEventArgs e)
        {

        }

        /// <summary>
        /// These track menu items play the track or play the album from it, and differ only in the
        /// flags passed.
        /// </summary>
        private void track1_Click(object sender, EventArgs e)
        {
            PlayTrack(_rClickTrackID, false);
        }

        private void trackNext_Click(object sender, EventArgs e)
        {
            PlayTrack(_rClickTrackID, false, true);
        }

        private void track2_Click(object sender, EventArgs e)
        {
            PlayTrack(_rClickTrackID, true);
        }

        

        private void track4_Click(object sender, EventArgs e)
        {
            PlayAlbumFromTrack(_rClickTrackID, false);
        }

        private void track5_Click(object sender, EventArgs e)
        {
            PlayAlbumFromTrack(_rClickTrackID, true);        
        }

        /// <summary>
        /// Calls the page's DoToggleGroup for each group number from 1 through numClouds.
        /// </summary>
        public void toggleAll()
        {
            for (int n = 1; n <= hgen.numClouds; n++)
                mainBrowser.Document.InvokeScript("DoToggleGroup", new object[] { n });
        }

        /// <summary>
        /// Opens one browser page per line of the LyricsURLs setting that starts with "http", and
        /// ignores other lines. {artist} and {track} in each line are replaced with the escaped
        /// values, with spaces written as '+', so "A B" becomes "A+B". Blank arguments fall back to
        /// the current track's PrimaryAttribute and Name. The method returns false in every case.
        /// </summary>
        public bool FindLyrics(string artist, string name)
        {
            if (string.IsNullOrEmpty(artist))
                artist = _currentTrack.PrimaryAttribute;

            if (string.IsNullOrEmpty(name))
                name = _currentTrack.Name;

            string[] pages = Muso.Properties.Settings.Default.LyricsURLs.Split(new char[] { '\n', '\r' },StringSplitOptions.RemoveEmptyEntries);

            for(int n = 0; n < pages.Length; n++)
            {
            if (pages[n].ToLower().StartsWith("http"))
                Process.Start(string.Format(pages[n].Replace("{artist}", "{0}").Replace("{track}", "{1}"), Uri.EscapeDataString(artist ?? "").Replace("%20", "+"), Uri.EscapeDataString(name ?? "").Replace("%20", "+")));
            }
            return false;
        }

        /// <summary>
        /// Stores edited note HTML by page: the album note on an album page, the artist note on an
        /// artist page, or the lyrics of the current track in browser 4. CheckSave is called in
        /// every case.
        /// </summary>
        public void ChangedNotes(string htmlText)
        {
            if (_curBrowser == 2 && _curPage.p2Type == (int)b2pageType.albumPage)
                AlbumDataManager.SetAlbumNote(_currentAlbumID, htmlText);
            else if (_curBrowser == 2 && _curPage.p2Type == (int)b2pageType.artistPage)
                AlbumDataManager.SetArtistNote(_curPage.p2Id, htmlText);
            else if (_curBrowser == 4)
                _currentTrack.Lyrics = htmlText;

            CheckSave();
        }

        private void mainBrowser_SizeChanged(object sender, EventArgs e)
        {
        }

    } // browser form
} // Muso
