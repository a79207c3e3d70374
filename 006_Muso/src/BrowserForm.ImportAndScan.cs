/*
 * Handles the browser form's result-grid clicks and its three imports: iTunes XML, file-system
 * folders and an LMS database. Each import does the same steps. It returns early if processBusy
 * finds a worker running, sets StartImport, importing and LastImportType, and hides mdbView. It
 * then asks the scanner to start, hooks that scanner's ScanWorker events and calls processStart,
 * which stores the worker in _pcancel.Tag for the Cancel button. Each completion handler calls
 * processEnd, reports the MyMusic counters, and resets the filter controls while suspendQuery is
 * raised. If any song was added or updated, it calls EditOrSaveImportChanges, which either
 * previews the changes in the grid or saves and reloads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Security.Permissions;
using System.Windows.Forms;
using static MP3db.MyMusic;
using CustomControlLibrary;
using CustomFunctions;
using AxWMPLib;
using System.Drawing.Drawing2D;
using PivotViewer;
using System.Xml.Xsl;
using MP3db;
using Muso.Properties;
using System.Xml.Serialization;
using Microsoft.Web.WebView2.WinForms;
using MySecurity;
using Ookii.Dialogs.WinForms;

namespace Muso
{
    public partial class BrowserForm : Form
    {
        /// <summary>
        /// Acts only on the FullPath column and opens the folder that holds the double-clicked
        /// file. The column name is looked up by index in MusicDatabase.Track, so it relies on the
        /// grid's columns being in the same order as the table's.
        /// </summary>
        private void mdbView_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            //user has double-clicked on a Track search result
            try
            {
                //open directory
                if (e.RowIndex > -1 && e.ColumnIndex > -1 && MusicDatabase.Track.Columns[e.ColumnIndex].ColumnName == "FullPath")
                {
                    string s = ((DataGridView)sender).Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();
                    // Cuts at the last backslash, so "X\Music\a.mp3" becomes "X\Music". A value
                    // with no backslash is ignored.
                    int i = s.LastIndexOf("\\");
                    if (i > -1)
                    {
                        s = s.Substring(0, i);
                        try
                        {
                            // The path is rewritten by HTMLGenerator.musoPath before the existence
                            // check, so the check and the shell launch both use the rewritten
                            // path. Any failure is swallowed.
                            s = HTMLGenerator.musoPath(s);
                            if (Directory.Exists(s))
                            {
                                System.Diagnostics.Process.Start(s);
                            }
                        }
                        catch { }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Any cell on any column can be launched, but only if its text looks like a web address or
        /// a path on drive C:.
        /// </summary>
        private void albumView_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            //user has double-clicked on an Album search result
            try
            {
                if (e.RowIndex > -1 && e.ColumnIndex > -1)
                {
                    string s = ((DataGridView)sender).Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();

                    //open website
                    if (s.StartsWith("http") || s.StartsWith("C:"))
                    {
                        System.Diagnostics.Process.Start(s);
                    }
                }
            }
            catch { }
        }

        private void databaseMaintenance_Click(object sender, EventArgs e)
        {
            goDB();
        }

        /// <summary>
        /// Called outside of this form
        /// </summary>
        public void goRating(short rating)
        {
            // Used to show the grid filtered to one rating without the just-imported filter; the
            // rating is passed through unchanged.
            goDB(false, rating);
        }
        private void goDB()
        {
            goDB(false);
        }
        private void goDB(bool justNowImported)
        {
            goDB(justNowImported, -1);
        }
        private void goDB(bool justNowImported, short rating)
        {
            // The overloads all end here. justNowImported selects the just-imported view, and a
            // rating of -1 means no rating filter.
            LogDebug.WriteLine("goDB");

            writeApply.Visible = false;
            filterlpanel.Enabled = true;
            // suspendQuery stays raised while justImported and the rating controls are set, so
            // their change handlers don't query; a single queryDB call below does the query.
            suspendQuery = true;
            if (justImported.Checked != justNowImported)
            {
                justImported.Checked = justNowImported;
            }
            // For example, goRating(8) checks gridRatingCheck and sets the rating control to 8,
            // while the default -1 unchecks it.
            gridRatingCheck.Checked = (rating > -1);
            if (rating > -1)
            {
                gridRating.Rating = rating;
            }
            suspendQuery = false;

            Cursor.Current = Cursors.WaitCursor;
            // After a preview import, AcceptChanges is skipped so the imported rows keep their
            // added or modified row states and can still be saved later. In every other case,
            // pending changes are accepted first.
            if (!justNowImported)
            {
                MusicDatabase.AcceptChanges();
            }
            mdbView.SuspendLayout();
            showBrowser(-1);

            // The saved view state is restored before queryDB, and LastFolder and FileName are
            // hidden afterwards, so those two columns end up hidden whatever the restored state
            // said.
            RestoreDBViewState(false);

            queryDB();

            mdbView.Columns["LastFolder"].Visible = false;
            mdbView.Columns["FileName"].Visible = false;
            Application.DoEvents();
            try
            {
                mdbView.AllowUserToResizeColumns = true;
            }
            catch { }
            mdbView.ResumeLayout();
        }

        private void ImportIT(bool commit)
        {
            // Refuses to start while another worker is running and not cancelling. processBusy
            // already writes the status message.
            if (processBusy())
                return;

            StartImport = DateTime.Now;
            Cursor.Current = Cursors.WaitCursor;
            importing = true;

            mdbView.Visible = false;

            // LastImportType records the source of the last import: 0 here for iTunes, 1 for
            // folders, 2 for LMS.
            Settings.Default.LastImportType = 0;
            Settings.Default.Save();

            if (iTunes.MergeItunesIntoDB(itunesXmlPath, commit, openLog, Settings.Default.fileTypes, true))
            {
                // Handlers are removed before being added so that repeated imports on the same
                // ScanWorker attach each handler only once; removing a handler that isn't attached
                // does nothing.
                iTunes.ScanWorker.ProgressChanged -= ScanWorker_ProgressChanged;
                iTunes.ScanWorker.RunWorkerCompleted -= iTunesScanWorker_RunWorkerCompleted;
                iTunes.ScanWorker.ProgressChanged += ScanWorker_ProgressChanged;
                iTunes.ScanWorker.RunWorkerCompleted += iTunesScanWorker_RunWorkerCompleted;
                processStart("Scanning iTunes Database ...", ProgressBarStyle.Marquee, iTunes.ScanWorker);
                // a worker that ended at once has run its completion (processEnd) while processStart
                // pumped messages, before the panel was shown
                if (!iTunes.ScanWorker.IsBusy) processEnd();
            }
            else
            {
                // A false result from the merge is reported as a process that is already running.
                ShowStatus("Process already running");
            }
        }
        private void iTunesScanWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // e.Result is read only when the worker was not cancelled, because reading Result on a
            // cancelled run throws. An empty string means no error, so a cancelled run reports the
            // normal counts.
            string scanError = e.Cancelled ? "" : e.Result.ToString();
            processEnd();
            if (scanError == "")
            {
                ShowStatus(string.Format("Completed iTunes Scan: {0} songs parsed, {1} new songs added, {2} songs updated, {3} errors",
                    MyMusic.SongsScanned, MyMusic.SongsAdded, MyMusic.SongsUpdated, MyMusic.SongsNotAdded + MyMusic.SongsNotUpdated));
            }
            else
            {
                ShowStatus(scanError);
            }

            mdbView.Visible = true;
            Cursor.Current = Cursors.Default;
            // The filter controls are reset under suspendQuery so that their change handlers don't
            // query before the import is loaded.
            suspendQuery = true;
            justImported.Enabled = true;
            filtered.Checked = false;
            suspendQuery = false;
            // If nothing was added or updated, the grid is left as it is and nothing is saved.
            if (MyMusic.SongsAdded + MyMusic.SongsUpdated > 0)
                //import completed, load database
                EditOrSaveImportChanges();
            importing = false;
        }

        /// <summary>
        /// In preview mode the changes are shown uncommitted through goDB(true). Otherwise, or when
        /// forceCommit is true (LMS passes its commit flag), they are saved and the database
        /// reloaded.
        /// </summary>
        private void EditOrSaveImportChanges(bool forceCommit = false)
        {
            if (previewImport && !forceCommit)
            {
                goDB(true);
            }
            else
            {
                doSave(false, false, true);
                doReload();
            }
        }

        private void ImportFS(bool commit, int scanType)
        {
            // scanType 0 scans the chosen or given folders, 1 the watch folders marked QuickCheck,
            // and any other value all watch folders.
            ImportFS(commit, scanType, null, false);
        }

        private void ImportFS(bool commit, int scanType, List<DirectoryInfo2> locations, bool forceCheckUpdate)
        {
            if (processBusy())
                return;

            StartImport = DateTime.Now;
            importing = true;
            mdbView.Visible = false;

            string title = "";

            Cursor.Current = Cursors.WaitCursor;

            if (scanType == 0)
            {
                //user selected directory
                if (locations == null)
                {
                    locations = new List<DirectoryInfo2>();
                    vistaFolderBrowserDialog1.Description = "Select a Music Folder";
                    if (Settings.Default.LastImportLocation != null)
                    {
                        vistaFolderBrowserDialog1.SelectedPath = Settings.Default.LastImportLocation;
                    }
                    if (vistaFolderBrowserDialog1.ShowDialog() == DialogResult.OK)
                    {
                        string s = vistaFolderBrowserDialog1.SelectedPath;
                        Settings.Default.LastImportLocation = s;
                        // The second argument fills the same place as a watch folder's QuickCheck
                        // flag, which a user-picked folder always sets to true.
                        locations.Add(new DirectoryInfo2(new DirectoryInfo(s), true));
                        title = "Scanning Folder ... ";
                    }
                    else
                        return;
                }
                else if (forceCheckUpdate)
                {
                    // For example, three given locations with forceCheckUpdate give "Re-scanning 3
                    // Folders ... ". A scanType that isn't 0, 1 or 2 leaves the title empty.
                    title = locations.Count == 1 ? "Re-scanning Folder ... " : "Re-scanning " + locations.Count.ToString() + " Folders ... ";
                }
                else
                    title = locations.Count == 1 ? "Scanning Folder ... " : "Scanning " + locations.Count.ToString() + " Folders ... ";
            }
            else if (scanType == 1)
                //user selected Quick Scan
                title = "Quick Scanning Folders ... ";
            else if (scanType == 2)
                title = "Deep Scanning Folders ... ";


            Settings.Default.LastImportType = 1;
            Settings.Default.Save();

            Application.DoEvents();

            ImportActions importActions = new ImportActions();
            if (Settings.Default.customTags)
            {
                importActions.RegisterCustomTags();
            }

            // For watch-folder scans, any locations passed in are replaced. Quick scan keeps only
            // the QuickCheck rows, while every other non-zero type keeps all rows.
            if (scanType != 0)
            {
                //for Scan or Quick Scan, build list of watched folders
                //quick scan only builds quick-check folders
                locations = new List<DirectoryInfo2>();
                foreach (Watches.WatchFoldersRow row in MP3Scanner.MusicFolders.WatchFolders.Rows)
                {
                    if (scanType != 1 || row.QuickCheck)
                    {
                        locations.Add(new DirectoryInfo2(new DirectoryInfo(row.Folder), row.QuickCheck));
                    }
                }
            }

            // Metadata is rechecked when forced or when the setting is on. The next flag is true
            // when tagMaster is set, or when forced and BralenixOnly is off.
            if (
                MP3Scanner.ScanFolders(locations, commit, openLog, Settings.Default.fileTypes,
                    forceCheckUpdate || Settings.Default.checkMetadataUpdate, (forceCheckUpdate && !MyMusic.BralenixOnly) || MyMusic.tagMaster,
                    Settings.Default.preserveSourceDate, Settings.Default.preserveSourceDateSetting, importActions)
                )
            {
                //user wants to add to database, show progress bar
                MP3Scanner.ScanWorker.ProgressChanged -= ScanWorker_ProgressChanged;
                // Handlers are swapped in the same remove-then-add way as for iTunes, so each is
                // attached once.
                MP3Scanner.ScanWorker.RunWorkerCompleted -= FileScanWorker_RunWorkerCompleted;
                MP3Scanner.ScanWorker.ProgressChanged += ScanWorker_ProgressChanged;
                MP3Scanner.ScanWorker.RunWorkerCompleted += FileScanWorker_RunWorkerCompleted;
                processStart(title, ProgressBarStyle.Marquee, MP3Scanner.ScanWorker);
                // Same early-finish check as the iTunes path.
                if (!MP3Scanner.ScanWorker.IsBusy) processEnd();
            }
            else
            {
                ShowStatus("Process already running");
            }
        }
        private void FileScanWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // On cancellation importResult stays empty, so the counts are still shown but with
            // "Stopped" in placeholder {5}. The error total adds the not-added, not-updated and
            // scan-error counters.
            string importResult = e.Cancelled ? "" : e.Result.ToString();

            processEnd();
            if (importResult == "")
            {
                //scan status
                ShowStatus(string.Format("{5} Folder Scan: {0} songs parsed, {1} new songs added, {2} songs updated, {3} errors, {4} albums marked as compilations",
                    MP3Scanner.TotalScanned, MyMusic.SongsAdded, MyMusic.SongsUpdated, MyMusic.SongsNotAdded + MyMusic.SongsNotUpdated + MyMusic.ScanErrors,
                    MP3Scanner.CompilationFlagsSet, e.Cancelled ? "Stopped" : "Completed"));
                // The sort-key count is added only when it is non-zero, e.g. ", 12 sort keys
                // added".
                if (MyMusic.SortAdded > 0)
                {
                    AppendStatus(string.Format(", {0} sort keys added", MyMusic.SortAdded));
                }
            }
            else
            {
                //write error
                ShowStatus(importResult);
            }

            suspendQuery = true;
            justImported.Enabled = true;
            filtered.Checked = false;
            suspendQuery = false;
            mdbView.Visible = true;

            // Folder scans always use the preview setting here and never force a commit.
            if (MyMusic.SongsAdded + MyMusic.SongsUpdated > 0)
                //import completed, load or save database
                EditOrSaveImportChanges();

            importing = false;
            //do last!
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// A worker whose cancellation is pending doesn't block a new import. _pcancel.Tag keeps
        /// the last worker after it finishes, but IsBusy is then false.
        /// </summary>
        private bool processBusy()
        {
            //return true if _pcancel.Tag BackgroundWorker is busy
            if (_pcancel.Tag != null && ((BackgroundWorker)_pcancel.Tag).IsBusy && !((BackgroundWorker)_pcancel.Tag).CancellationPending)
            {
                ShowStatus("Background process is busy");
                return true;
            }
            return false;
        }
        /// <summary>
        /// Clears the four picture boxes and resets the progress labels and bar. The worker is kept
        /// in _pcancel.Tag so that Cancel and processBusy can reach it.
        /// </summary>
        private void processStart(string label, ProgressBarStyle pbstyle, BackgroundWorker bw)
        {
            //display a background process start
            ShowStatus("Background process started: " + label.Replace("...", ""));

            pictureBox1.Image = null;
            pictureBox2.Image = null;
            pictureBox3.Image = null;
            pictureBox4.Image = null;

            //show status text
            _pstatus.Text = label;
            _pstatus.Visible = true;
            _pstatus2.Text = "";
            _pstatus2.Visible = true;
            // Value is reset before Maximum is set to 100; processProgress clamps higher values to
            // that maximum.
            _pbar.Value = 0;
            _pbar.Style = pbstyle;
            _pcancel.Text = "Cancel";
            _pcancel.Visible = true;
            _pcancel.Tag = bw;
            _pbar.Maximum = 100;
            _pbar.Visible = true;
            processPanel.Visible = true;
            // DoEvents lets the panel paint before the scan begins, and sizePlaylist relays out
            // the playlist around the now-visible panel.
            Application.DoEvents();

            sizePlaylist();
        }
        private void processEnd()
        {
            // Hides the panel and clears both labels but leaves _pcancel.Tag set.
            processPanel.Visible = false;
            sizePlaylist();
            _pstatus.Text = "";
            _pstatus2.Text = "";
        }
        private void processProgress(int pc, string status2)
        {
            try
            {
                // A percentage above the maximum is clamped, e.g. 130 shows as 100. A negative
                // value makes the assignment throw, and the catch drops that update.
                _pbar.Value = Math.Min((pc), _pbar.Maximum);
                _pstatus2.Text = status2;
            }
            catch { }
        }
        private void pcancel_Click(object sender, EventArgs e)
        {
            if (_pcancel.Tag != null)
            {
                //try to cancel the bw, the processEnd/Completed event will handle label updates
                BackgroundWorker bw = (BackgroundWorker)_pcancel.Tag;
                _pcancel.Text = "(Cancelling)";
                _pbar.Visible = false;
                _pstatus2.Visible = false;
                // CancelAsync only sets CancellationPending; the worker must stop by itself, and
                // its completion handler then hides the panel.
                bw.CancelAsync();
            }
            else if (_pcancel.Text == "Stop")
            {
                _pcancel.Visible = false;
            }
        }

        private void ImportSS(bool commit = false, bool quick = false, bool trackStatOnly = false)
        {
            if (processBusy())
                return;

            // The commit flag is kept in sscommit because the completion handler has no other
            // access to it.
            sscommit = commit;
            StartImport = DateTime.Now;
            Cursor.Current = Cursors.WaitCursor;
            mdbView.Visible = false;
            importing = true;

            Settings.Default.LastImportType = 2;
            Settings.Default.Save();

            ImportActions importActions = new ImportActions();
            // Custom tags are registered only for full imports, not for track-statistics-only
            // scans.
            if (Settings.Default.customTags && !trackStatOnly)
            {
                importActions.RegisterCustomTags();
            }

            string host = Settings.Default.ssHost;
            int port = Settings.Default.ssPort;
            string user = Settings.Default.secUser;
            string pass = Settings.Default.secPass;
            // Any "<host>" in the configured database path is replaced with the configured LMS
            // host.
            string path = Settings.Default.DbPath.Replace("<host>", Settings.Default.ssHost);
            bool log = openLog;
            string lastScanFileTypes = Settings.Default.fileTypes;
            bool lmspreservesource = Settings.Default.preserveSourceDateLMS;
            int lmspreservesourceSetting = Settings.Default.preserveSourceDateLMSSetting;
            // A quick scan passes a window starting seven days before now, and a full scan passes
            // null.
            DateTime? quickWindow = quick ? DateTime.Now.AddDays(-7) : (DateTime?)null;

            if (SqueezeCenterSQLite.ScanDatabase(host, port, user, pass, path, log, lastScanFileTypes, lmspreservesource, lmspreservesourceSetting, quickWindow, importActions, trackStatOnly, Settings.Default.ImportCueLMS, Settings.Default.CacheLMSDB))
            {
                SqueezeCenterSQLite.ScanWorker.ProgressChanged -= ScanWorker_ProgressChanged;
                SqueezeCenterSQLite.ScanWorker.RunWorkerCompleted -= ScanWorker_RunWorkerCompleted;
                SqueezeCenterSQLite.ScanWorker.ProgressChanged += ScanWorker_ProgressChanged;
                SqueezeCenterSQLite.ScanWorker.RunWorkerCompleted += ScanWorker_RunWorkerCompleted;
                processStart("Scanning LMS Database ...", ProgressBarStyle.Marquee, SqueezeCenterSQLite.ScanWorker);
                if (!SqueezeCenterSQLite.ScanWorker.IsBusy) processEnd();
            }
            else
            {
                ShowStatus("Process already running");
            }
        }
        private void ScanWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // As with the other workers, Result is read only when the worker was not cancelled.
            string scanError = e.Cancelled ? "" : e.Result.ToString();

            processEnd();
            if (scanError == "")
            {
                ShowStatus(string.Format("{3} LMS Scan: {0} songs parsed, {1} new songs added, {2} songs updated",
                    SqueezeCenterSQLite.TotalScanned, MyMusic.SongsAdded, MyMusic.SongsUpdated, e.Cancelled ? "Cancelled" : "Completed"));
                if (MyMusic.SortAdded > 0)
                {
                    AppendStatus(string.Format(", {0} sort keys added", MyMusic.SortAdded));
                }
                // The add/update error and scan error parts are appended only when their counts
                // are non-zero.
                if (MyMusic.SongsNotAdded + MyMusic.SongsNotUpdated > 0)
                {
                    AppendStatus(string.Format(", {0} add/update errors", MyMusic.SongsNotAdded + MyMusic.SongsNotUpdated));
                }
                if (MyMusic.ScanErrors > 0)
                {
                    AppendStatus(string.Format(", {0} scanning errors", MyMusic.ScanErrors));
                }
            }
            else
            {
                ShowStatus(scanError);
            }

            //don't requery
            suspendQuery = true;
            justImported.Enabled = true;
            filtered.Checked = false;
            // Unlike the other two imports, an LMS import also clears the rating filter.
            gridRatingCheck.Checked = false;
            suspendQuery = false;
            mdbView.Visible = true;

            if (MyMusic.SongsAdded + MyMusic.SongsUpdated > 0)
                //import completed, load or save database
                EditOrSaveImportChanges(sscommit);

            Cursor.Current = Cursors.Default;
            importing = false;
        }

        private void ScanWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // All three scanners report through here: the percentage goes to the bar and the
            // UserState text goes to the second status line.
            processProgress(e.ProgressPercentage, e.UserState.ToString());
        }


        private void trackView_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Shift- or Ctrl-clicks leave the cell alone so the grid can extend the selection.
            if ((System.Windows.Forms.Control.ModifierKeys & Keys.Shift) != 0 || (System.Windows.Forms.Control.ModifierKeys & Keys.Control) != 0)
                //treat shift-click as selection
                return;
            try
            {
                if (e.RowIndex > -1 && e.ColumnIndex > -1 && MusicDatabase.Track.Columns[e.ColumnIndex].ColumnName == "Rating")
                {
                    //user has clicked on stars
                    DataGridView dg = (DataGridView)sender;
                    // The cell holds half-star units, 0 to 10, parsed from its displayed text.
                    int oldValue = int.Parse(dg.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString());
                    // Each star is taken as 15 pixels wide. 12 is added to the click X before
                    // dividing, so the boundary between two stars falls on the left star.
                    int newValue = (e.X + 12) / 15;
                    //setting between stars goes to the left star
                    if (e.X < 8)
                        newValue = 0;
                    //make sure 0-5
                    if (newValue < 0)
                        newValue = 0;
                    if (newValue > 5)
                        newValue = 5;
                    //second click of same star toggles a half star
                    int newRating;
                    // Clicking the same star toggles between the full and half value: an old value
                    // of 4 with star 2 becomes 3, and 3 with star 2 becomes 4. Any other click
                    // sets twice the star number.
                    if (newValue > 0 && newValue * 2 == oldValue)
                        newRating = oldValue - 1;
                    else if (newValue > 0 && newValue * 2 == oldValue + 1)
                        newRating = oldValue + 1;
                    else
                        newRating = newValue * 2;

                    dg.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = newRating;
                }

                //collate
                if (e.RowIndex > -1 && e.ColumnIndex > -1 && MusicDatabase.Track.Columns[e.ColumnIndex].ColumnName == "CollateType")
                {
                    DataGridView dg = (DataGridView)sender;
                    int oldValue = int.Parse(dg.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString());
                    // Icons are taken as 17 pixels wide starting 2 pixels in: X of 2 to 18 gives
                    // 1, 19 to 35 gives 2, 36 to 52 gives 3. Integer division rounds toward zero,
                    // so X of 0 or 1 also gives 1.
                    int newValue = (e.X - 2) / 17 + 1;
                    if (oldValue == newValue)
                        //clicking on the enabled style will set to All
                        newValue = 0;
                    // Values outside 0 to 3, such as a click beyond the third icon, leave the cell
                    // unchanged.
                    if (newValue >= 0 && newValue <= 3)
                    {
                        LogDebug.WriteLine("SET COLLATE IN GRID={0}", newValue);
                        dg.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = newValue;
                    }
                }
            }
            catch
            {
            }
        }
        private void newFiles_CheckedChanged(object sender, EventArgs e)
        {
            // Any change of the just-imported checkbox runs a query.
            queryDB();
        }
    }
}
