/*
 * Restores and saves the browser form's state and user preferences through Properties.Settings,
 * and drives the pages that depend on them. GetImplicitSettings and SaveImplicitSettings mirror
 * each other: one reads mode flags, grouping and sort choices, cover size, window geometry,
 * splitter distances and the bookmark list into fields, and the other writes the same values back
 * before calling Save. GetPreferences copies option values into MyMusic, the player classes and
 * menu enablement, and showOptions runs it again after the Options dialog closes with any result
 * except Cancel or Ignore, then reloads, re-collates or closes by that result. The index handlers
 * keep the indexes and indexes2 selections and redraw through showAlbums. The artist and album
 * methods get an HTML path from hgen, navigate secondBrowser to it, and later mark filter text or
 * inject tag states through page scripts.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using GroupCollection = MP3db.GroupCollection;
using System.Windows.Forms;
using CatGen;
using CustomControlLibrary;
using CustomFunctions;
using MP3db;
using ServerControl;

namespace Muso
{
	public partial class BrowserForm : Form
	{
        /// <summary>
        /// Loads view state saved by SaveImplicitSettings into fields and controls, falling back to
        /// fixed defaults wherever a stored number is -1.
        /// </summary>
        private void GetImplicitSettings()
        {
            LogDebug.WriteLine("GetImplicitSettings");
            MyMusic.ModeM = Properties.Settings.Default.modeM;
            // ModeR is read from the modeN key, and SaveImplicitSettings writes it back to that
            // same key, so the pair stays consistent.
            MyMusic.ModeR = Properties.Settings.Default.modeN;
            MyMusic.ModeC = Properties.Settings.Default.modeC;
            MyMusic.ModeJ = Properties.Settings.Default.modeJ;
            MyMusic.ModeA = Properties.Settings.Default.modeA;
            // The stored mode values are applied to the radio buttons before this method attaches
            // their CheckedChanged handlers below.
            oRockpop.Checked = MyMusic.ModeR;
            oClassical.Checked = MyMusic.ModeC;
            oJazz.Checked = MyMusic.ModeJ;
            oAudiobook.Checked = MyMusic.ModeA;
            showMode();
            oRockpop.CheckedChanged += oRockpop_CheckedChanged;
            oClassical.CheckedChanged += oClassical_CheckedChanged;
            oJazz.CheckedChanged += oJazz_CheckedChanged;
            oAudiobook.CheckedChanged += oAudiobook_CheckedChanged;
            showMode();
            // A NullReferenceException anywhere in the geometry restore is swallowed, so grouping,
            // sorting, cover size and the bookmark list are still loaded afterwards.
            try
            {
                // A manual start position makes the form use the stored Location rather than a
                // system-chosen one.
                StartPosition = FormStartPosition.Manual;
                WindowState = (FormWindowState) Properties.Settings.Default.BrowserFormState;
                // The stored location is used only if PointIsOnScreen accepts it, so a window
                // saved on a screen that is gone keeps its default place.
                if (CustomControlLibrary.Utils.PointIsOnScreen(Properties.Settings.Default.BrowserFormLocation))
                {
                    Location = Properties.Settings.Default.BrowserFormLocation;
                }
                // Size.Empty (0 by 0) means no size was ever stored, and the form then keeps its
                // designer size.
                if (Properties.Settings.Default.BrowserFormSize != Size.Empty)
                {
                    Size = Properties.Settings.Default.BrowserFormSize;
                }
                LogDebug.WriteLine("Get Settings " + Properties.Settings.Default.BrowserFormLocation + "," +
                                   Properties.Settings.Default.BrowserFormSize + "," +
                                   Properties.Settings.Default.BrowserFormState);
                mainBrowserPanel.SplitterDistance = Properties.Settings.Default.hierarchyTreeWidth;
                LogDebug.WriteLine("set mainSplitter {0}", Properties.Settings.Default.splitterWidth);
                mainSplitter.SplitterDistance = Properties.Settings.Default.splitterWidth;
                // The minimum left-pane width is 245 logical pixels scaled to the current DPI, for
                // example 490 device pixels at 192 dpi.
                mainSplitter.Panel1MinSize = LogicalToDeviceUnits(245);
                LogDebug.WriteLine("DEFAULT mainSplitter " + mainSplitter.SplitterDistance);
            }
            catch (NullReferenceException)
            {
            }

            // A stored -1 means unset and falls back to Popular; any other number is cast straight
            // to the enum.
            GroupBy = Properties.Settings.Default.GroupBy == -1
                ? GroupCollection.GroupField.Popular
                : (GroupCollection.GroupField) (Properties.Settings.Default.GroupBy);
            // The levels are stored as one '|'-joined string and are rejoined the same way on
            // save, so "a|b" becomes the list [a, b]; an empty string gives a single empty entry.
            hierLevels =
                Properties.Settings.Default.hierarchyLevels.Split(new[] {'|'})
                    .ToList();
            GroupSortBy = Properties.Settings.Default.GroupSortBy == -1
                ? AlbumCollection.SortField.AlbumName
                : (AlbumCollection.SortField) (Properties.Settings.Default.GroupSortBy);
            SortBy = Properties.Settings.Default.SortBy == -1
                ? AlbumCollection.SortField.AlbumArtist
                : (AlbumCollection.SortField) (Properties.Settings.Default.SortBy);
            // An unset cover size becomes 180. The menu limits below then enable shrinking only
            // above 50 and growing only below 300, so at 180 both are enabled.
            albumCoverSize = Properties.Settings.Default.CoverSize == -1 ? 180 : Properties.Settings.Default.CoverSize;
            decreaseToolStripMenuItem.Enabled = albumCoverSize > 50;
            increaseToolStripMenuItem.Enabled = albumCoverSize < 300;
            // hgen is given the same thumbnail size, so generated pages match the cover size set
            // here.
            hgen.RegisterThumbSize(albumCoverSize);

            excludedFileTypes = Properties.Settings.Default.excludedFileTypes;
            try
            {
                // The bookmark list comes out of settings. A null value or an exception while
                // reading it both leave a new empty BookmarkDB, so mru is non-null after this
                // method.
                mru = Properties.Settings.Default.mru;
                if (mru == null)
                {
                    mru = new BookmarkDB();
                }
            }
            catch (Exception ex)
            {
                LogDebug.WriteLine("Exception retrieving hierarchy MRU: {0}", ex.Message);
                mru = new BookmarkDB();
            }
        }

        /// <summary>
        /// Moves the left-panel controls to fit a new splitter distance, but only when the DPI is
        /// not 96. beforeDistance is used only in the log line.
        /// </summary>
        private void ChangeLeftPanelWidth(int beforeDistance, int afterDistance)
        {
            if (DeviceDpi != 96)
            {
                LogDebug.WriteLine("ChangeLeftPanelWidth {0}>{1} @ {2}dpi", beforeDistance, afterDistance, DeviceDpi);
                // Suspending layout lets all the moves below take effect in one layout pass when
                // ResumeLayout runs.
                flowPanelLeft.SuspendLayout();
                // Right-aligned controls end 8 pixels left of the new edge; for example, with
                // afterDistance 400 and a 30-pixel width, X becomes 362. infoBtn also sits 8
                // pixels above its parent's bottom edge.
                infoBtn.Location = new Point(afterDistance - infoBtn.Width - 8, infoBtn.Parent.Height - infoBtn.Height - 8);
                dbsize.Location = new Point(afterDistance - dbsize.Width - 8, dbsize.Location.Y);
                fullAlbums.Location = new Point(afterDistance - fullAlbums.Width - 8, fullAlbums.Location.Y);
                npRating.Location = new Point(afterDistance - npRating.Width - 8, npRating.Location.Y);

                // The anchor is set to top-left so the position given next is measured from the
                // left edge only.
                selPlayerStrip.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                selPlayerStrip.Location = new Point(afterDistance - LogicalToDeviceUnits(73), selPlayerStrip.Location.Y);

                clearFilter.Location = new Point(afterDistance - clearFilter.Width - 8, clearFilter.Location.Y);
                // Full-width controls span the new distance minus 10 logical units, starting 13
                // logical units from the left.
                filter.Size = new Size(afterDistance - LogicalToDeviceUnits(10), filter.Height);
                filter.Location = new Point(LogicalToDeviceUnits(13), filter.Location.Y);
                _pbar.Size = new Size(afterDistance - LogicalToDeviceUnits(10), _pbar.Height);
                _pbar.Location = new Point(LogicalToDeviceUnits(13), _pbar.Location.Y);
                _pstatus2.Size = new Size(afterDistance - LogicalToDeviceUnits(10), _pstatus2.Height);
                _pstatus2.Location = new Point(LogicalToDeviceUnits(13), _pstatus2.Location.Y);
                npTrack.Size = new Size(afterDistance - LogicalToDeviceUnits(60), npTrack.Size.Height);
                flowPanelLeft.ResumeLayout();
            }
        }

        /// <summary>
        /// Writes back the values GetImplicitSettings reads, storing enums as their int values, and
        /// persists everything with Save at the end.
        /// </summary>
        private void SaveImplicitSettings()
        {
            Properties.Settings.Default.modeM = MyMusic.ModeM;
            Properties.Settings.Default.modeN = MyMusic.ModeR;
            Properties.Settings.Default.modeC = MyMusic.ModeC;
            Properties.Settings.Default.modeJ = MyMusic.ModeJ;
            Properties.Settings.Default.modeA = MyMusic.ModeA;
            Properties.Settings.Default.GroupBy = (int) GroupBy;
            Properties.Settings.Default.hierarchyLevels = String.Join("|", hierLevels.ToArray());
            Properties.Settings.Default.GroupSortBy = (int) GroupSortBy;
            Properties.Settings.Default.SortBy = (int) SortBy;
            Properties.Settings.Default.CoverSize = albumCoverSize;
            // Full-screen is taken from TopMost, and the nav panel's pinned state is saved under a
            // separate key for each mode.
            Properties.Settings.Default.fullScreen = TopMost;
            if (!(Properties.Settings.Default.fullScreen))
                Properties.Settings.Default.pinned = navPanel.Pinned();
            else
                Properties.Settings.Default.pinned_fullScreen = navPanel.Pinned();
            Properties.Settings.Default.FullAlbums = fullAlbums.Checked;
            Properties.Settings.Default.hierarchyTreeWidth = mainBrowserPanel.SplitterDistance;
            Properties.Settings.Default.splitterWidth = mainSplitter.SplitterDistance;
            Properties.Settings.Default.excludedFileTypes = excludedFileTypes;
            Properties.Settings.Default.BrowserFormState = (int) WindowState;
            // When the form is maximized or minimized, Location and Size describe that state, so
            // RestoreBounds is stored instead; on load the normal bounds are restored and then the
            // stored WindowState is applied.
            if (WindowState == FormWindowState.Normal)
            {
                Properties.Settings.Default.BrowserFormLocation = Location;
                Properties.Settings.Default.BrowserFormSize = Size;
            }
            else
            {
                Properties.Settings.Default.BrowserFormLocation = RestoreBounds.Location;
                Properties.Settings.Default.BrowserFormSize = RestoreBounds.Size;
            }
            try
            {
                // A failure storing the bookmark list is only logged, so the remaining settings
                // are still saved.
                Properties.Settings.Default.mru = mru;
            }
            catch (Exception ex)
            {
                LogDebug.WriteLine("Exception saving hierarchy MRU: {0}", ex.Message);
            }
            Properties.Settings.Default.TagsOpened = tagsOpen;

            LogDebug.WriteLine("Save Settings " + Properties.Settings.Default.BrowserFormLocation + "," +
                               Properties.Settings.Default.BrowserFormSize + "," +
                               Properties.Settings.Default.BrowserFormState);
            // Every assignment above changes only the in-memory settings until this Save call.
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// highlight index button, performing Add or Remove if indices pressed with Control or Shift
        /// </summary>
        /// <param name="indexKey"></param>
        public void doIndex(string indexKey)
        {
            // Any primary index click clears the secondary (third-level) selection.
            indexes2.Clear();
            // Clicking the only selected index turns it off and leaves nothing selected.
            if (indexes.Contains(indexKey) && indexes.Count == 1)
            {
                indexes.Clear();
            }
            else if (ModifierKeys == Keys.Control)
            {
                // ModifierKeys is compared with ==, so Ctrl+Shift matches neither modifier branch
                // and is handled as a plain click.
                indexes.Add(indexKey);
            }
            else if (ModifierKeys == Keys.Shift)
            {
                // A Shift-click with no earlier anchor just adds the clicked key.
                if (lastIndex == "")
                {
                    indexes.Add(indexKey);
                }
                else
                {
                    // Range selection walks hgen.indexKeys in enumeration order. Adding starts at
                    // whichever of lastIndex and indexKey comes first and stops at the other, and
                    // both ends are included. With keys A, B, C, D, anchor B and a click on D,
                    // this adds B, C and D. If both are the same key, no closing match follows and
                    // every later key is added as well.
                    var doAdding = false;
                    foreach (DictionaryEntry de in hgen.indexKeys)
                    {
                        if (!doAdding)
                        {
                            if (de.Key.ToString() == lastIndex || de.Key.ToString() == indexKey)
                            {
                                doAdding = true;
                                if (!(indexes.Contains(de.Key.ToString())))
                                {
                                    indexes.Add(de.Key.ToString());
                                }
                                // continue stops the opening key from also being matched as the
                                // closing key by the check below.
                                continue; // skip SKIP/SHIFT testing, which is reversed when in doAdding
                            }
                        }
                        if (doAdding)
                        {
                            // The second boundary key closes the range and is added before adding
                            // is switched off.
                            if (de.Key.ToString() == lastIndex || de.Key.ToString() == indexKey)
                            {
                                doAdding = false;
                                if (!(indexes.Contains(de.Key.ToString())))
                                {
                                    indexes.Add(de.Key.ToString());
                                }
                                continue;
                            }
                        }
                        // Keys strictly between the two boundaries are added unless already
                        // present.
                        if (doAdding && !(indexes.Contains(de.Key.ToString())) &&
                            !(indexes.Contains(de.Key.ToString())))
                        {
                            indexes.Add(de.Key.ToString());
                        }
                    }
                }
            }
            else
            {
                indexes.Clear();
                indexes.Add(indexKey);
            }
            // The clicked key becomes the anchor for the next Shift-click in every branch, even
            // after a toggle-off.
            lastIndex = indexKey;
            // The album view is redrawn with the updated selection.
            showAlbums(null, true, false, false, true);
        }

        /// <summary>
        /// highlight search-3rd-level button
        /// </summary>
        /// <param name="indexKey2"></param>
        public void doIndex2(string indexKey2)
        {
            // The secondary index is single-select with no modifier keys: clicking the only
            // selected key clears it, and any other click replaces the selection.
            if (indexes2.Contains(indexKey2) && indexes2.Count == 1)
            {
                indexes2.Clear();
            }
            else
            {
                indexes2.Clear();
                indexes2.Add(indexKey2);
            }
            showAlbums(null, true, false, false, true);
        }

        /// <summary>
        /// Applies the option values to fields, MyMusic statics and the player classes, then
        /// updates the controls and menus that depend on them.
        /// </summary>
        private void GetPreferences()
        {
            LogDebug.WriteLine("GetPreferences");
            maxAlbums = Properties.Settings.Default.AlbumsInSet;
            AlbumQualification = Properties.Settings.Default.AlbumQualification;
            AlbumQualificationDuration = Properties.Settings.Default.AlbumQualificationDuration;
            itunesPlayer = Properties.Settings.Default.playerItunes;
            squeezePlayer = Properties.Settings.Default.playerSS;
            foobarPlayer = Properties.Settings.Default.playerFoobar;
            hqPlayer = Properties.Settings.Default.playerHQ;
            HQPlayer.fpath = Properties.Settings.Default.HQFolder;
            HQPlayer.ffmpeg_path = Properties.Settings.Default.ffmpeg_path;
            HQPlayer.bpath = Properties.Settings.Default.HQBuffer;
            HQPlayer.musoConfig = Properties.Settings.Default.HQConfig;
            defaultPlayer = Properties.Settings.Default.playerDefault;
            DefaultPlayer.bpath = Properties.Settings.Default.DefaultBuffer;
            itunesXmlPath = Properties.Settings.Default.xmlPath;
            // Animation speed: with effects on, navPanel uses 50; otherwise 200.
            if (Properties.Settings.Default.AnimationEffects)
                navPanel.Speed = 50;
            else
                navPanel.Speed = 200;
            openLog = Properties.Settings.Default.openLog;
            previewImport = Properties.Settings.Default.previewImport;
            MyMusic.IgnorePrefixes = Properties.Settings.Default.ignorePrefix;
            MyMusic.CopyArt = Properties.Settings.Default.copyArt;
            MyMusic.UseRatings = Properties.Settings.Default.useRatings;
            MyMusic.UseTags = Properties.Settings.Default.useTags;
            MyMusic.ScoreBase = Properties.Settings.Default.scoreBase;
            MyMusic.WizNum = Properties.Settings.Default.magicNumber;
            // The no-artist group name is trimmed, and an empty result becomes a single space, so
            // the name is never empty.
            MyMusic.NoArtistGroupName = Properties.Settings.Default.NoArtistGroup.Trim();
            MyMusic.NoArtistShow = Properties.Settings.Default.NoArtistGroupShow;
            if (String.IsNullOrEmpty(MyMusic.NoArtistGroupName))
                MyMusic.NoArtistGroupName = " ";
            MyMusic.updateMetadataOnImport = Properties.Settings.Default.checkMetadataUpdate;
            MyMusic.sbsMaster = Properties.Settings.Default.sbsMaster;
            MyMusic.tagMaster = Properties.Settings.Default.tagMaster;
            MyMusic.collateByFolder = Properties.Settings.Default.collateByFolder;
            myFormatting.ssPlatform = Properties.Settings.Default.ssPlatform;
            MyMusic.DelimiterString = Properties.Settings.Default.itemSeparator;
            // The delimiter defaults to ";" when empty, and setDelimiters runs only after
            // DelimiterString has its final value.
            if (String.IsNullOrEmpty(MyMusic.DelimiterString)) MyMusic.DelimiterString = ";";
            MyMusic.setDelimiters();
            MyMusic.ClassicalSpecialized = Properties.Settings.Default.classicalSpecialized;
            MyMusic.JazzCategory = Properties.Settings.Default.jazzCategory;
            MyMusic.AudiobookCategory = Properties.Settings.Default.audiobookCategory;
            MyMusic.AllowMultipleModes = Properties.Settings.Default.allowMultipleModes;
            MyMusic.OpenCollapsed = Properties.Settings.Default.OpenCollapsed;
            // categoryModes reads the three category flags set just above, so it has to come after
            // them.
            categoryModes();
            MyMusic.CloudExpand = Properties.Settings.Default.CloudExpand;
            MyMusic.Trackstat = Properties.Settings.Default.Trackstat;
            MyMusic.Reflection = Properties.Settings.Default.Reflection;
            MyMusic.ArtworkBackground = Properties.Settings.Default.ArtworkBackground;
            MyMusic.TextThumb = Properties.Settings.Default.TextThumb;
            MyMusic.TimeLine = Properties.Settings.Default.TimeLine;
            // The timeline is treated as hidden while the form is minimized, whatever the setting
            // is.
            MyMusic.TimeLineVisible = MyMusic.TimeLine && !(WindowState == FormWindowState.Minimized);
            ShowHideTimeline();
            MyMusic.AnimationEffects = Properties.Settings.Default.AnimationEffects;
            MyMusic.GroupHeaderNP = Properties.Settings.Default.groupHeaderNP;
            MyMusic.FeedSort = Properties.Settings.Default.feedSort;
            // Feed sort tags are stored as one '|'-separated string.
            MyMusic.FeedSortTags = Properties.Settings.Default.feedSortTags.Split(new char[] {'|'});
            MyMusic.RoleAttribFlag = Properties.Settings.Default.roleAttributes;
            fullAlbums.Checked = Properties.Settings.Default.FullAlbums;
            // RegisterFileSpec is called only when hgen exists.
            if (hgen != null)
            {
                hgen.RegisterFileSpec(Properties.Settings.Default.fileSpec, Properties.Settings.Default.fileSpecDisk);
            }
            // set menu items enablement
            importSSb.Enabled = Properties.Settings.Default.playerSS;
            quickImportLMS.Enabled = Properties.Settings.Default.playerSS;
            // Trackstat quick import appears only when both the SS player and Trackstat are
            // enabled.
            quickImportTrackstat.Visible = Properties.Settings.Default.playerSS && MyMusic.Trackstat;
            importITb.Enabled = Properties.Settings.Default.playerItunes;
            iTuneExport.Enabled = Properties.Settings.Default.playerItunes;
            lMSPlaylistExport.Enabled = Properties.Settings.Default.playerSS;
            // Quick and folder imports need at least one watch folder row.
            importQFb.Enabled = MP3Scanner.MusicFolders.WatchFolders.Rows.Count > 0;
            importDFb.Enabled = MP3Scanner.MusicFolders.WatchFolders.Rows.Count > 0;

            try
            {
                // Equivalence paths use the same fallback as the bookmark list: a null value or an
                // exception both give a new empty Equivalences.
                MyMusic.Equivalences = Properties.Settings.Default.EquivalencePaths;
                if (MyMusic.Equivalences == null)
                {
                    MyMusic.Equivalences = new Equivalences();
                }
            }
            catch (Exception ex)
            {
                LogDebug.WriteLine("Exception retrieving equivalences: {0}", ex.Message);
                MyMusic.Equivalences = new Equivalences();
            }

            try
            {
                // HQ equivalences fall back to an empty Equivalences in the same way.
                MyMusic.HQEquivalences = Properties.Settings.Default.HQEquivalencePaths;
                if (MyMusic.HQEquivalences == null)
                {
                    MyMusic.HQEquivalences = new Equivalences();
                }
            }
            catch (Exception ex)
            {
                LogDebug.WriteLine("Exception retrieving HQ equivalences: {0}", ex.Message);
                MyMusic.HQEquivalences = new Equivalences();
            }
        }

        /// <summary>
        /// With no category enabled, forces the main mode, unchecks every mode button, and then
        /// sets which mode controls are visible.
        /// </summary>
        private void categoryModes()
        {
            if (!MyMusic.ClassicalSpecialized && !MyMusic.JazzCategory && !MyMusic.AudiobookCategory)
            {
                MyMusic.ModeM = true;
                oClassical.Checked = false;
                oRockpop.Checked = false;
                oJazz.Checked = false;
                oAudiobook.Checked = false;
                showMode();
            }


            themeLabel.Visible =
                MyMusic.ClassicalSpecialized;

            // The mode and category selectors appear when any category is enabled. The classical
            // and rock/pop buttons appear only together, and only with the classical setting.
            oMode.Visible = MyMusic.ClassicalSpecialized || MyMusic.JazzCategory || MyMusic.AudiobookCategory;
            oCategory.Visible = MyMusic.ClassicalSpecialized || MyMusic.JazzCategory || MyMusic.AudiobookCategory;
            oClassical.Visible = MyMusic.ClassicalSpecialized;
            oRockpop.Visible = MyMusic.ClassicalSpecialized;
            oJazz.Visible = MyMusic.JazzCategory;
            oAudiobook.Visible = MyMusic.AudiobookCategory;
        }

        private void optionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            showOptions();
        }

        /// <summary>
        /// Shows the Options dialog, on the named tab if pageName is given, and then acts on the
        /// dialog's result.
        /// </summary>
        private void showOptions(string pageName = "")
        {
            LogDebug.WriteLine("showOptions");
            // useTags is captured before the dialog opens so a change to it can be detected
            // afterwards and the tag list recalculated.
            var previousUseTags = Properties.Settings.Default.useTags;
            if (Properties.Settings.Default.ScreenSaver)
            {
                // Stop Screen Saver
                EndInactivityPoller();
            }

            // The Options dialog is created once and reused; later calls only refresh its theme.
            if (op == null)
            {
                op = new Options(themeCombo.Text);
            }
            else
            {
                op.SetTheme(themeCombo.Text);
            }

            // The dialog copies the form's TopMost so it is not hidden behind a topmost
            // full-screen form.
            op.TopMost = TopMost;
            if (pageName != "")
            {
                op.ShowTabNo(pageName);
            }

            var change = op.ShowDialog();
            Cursor.Current = Cursors.WaitCursor;
            checkBackground = true;
            // when library changed, reload
            if (Options.changedDatabase)
            {
                // The current page is remembered, and a wait page is shown while the database is
                // saved and reinitialised; the remembered page is shown again afterwards.
                var now = _curBrowser; // remember current browser
                welcomePage.Navigate(new Uri(Path.Combine(HTMLGenerator.htmlFolder, "wait.html")));
                showBrowser((int) BrowserPage.Welcome);
                Cursor.Current = Cursors.WaitCursor;
                MyMusic.SaveMusicDB(true, false);
                ShowDBType();
                MyMusic.InitDb(Properties.Settings.Default.AlbumQualification,
                    Properties.Settings.Default.AlbumQualificationDuration, Properties.Settings.Default.privateDB,
                    true, drives, excluded_filetypes);
                op.InitCustomTags();
                // A new DataView is bound over the reloaded database's Track table.
                currentView = new DataView(MyMusic.MusicDatabase.Track);
                mdbView.DataSource = currentView;
                showBrowser(now);
                Cursor.Current = Cursors.Default;
            }

            // Custom columns are added after every dialog result, including Cancel.
            addCustomColumns();

            // Cancel and Ignore skip reapplying preferences; every other result calls
            // GetPreferences and refreshes hgen and the appearance.
            switch (change)
            {
                case DialogResult.Cancel:
                    // nothing
                    break;
                case DialogResult.Ignore:
                    // nothing
                    break;
                default:
                    GetPreferences();
                    HTMLGenerator.ssHost = Properties.Settings.Default.ssHost;
                    hgen.RegisterOtherArtwork(Properties.Settings.Default.otherAlbumsArtwork);
                    hgen.SetEffects();
                    SetAppearance();
                    if (op.saveTags || (previousUseTags != Properties.Settings.Default.useTags))
                        showTags(); // recalculate list of tags
                    break;
            }

            // Second dispatch on the result. Yes re-collates, reloads and looks for artwork; Retry
            // calls doReload(true); Abort shows the welcome page; Ignore closes the form; any
            // other result, Cancel included, calls doReload().
            if (change == DialogResult.Yes)
            {
                // re-collate
                LogDebug.WriteLine("Collate from showOptions");
                ShowStatus("Re-collating albums ...", true);
                MyMusic.CollateAlbums(AlbumQualification, AlbumQualificationDuration);
                ShowStatus("Re-collation complete", false);
                doReload(true);
                FindArtwork();
            }
            else if (change == DialogResult.Retry)
            {
                // reload
                doReload(true);
            }
            else if (change == DialogResult.Abort)
            {
                // Reload external databases
                showBrowser((int) BrowserPage.Welcome);
            }
            else if (change == DialogResult.Ignore)
            {
                // The form closes with Ignore as its own DialogResult.
                DialogResult = DialogResult.Ignore;
                Close();
            }
            else
            {
                doReload();
            }

            // The screen-saver setting is read again here, so a change made in the dialog decides
            // whether the inactivity poller restarts.
            if (Properties.Settings.Default.ScreenSaver)
            {
                // Restart Screen Saver
                StartInactivityPoller();
            }


            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Logs text only when it differs from the last status, but adds every non-empty text to
        /// statusHistory, repeats included. DoEvents repaints the label during long work, and a
        /// null busy leaves the cursor as it is.
        /// </summary>
        private void ShowStatus(string text, bool? busy = null)
        {
            if (text != lastStatus)
                LogDebug.WriteLine(text);
            StatusLabel.Text = text;
            if (!String.IsNullOrEmpty(text))
            {
                statusHistory.Add(new StatusHistory(text));
            }

            Application.DoEvents();
            if (busy != null)
                Cursor.Current = (bool) busy ? Cursors.WaitCursor : Cursors.Default;
            lastStatus = text;
        }

        /// <summary>
        /// Extends both the label and the latest history entry, so a non-empty status is expected
        /// to have been shown first.
        /// </summary>
        private void AppendStatus(string text)
        {
            StatusLabel.Text += text;
            if (!String.IsNullOrEmpty(text))
            {
                statusHistory.Last().text += text;
            }
        }

        /// <summary>
        /// The window title shows whether the personal (privateDB) or the shared database is in
        /// use.
        /// </summary>
        private void ShowDBType()
        {
            if (Properties.Settings.Default.privateDB)
            {
                Text = "Muso (Personal database)";
            }
            else
            {
                Text = "Muso (Shared database)";
            }
        }

        /// <summary>
        /// Records the artist page as the current secondary page and builds its HTML with the
        /// current apSort.
        /// </summary>
        private void showArtist(string artist)
        {
            LogDebug.WriteLine("showArtist {0}", artist);
            ShowStatus("Generating ...");
            Application.DoEvents();
            apArtist = artist;
            b2_type = b2pageType.artistPage;
            b2_id = artist;
            var path = hgen.ArtistHTML(artist, apSort);
            LogDebug.WriteLine("showArtist: nav to " + path);
            ShowStatus("Loading ...");
            Application.DoEvents();
            // Navigates only when the path differs from the loaded one; Refresh below reloads the
            // page in either case.
            if (secondBrowser.Url == null || secondBrowser.Url.LocalPath != path)
            {
                secondBrowser.Navigate(new Uri(path));
            }

            secondBrowser.Refresh();
            showBrowser((int) BrowserPage.Secondary);
        }

        /// <summary>
        /// Highlights the playing track, then marks the filter text inside .tracksSection with the
        /// page's doMark script, except when grouping by Search.
        /// </summary>
        public void ArtistLoaded()
        {
            hiliteTrack(playingTrack, true);
            if (secondBrowser.Document != null && filter.Text.Trim() != "" &&
                GroupBy != GroupCollection.GroupField.Search)
            {
                // A filter starting with a quote has its quotes removed and spaces replaced by
                // '+', so "blue moon" in quotes becomes blue+moon.
                if (filter.Text.StartsWith("\""))
                {
                    secondBrowser.Document.InvokeScript("doMark",
                        new object[]
                        {
                            ".tracksSection", filter.Text.Trim().Replace(" ", "+").Replace("\"", ""), "hiliteText", true
                        });
                }
                else
                {
                    secondBrowser.Document.InvokeScript("doMark",
                        new object[] {".tracksSection", filter.Text.Trim(), "hiliteText", true});
                }
            }

            ShowStatus("Done.");
        }

        /// <summary>
        /// Clicking the current sort again flips the reverse order; choosing a different sort turns
        /// reverse off. The page is then rebuilt and navigated to without checking the URL.
        /// </summary>
        public void SetArtistPageSort(int setSort)
        {
            ShowStatus("Loading ...");
            Application.DoEvents();
            if (apSort == setSort)
            {
                HTMLGenerator.ReverseArtistSort = !HTMLGenerator.ReverseArtistSort;
            }
            else
            {
                HTMLGenerator.ReverseArtistSort = false;
            }

            apSort = setSort;
            var path = hgen.ArtistHTML(apArtist, apSort);
            secondBrowser.Navigate(new Uri(path));
        }

        /// <summary>
        /// The ID "*" stands for a filtered track list built from the filter text, tags and
        /// ratings. Any other ID not found in _albums returns early, after the previous album has
        /// already been unset.
        /// </summary>
        private void showAlbum(string albumID)
        {
            LogDebug.WriteLine("showAlbum {0}", albumID);
            Cursor.Current = Cursors.WaitCursor;
            unsetAlbum();
            if (albumID != "*" && MyMusic._albums.ContainsKey(albumID) == false)
            {
                return;
            }

            b2_type = b2pageType.albumPage;
            b2_id = albumID;
            ShowStatus("Loading ...");
            Application.DoEvents();
            // The current album ID is recorded before the page path is built.
            _currentAlbumID = albumID;
            var path = albumID == "*"
                ? hgen.FilteredTracksHTML(FilterText, tagsApplied, ratingApplied, ratingZero)
                : hgen.AlbumHTML(albumID);
            LogDebug.WriteLine("showAlbum: nav to " + path);
            if (secondBrowser.Url == null || secondBrowser.Url.LocalPath != path)
            {
                secondBrowser.Navigate(new Uri(path));
            }

            secondBrowser.Refresh();
            showBrowser((int) BrowserPage.Secondary);
        }

        /// <summary>
        /// When tags are in use, a positive trackId injects track tags into the now-playing
        /// browser; otherwise album tags go into the secondary browser. hgen is then asked for more
        /// detail.
        /// </summary>
        public void GetAlbumDetail(string albumID, int trackId, int category)
        {
            LogDebug.WriteLine("GetAlbumDetail {0}|{1}|{2}", albumID, trackId, category);
            if (MyMusic.UseTags)
            {
                if (trackId > 0)
                {
                    // track info 
                    injectTagsTrack(albumID, trackId);
                }
                else
                {
                    injectTagsAlbum(albumID);
                }
            }

            ShowStatus("Searching for more content ...");
            hgen.GetAlbumDetail(albumID, trackId, category);
            // Pictures are shown again only when the now-playing page is current and pictures are
            // expanded.
            if (_curBrowser == (int) BrowserPage.NowPlaying && expandedPictures)
            {
                ShowImages();
            }
        }

        public void GetArtistDetail(string artistName)
        {
            LogDebug.WriteLine("GetArtistDetail " + artistName);
            ShowStatus("Searching for more content ...");
            hgen.GetArtistDetail(artistName);
        }

        /// <summary>
        /// Toggles each set tag on in the secondary page and counts them. numTags is reset only
        /// when the browser is visible and the album is found; otherwise hgen receives the previous
        /// count.
        /// </summary>
        private void injectTagsAlbum(string albumId)
        {
            if (secondBrowser.Visible && MyMusic._albums.ContainsKey(albumId))
            {
                numTags = 0;
                var album = MyMusic._albums[albumId];
                var tags = album.GetTags();
                if (tags != null)
                {
                    // There are 48 tag slots. Slot i is passed to the page's toggleTagNo script as
                    // tag number i + 1, and it is counted even when no document is loaded.
                    for (var i = 0; i < 48; i++)
                    {
                        if (tags[i])
                        {
                            if (secondBrowser.Document != null)
                                secondBrowser.Document.InvokeScript("toggleTagNo", new[] {(object) (i + 1)});
                            numTags++;
                        }
                    }
                }
            }

            hgen.SetNumberOfTags(numTags);
        }

        /// <summary>
        /// Same tag injection as injectTagsAlbum, but for one track in the now-playing browser, and
        /// without counting.
        /// </summary>
        private void injectTagsTrack(string albumId, int trackId)
        {
            if (npBrowser.Visible && MyMusic._tracks.ContainsKey(trackId))
            {
                var track = MyMusic._tracks[trackId];
                var tags = track.GetTags();
                if (tags != null)
                {
                    for (var i = 0; i < 48; i++)
                    {
                        if (tags[i] && npBrowser.Document != null)
                        {
                            npBrowser.Document.InvokeScript("toggleTagNo", new[] {(object) (i + 1)});
                        }
                    }
                }
            }
        }
    }
}
