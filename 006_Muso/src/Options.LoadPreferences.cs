/*
 * Loads the Options form's controls from the saved user settings and sets up the folder-mapping
 * grids. GetPreferences copies each setting into its control and fills in default paths when the
 * library XML or cache path setting is empty. It binds three grids to mapping tables and gives two
 * of them a "..." button column. Both eq_CellClick and eqGrid_CellEndEdit end by calling
 * validateFolders, so browsing or editing a mapping triggers validation. InitCustomTags fills
 * controls from the custom-tag rows of the music database, and GetThemes refills the theme list
 * from the subfolders of the themes folder.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using Microsoft.Win32;
using CustomFunctions;
using CustomControlLibrary;
using MP3db;

namespace Muso
{
    public partial class Options : Form
    {
        private void GetPreferences()
        {
            CustomFunctions.LogDebug.WriteLine("GetPreferences");

            albumsInSet.Value = Properties.Settings.Default.AlbumsInSet;
            AlbumMinTracks.Value = Properties.Settings.Default.AlbumQualification;
            AlbumMinDuration.Value = Properties.Settings.Default.AlbumQualificationDuration;

            // Each font group has its own try block, so an exception only skips the rest of that
            // group. For example, if headingSize rejects the stored size, headingCase keeps its
            // current value, but the artist, composer, album and web groups still load.
            try
            {
                headingFont.Text = Properties.Settings.Default.headingFont;
                headingSize.Value = Properties.Settings.Default.headingFontSize;
                headingCase.Text = Properties.Settings.Default.headingCase;
            }
            catch
            { }

            try
            {
                artistFont.Text = Properties.Settings.Default.artistFont;
                artistSize.Value = Properties.Settings.Default.artistFontSize;
                artistCase.Text = Properties.Settings.Default.artistCase;
               
            }
            catch
            { }

            try
            {
                composerFont.Text = Properties.Settings.Default.composerFont;
                composerSize.Value = Properties.Settings.Default.composerFontSize;
                composerCase.Text = Properties.Settings.Default.composerCase;

            }
            catch
            { }

            try
            {
                albumFont.Text = Properties.Settings.Default.albumFont;
                albumSize.Value = Properties.Settings.Default.albumFontSize;
                albumCase.Text = Properties.Settings.Default.albumCase;
            }
            catch
            { }

            try
            {
                webFont.Text = Properties.Settings.Default.webFont;
                webSize.Value = Properties.Settings.Default.webFontSize;
            }
            catch
            { }
            
            albumSample.Text = Properties.Settings.Default.sampleAlbumText;
            artistSample.Text = Properties.Settings.Default.sampleArtistText;
            webSample.Text = Properties.Settings.Default.sampleWebText;
            headingSample.Text = Properties.Settings.Default.sampleHeadingText;

            cbiTunes.Checked = Properties.Settings.Default.playerItunes;
            cbSlimserver.Checked = Properties.Settings.Default.playerSS;
            // Both optional player checkboxes are made visible on every load, whatever their saved
            // state.
            cbFoobar.Visible = true;
            cbFoobar.Checked = Properties.Settings.Default.playerFoobar;
            cbHqp.Visible = true;
            cbHqp.Checked = Properties.Settings.Default.playerHQ;
            hqp_folder.Text = Properties.Settings.Default.HQFolder;
            ffmpeg_path.Text = Properties.Settings.Default.ffmpeg_path;
            hqBuffer.Text = Properties.Settings.Default.HQBuffer;
            // The HQ player panel is shown only while its checkbox is ticked. This reads
            // cbHqp.Checked after it has been loaded, so it must stay below that assignment.
            hqplayer.Visible = cbHqp.Checked;
            defaultBuffer.Text = Properties.Settings.Default.DefaultBuffer;
            hqConfig.Checked = Properties.Settings.Default.HQConfig;
            hqp_server.Text = Properties.Settings.Default.HQServer;
            cbDefaultPlayer.Checked = Properties.Settings.Default.playerDefault;
            // Same rule as the HQ panel: the default-player panel follows its checkbox, so this
            // must run after cbDefaultPlayer.Checked has been loaded.
            defaultplayer.Visible = cbDefaultPlayer.Checked;

            xmlPath.Text = Properties.Settings.Default.xmlPath;
            // An empty setting falls back to the library file under the user's Music folder. With
            // Music at C:\Music this gives C:\Music\iTunes\iTunes Music Library.xml.
            if (string.IsNullOrEmpty(xmlPath.Text))
            {
                string musicFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
                xmlPath.Text = musicFolder + @"\iTunes\iTunes Music Library.xml";
            }

            dbPath.Text = Properties.Settings.Default.DbPath;

            // An empty DbPath becomes CommonApplicationData\Squeezebox\Cache, for example
            // C:\ProgramData\Squeezebox\Cache. Path.Combine is nested to join the three parts two
            // at a time.
            if (string.IsNullOrEmpty(dbPath.Text))
                dbPath.Text = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Squeezebox"), "Cache");


            SSHost.Text = Properties.Settings.Default.ssHost;
            SSPort.Value = Properties.Settings.Default.ssPort;
            WSPort.Value = Properties.Settings.Default.wsPort;
            ssPlatform.Text = Properties.Settings.Default.ssPlatform;
            secUser.Text = Properties.Settings.Default.secUser;
            secPass.Text = Properties.Settings.Default.secPass;

            // The stored domain suffix is kept in the amazonServer field and also picks the
            // matching radio button. Any other value, including null, matches no branch, so every
            // radio keeps its current state; "" is the only value that checks none.
            amazonServer = Properties.Settings.Default.amazonServer;
            if (amazonServer == ".co.uk")
                uk.Checked = true;
            else if (amazonServer == ".com")
                us.Checked = true;
            else if (amazonServer == ".de")
                de.Checked = true;
            else if (amazonServer == ".co.jp")
                jp.Checked = true;
            else if (amazonServer == ".fr")
                fr.Checked = true;
            else if (amazonServer == ".ca")
                ca.Checked = true;
            else if (amazonServer == "")
                none.Checked = true;

            lastfmlookup.Checked = Properties.Settings.Default.LastFmLookup;
            lyricsURLs.Text = Properties.Settings.Default.LyricsURLs;
            openLog.Checked = Properties.Settings.Default.openLog;
            previewImport.Checked = Properties.Settings.Default.previewImport;
            autoWeb.Checked = Properties.Settings.Default.autoWeb;

            fileSpec.Text = Properties.Settings.Default.fileSpec;
            fileSpecDisk.Text = Properties.Settings.Default.fileSpecDisk;
            fileTypes.Text = Properties.Settings.Default.fileTypes;
            checkMetadataUpdate.Checked = Properties.Settings.Default.checkMetadataUpdate;
            startupQuickScan.Checked = Properties.Settings.Default.startupQuickScan;

            sbsMaster.Checked = Properties.Settings.Default.sbsMaster;
            tagMaster.Checked = Properties.Settings.Default.tagMaster;

            preserveSourceDate.Checked = Properties.Settings.Default.preserveSourceDate;

            // preserveSourceDateSetting 0 selects file dates and 1 selects folder dates. Any other
            // number leaves both options unchecked.
            preserveSourceDateFile.Checked = Properties.Settings.Default.preserveSourceDateSetting == 0;
            preserveSourceDateFolder.Checked = Properties.Settings.Default.preserveSourceDateSetting == 1;

            preserveSourceDateLMS.Checked = Properties.Settings.Default.preserveSourceDateLMS;

            // Same encoding for LMS: 0 selects the added date and 1 the timestamp; any other value
            // checks neither.
            preserveSourceDateLMSAdded.Checked = Properties.Settings.Default.preserveSourceDateLMSSetting == 0;
            preserveSourceDateLMSTimestamp.Checked = Properties.Settings.Default.preserveSourceDateLMSSetting == 1;

            feedSort.Checked = Properties.Settings.Default.feedSort;
            // feedSortTags holds up to six tag names separated by '|'. With fewer fields, indexing
            // past the end throws after the fields that exist are filled: "a|b|c" sets tags 1 to 3
            // and leaves 4 to 6 unchanged. A null setting throws before any field is set.
            try
            {
                string[] s = Properties.Settings.Default.feedSortTags.Split('|');
                feedSortTag1.Text = s[0];
                feedSortTag2.Text = s[1];
                feedSortTag3.Text = s[2];
                feedSortTag4.Text = s[3];
                feedSortTag5.Text = s[4];
                feedSortTag6.Text = s[5];
            }
            catch
            {}

            // eqGrid is bound directly to MyMusic.Equivalences, so cell edits change that table.
            // The scPrefix and musoPrefix columns are looked up by name and must exist in the
            // bound table.
            eqGrid.DataSource = MyMusic.Equivalences;
            eqGrid.Columns["scPrefix"].HeaderText = "Squeezebox Server media folder";
            eqGrid.Columns["scPrefix"].FillWeight = 100;

            eqGrid.Columns["musoPrefix"].HeaderText = "Equivalent Muso folder path";
            eqGrid.Columns["musoPrefix"].FillWeight = 100;
            eqGrid.CellEndEdit += new DataGridViewCellEventHandler(eqGrid_CellEndEdit);
            eqGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;

            // The HQ grid reorders its columns with DisplayIndex so the Muso folder shows first.
            // The scPrefix column here holds the HQplayer root rather than a server folder.
            HQeqGrid.DataSource = MyMusic.HQEquivalences;
            HQeqGrid.Columns["musoPrefix"].DisplayIndex = 0;
            HQeqGrid.Columns["musoPrefix"].HeaderText = "Muso root folder";
            HQeqGrid.Columns["musoPrefix"].FillWeight = 100;

            HQeqGrid.Columns["scPrefix"].DisplayIndex = 1;
            HQeqGrid.Columns["scPrefix"].HeaderText = "Equivalent HQplayer root folder";
            HQeqGrid.Columns["scPrefix"].FillWeight = 100;
            HQeqGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;

            // The playlist grid gets a single row built from the two playlist-folder settings.
            // AcceptChanges marks that row Unchanged, so only later user edits show up as
            // modifications in the row state.
            pldb.Equivalence.Rows.Add(Properties.Settings.Default.sbsPlaylistsFolder, Properties.Settings.Default.playlistsFolder);
            pldb.AcceptChanges();
            plGrid.DataSource = pldb;
            plGrid.Columns["scPrefix"].FillWeight = 100;
            plGrid.Columns["musoPrefix"].FillWeight = 100;
            // The playlist grid shares eqGrid's end-edit handler, so editing either grid runs
            // validateFolders.
            plGrid.CellEndEdit += new DataGridViewCellEventHandler(eqGrid_CellEndEdit);

            // UseColumnTextForButtonValue shows "..." on every row's button. The column name "BB"
            // is what eq_CellClick checks to recognise a browse click.
            DataGridViewButtonColumn col1 = new DataGridViewButtonColumn();
            col1.Text = "...";
            col1.UseColumnTextForButtonValue = true;
            col1.Name = "BB";
            col1.DataPropertyName = "BB";
            col1.HeaderText = "";
            col1.FillWeight = 12;

            eqGrid.Columns.Add(col1);
            eqGrid.CellClick += new DataGridViewCellEventHandler(eq_CellClick);

            // A column instance can belong to only one DataGridView, so plGrid gets a clone
            // carrying the same text, name and width.
            DataGridViewButtonColumn col2 = (DataGridViewButtonColumn)col1.Clone();

            plGrid.Columns.Add(col2);
            plGrid.CellClick += new DataGridViewCellEventHandler(eq_CellClick);

            // Adds the 24 whole hours of the first day, from 00:00 to 23:00. The saved
            // DailyLMSTime is selected further down only if it equals one of these DateTime values
            // exactly; otherwise nothing is selected.
            for(DateTime t = DateTime.MinValue; t < DateTime.MinValue.AddDays(1); t = t.AddHours(1))
            {
                cbDailyTime.Items.Add(t);                
            }

            itemSeparator.Text = Properties.Settings.Default.itemSeparator;
            showArtworkOther.Checked = Properties.Settings.Default.otherAlbumsArtwork;
            copyArt.Checked = Properties.Settings.Default.copyArt;
            ignorePrefix.Text = Properties.Settings.Default.ignorePrefix;
            privateDB.Checked = Properties.Settings.Default.privateDB;
            // sharedDB is always the opposite of privateDB. homeBrowser and cloudNavigate below
            // are derived the same way from their partners.
            sharedDB.Checked = !privateDB.Checked;

            useTags.Checked = Properties.Settings.Default.useTags;
            useRatings.Checked = Properties.Settings.Default.useRatings;                       
            collateByFolder.Checked = Properties.Settings.Default.collateByFolder;
            classicalSpecialized.Checked = Properties.Settings.Default.classicalSpecialized;
            jazzCategory.Checked = Properties.Settings.Default.jazzCategory;
            audiobookCategory.Checked = Properties.Settings.Default.audiobookCategory;
            allowMultipleModes.Checked = Properties.Settings.Default.allowMultipleModes;
            CollapseTracks.Checked = Properties.Settings.Default.OpenCollapsed;

            homeWelcome.Checked = Properties.Settings.Default.homeWelcome;
            homeBrowser.Checked = !homeWelcome.Checked;

            cloudExpand.Checked = Properties.Settings.Default.CloudExpand;
            cloudNavigate.Checked = !cloudExpand.Checked;

            trackstat.Checked = Properties.Settings.Default.Trackstat;
            reflection.Checked = Properties.Settings.Default.Reflection;
            ArtworkBackground.Checked = Properties.Settings.Default.ArtworkBackground;
            textThumb.Checked = Properties.Settings.Default.TextThumb;
            timeline.Checked = Properties.Settings.Default.TimeLine;
            autoRefreshPlaylist.Checked = Properties.Settings.Default.autoRefreshPlaylist;

            cbAutoSych.Checked = Properties.Settings.Default.ssAutoSynch;
            cbDaily.Checked = Properties.Settings.Default.DailyLMS;
            cbDailyTime.SelectedItem = Properties.Settings.Default.DailyLMSTime;
            cbCacheDB.Checked = Properties.Settings.Default.CacheLMSDB;
            cbImportCueLMS.Checked = Properties.Settings.Default.ImportCueLMS;
            animationEffects.Checked = Properties.Settings.Default.AnimationEffects;

            // This path comes from MyMusic rather than from the settings store.
            musoFolder.Text = MyMusic.SharedMusoFolder;

            // scoreBase must be exactly 5, 10 or 100 to check a button. Any other value leaves all
            // three unchecked.
            base5.Checked = Properties.Settings.Default.scoreBase == 5;
            base10.Checked = Properties.Settings.Default.scoreBase == 10;
            base100.Checked = Properties.Settings.Default.scoreBase == 100;

            noArtistsGroupName.Text = Properties.Settings.Default.NoArtistGroup;
            noArtistShow.Checked = Properties.Settings.Default.NoArtistGroupShow;
            magicNumber.Value = Properties.Settings.Default.magicNumber;

            showSplash.Checked = Properties.Settings.Default.showSplash;
            groupHeaderNP.Checked = Properties.Settings.Default.groupHeaderNP;

            showSaver.Checked = Properties.Settings.Default.ScreenSaver;
            saverMins.Value = Properties.Settings.Default.ScreenSaverMins;
            saverFSA.Checked = Properties.Settings.Default.ScreenSaverFSA;
            saverMultiple.Checked = Properties.Settings.Default.ScreenSaverMultiple;
            saverFonts.Checked = Properties.Settings.Default.ScreenSaverFonts;

            remotePort.Value = Properties.Settings.Default.remotePort;

            // The int settings are narrowed to short. In the default unchecked context a value
            // outside the short range wraps around instead of throwing.
            remoteTagRating.Rating = (short)Properties.Settings.Default.remoteTagStars;
            remoteGenreRating.Rating = (short)Properties.Settings.Default.remoteGenreStars;
            remoteMoreStars.Rating = (short)Properties.Settings.Default.remoteMoreStars;

            remoteTagNum.Value = Properties.Settings.Default.remoteTagNum;
            remoteGenreNum.Value = Properties.Settings.Default.remoteGenreNum;
            remoteMoreNum.Value = Properties.Settings.Default.remoteMoreNum;

            // roleAttributes selects one of five options, 0 to 4. A value outside that range
            // checks none of them.
            ra0.Checked = Properties.Settings.Default.roleAttributes == 0;
            ra1.Checked = Properties.Settings.Default.roleAttributes == 1;
            ra2.Checked = Properties.Settings.Default.roleAttributes == 2;
            ra3.Checked = Properties.Settings.Default.roleAttributes == 3;
            ra4.Checked = Properties.Settings.Default.roleAttributes == 4;

            cbCustom.Checked = Properties.Settings.Default.customTags;
            // Custom tag controls are filled from the music database's CustomTags table, not from
            // the settings store.
            InitCustomTags();

            serverMode.Checked = Properties.Settings.Default.ServerMode;
            minimizedServerMode.Checked = Properties.Settings.Default.MinimizedServerMode;



        }


        /// <summary>
        /// Opens a folder picker for the mapping row when its "BB" button column is clicked. Header
        /// clicks arrive with RowIndex -1 and are ignored.
        /// </summary>
        private void eq_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // The cast holds for the grids GetPreferences attaches this handler to, eqGrid and
            // plGrid, which are both DataGridView.
            DataGridView grid = (DataGridView)sender;

            if (e.RowIndex >= 0 && grid.Columns[e.ColumnIndex].Name == "BB")
            {
                // A null scPrefix or musoPrefix cell is read as an empty string.
                vistaFolderBrowserDialog1.Description = "Find " + Convert.ToString(grid.Rows[e.RowIndex].Cells["scPrefix"].Value);

                // A "<host>" placeholder in the stored path is replaced with the current SSHost
                // text before the existence check. For example, \\<host>\music with host nas
                // becomes \\nas\music. If that path fails the check, the dialog opens with no
                // preselected folder.
                string existingPath = Convert.ToString(grid.Rows[e.RowIndex].Cells["musoPrefix"].Value);
                if (existingPath != "" && ec.DirectoryExists(existingPath.Replace("<host>", SSHost.Text)))
                    vistaFolderBrowserDialog1.SelectedPath = existingPath.Replace("<host>", SSHost.Text);
                else
                    vistaFolderBrowserDialog1.SelectedPath = "";

                if (vistaFolderBrowserDialog1.ShowDialog() == DialogResult.OK)
                {
                    // The chosen folder is written back literally, without the "<host>"
                    // placeholder. Cancelling the dialog leaves the cell and validation untouched.
                    grid.Rows[e.RowIndex].Cells["musoPrefix"].Value = vistaFolderBrowserDialog1.SelectedPath;
                    validateFolders();
                }
            }
        }
        /// <summary>
        /// Runs after any cell edit ends in eqGrid or plGrid, so folder validation sees the
        /// committed value.
        /// </summary>
        private void eqGrid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            validateFolders();
        }


        /// <summary>
        /// For each custom-tag row, five controls inside customBox are found by a prefix plus the
        /// tag number. Tag 3, for example, uses FormatValue3, customTagHeading3, customTagCol3, ce3
        /// and ch3. Null database columns are shown as "" or false. A missing control yields null,
        /// and setting its property throws; a control of the wrong type fails the cast. Either
        /// exception goes to the catch below, which leaves all later rows unloaded.
        /// </summary>
        public void InitCustomTags()
        {
            try
            {

                foreach (MusicDB.CustomTagsRow ctr in MyMusic.MusicDatabase.CustomTags.Rows)
                {
                    TextBox tf = (TextBox)customBox.Controls["FormatValue" + ctr.CustomTagNo.ToString()];
                    TextBox th = (TextBox)customBox.Controls["customTagHeading" + ctr.CustomTagNo.ToString()];
                    ComboBox cb = (ComboBox)customBox.Controls["customTagCol" + ctr.CustomTagNo.ToString()];
                    CheckBox ce = (CheckBox)customBox.Controls["ce" + ctr.CustomTagNo.ToString()];
                    CheckBox ch = (CheckBox)customBox.Controls["ch" + ctr.CustomTagNo.ToString()];
                    tf.Text = ctr.IsFormatValueNull() ? "" : ctr.FormatValue;
                    th.Text = ctr.IsCustomTagHeaderNull() ? "" : ctr.CustomTagHeader;
                    cb.SelectedItem = ctr.IsCustomTagFieldNull() ? "" : ctr.CustomTagField;
                    ce.Checked = ctr.IsMustExistNull() ? false : ctr.MustExist;
                    ch.Checked = ctr.IsHideNull() ? false : ctr.Hide;

                }
            }
            catch (Exception ex)
            {
                // Only the exception message is logged; the method returns normally, and whatever
                // controls were already filled keep their values.
                LogDebug.WriteLine(ex.Message);
            }
        }


        /// <summary>
        /// Rebuilds the theme list from the names of the subfolders of HTMLGenerator.themesFolder,
        /// in the order GetDirectories returns them. The current text is saved before Clear and
        /// restored afterwards, so the user's selection survives the refill.
        /// </summary>
        private void GetThemes(bool disableEvents)
        {
            CustomFunctions.LogDebug.WriteLine("GetThemes");
            // When disableEvents is true, the handler is detached so that clearing the list and
            // restoring the text do not raise theme_SelectedIndexChanged. Removing it with a new
            // delegate works because delegates compare equal when their target and method match.
            if (disableEvents)
                theme.SelectedIndexChanged -= new EventHandler(theme_SelectedIndexChanged);

            string wastheme = theme.Text;
            theme.Items.Clear();

            // A missing themes folder makes GetDirectories throw out of this method before the
            // handler is reattached.
            DirectoryInfo di = new DirectoryInfo(HTMLGenerator.themesFolder);
            foreach (DirectoryInfo d in di.GetDirectories())
            {
                theme.Items.Add(d.Name);
            }

            theme.Text = wastheme;
            if (disableEvents)
                theme.SelectedIndexChanged += new EventHandler(theme_SelectedIndexChanged);
        }

    }
}
