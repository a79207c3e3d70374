namespace Muso
{
    partial class Options
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.OptionTabs = new System.Windows.Forms.TabControl();
            this.winTreeView1 = new CustomControlLibrary.WinTreeView();
            this.panel1 = new System.Windows.Forms.Panel();
            this.status = new System.Windows.Forms.Label();
            this.lnkSaveOptions = new System.Windows.Forms.LinkLabel();
            this.lnkCancelOptions = new System.Windows.Forms.LinkLabel();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.vistaFolderBrowserDialog1 = new Ookii.Dialogs.WinForms.VistaFolderBrowserDialog();
            this.pageGeneral = new System.Windows.Forms.TabPage();
            this.optionsPanel1 = new System.Windows.Forms.Panel();
            this.showSplash = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.homeWelcome = new System.Windows.Forms.RadioButton();
            this.homeBrowser = new System.Windows.Forms.RadioButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.privateDB = new System.Windows.Forms.RadioButton();
            this.sharedDB = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.musoFolder = new System.Windows.Forms.Label();
            this.openLog = new System.Windows.Forms.CheckBox();
            this.previewImport = new System.Windows.Forms.CheckBox();
            this.autoRefreshPlaylist = new System.Windows.Forms.CheckBox();
            this.animationEffects = new System.Windows.Forms.CheckBox();
            this.groupHeaderNP = new System.Windows.Forms.CheckBox();
            this.CollapseTracks = new System.Windows.Forms.CheckBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.cloudExpand = new System.Windows.Forms.RadioButton();
            this.cloudNavigate = new System.Windows.Forms.RadioButton();
            this.timeline = new System.Windows.Forms.CheckBox();
            this.checkBox3 = new System.Windows.Forms.CheckBox();
            this.checkBox6 = new System.Windows.Forms.CheckBox();
            this.pageAlbums = new System.Windows.Forms.TabPage();
            this.optionsPanel2 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.AlbumMinTracks = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.AlbumMinDuration = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.albumsInSet = new System.Windows.Forms.NumericUpDown();
            this.collateByFolder = new System.Windows.Forms.CheckBox();
            this.label5 = new System.Windows.Forms.Label();
            this.itemSeparator = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.ignorePrefix = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.noArtistsGroupName = new System.Windows.Forms.TextBox();
            this.noArtistShow = new System.Windows.Forms.CheckBox();
            this.label8 = new System.Windows.Forms.Label();
            this.magicNumber = new System.Windows.Forms.NumericUpDown();
            this.useRatings = new System.Windows.Forms.CheckBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.base5 = new System.Windows.Forms.RadioButton();
            this.base10 = new System.Windows.Forms.RadioButton();
            this.base100 = new System.Windows.Forms.RadioButton();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.ra0 = new System.Windows.Forms.RadioButton();
            this.ra1 = new System.Windows.Forms.RadioButton();
            this.ra2 = new System.Windows.Forms.RadioButton();
            this.ra3 = new System.Windows.Forms.RadioButton();
            this.ra4 = new System.Windows.Forms.RadioButton();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.optionsPanel3 = new System.Windows.Forms.Panel();
            this.label9 = new System.Windows.Forms.Label();
            this.theme = new System.Windows.Forms.ComboBox();
            this.label10 = new System.Windows.Forms.Label();
            this.opacity = new System.Windows.Forms.TrackBar();
            this.backGround = new System.Windows.Forms.Panel();
            this.label11 = new System.Windows.Forms.Label();
            this.headingFont = new System.Windows.Forms.ComboBox();
            this.headingSize = new System.Windows.Forms.NumericUpDown();
            this.headingCase = new System.Windows.Forms.ComboBox();
            this.headingSample = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.artistFont = new System.Windows.Forms.ComboBox();
            this.artistSize = new System.Windows.Forms.NumericUpDown();
            this.artistCase = new System.Windows.Forms.ComboBox();
            this.artistSample = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.composerFont = new System.Windows.Forms.ComboBox();
            this.composerSize = new System.Windows.Forms.NumericUpDown();
            this.composerCase = new System.Windows.Forms.ComboBox();
            this.label14 = new System.Windows.Forms.Label();
            this.albumFont = new System.Windows.Forms.ComboBox();
            this.albumSize = new System.Windows.Forms.NumericUpDown();
            this.albumCase = new System.Windows.Forms.ComboBox();
            this.albumSample = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.webFont = new System.Windows.Forms.ComboBox();
            this.webSize = new System.Windows.Forms.NumericUpDown();
            this.webSample = new System.Windows.Forms.Label();
            this.warning = new System.Windows.Forms.Label();
            this.btnReset = new System.Windows.Forms.Button();
            this.reflection = new System.Windows.Forms.CheckBox();
            this.ArtworkBackground = new System.Windows.Forms.CheckBox();
            this.textThumb = new System.Windows.Forms.CheckBox();
            this.pageFolders = new System.Windows.Forms.TabPage();
            this.optionsPanel4 = new System.Windows.Forms.Panel();
            this.label16 = new System.Windows.Forms.Label();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.newFolder = new System.Windows.Forms.TextBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.button5 = new System.Windows.Forms.Button();
            this.btnAdd2 = new System.Windows.Forms.Button();
            this.btnDel = new System.Windows.Forms.Button();
            this.startupQuickScan = new System.Windows.Forms.CheckBox();
            this.checkMetadataUpdate = new System.Windows.Forms.CheckBox();
            this.label17 = new System.Windows.Forms.Label();
            this.fileTypes = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.fileSpec = new System.Windows.Forms.TextBox();
            this.label19 = new System.Windows.Forms.Label();
            this.fileSpecDisk = new System.Windows.Forms.TextBox();
            this.copyArt = new System.Windows.Forms.CheckBox();
            this.showArtworkOther = new System.Windows.Forms.CheckBox();
            this.preserveSourceDate = new System.Windows.Forms.CheckBox();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.preserveSourceDateFile = new System.Windows.Forms.RadioButton();
            this.preserveSourceDateFolder = new System.Windows.Forms.RadioButton();
            this.pagePlayers = new System.Windows.Forms.TabPage();
            this.optionsPanel5 = new System.Windows.Forms.Panel();
            this.cbiTunes = new System.Windows.Forms.CheckBox();
            this.cbSlimserver = new System.Windows.Forms.CheckBox();
            this.cbFoobar = new System.Windows.Forms.CheckBox();
            this.cbHqp = new System.Windows.Forms.CheckBox();
            this.cbDefaultPlayer = new System.Windows.Forms.CheckBox();
            this.label20 = new System.Windows.Forms.Label();
            this.xmlPath = new System.Windows.Forms.TextBox();
            this.button4 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.hqplayer = new System.Windows.Forms.Panel();
            this.label21 = new System.Windows.Forms.Label();
            this.hqp_folder = new System.Windows.Forms.TextBox();
            this.label22 = new System.Windows.Forms.Label();
            this.ffmpeg_path = new System.Windows.Forms.TextBox();
            this.label23 = new System.Windows.Forms.Label();
            this.hqBuffer = new System.Windows.Forms.TextBox();
            this.label24 = new System.Windows.Forms.Label();
            this.hqp_server = new System.Windows.Forms.TextBox();
            this.hqConfig = new System.Windows.Forms.CheckBox();
            this.label25 = new System.Windows.Forms.Label();
            this.HQeqGrid = new System.Windows.Forms.DataGridView();
            this.defaultplayer = new System.Windows.Forms.Panel();
            this.label26 = new System.Windows.Forms.Label();
            this.defaultBuffer = new System.Windows.Forms.TextBox();
            this.pageLMS = new System.Windows.Forms.TabPage();
            this.optionsPanel6 = new System.Windows.Forms.Panel();
            this.label27 = new System.Windows.Forms.Label();
            this.SSHost = new System.Windows.Forms.TextBox();
            this.label28 = new System.Windows.Forms.Label();
            this.SSPort = new System.Windows.Forms.NumericUpDown();
            this.label29 = new System.Windows.Forms.Label();
            this.WSPort = new System.Windows.Forms.NumericUpDown();
            this.label30 = new System.Windows.Forms.Label();
            this.ssPlatform = new System.Windows.Forms.TextBox();
            this.label31 = new System.Windows.Forms.Label();
            this.secUser = new System.Windows.Forms.TextBox();
            this.label32 = new System.Windows.Forms.Label();
            this.secPass = new System.Windows.Forms.TextBox();
            this.label33 = new System.Windows.Forms.Label();
            this.dbPath = new System.Windows.Forms.TextBox();
            this.label34 = new System.Windows.Forms.Label();
            this.eqGrid = new System.Windows.Forms.DataGridView();
            this.label35 = new System.Windows.Forms.Label();
            this.plGrid = new System.Windows.Forms.DataGridView();
            this.cbAutoSych = new System.Windows.Forms.CheckBox();
            this.cbDaily = new System.Windows.Forms.CheckBox();
            this.cbDailyTime = new System.Windows.Forms.ComboBox();
            this.cbCacheDB = new System.Windows.Forms.CheckBox();
            this.cbImportCueLMS = new System.Windows.Forms.CheckBox();
            this.sbsMaster = new System.Windows.Forms.CheckBox();
            this.tagMaster = new System.Windows.Forms.CheckBox();
            this.trackstat = new System.Windows.Forms.CheckBox();
            this.preserveSourceDateLMS = new System.Windows.Forms.CheckBox();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.preserveSourceDateLMSAdded = new System.Windows.Forms.RadioButton();
            this.preserveSourceDateLMSTimestamp = new System.Windows.Forms.RadioButton();
            this.pageCategories = new System.Windows.Forms.TabPage();
            this.optionsPanel7 = new System.Windows.Forms.Panel();
            this.classicalSpecialized = new System.Windows.Forms.CheckBox();
            this.jazzCategory = new System.Windows.Forms.CheckBox();
            this.audiobookCategory = new System.Windows.Forms.CheckBox();
            this.allowMultipleModes = new System.Windows.Forms.CheckBox();
            this.label36 = new System.Windows.Forms.Label();
            this.composerView = new System.Windows.Forms.DataGridView();
            this.label37 = new System.Windows.Forms.Label();
            this.periodView = new System.Windows.Forms.DataGridView();
            this.label38 = new System.Windows.Forms.Label();
            this.classicalGenreView = new System.Windows.Forms.DataGridView();
            this.label39 = new System.Windows.Forms.Label();
            this.jazzGenreView = new System.Windows.Forms.DataGridView();
            this.label40 = new System.Windows.Forms.Label();
            this.audiobookGenreView = new System.Windows.Forms.DataGridView();
            this.pageNameSort = new System.Windows.Forms.TabPage();
            this.optionsPanel8 = new System.Windows.Forms.Panel();
            this.label41 = new System.Windows.Forms.Label();
            this.sortGrid = new System.Windows.Forms.DataGridView();
            this.feedSort = new System.Windows.Forms.CheckBox();
            this.feedSortTag1 = new System.Windows.Forms.TextBox();
            this.feedSortTag2 = new System.Windows.Forms.TextBox();
            this.feedSortTag3 = new System.Windows.Forms.TextBox();
            this.feedSortTag4 = new System.Windows.Forms.TextBox();
            this.feedSortTag5 = new System.Windows.Forms.TextBox();
            this.feedSortTag6 = new System.Windows.Forms.TextBox();
            this.pageTags = new System.Windows.Forms.TabPage();
            this.optionsPanel9 = new System.Windows.Forms.Panel();
            this.useTags = new System.Windows.Forms.CheckBox();
            this.label42 = new System.Windows.Forms.Label();
            this.cat1 = new System.Windows.Forms.TextBox();
            this.cat2 = new System.Windows.Forms.TextBox();
            this.cat3 = new System.Windows.Forms.TextBox();
            this.tagsPanel = new System.Windows.Forms.Panel();
            this.tag1 = new System.Windows.Forms.CheckBox();
            this.tag1label = new System.Windows.Forms.TextBox();
            this.tag2 = new System.Windows.Forms.CheckBox();
            this.tag2label = new System.Windows.Forms.TextBox();
            this.tag3 = new System.Windows.Forms.CheckBox();
            this.tag3label = new System.Windows.Forms.TextBox();
            this.tag4 = new System.Windows.Forms.CheckBox();
            this.tag4label = new System.Windows.Forms.TextBox();
            this.tag5 = new System.Windows.Forms.CheckBox();
            this.tag5label = new System.Windows.Forms.TextBox();
            this.tag6 = new System.Windows.Forms.CheckBox();
            this.tag6label = new System.Windows.Forms.TextBox();
            this.tag7 = new System.Windows.Forms.CheckBox();
            this.tag7label = new System.Windows.Forms.TextBox();
            this.tag8 = new System.Windows.Forms.CheckBox();
            this.tag8label = new System.Windows.Forms.TextBox();
            this.tag9 = new System.Windows.Forms.CheckBox();
            this.tag9label = new System.Windows.Forms.TextBox();
            this.tag10 = new System.Windows.Forms.CheckBox();
            this.tag10label = new System.Windows.Forms.TextBox();
            this.tag11 = new System.Windows.Forms.CheckBox();
            this.tag11label = new System.Windows.Forms.TextBox();
            this.tag12 = new System.Windows.Forms.CheckBox();
            this.tag12label = new System.Windows.Forms.TextBox();
            this.tag13 = new System.Windows.Forms.CheckBox();
            this.tag13label = new System.Windows.Forms.TextBox();
            this.tag14 = new System.Windows.Forms.CheckBox();
            this.tag14label = new System.Windows.Forms.TextBox();
            this.tag15 = new System.Windows.Forms.CheckBox();
            this.tag15label = new System.Windows.Forms.TextBox();
            this.tag16 = new System.Windows.Forms.CheckBox();
            this.tag16label = new System.Windows.Forms.TextBox();
            this.tag17 = new System.Windows.Forms.CheckBox();
            this.tag17label = new System.Windows.Forms.TextBox();
            this.tag18 = new System.Windows.Forms.CheckBox();
            this.tag18label = new System.Windows.Forms.TextBox();
            this.tag19 = new System.Windows.Forms.CheckBox();
            this.tag19label = new System.Windows.Forms.TextBox();
            this.tag20 = new System.Windows.Forms.CheckBox();
            this.tag20label = new System.Windows.Forms.TextBox();
            this.tag21 = new System.Windows.Forms.CheckBox();
            this.tag21label = new System.Windows.Forms.TextBox();
            this.tag22 = new System.Windows.Forms.CheckBox();
            this.tag22label = new System.Windows.Forms.TextBox();
            this.tag23 = new System.Windows.Forms.CheckBox();
            this.tag23label = new System.Windows.Forms.TextBox();
            this.tag24 = new System.Windows.Forms.CheckBox();
            this.tag24label = new System.Windows.Forms.TextBox();
            this.tag25 = new System.Windows.Forms.CheckBox();
            this.tag25label = new System.Windows.Forms.TextBox();
            this.tag26 = new System.Windows.Forms.CheckBox();
            this.tag26label = new System.Windows.Forms.TextBox();
            this.tag27 = new System.Windows.Forms.CheckBox();
            this.tag27label = new System.Windows.Forms.TextBox();
            this.tag28 = new System.Windows.Forms.CheckBox();
            this.tag28label = new System.Windows.Forms.TextBox();
            this.tag29 = new System.Windows.Forms.CheckBox();
            this.tag29label = new System.Windows.Forms.TextBox();
            this.tag30 = new System.Windows.Forms.CheckBox();
            this.tag30label = new System.Windows.Forms.TextBox();
            this.tag31 = new System.Windows.Forms.CheckBox();
            this.tag31label = new System.Windows.Forms.TextBox();
            this.tag32 = new System.Windows.Forms.CheckBox();
            this.tag32label = new System.Windows.Forms.TextBox();
            this.tag33 = new System.Windows.Forms.CheckBox();
            this.tag33label = new System.Windows.Forms.TextBox();
            this.tag34 = new System.Windows.Forms.CheckBox();
            this.tag34label = new System.Windows.Forms.TextBox();
            this.tag35 = new System.Windows.Forms.CheckBox();
            this.tag35label = new System.Windows.Forms.TextBox();
            this.tag36 = new System.Windows.Forms.CheckBox();
            this.tag36label = new System.Windows.Forms.TextBox();
            this.tag37 = new System.Windows.Forms.CheckBox();
            this.tag37label = new System.Windows.Forms.TextBox();
            this.tag38 = new System.Windows.Forms.CheckBox();
            this.tag38label = new System.Windows.Forms.TextBox();
            this.tag39 = new System.Windows.Forms.CheckBox();
            this.tag39label = new System.Windows.Forms.TextBox();
            this.tag40 = new System.Windows.Forms.CheckBox();
            this.tag40label = new System.Windows.Forms.TextBox();
            this.tag41 = new System.Windows.Forms.CheckBox();
            this.tag41label = new System.Windows.Forms.TextBox();
            this.tag42 = new System.Windows.Forms.CheckBox();
            this.tag42label = new System.Windows.Forms.TextBox();
            this.tag43 = new System.Windows.Forms.CheckBox();
            this.tag43label = new System.Windows.Forms.TextBox();
            this.tag44 = new System.Windows.Forms.CheckBox();
            this.tag44label = new System.Windows.Forms.TextBox();
            this.tag45 = new System.Windows.Forms.CheckBox();
            this.tag45label = new System.Windows.Forms.TextBox();
            this.tag46 = new System.Windows.Forms.CheckBox();
            this.tag46label = new System.Windows.Forms.TextBox();
            this.tag47 = new System.Windows.Forms.CheckBox();
            this.tag47label = new System.Windows.Forms.TextBox();
            this.tag48 = new System.Windows.Forms.CheckBox();
            this.tag48label = new System.Windows.Forms.TextBox();
            this.pageCustom = new System.Windows.Forms.TabPage();
            this.optionsPanel10 = new System.Windows.Forms.Panel();
            this.cbCustom = new System.Windows.Forms.CheckBox();
            this.label43 = new System.Windows.Forms.Label();
            this.label44 = new System.Windows.Forms.Label();
            this.label45 = new System.Windows.Forms.Label();
            this.label46 = new System.Windows.Forms.Label();
            this.label47 = new System.Windows.Forms.Label();
            this.customBox = new System.Windows.Forms.Panel();
            this.FormatValue1 = new System.Windows.Forms.TextBox();
            this.customTagHeading1 = new System.Windows.Forms.TextBox();
            this.customTagCol1 = new System.Windows.Forms.ComboBox();
            this.ce1 = new System.Windows.Forms.CheckBox();
            this.ch1 = new System.Windows.Forms.CheckBox();
            this.FormatValue2 = new System.Windows.Forms.TextBox();
            this.customTagHeading2 = new System.Windows.Forms.TextBox();
            this.customTagCol2 = new System.Windows.Forms.ComboBox();
            this.ce2 = new System.Windows.Forms.CheckBox();
            this.ch2 = new System.Windows.Forms.CheckBox();
            this.FormatValue3 = new System.Windows.Forms.TextBox();
            this.customTagHeading3 = new System.Windows.Forms.TextBox();
            this.customTagCol3 = new System.Windows.Forms.ComboBox();
            this.ce3 = new System.Windows.Forms.CheckBox();
            this.ch3 = new System.Windows.Forms.CheckBox();
            this.FormatValue4 = new System.Windows.Forms.TextBox();
            this.customTagHeading4 = new System.Windows.Forms.TextBox();
            this.customTagCol4 = new System.Windows.Forms.ComboBox();
            this.ce4 = new System.Windows.Forms.CheckBox();
            this.ch4 = new System.Windows.Forms.CheckBox();
            this.FormatValue5 = new System.Windows.Forms.TextBox();
            this.customTagHeading5 = new System.Windows.Forms.TextBox();
            this.customTagCol5 = new System.Windows.Forms.ComboBox();
            this.ce5 = new System.Windows.Forms.CheckBox();
            this.ch5 = new System.Windows.Forms.CheckBox();
            this.FormatValue6 = new System.Windows.Forms.TextBox();
            this.customTagHeading6 = new System.Windows.Forms.TextBox();
            this.customTagCol6 = new System.Windows.Forms.ComboBox();
            this.ce6 = new System.Windows.Forms.CheckBox();
            this.ch6 = new System.Windows.Forms.CheckBox();
            this.FormatValue7 = new System.Windows.Forms.TextBox();
            this.customTagHeading7 = new System.Windows.Forms.TextBox();
            this.customTagCol7 = new System.Windows.Forms.ComboBox();
            this.ce7 = new System.Windows.Forms.CheckBox();
            this.ch7 = new System.Windows.Forms.CheckBox();
            this.FormatValue8 = new System.Windows.Forms.TextBox();
            this.customTagHeading8 = new System.Windows.Forms.TextBox();
            this.customTagCol8 = new System.Windows.Forms.ComboBox();
            this.ce8 = new System.Windows.Forms.CheckBox();
            this.ch8 = new System.Windows.Forms.CheckBox();
            this.FormatValue9 = new System.Windows.Forms.TextBox();
            this.customTagHeading9 = new System.Windows.Forms.TextBox();
            this.customTagCol9 = new System.Windows.Forms.ComboBox();
            this.ce9 = new System.Windows.Forms.CheckBox();
            this.ch9 = new System.Windows.Forms.CheckBox();
            this.FormatValue10 = new System.Windows.Forms.TextBox();
            this.customTagHeading10 = new System.Windows.Forms.TextBox();
            this.customTagCol10 = new System.Windows.Forms.ComboBox();
            this.ce10 = new System.Windows.Forms.CheckBox();
            this.ch10 = new System.Windows.Forms.CheckBox();
            this.FormatValue11 = new System.Windows.Forms.TextBox();
            this.customTagHeading11 = new System.Windows.Forms.TextBox();
            this.customTagCol11 = new System.Windows.Forms.ComboBox();
            this.ce11 = new System.Windows.Forms.CheckBox();
            this.ch11 = new System.Windows.Forms.CheckBox();
            this.FormatValue12 = new System.Windows.Forms.TextBox();
            this.customTagHeading12 = new System.Windows.Forms.TextBox();
            this.customTagCol12 = new System.Windows.Forms.ComboBox();
            this.ce12 = new System.Windows.Forms.CheckBox();
            this.ch12 = new System.Windows.Forms.CheckBox();
            this.FormatValue13 = new System.Windows.Forms.TextBox();
            this.customTagHeading13 = new System.Windows.Forms.TextBox();
            this.customTagCol13 = new System.Windows.Forms.ComboBox();
            this.ce13 = new System.Windows.Forms.CheckBox();
            this.ch13 = new System.Windows.Forms.CheckBox();
            this.FormatValue14 = new System.Windows.Forms.TextBox();
            this.customTagHeading14 = new System.Windows.Forms.TextBox();
            this.customTagCol14 = new System.Windows.Forms.ComboBox();
            this.ce14 = new System.Windows.Forms.CheckBox();
            this.ch14 = new System.Windows.Forms.CheckBox();
            this.FormatValue15 = new System.Windows.Forms.TextBox();
            this.customTagHeading15 = new System.Windows.Forms.TextBox();
            this.customTagCol15 = new System.Windows.Forms.ComboBox();
            this.ce15 = new System.Windows.Forms.CheckBox();
            this.ch15 = new System.Windows.Forms.CheckBox();
            this.pageInternet = new System.Windows.Forms.TabPage();
            this.optionsPanel11 = new System.Windows.Forms.Panel();
            this.groupBox8 = new System.Windows.Forms.GroupBox();
            this.none = new System.Windows.Forms.RadioButton();
            this.us = new System.Windows.Forms.RadioButton();
            this.uk = new System.Windows.Forms.RadioButton();
            this.de = new System.Windows.Forms.RadioButton();
            this.fr = new System.Windows.Forms.RadioButton();
            this.jp = new System.Windows.Forms.RadioButton();
            this.ca = new System.Windows.Forms.RadioButton();
            this.lastfmlookup = new System.Windows.Forms.CheckBox();
            this.autoWeb = new System.Windows.Forms.CheckBox();
            this.label48 = new System.Windows.Forms.Label();
            this.lyricsURLs = new System.Windows.Forms.TextBox();
            this.pageRemote = new System.Windows.Forms.TabPage();
            this.optionsPanel12 = new System.Windows.Forms.Panel();
            this.serverMode = new System.Windows.Forms.CheckBox();
            this.minimizedServerMode = new System.Windows.Forms.CheckBox();
            this.label49 = new System.Windows.Forms.Label();
            this.remotePort = new System.Windows.Forms.NumericUpDown();
            this.label50 = new System.Windows.Forms.Label();
            this.remoteTagRating = new CustomControlLibrary.RatingPanel();
            this.remoteTagNum = new System.Windows.Forms.NumericUpDown();
            this.label51 = new System.Windows.Forms.Label();
            this.remoteGenreRating = new CustomControlLibrary.RatingPanel();
            this.remoteGenreNum = new System.Windows.Forms.NumericUpDown();
            this.label52 = new System.Windows.Forms.Label();
            this.remoteMoreStars = new CustomControlLibrary.RatingPanel();
            this.remoteMoreNum = new System.Windows.Forms.NumericUpDown();
            this.pageScreenSaver = new System.Windows.Forms.TabPage();
            this.optionsPanel13 = new System.Windows.Forms.Panel();
            this.showSaver = new System.Windows.Forms.CheckBox();
            this.label53 = new System.Windows.Forms.Label();
            this.saverMins = new System.Windows.Forms.NumericUpDown();
            this.saverFSA = new System.Windows.Forms.CheckBox();
            this.saverMultiple = new System.Windows.Forms.CheckBox();
            this.saverFonts = new System.Windows.Forms.CheckBox();
            this.OptionTabs.SuspendLayout();
            this.pageGeneral.SuspendLayout();
            this.pageAlbums.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.pageFolders.SuspendLayout();
            this.pagePlayers.SuspendLayout();
            this.pageLMS.SuspendLayout();
            this.pageCategories.SuspendLayout();
            this.pageNameSort.SuspendLayout();
            this.pageTags.SuspendLayout();
            this.pageCustom.SuspendLayout();
            this.pageInternet.SuspendLayout();
            this.pageRemote.SuspendLayout();
            this.pageScreenSaver.SuspendLayout();
            this.optionsPanel1.SuspendLayout();
            this.optionsPanel2.SuspendLayout();
            this.optionsPanel3.SuspendLayout();
            this.optionsPanel4.SuspendLayout();
            this.optionsPanel5.SuspendLayout();
            this.optionsPanel6.SuspendLayout();
            this.optionsPanel7.SuspendLayout();
            this.optionsPanel8.SuspendLayout();
            this.optionsPanel9.SuspendLayout();
            this.optionsPanel10.SuspendLayout();
            this.optionsPanel11.SuspendLayout();
            this.optionsPanel12.SuspendLayout();
            this.optionsPanel13.SuspendLayout();
            this.hqplayer.SuspendLayout();
            this.defaultplayer.SuspendLayout();
            this.tagsPanel.SuspendLayout();
            this.customBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AlbumMinTracks)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AlbumMinDuration)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.albumsInSet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.magicNumber)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.opacity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.headingSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.artistSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.composerSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.albumSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.webSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.HQeqGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SSPort)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.WSPort)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.eqGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.plGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.composerView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.periodView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.classicalGenreView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.jazzGenreView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.audiobookGenreView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sortGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.remotePort)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.remoteTagNum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.remoteGenreNum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.remoteMoreNum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.saverMins)).BeginInit();
            this.SuspendLayout();
            // 
            // winTreeView1
            // 
            this.winTreeView1.HideSelection = false;
            this.winTreeView1.Location = new System.Drawing.Point(12, 12);
            this.winTreeView1.Name = "winTreeView1";
            this.winTreeView1.Nodes.AddRange(new System.Windows.Forms.TreeNode[] { new System.Windows.Forms.TreeNode("Options") });
            this.winTreeView1.Size = new System.Drawing.Size(180, 560);
            this.winTreeView1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
            this.winTreeView1.TabIndex = 0;
            // 
            // OptionTabs
            // 
            this.OptionTabs.Controls.Add(this.pageGeneral);
            this.OptionTabs.Controls.Add(this.pageAlbums);
            this.OptionTabs.Controls.Add(this.tabPage2);
            this.OptionTabs.Controls.Add(this.pageFolders);
            this.OptionTabs.Controls.Add(this.pagePlayers);
            this.OptionTabs.Controls.Add(this.pageLMS);
            this.OptionTabs.Controls.Add(this.pageCategories);
            this.OptionTabs.Controls.Add(this.pageNameSort);
            this.OptionTabs.Controls.Add(this.pageTags);
            this.OptionTabs.Controls.Add(this.pageCustom);
            this.OptionTabs.Controls.Add(this.pageInternet);
            this.OptionTabs.Controls.Add(this.pageRemote);
            this.OptionTabs.Controls.Add(this.pageScreenSaver);
            this.OptionTabs.Location = new System.Drawing.Point(200, 12);
            this.OptionTabs.Name = "OptionTabs";
            this.OptionTabs.SelectedIndex = 0;
            this.OptionTabs.Size = new System.Drawing.Size(592, 560);
            this.OptionTabs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.OptionTabs.TabIndex = 1;
            // 
            // panel1
            // 
            this.panel1.Location = new System.Drawing.Point(200, 12);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(592, 560);
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.TabIndex = 2;
            // 
            // pageGeneral
            // 
            this.pageGeneral.Controls.Add(this.optionsPanel1);
            this.pageGeneral.Location = new System.Drawing.Point(4, 22);
            this.pageGeneral.Name = "pageGeneral";
            this.pageGeneral.Size = new System.Drawing.Size(584, 534);
            this.pageGeneral.Text = "General";
            this.pageGeneral.UseVisualStyleBackColor = true;
            // 
            // pageAlbums
            // 
            this.pageAlbums.Controls.Add(this.optionsPanel2);
            this.pageAlbums.Location = new System.Drawing.Point(4, 22);
            this.pageAlbums.Name = "pageAlbums";
            this.pageAlbums.Size = new System.Drawing.Size(584, 534);
            this.pageAlbums.Text = "Albums";
            this.pageAlbums.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.optionsPanel3);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Size = new System.Drawing.Size(584, 534);
            this.tabPage2.Text = "Appearance";
            this.tabPage2.UseVisualStyleBackColor = true;
            this.tabPage2.Click += new System.EventHandler(this.tabPage2_Click);
            // 
            // pageFolders
            // 
            this.pageFolders.Controls.Add(this.optionsPanel4);
            this.pageFolders.Location = new System.Drawing.Point(4, 22);
            this.pageFolders.Name = "pageFolders";
            this.pageFolders.Size = new System.Drawing.Size(584, 534);
            this.pageFolders.Text = "Music Folders";
            this.pageFolders.UseVisualStyleBackColor = true;
            // 
            // pagePlayers
            // 
            this.pagePlayers.Controls.Add(this.optionsPanel5);
            this.pagePlayers.Controls.Add(this.hqplayer);
            this.pagePlayers.Controls.Add(this.defaultplayer);
            this.pagePlayers.Location = new System.Drawing.Point(4, 22);
            this.pagePlayers.Name = "pagePlayers";
            this.pagePlayers.Size = new System.Drawing.Size(584, 534);
            this.pagePlayers.Text = "Players";
            this.pagePlayers.UseVisualStyleBackColor = true;
            // 
            // pageLMS
            // 
            this.pageLMS.Controls.Add(this.optionsPanel6);
            this.pageLMS.Location = new System.Drawing.Point(4, 22);
            this.pageLMS.Name = "pageLMS";
            this.pageLMS.Size = new System.Drawing.Size(584, 534);
            this.pageLMS.Text = "Squeezebox Server";
            this.pageLMS.UseVisualStyleBackColor = true;
            // 
            // pageCategories
            // 
            this.pageCategories.Controls.Add(this.optionsPanel7);
            this.pageCategories.Location = new System.Drawing.Point(4, 22);
            this.pageCategories.Name = "pageCategories";
            this.pageCategories.Size = new System.Drawing.Size(584, 534);
            this.pageCategories.Text = "Categories";
            this.pageCategories.UseVisualStyleBackColor = true;
            // 
            // pageNameSort
            // 
            this.pageNameSort.Controls.Add(this.optionsPanel8);
            this.pageNameSort.Location = new System.Drawing.Point(4, 22);
            this.pageNameSort.Name = "pageNameSort";
            this.pageNameSort.Size = new System.Drawing.Size(584, 534);
            this.pageNameSort.Text = "Artist Sort";
            this.pageNameSort.UseVisualStyleBackColor = true;
            // 
            // pageTags
            // 
            this.pageTags.Controls.Add(this.optionsPanel9);
            this.pageTags.Location = new System.Drawing.Point(4, 22);
            this.pageTags.Name = "pageTags";
            this.pageTags.Size = new System.Drawing.Size(584, 534);
            this.pageTags.Text = "Tags";
            this.pageTags.UseVisualStyleBackColor = true;
            // 
            // pageCustom
            // 
            this.pageCustom.Controls.Add(this.optionsPanel10);
            this.pageCustom.Location = new System.Drawing.Point(4, 22);
            this.pageCustom.Name = "pageCustom";
            this.pageCustom.Size = new System.Drawing.Size(584, 534);
            this.pageCustom.Text = "Custom Tags";
            this.pageCustom.UseVisualStyleBackColor = true;
            // 
            // pageInternet
            // 
            this.pageInternet.Controls.Add(this.optionsPanel11);
            this.pageInternet.Location = new System.Drawing.Point(4, 22);
            this.pageInternet.Name = "pageInternet";
            this.pageInternet.Size = new System.Drawing.Size(584, 534);
            this.pageInternet.Text = "Internet";
            this.pageInternet.UseVisualStyleBackColor = true;
            // 
            // pageRemote
            // 
            this.pageRemote.Controls.Add(this.optionsPanel12);
            this.pageRemote.Location = new System.Drawing.Point(4, 22);
            this.pageRemote.Name = "pageRemote";
            this.pageRemote.Size = new System.Drawing.Size(584, 534);
            this.pageRemote.Text = "Remote Control";
            this.pageRemote.UseVisualStyleBackColor = true;
            // 
            // pageScreenSaver
            // 
            this.pageScreenSaver.Controls.Add(this.optionsPanel13);
            this.pageScreenSaver.Location = new System.Drawing.Point(4, 22);
            this.pageScreenSaver.Name = "pageScreenSaver";
            this.pageScreenSaver.Size = new System.Drawing.Size(584, 534);
            this.pageScreenSaver.Text = "Screen Saver";
            this.pageScreenSaver.UseVisualStyleBackColor = true;
            // 
            // optionsPanel1
            // 
            this.optionsPanel1.AutoScroll = true;
            this.optionsPanel1.Controls.Add(this.showSplash);
            this.optionsPanel1.Controls.Add(this.groupBox1);
            this.optionsPanel1.Controls.Add(this.groupBox2);
            this.optionsPanel1.Controls.Add(this.label1);
            this.optionsPanel1.Controls.Add(this.musoFolder);
            this.optionsPanel1.Controls.Add(this.openLog);
            this.optionsPanel1.Controls.Add(this.previewImport);
            this.optionsPanel1.Controls.Add(this.autoRefreshPlaylist);
            this.optionsPanel1.Controls.Add(this.animationEffects);
            this.optionsPanel1.Controls.Add(this.groupHeaderNP);
            this.optionsPanel1.Controls.Add(this.CollapseTracks);
            this.optionsPanel1.Controls.Add(this.groupBox3);
            this.optionsPanel1.Controls.Add(this.timeline);
            this.optionsPanel1.Controls.Add(this.checkBox3);
            this.optionsPanel1.Controls.Add(this.checkBox6);
            this.optionsPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.optionsPanel1.Name = "optionsPanel1";
            this.optionsPanel1.Size = new System.Drawing.Size(584, 466);
            // 
            // optionsPanel2
            // 
            this.optionsPanel2.AutoScroll = true;
            this.optionsPanel2.Controls.Add(this.label2);
            this.optionsPanel2.Controls.Add(this.AlbumMinTracks);
            this.optionsPanel2.Controls.Add(this.label3);
            this.optionsPanel2.Controls.Add(this.AlbumMinDuration);
            this.optionsPanel2.Controls.Add(this.label4);
            this.optionsPanel2.Controls.Add(this.albumsInSet);
            this.optionsPanel2.Controls.Add(this.collateByFolder);
            this.optionsPanel2.Controls.Add(this.label5);
            this.optionsPanel2.Controls.Add(this.itemSeparator);
            this.optionsPanel2.Controls.Add(this.label6);
            this.optionsPanel2.Controls.Add(this.ignorePrefix);
            this.optionsPanel2.Controls.Add(this.label7);
            this.optionsPanel2.Controls.Add(this.noArtistsGroupName);
            this.optionsPanel2.Controls.Add(this.noArtistShow);
            this.optionsPanel2.Controls.Add(this.label8);
            this.optionsPanel2.Controls.Add(this.magicNumber);
            this.optionsPanel2.Controls.Add(this.useRatings);
            this.optionsPanel2.Controls.Add(this.groupBox4);
            this.optionsPanel2.Controls.Add(this.groupBox5);
            this.optionsPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.optionsPanel2.Name = "optionsPanel2";
            this.optionsPanel2.Size = new System.Drawing.Size(584, 400);
            // 
            // optionsPanel3
            // 
            this.optionsPanel3.AutoScroll = true;
            this.optionsPanel3.Controls.Add(this.label9);
            this.optionsPanel3.Controls.Add(this.theme);
            this.optionsPanel3.Controls.Add(this.label10);
            this.optionsPanel3.Controls.Add(this.opacity);
            this.optionsPanel3.Controls.Add(this.backGround);
            this.optionsPanel3.Controls.Add(this.label11);
            this.optionsPanel3.Controls.Add(this.headingFont);
            this.optionsPanel3.Controls.Add(this.headingSize);
            this.optionsPanel3.Controls.Add(this.headingCase);
            this.optionsPanel3.Controls.Add(this.headingSample);
            this.optionsPanel3.Controls.Add(this.label12);
            this.optionsPanel3.Controls.Add(this.artistFont);
            this.optionsPanel3.Controls.Add(this.artistSize);
            this.optionsPanel3.Controls.Add(this.artistCase);
            this.optionsPanel3.Controls.Add(this.artistSample);
            this.optionsPanel3.Controls.Add(this.label13);
            this.optionsPanel3.Controls.Add(this.composerFont);
            this.optionsPanel3.Controls.Add(this.composerSize);
            this.optionsPanel3.Controls.Add(this.composerCase);
            this.optionsPanel3.Controls.Add(this.label14);
            this.optionsPanel3.Controls.Add(this.albumFont);
            this.optionsPanel3.Controls.Add(this.albumSize);
            this.optionsPanel3.Controls.Add(this.albumCase);
            this.optionsPanel3.Controls.Add(this.albumSample);
            this.optionsPanel3.Controls.Add(this.label15);
            this.optionsPanel3.Controls.Add(this.webFont);
            this.optionsPanel3.Controls.Add(this.webSize);
            this.optionsPanel3.Controls.Add(this.webSample);
            this.optionsPanel3.Controls.Add(this.warning);
            this.optionsPanel3.Controls.Add(this.btnReset);
            this.optionsPanel3.Controls.Add(this.reflection);
            this.optionsPanel3.Controls.Add(this.ArtworkBackground);
            this.optionsPanel3.Controls.Add(this.textThumb);
            this.optionsPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.optionsPanel3.Name = "optionsPanel3";
            this.optionsPanel3.Size = new System.Drawing.Size(584, 482);
            // 
            // optionsPanel4
            // 
            this.optionsPanel4.AutoScroll = true;
            this.optionsPanel4.Controls.Add(this.label16);
            this.optionsPanel4.Controls.Add(this.dataGridView1);
            this.optionsPanel4.Controls.Add(this.newFolder);
            this.optionsPanel4.Controls.Add(this.btnAdd);
            this.optionsPanel4.Controls.Add(this.button5);
            this.optionsPanel4.Controls.Add(this.btnAdd2);
            this.optionsPanel4.Controls.Add(this.btnDel);
            this.optionsPanel4.Controls.Add(this.startupQuickScan);
            this.optionsPanel4.Controls.Add(this.checkMetadataUpdate);
            this.optionsPanel4.Controls.Add(this.label17);
            this.optionsPanel4.Controls.Add(this.fileTypes);
            this.optionsPanel4.Controls.Add(this.label18);
            this.optionsPanel4.Controls.Add(this.fileSpec);
            this.optionsPanel4.Controls.Add(this.label19);
            this.optionsPanel4.Controls.Add(this.fileSpecDisk);
            this.optionsPanel4.Controls.Add(this.copyArt);
            this.optionsPanel4.Controls.Add(this.showArtworkOther);
            this.optionsPanel4.Controls.Add(this.preserveSourceDate);
            this.optionsPanel4.Controls.Add(this.groupBox6);
            this.optionsPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.optionsPanel4.Name = "optionsPanel4";
            this.optionsPanel4.Size = new System.Drawing.Size(584, 484);
            // 
            // optionsPanel5
            // 
            this.optionsPanel5.AutoScroll = true;
            this.optionsPanel5.Controls.Add(this.cbiTunes);
            this.optionsPanel5.Controls.Add(this.cbSlimserver);
            this.optionsPanel5.Controls.Add(this.cbFoobar);
            this.optionsPanel5.Controls.Add(this.cbHqp);
            this.optionsPanel5.Controls.Add(this.cbDefaultPlayer);
            this.optionsPanel5.Controls.Add(this.label20);
            this.optionsPanel5.Controls.Add(this.xmlPath);
            this.optionsPanel5.Controls.Add(this.button4);
            this.optionsPanel5.Controls.Add(this.button1);
            this.optionsPanel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.optionsPanel5.Name = "optionsPanel5";
            this.optionsPanel5.Size = new System.Drawing.Size(584, 400);
            // 
            // optionsPanel6
            // 
            this.optionsPanel6.AutoScroll = true;
            this.optionsPanel6.Controls.Add(this.label27);
            this.optionsPanel6.Controls.Add(this.SSHost);
            this.optionsPanel6.Controls.Add(this.label28);
            this.optionsPanel6.Controls.Add(this.SSPort);
            this.optionsPanel6.Controls.Add(this.label29);
            this.optionsPanel6.Controls.Add(this.WSPort);
            this.optionsPanel6.Controls.Add(this.label30);
            this.optionsPanel6.Controls.Add(this.ssPlatform);
            this.optionsPanel6.Controls.Add(this.label31);
            this.optionsPanel6.Controls.Add(this.secUser);
            this.optionsPanel6.Controls.Add(this.label32);
            this.optionsPanel6.Controls.Add(this.secPass);
            this.optionsPanel6.Controls.Add(this.label33);
            this.optionsPanel6.Controls.Add(this.dbPath);
            this.optionsPanel6.Controls.Add(this.label34);
            this.optionsPanel6.Controls.Add(this.eqGrid);
            this.optionsPanel6.Controls.Add(this.label35);
            this.optionsPanel6.Controls.Add(this.plGrid);
            this.optionsPanel6.Controls.Add(this.cbAutoSych);
            this.optionsPanel6.Controls.Add(this.cbDaily);
            this.optionsPanel6.Controls.Add(this.cbDailyTime);
            this.optionsPanel6.Controls.Add(this.cbCacheDB);
            this.optionsPanel6.Controls.Add(this.cbImportCueLMS);
            this.optionsPanel6.Controls.Add(this.sbsMaster);
            this.optionsPanel6.Controls.Add(this.tagMaster);
            this.optionsPanel6.Controls.Add(this.trackstat);
            this.optionsPanel6.Controls.Add(this.preserveSourceDateLMS);
            this.optionsPanel6.Controls.Add(this.groupBox7);
            this.optionsPanel6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.optionsPanel6.Name = "optionsPanel6";
            this.optionsPanel6.Size = new System.Drawing.Size(584, 704);
            // 
            // optionsPanel7
            // 
            this.optionsPanel7.AutoScroll = true;
            this.optionsPanel7.Controls.Add(this.classicalSpecialized);
            this.optionsPanel7.Controls.Add(this.jazzCategory);
            this.optionsPanel7.Controls.Add(this.audiobookCategory);
            this.optionsPanel7.Controls.Add(this.allowMultipleModes);
            this.optionsPanel7.Controls.Add(this.label36);
            this.optionsPanel7.Controls.Add(this.composerView);
            this.optionsPanel7.Controls.Add(this.label37);
            this.optionsPanel7.Controls.Add(this.periodView);
            this.optionsPanel7.Controls.Add(this.label38);
            this.optionsPanel7.Controls.Add(this.classicalGenreView);
            this.optionsPanel7.Controls.Add(this.label39);
            this.optionsPanel7.Controls.Add(this.jazzGenreView);
            this.optionsPanel7.Controls.Add(this.label40);
            this.optionsPanel7.Controls.Add(this.audiobookGenreView);
            this.optionsPanel7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.optionsPanel7.Name = "optionsPanel7";
            this.optionsPanel7.Size = new System.Drawing.Size(584, 806);
            // 
            // optionsPanel8
            // 
            this.optionsPanel8.AutoScroll = true;
            this.optionsPanel8.Controls.Add(this.label41);
            this.optionsPanel8.Controls.Add(this.sortGrid);
            this.optionsPanel8.Controls.Add(this.feedSort);
            this.optionsPanel8.Controls.Add(this.feedSortTag1);
            this.optionsPanel8.Controls.Add(this.feedSortTag2);
            this.optionsPanel8.Controls.Add(this.feedSortTag3);
            this.optionsPanel8.Controls.Add(this.feedSortTag4);
            this.optionsPanel8.Controls.Add(this.feedSortTag5);
            this.optionsPanel8.Controls.Add(this.feedSortTag6);
            this.optionsPanel8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.optionsPanel8.Name = "optionsPanel8";
            this.optionsPanel8.Size = new System.Drawing.Size(584, 400);
            // 
            // optionsPanel9
            // 
            this.optionsPanel9.AutoScroll = true;
            this.optionsPanel9.Controls.Add(this.useTags);
            this.optionsPanel9.Controls.Add(this.label42);
            this.optionsPanel9.Controls.Add(this.cat1);
            this.optionsPanel9.Controls.Add(this.cat2);
            this.optionsPanel9.Controls.Add(this.cat3);
            this.optionsPanel9.Controls.Add(this.tagsPanel);
            this.optionsPanel9.Dock = System.Windows.Forms.DockStyle.Fill;
            this.optionsPanel9.Name = "optionsPanel9";
            this.optionsPanel9.Size = new System.Drawing.Size(584, 488);
            // 
            // optionsPanel10
            // 
            this.optionsPanel10.AutoScroll = true;
            this.optionsPanel10.Controls.Add(this.cbCustom);
            this.optionsPanel10.Controls.Add(this.label43);
            this.optionsPanel10.Controls.Add(this.label44);
            this.optionsPanel10.Controls.Add(this.label45);
            this.optionsPanel10.Controls.Add(this.label46);
            this.optionsPanel10.Controls.Add(this.label47);
            this.optionsPanel10.Controls.Add(this.customBox);
            this.optionsPanel10.Dock = System.Windows.Forms.DockStyle.Fill;
            this.optionsPanel10.Name = "optionsPanel10";
            this.optionsPanel10.Size = new System.Drawing.Size(584, 456);
            // 
            // optionsPanel11
            // 
            this.optionsPanel11.AutoScroll = true;
            this.optionsPanel11.Controls.Add(this.groupBox8);
            this.optionsPanel11.Controls.Add(this.lastfmlookup);
            this.optionsPanel11.Controls.Add(this.autoWeb);
            this.optionsPanel11.Controls.Add(this.label48);
            this.optionsPanel11.Controls.Add(this.lyricsURLs);
            this.optionsPanel11.Dock = System.Windows.Forms.DockStyle.Fill;
            this.optionsPanel11.Name = "optionsPanel11";
            this.optionsPanel11.Size = new System.Drawing.Size(584, 400);
            // 
            // optionsPanel12
            // 
            this.optionsPanel12.AutoScroll = true;
            this.optionsPanel12.Controls.Add(this.serverMode);
            this.optionsPanel12.Controls.Add(this.minimizedServerMode);
            this.optionsPanel12.Controls.Add(this.label49);
            this.optionsPanel12.Controls.Add(this.remotePort);
            this.optionsPanel12.Controls.Add(this.label50);
            this.optionsPanel12.Controls.Add(this.remoteTagRating);
            this.optionsPanel12.Controls.Add(this.remoteTagNum);
            this.optionsPanel12.Controls.Add(this.label51);
            this.optionsPanel12.Controls.Add(this.remoteGenreRating);
            this.optionsPanel12.Controls.Add(this.remoteGenreNum);
            this.optionsPanel12.Controls.Add(this.label52);
            this.optionsPanel12.Controls.Add(this.remoteMoreStars);
            this.optionsPanel12.Controls.Add(this.remoteMoreNum);
            this.optionsPanel12.Dock = System.Windows.Forms.DockStyle.Fill;
            this.optionsPanel12.Name = "optionsPanel12";
            this.optionsPanel12.Size = new System.Drawing.Size(584, 400);
            // 
            // optionsPanel13
            // 
            this.optionsPanel13.AutoScroll = true;
            this.optionsPanel13.Controls.Add(this.showSaver);
            this.optionsPanel13.Controls.Add(this.label53);
            this.optionsPanel13.Controls.Add(this.saverMins);
            this.optionsPanel13.Controls.Add(this.saverFSA);
            this.optionsPanel13.Controls.Add(this.saverMultiple);
            this.optionsPanel13.Controls.Add(this.saverFonts);
            this.optionsPanel13.Dock = System.Windows.Forms.DockStyle.Fill;
            this.optionsPanel13.Name = "optionsPanel13";
            this.optionsPanel13.Size = new System.Drawing.Size(584, 400);
            // 
            // hqplayer
            // 
            this.hqplayer.AutoScroll = true;
            this.hqplayer.Controls.Add(this.label21);
            this.hqplayer.Controls.Add(this.hqp_folder);
            this.hqplayer.Controls.Add(this.label22);
            this.hqplayer.Controls.Add(this.ffmpeg_path);
            this.hqplayer.Controls.Add(this.label23);
            this.hqplayer.Controls.Add(this.hqBuffer);
            this.hqplayer.Controls.Add(this.label24);
            this.hqplayer.Controls.Add(this.hqp_server);
            this.hqplayer.Controls.Add(this.hqConfig);
            this.hqplayer.Controls.Add(this.label25);
            this.hqplayer.Controls.Add(this.HQeqGrid);
            this.hqplayer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.hqplayer.Name = "hqplayer";
            this.hqplayer.Size = new System.Drawing.Size(584, 400);
            // 
            // defaultplayer
            // 
            this.defaultplayer.AutoScroll = true;
            this.defaultplayer.Controls.Add(this.label26);
            this.defaultplayer.Controls.Add(this.defaultBuffer);
            this.defaultplayer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.defaultplayer.Name = "defaultplayer";
            this.defaultplayer.Size = new System.Drawing.Size(584, 400);
            // 
            // showSplash
            // 
            this.showSplash.Location = new System.Drawing.Point(12, 12);
            this.showSplash.Name = "showSplash";
            this.showSplash.Size = new System.Drawing.Size(420, 20);
            this.showSplash.TabIndex = 1;
            this.showSplash.Text = "Show splash screen at start-up";
            this.showSplash.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Location = new System.Drawing.Point(12, 38);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(540, 48);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Home page";
            // 
            // homeWelcome
            // 
            this.homeWelcome.Location = new System.Drawing.Point(12, 20);
            this.homeWelcome.Name = "homeWelcome";
            this.homeWelcome.Size = new System.Drawing.Size(252, 20);
            this.homeWelcome.TabIndex = 3;
            this.homeWelcome.TabStop = true;
            this.homeWelcome.Text = "Open on the welcome page";
            this.homeWelcome.UseVisualStyleBackColor = true;
            // 
            // homeBrowser
            // 
            this.homeBrowser.Location = new System.Drawing.Point(272, 20);
            this.homeBrowser.Name = "homeBrowser";
            this.homeBrowser.Size = new System.Drawing.Size(252, 20);
            this.homeBrowser.TabIndex = 4;
            this.homeBrowser.TabStop = true;
            this.homeBrowser.Text = "Open on the album browser";
            this.homeBrowser.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Location = new System.Drawing.Point(12, 94);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(540, 48);
            this.groupBox2.TabIndex = 5;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Database";
            // 
            // privateDB
            // 
            this.privateDB.Location = new System.Drawing.Point(12, 20);
            this.privateDB.Name = "privateDB";
            this.privateDB.Size = new System.Drawing.Size(252, 20);
            this.privateDB.TabIndex = 6;
            this.privateDB.TabStop = true;
            this.privateDB.Text = "Private database (this user only)";
            this.privateDB.UseVisualStyleBackColor = true;
            // 
            // sharedDB
            // 
            this.sharedDB.Location = new System.Drawing.Point(272, 20);
            this.sharedDB.Name = "sharedDB";
            this.sharedDB.Size = new System.Drawing.Size(252, 20);
            this.sharedDB.TabIndex = 7;
            this.sharedDB.TabStop = true;
            this.sharedDB.Text = "Shared database (all users)";
            this.sharedDB.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 153);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(180, 13);
            this.label1.Text = "Muso folder:";
            // 
            // musoFolder
            // 
            this.musoFolder.Location = new System.Drawing.Point(220, 153);
            this.musoFolder.Name = "musoFolder";
            this.musoFolder.Size = new System.Drawing.Size(330, 13);
            this.musoFolder.TabIndex = 8;
            this.musoFolder.AutoSize = true;
            // 
            // openLog
            // 
            this.openLog.Location = new System.Drawing.Point(12, 176);
            this.openLog.Name = "openLog";
            this.openLog.Size = new System.Drawing.Size(420, 20);
            this.openLog.TabIndex = 9;
            this.openLog.Text = "Open the log after an import";
            this.openLog.UseVisualStyleBackColor = true;
            // 
            // previewImport
            // 
            this.previewImport.Location = new System.Drawing.Point(12, 202);
            this.previewImport.Name = "previewImport";
            this.previewImport.Size = new System.Drawing.Size(420, 20);
            this.previewImport.TabIndex = 10;
            this.previewImport.Text = "Preview imports before committing";
            this.previewImport.UseVisualStyleBackColor = true;
            // 
            // autoRefreshPlaylist
            // 
            this.autoRefreshPlaylist.Location = new System.Drawing.Point(12, 228);
            this.autoRefreshPlaylist.Name = "autoRefreshPlaylist";
            this.autoRefreshPlaylist.Size = new System.Drawing.Size(420, 20);
            this.autoRefreshPlaylist.TabIndex = 11;
            this.autoRefreshPlaylist.Text = "Refresh the playlist automatically";
            this.autoRefreshPlaylist.UseVisualStyleBackColor = true;
            // 
            // animationEffects
            // 
            this.animationEffects.Location = new System.Drawing.Point(12, 254);
            this.animationEffects.Name = "animationEffects";
            this.animationEffects.Size = new System.Drawing.Size(420, 20);
            this.animationEffects.TabIndex = 12;
            this.animationEffects.Text = "Animation effects";
            this.animationEffects.UseVisualStyleBackColor = true;
            // 
            // groupHeaderNP
            // 
            this.groupHeaderNP.Location = new System.Drawing.Point(12, 280);
            this.groupHeaderNP.Name = "groupHeaderNP";
            this.groupHeaderNP.Size = new System.Drawing.Size(420, 20);
            this.groupHeaderNP.TabIndex = 13;
            this.groupHeaderNP.Text = "Show group headings on the now playing page";
            this.groupHeaderNP.UseVisualStyleBackColor = true;
            // 
            // CollapseTracks
            // 
            this.CollapseTracks.Location = new System.Drawing.Point(12, 306);
            this.CollapseTracks.Name = "CollapseTracks";
            this.CollapseTracks.Size = new System.Drawing.Size(420, 20);
            this.CollapseTracks.TabIndex = 14;
            this.CollapseTracks.Text = "Open albums with their tracks collapsed";
            this.CollapseTracks.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            this.groupBox3.Location = new System.Drawing.Point(12, 332);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(540, 48);
            this.groupBox3.TabIndex = 15;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Tag cloud";
            // 
            // cloudExpand
            // 
            this.cloudExpand.Location = new System.Drawing.Point(12, 20);
            this.cloudExpand.Name = "cloudExpand";
            this.cloudExpand.Size = new System.Drawing.Size(252, 20);
            this.cloudExpand.TabIndex = 16;
            this.cloudExpand.TabStop = true;
            this.cloudExpand.Text = "Clicking a cloud entry expands it";
            this.cloudExpand.UseVisualStyleBackColor = true;
            // 
            // cloudNavigate
            // 
            this.cloudNavigate.Location = new System.Drawing.Point(272, 20);
            this.cloudNavigate.Name = "cloudNavigate";
            this.cloudNavigate.Size = new System.Drawing.Size(252, 20);
            this.cloudNavigate.TabIndex = 17;
            this.cloudNavigate.TabStop = true;
            this.cloudNavigate.Text = "Clicking a cloud entry navigates";
            this.cloudNavigate.UseVisualStyleBackColor = true;
            // 
            // timeline
            // 
            this.timeline.Location = new System.Drawing.Point(12, 388);
            this.timeline.Name = "timeline";
            this.timeline.Size = new System.Drawing.Size(420, 20);
            this.timeline.TabIndex = 18;
            this.timeline.Text = "Show the timeline";
            this.timeline.UseVisualStyleBackColor = true;
            // 
            // checkBox3
            // 
            this.checkBox3.Location = new System.Drawing.Point(12, 414);
            this.checkBox3.Name = "checkBox3";
            this.checkBox3.Size = new System.Drawing.Size(420, 20);
            this.checkBox3.TabIndex = 19;
            this.checkBox3.Text = "Option 3";
            this.checkBox3.UseVisualStyleBackColor = true;
            this.checkBox3.Visible = false;
            // 
            // checkBox6
            // 
            this.checkBox6.Location = new System.Drawing.Point(12, 440);
            this.checkBox6.Name = "checkBox6";
            this.checkBox6.Size = new System.Drawing.Size(420, 20);
            this.checkBox6.TabIndex = 20;
            this.checkBox6.Text = "Option 6";
            this.checkBox6.UseVisualStyleBackColor = true;
            this.checkBox6.Visible = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 15);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(180, 13);
            this.label2.Text = "Minimum tracks for an album:";
            // 
            // AlbumMinTracks
            // 
            this.AlbumMinTracks.Location = new System.Drawing.Point(220, 12);
            this.AlbumMinTracks.Name = "AlbumMinTracks";
            this.AlbumMinTracks.Size = new System.Drawing.Size(80, 20);
            this.AlbumMinTracks.TabIndex = 21;
            this.AlbumMinTracks.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            this.AlbumMinTracks.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 41);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(180, 13);
            this.label3.Text = "Minimum album duration (minutes):";
            // 
            // AlbumMinDuration
            // 
            this.AlbumMinDuration.Location = new System.Drawing.Point(220, 38);
            this.AlbumMinDuration.Name = "AlbumMinDuration";
            this.AlbumMinDuration.Size = new System.Drawing.Size(80, 20);
            this.AlbumMinDuration.TabIndex = 22;
            this.AlbumMinDuration.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            this.AlbumMinDuration.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 67);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(180, 13);
            this.label4.Text = "Albums shown per page:";
            // 
            // albumsInSet
            // 
            this.albumsInSet.Location = new System.Drawing.Point(220, 64);
            this.albumsInSet.Name = "albumsInSet";
            this.albumsInSet.Size = new System.Drawing.Size(80, 20);
            this.albumsInSet.TabIndex = 23;
            this.albumsInSet.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.albumsInSet.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            // 
            // collateByFolder
            // 
            this.collateByFolder.Location = new System.Drawing.Point(12, 90);
            this.collateByFolder.Name = "collateByFolder";
            this.collateByFolder.Size = new System.Drawing.Size(420, 20);
            this.collateByFolder.TabIndex = 24;
            this.collateByFolder.Text = "Collate albums by folder";
            this.collateByFolder.UseVisualStyleBackColor = true;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 119);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(180, 13);
            this.label5.Text = "Item separator:";
            // 
            // itemSeparator
            // 
            this.itemSeparator.Location = new System.Drawing.Point(220, 116);
            this.itemSeparator.Name = "itemSeparator";
            this.itemSeparator.Size = new System.Drawing.Size(80, 20);
            this.itemSeparator.TabIndex = 25;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(12, 145);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(180, 13);
            this.label6.Text = "Prefixes ignored when sorting:";
            // 
            // ignorePrefix
            // 
            this.ignorePrefix.Location = new System.Drawing.Point(220, 142);
            this.ignorePrefix.Name = "ignorePrefix";
            this.ignorePrefix.Size = new System.Drawing.Size(360, 20);
            this.ignorePrefix.TabIndex = 26;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(12, 171);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(180, 13);
            this.label7.Text = "Group name for albums with no artist:";
            // 
            // noArtistsGroupName
            // 
            this.noArtistsGroupName.Location = new System.Drawing.Point(220, 168);
            this.noArtistsGroupName.Name = "noArtistsGroupName";
            this.noArtistsGroupName.Size = new System.Drawing.Size(360, 20);
            this.noArtistsGroupName.TabIndex = 27;
            // 
            // noArtistShow
            // 
            this.noArtistShow.Location = new System.Drawing.Point(12, 194);
            this.noArtistShow.Name = "noArtistShow";
            this.noArtistShow.Size = new System.Drawing.Size(420, 20);
            this.noArtistShow.TabIndex = 28;
            this.noArtistShow.Text = "Show the no-artist group";
            this.noArtistShow.UseVisualStyleBackColor = true;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(12, 223);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(180, 13);
            this.label8.Text = "Number of suggestions (wizard):";
            // 
            // magicNumber
            // 
            this.magicNumber.Location = new System.Drawing.Point(220, 220);
            this.magicNumber.Name = "magicNumber";
            this.magicNumber.Size = new System.Drawing.Size(80, 20);
            this.magicNumber.TabIndex = 29;
            this.magicNumber.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            this.magicNumber.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            // 
            // useRatings
            // 
            this.useRatings.Location = new System.Drawing.Point(12, 246);
            this.useRatings.Name = "useRatings";
            this.useRatings.Size = new System.Drawing.Size(420, 20);
            this.useRatings.TabIndex = 30;
            this.useRatings.Text = "Use ratings";
            this.useRatings.UseVisualStyleBackColor = true;
            // 
            // groupBox4
            // 
            this.groupBox4.Location = new System.Drawing.Point(12, 272);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(540, 48);
            this.groupBox4.TabIndex = 31;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Rating scale";
            // 
            // base5
            // 
            this.base5.Location = new System.Drawing.Point(12, 20);
            this.base5.Name = "base5";
            this.base5.Size = new System.Drawing.Size(165, 20);
            this.base5.TabIndex = 32;
            this.base5.TabStop = true;
            this.base5.Text = "Base 5";
            this.base5.UseVisualStyleBackColor = true;
            // 
            // base10
            // 
            this.base10.Location = new System.Drawing.Point(185, 20);
            this.base10.Name = "base10";
            this.base10.Size = new System.Drawing.Size(165, 20);
            this.base10.TabIndex = 33;
            this.base10.TabStop = true;
            this.base10.Text = "Base 10";
            this.base10.UseVisualStyleBackColor = true;
            // 
            // base100
            // 
            this.base100.Location = new System.Drawing.Point(358, 20);
            this.base100.Name = "base100";
            this.base100.Size = new System.Drawing.Size(165, 20);
            this.base100.TabIndex = 34;
            this.base100.TabStop = true;
            this.base100.Text = "Base 100";
            this.base100.UseVisualStyleBackColor = true;
            // 
            // groupBox5
            // 
            this.groupBox5.Location = new System.Drawing.Point(12, 328);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(540, 48);
            this.groupBox5.TabIndex = 35;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Role attributes";
            // 
            // ra0
            // 
            this.ra0.Location = new System.Drawing.Point(12, 20);
            this.ra0.Name = "ra0";
            this.ra0.Size = new System.Drawing.Size(96, 20);
            this.ra0.TabIndex = 36;
            this.ra0.TabStop = true;
            this.ra0.Text = "None";
            this.ra0.UseVisualStyleBackColor = true;
            // 
            // ra1
            // 
            this.ra1.Location = new System.Drawing.Point(116, 20);
            this.ra1.Name = "ra1";
            this.ra1.Size = new System.Drawing.Size(96, 20);
            this.ra1.TabIndex = 37;
            this.ra1.TabStop = true;
            this.ra1.Text = "Role 1";
            this.ra1.UseVisualStyleBackColor = true;
            // 
            // ra2
            // 
            this.ra2.Location = new System.Drawing.Point(220, 20);
            this.ra2.Name = "ra2";
            this.ra2.Size = new System.Drawing.Size(96, 20);
            this.ra2.TabIndex = 38;
            this.ra2.TabStop = true;
            this.ra2.Text = "Role 2";
            this.ra2.UseVisualStyleBackColor = true;
            // 
            // ra3
            // 
            this.ra3.Location = new System.Drawing.Point(324, 20);
            this.ra3.Name = "ra3";
            this.ra3.Size = new System.Drawing.Size(96, 20);
            this.ra3.TabIndex = 39;
            this.ra3.TabStop = true;
            this.ra3.Text = "Role 3";
            this.ra3.UseVisualStyleBackColor = true;
            // 
            // ra4
            // 
            this.ra4.Location = new System.Drawing.Point(428, 20);
            this.ra4.Name = "ra4";
            this.ra4.Size = new System.Drawing.Size(96, 20);
            this.ra4.TabIndex = 40;
            this.ra4.TabStop = true;
            this.ra4.Text = "Role 4";
            this.ra4.UseVisualStyleBackColor = true;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(12, 15);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(180, 13);
            this.label9.Text = "Theme:";
            // 
            // theme
            // 
            this.theme.Location = new System.Drawing.Point(220, 12);
            this.theme.Name = "theme";
            this.theme.Size = new System.Drawing.Size(220, 21);
            this.theme.TabIndex = 41;
            this.theme.FormattingEnabled = true;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(12, 41);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(180, 13);
            this.label10.Text = "Background opacity (%):";
            // 
            // opacity
            // 
            this.opacity.Location = new System.Drawing.Point(220, 38);
            this.opacity.Name = "opacity";
            this.opacity.Size = new System.Drawing.Size(220, 45);
            this.opacity.TabIndex = 42;
            this.opacity.Maximum = 100;
            this.opacity.TickFrequency = 10;
            this.opacity.Value = 100;
            // 
            // backGround
            // 
            this.backGround.Location = new System.Drawing.Point(460, 38);
            this.backGround.Name = "backGround";
            this.backGround.Size = new System.Drawing.Size(90, 45);
            this.backGround.TabIndex = 43;
            this.backGround.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(12, 91);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(100, 13);
            this.label11.Text = "Heading font:";
            // 
            // headingFont
            // 
            this.headingFont.Location = new System.Drawing.Point(120, 88);
            this.headingFont.Name = "headingFont";
            this.headingFont.Size = new System.Drawing.Size(200, 21);
            this.headingFont.TabIndex = 44;
            this.headingFont.FormattingEnabled = true;
            // 
            // headingSize
            // 
            this.headingSize.Location = new System.Drawing.Point(330, 88);
            this.headingSize.Name = "headingSize";
            this.headingSize.Size = new System.Drawing.Size(60, 20);
            this.headingSize.TabIndex = 45;
            this.headingSize.Minimum = new decimal(new int[] { 10, 0, 0, 0 });
            this.headingSize.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.headingSize.Value = new decimal(new int[] { 100, 0, 0, 0 });
            // 
            // headingCase
            // 
            this.headingCase.Location = new System.Drawing.Point(400, 88);
            this.headingCase.Name = "headingCase";
            this.headingCase.Size = new System.Drawing.Size(150, 21);
            this.headingCase.TabIndex = 46;
            this.headingCase.FormattingEnabled = true;
            this.headingCase.Items.AddRange(new object[] { "Initial Caps", "lower", "UPPER" });
            // 
            // headingSample
            // 
            this.headingSample.Location = new System.Drawing.Point(120, 114);
            this.headingSample.Name = "headingSample";
            this.headingSample.Size = new System.Drawing.Size(430, 36);
            this.headingSample.TabIndex = 47;
            this.headingSample.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(12, 157);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(100, 13);
            this.label12.Text = "Artist font:";
            // 
            // artistFont
            // 
            this.artistFont.Location = new System.Drawing.Point(120, 154);
            this.artistFont.Name = "artistFont";
            this.artistFont.Size = new System.Drawing.Size(200, 21);
            this.artistFont.TabIndex = 48;
            this.artistFont.FormattingEnabled = true;
            // 
            // artistSize
            // 
            this.artistSize.Location = new System.Drawing.Point(330, 154);
            this.artistSize.Name = "artistSize";
            this.artistSize.Size = new System.Drawing.Size(60, 20);
            this.artistSize.TabIndex = 49;
            this.artistSize.Minimum = new decimal(new int[] { 10, 0, 0, 0 });
            this.artistSize.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.artistSize.Value = new decimal(new int[] { 100, 0, 0, 0 });
            // 
            // artistCase
            // 
            this.artistCase.Location = new System.Drawing.Point(400, 154);
            this.artistCase.Name = "artistCase";
            this.artistCase.Size = new System.Drawing.Size(150, 21);
            this.artistCase.TabIndex = 50;
            this.artistCase.FormattingEnabled = true;
            this.artistCase.Items.AddRange(new object[] { "Initial Caps", "lower", "UPPER" });
            // 
            // artistSample
            // 
            this.artistSample.Location = new System.Drawing.Point(120, 180);
            this.artistSample.Name = "artistSample";
            this.artistSample.Size = new System.Drawing.Size(430, 36);
            this.artistSample.TabIndex = 51;
            this.artistSample.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(12, 223);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(100, 13);
            this.label13.Text = "Composer font:";
            // 
            // composerFont
            // 
            this.composerFont.Location = new System.Drawing.Point(120, 220);
            this.composerFont.Name = "composerFont";
            this.composerFont.Size = new System.Drawing.Size(200, 21);
            this.composerFont.TabIndex = 52;
            this.composerFont.FormattingEnabled = true;
            // 
            // composerSize
            // 
            this.composerSize.Location = new System.Drawing.Point(330, 220);
            this.composerSize.Name = "composerSize";
            this.composerSize.Size = new System.Drawing.Size(60, 20);
            this.composerSize.TabIndex = 53;
            this.composerSize.Minimum = new decimal(new int[] { 10, 0, 0, 0 });
            this.composerSize.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.composerSize.Value = new decimal(new int[] { 100, 0, 0, 0 });
            // 
            // composerCase
            // 
            this.composerCase.Location = new System.Drawing.Point(400, 220);
            this.composerCase.Name = "composerCase";
            this.composerCase.Size = new System.Drawing.Size(150, 21);
            this.composerCase.TabIndex = 54;
            this.composerCase.FormattingEnabled = true;
            this.composerCase.Items.AddRange(new object[] { "Initial Caps", "lower", "UPPER" });
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(12, 249);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(100, 13);
            this.label14.Text = "Album font:";
            // 
            // albumFont
            // 
            this.albumFont.Location = new System.Drawing.Point(120, 246);
            this.albumFont.Name = "albumFont";
            this.albumFont.Size = new System.Drawing.Size(200, 21);
            this.albumFont.TabIndex = 55;
            this.albumFont.FormattingEnabled = true;
            // 
            // albumSize
            // 
            this.albumSize.Location = new System.Drawing.Point(330, 246);
            this.albumSize.Name = "albumSize";
            this.albumSize.Size = new System.Drawing.Size(60, 20);
            this.albumSize.TabIndex = 56;
            this.albumSize.Minimum = new decimal(new int[] { 10, 0, 0, 0 });
            this.albumSize.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.albumSize.Value = new decimal(new int[] { 100, 0, 0, 0 });
            // 
            // albumCase
            // 
            this.albumCase.Location = new System.Drawing.Point(400, 246);
            this.albumCase.Name = "albumCase";
            this.albumCase.Size = new System.Drawing.Size(150, 21);
            this.albumCase.TabIndex = 57;
            this.albumCase.FormattingEnabled = true;
            this.albumCase.Items.AddRange(new object[] { "Initial Caps", "lower", "UPPER" });
            // 
            // albumSample
            // 
            this.albumSample.Location = new System.Drawing.Point(120, 272);
            this.albumSample.Name = "albumSample";
            this.albumSample.Size = new System.Drawing.Size(430, 36);
            this.albumSample.TabIndex = 58;
            this.albumSample.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(12, 315);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(100, 13);
            this.label15.Text = "Web font:";
            // 
            // webFont
            // 
            this.webFont.Location = new System.Drawing.Point(120, 312);
            this.webFont.Name = "webFont";
            this.webFont.Size = new System.Drawing.Size(200, 21);
            this.webFont.TabIndex = 59;
            this.webFont.FormattingEnabled = true;
            // 
            // webSize
            // 
            this.webSize.Location = new System.Drawing.Point(330, 312);
            this.webSize.Name = "webSize";
            this.webSize.Size = new System.Drawing.Size(60, 20);
            this.webSize.TabIndex = 60;
            this.webSize.Minimum = new decimal(new int[] { 10, 0, 0, 0 });
            this.webSize.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.webSize.Value = new decimal(new int[] { 100, 0, 0, 0 });
            // 
            // webSample
            // 
            this.webSample.Location = new System.Drawing.Point(120, 338);
            this.webSample.Name = "webSample";
            this.webSample.Size = new System.Drawing.Size(430, 36);
            this.webSample.TabIndex = 61;
            this.webSample.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            // 
            // warning
            // 
            this.warning.Location = new System.Drawing.Point(12, 378);
            this.warning.Name = "warning";
            this.warning.Size = new System.Drawing.Size(400, 13);
            this.warning.TabIndex = 62;
            this.warning.ForeColor = System.Drawing.Color.Red;
            // 
            // btnReset
            // 
            this.btnReset.Location = new System.Drawing.Point(460, 378);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(90, 23);
            this.btnReset.TabIndex = 63;
            this.btnReset.Text = "Reset";
            this.btnReset.UseVisualStyleBackColor = true;
            // 
            // reflection
            // 
            this.reflection.Location = new System.Drawing.Point(12, 404);
            this.reflection.Name = "reflection";
            this.reflection.Size = new System.Drawing.Size(420, 20);
            this.reflection.TabIndex = 64;
            this.reflection.Text = "Reflections under the covers";
            this.reflection.UseVisualStyleBackColor = true;
            // 
            // ArtworkBackground
            // 
            this.ArtworkBackground.Location = new System.Drawing.Point(12, 430);
            this.ArtworkBackground.Name = "ArtworkBackground";
            this.ArtworkBackground.Size = new System.Drawing.Size(420, 20);
            this.ArtworkBackground.TabIndex = 65;
            this.ArtworkBackground.Text = "Artwork as page background";
            this.ArtworkBackground.UseVisualStyleBackColor = true;
            // 
            // textThumb
            // 
            this.textThumb.Location = new System.Drawing.Point(12, 456);
            this.textThumb.Name = "textThumb";
            this.textThumb.Size = new System.Drawing.Size(420, 20);
            this.textThumb.TabIndex = 66;
            this.textThumb.Text = "Text on thumbnails";
            this.textThumb.UseVisualStyleBackColor = true;
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(12, 15);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(400, 13);
            this.label16.Text = "Watched music folders:";
            // 
            // dataGridView1
            // 
            this.dataGridView1.Location = new System.Drawing.Point(12, 32);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.Size = new System.Drawing.Size(540, 150);
            this.dataGridView1.TabIndex = 67;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.DataMember = "WatchFolders";
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.MultiSelect = false;
            // 
            // newFolder
            // 
            this.newFolder.Location = new System.Drawing.Point(12, 190);
            this.newFolder.Name = "newFolder";
            this.newFolder.Size = new System.Drawing.Size(250, 20);
            this.newFolder.TabIndex = 68;
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(268, 190);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(70, 23);
            this.btnAdd.TabIndex = 69;
            this.btnAdd.Text = "Browse...";
            this.btnAdd.UseVisualStyleBackColor = true;
            // 
            // button5
            // 
            this.button5.Location = new System.Drawing.Point(342, 190);
            this.button5.Name = "button5";
            this.button5.Size = new System.Drawing.Size(70, 23);
            this.button5.TabIndex = 70;
            this.button5.Text = "Network...";
            this.button5.UseVisualStyleBackColor = true;
            // 
            // btnAdd2
            // 
            this.btnAdd2.Location = new System.Drawing.Point(416, 190);
            this.btnAdd2.Name = "btnAdd2";
            this.btnAdd2.Size = new System.Drawing.Size(64, 23);
            this.btnAdd2.TabIndex = 71;
            this.btnAdd2.Text = "Add";
            this.btnAdd2.UseVisualStyleBackColor = true;
            this.btnAdd2.Enabled = false;
            // 
            // btnDel
            // 
            this.btnDel.Location = new System.Drawing.Point(484, 190);
            this.btnDel.Name = "btnDel";
            this.btnDel.Size = new System.Drawing.Size(68, 23);
            this.btnDel.TabIndex = 72;
            this.btnDel.Text = "Remove";
            this.btnDel.UseVisualStyleBackColor = true;
            // 
            // startupQuickScan
            // 
            this.startupQuickScan.Location = new System.Drawing.Point(12, 220);
            this.startupQuickScan.Name = "startupQuickScan";
            this.startupQuickScan.Size = new System.Drawing.Size(420, 20);
            this.startupQuickScan.TabIndex = 73;
            this.startupQuickScan.Text = "Quick scan the watched folders at start-up";
            this.startupQuickScan.UseVisualStyleBackColor = true;
            // 
            // checkMetadataUpdate
            // 
            this.checkMetadataUpdate.Location = new System.Drawing.Point(12, 246);
            this.checkMetadataUpdate.Name = "checkMetadataUpdate";
            this.checkMetadataUpdate.Size = new System.Drawing.Size(420, 20);
            this.checkMetadataUpdate.TabIndex = 74;
            this.checkMetadataUpdate.Text = "Check for metadata updates on import";
            this.checkMetadataUpdate.UseVisualStyleBackColor = true;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(12, 275);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(180, 13);
            this.label17.Text = "File types (space separated):";
            // 
            // fileTypes
            // 
            this.fileTypes.Location = new System.Drawing.Point(220, 272);
            this.fileTypes.Name = "fileTypes";
            this.fileTypes.Size = new System.Drawing.Size(360, 20);
            this.fileTypes.TabIndex = 75;
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(12, 301);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(180, 13);
            this.label18.Text = "Cover file name:";
            // 
            // fileSpec
            // 
            this.fileSpec.Location = new System.Drawing.Point(220, 298);
            this.fileSpec.Name = "fileSpec";
            this.fileSpec.Size = new System.Drawing.Size(360, 20);
            this.fileSpec.TabIndex = 76;
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(12, 327);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(180, 13);
            this.label19.Text = "Disc cover file name:";
            // 
            // fileSpecDisk
            // 
            this.fileSpecDisk.Location = new System.Drawing.Point(220, 324);
            this.fileSpecDisk.Name = "fileSpecDisk";
            this.fileSpecDisk.Size = new System.Drawing.Size(360, 20);
            this.fileSpecDisk.TabIndex = 77;
            // 
            // copyArt
            // 
            this.copyArt.Location = new System.Drawing.Point(12, 350);
            this.copyArt.Name = "copyArt";
            this.copyArt.Size = new System.Drawing.Size(420, 20);
            this.copyArt.TabIndex = 78;
            this.copyArt.Text = "Copy found artwork into the album folders";
            this.copyArt.UseVisualStyleBackColor = true;
            // 
            // showArtworkOther
            // 
            this.showArtworkOther.Location = new System.Drawing.Point(12, 376);
            this.showArtworkOther.Name = "showArtworkOther";
            this.showArtworkOther.Size = new System.Drawing.Size(420, 20);
            this.showArtworkOther.TabIndex = 79;
            this.showArtworkOther.Text = "Show artwork of other albums";
            this.showArtworkOther.UseVisualStyleBackColor = true;
            // 
            // preserveSourceDate
            // 
            this.preserveSourceDate.Location = new System.Drawing.Point(12, 402);
            this.preserveSourceDate.Name = "preserveSourceDate";
            this.preserveSourceDate.Size = new System.Drawing.Size(420, 20);
            this.preserveSourceDate.TabIndex = 80;
            this.preserveSourceDate.Text = "Keep the source date of imported files";
            this.preserveSourceDate.UseVisualStyleBackColor = true;
            // 
            // groupBox6
            // 
            this.groupBox6.Location = new System.Drawing.Point(12, 428);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(540, 48);
            this.groupBox6.TabIndex = 81;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "Source date";
            // 
            // preserveSourceDateFile
            // 
            this.preserveSourceDateFile.Location = new System.Drawing.Point(12, 20);
            this.preserveSourceDateFile.Name = "preserveSourceDateFile";
            this.preserveSourceDateFile.Size = new System.Drawing.Size(252, 20);
            this.preserveSourceDateFile.TabIndex = 82;
            this.preserveSourceDateFile.TabStop = true;
            this.preserveSourceDateFile.Text = "File date";
            this.preserveSourceDateFile.UseVisualStyleBackColor = true;
            // 
            // preserveSourceDateFolder
            // 
            this.preserveSourceDateFolder.Location = new System.Drawing.Point(272, 20);
            this.preserveSourceDateFolder.Name = "preserveSourceDateFolder";
            this.preserveSourceDateFolder.Size = new System.Drawing.Size(252, 20);
            this.preserveSourceDateFolder.TabIndex = 83;
            this.preserveSourceDateFolder.TabStop = true;
            this.preserveSourceDateFolder.Text = "Folder date";
            this.preserveSourceDateFolder.UseVisualStyleBackColor = true;
            // 
            // cbiTunes
            // 
            this.cbiTunes.Location = new System.Drawing.Point(12, 12);
            this.cbiTunes.Name = "cbiTunes";
            this.cbiTunes.Size = new System.Drawing.Size(420, 20);
            this.cbiTunes.TabIndex = 84;
            this.cbiTunes.Text = "iTunes";
            this.cbiTunes.UseVisualStyleBackColor = true;
            // 
            // cbSlimserver
            // 
            this.cbSlimserver.Location = new System.Drawing.Point(12, 38);
            this.cbSlimserver.Name = "cbSlimserver";
            this.cbSlimserver.Size = new System.Drawing.Size(420, 20);
            this.cbSlimserver.TabIndex = 85;
            this.cbSlimserver.Text = "Squeezebox (Logitech Media Server)";
            this.cbSlimserver.UseVisualStyleBackColor = true;
            // 
            // cbFoobar
            // 
            this.cbFoobar.Location = new System.Drawing.Point(12, 64);
            this.cbFoobar.Name = "cbFoobar";
            this.cbFoobar.Size = new System.Drawing.Size(420, 20);
            this.cbFoobar.TabIndex = 86;
            this.cbFoobar.Text = "foobar2000";
            this.cbFoobar.UseVisualStyleBackColor = true;
            // 
            // cbHqp
            // 
            this.cbHqp.Location = new System.Drawing.Point(12, 90);
            this.cbHqp.Name = "cbHqp";
            this.cbHqp.Size = new System.Drawing.Size(420, 20);
            this.cbHqp.TabIndex = 87;
            this.cbHqp.Text = "HQPlayer";
            this.cbHqp.UseVisualStyleBackColor = true;
            // 
            // cbDefaultPlayer
            // 
            this.cbDefaultPlayer.Location = new System.Drawing.Point(12, 116);
            this.cbDefaultPlayer.Name = "cbDefaultPlayer";
            this.cbDefaultPlayer.Size = new System.Drawing.Size(420, 20);
            this.cbDefaultPlayer.TabIndex = 88;
            this.cbDefaultPlayer.Text = "Default player";
            this.cbDefaultPlayer.UseVisualStyleBackColor = true;
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(12, 145);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(180, 13);
            this.label20.Text = "iTunes library XML:";
            // 
            // xmlPath
            // 
            this.xmlPath.Location = new System.Drawing.Point(220, 142);
            this.xmlPath.Name = "xmlPath";
            this.xmlPath.Size = new System.Drawing.Size(360, 20);
            this.xmlPath.TabIndex = 89;
            // 
            // button4
            // 
            this.button4.Location = new System.Drawing.Point(220, 168);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(90, 23);
            this.button4.TabIndex = 90;
            this.button4.Text = "Browse...";
            this.button4.UseVisualStyleBackColor = true;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(316, 168);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(90, 23);
            this.button1.TabIndex = 91;
            this.button1.Text = "Default";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(12, 15);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(180, 13);
            this.label21.Text = "HQPlayer folder:";
            // 
            // hqp_folder
            // 
            this.hqp_folder.Location = new System.Drawing.Point(220, 12);
            this.hqp_folder.Name = "hqp_folder";
            this.hqp_folder.Size = new System.Drawing.Size(360, 20);
            this.hqp_folder.TabIndex = 92;
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(12, 41);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(180, 13);
            this.label22.Text = "ffmpeg path:";
            // 
            // ffmpeg_path
            // 
            this.ffmpeg_path.Location = new System.Drawing.Point(220, 38);
            this.ffmpeg_path.Name = "ffmpeg_path";
            this.ffmpeg_path.Size = new System.Drawing.Size(360, 20);
            this.ffmpeg_path.TabIndex = 93;
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(12, 67);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(180, 13);
            this.label23.Text = "Buffer folder:";
            // 
            // hqBuffer
            // 
            this.hqBuffer.Location = new System.Drawing.Point(220, 64);
            this.hqBuffer.Name = "hqBuffer";
            this.hqBuffer.Size = new System.Drawing.Size(360, 20);
            this.hqBuffer.TabIndex = 94;
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(12, 93);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(180, 13);
            this.label24.Text = "HQPlayer server:";
            // 
            // hqp_server
            // 
            this.hqp_server.Location = new System.Drawing.Point(220, 90);
            this.hqp_server.Name = "hqp_server";
            this.hqp_server.Size = new System.Drawing.Size(360, 20);
            this.hqp_server.TabIndex = 95;
            // 
            // hqConfig
            // 
            this.hqConfig.Location = new System.Drawing.Point(12, 116);
            this.hqConfig.Name = "hqConfig";
            this.hqConfig.Size = new System.Drawing.Size(420, 20);
            this.hqConfig.TabIndex = 96;
            this.hqConfig.Text = "Muso configures HQPlayer";
            this.hqConfig.UseVisualStyleBackColor = true;
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Location = new System.Drawing.Point(12, 145);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(400, 13);
            this.label25.Text = "Folder equivalences:";
            // 
            // HQeqGrid
            // 
            this.HQeqGrid.Location = new System.Drawing.Point(12, 162);
            this.HQeqGrid.Name = "HQeqGrid";
            this.HQeqGrid.Size = new System.Drawing.Size(540, 150);
            this.HQeqGrid.TabIndex = 97;
            this.HQeqGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.HQeqGrid.DataMember = "Equivalence";
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Location = new System.Drawing.Point(12, 15);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(180, 13);
            this.label26.Text = "Buffer folder:";
            // 
            // defaultBuffer
            // 
            this.defaultBuffer.Location = new System.Drawing.Point(220, 12);
            this.defaultBuffer.Name = "defaultBuffer";
            this.defaultBuffer.Size = new System.Drawing.Size(360, 20);
            this.defaultBuffer.TabIndex = 98;
            // 
            // label27
            // 
            this.label27.AutoSize = true;
            this.label27.Location = new System.Drawing.Point(12, 15);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(180, 13);
            this.label27.Text = "Server host:";
            // 
            // SSHost
            // 
            this.SSHost.Location = new System.Drawing.Point(220, 12);
            this.SSHost.Name = "SSHost";
            this.SSHost.Size = new System.Drawing.Size(200, 20);
            this.SSHost.TabIndex = 99;
            // 
            // label28
            // 
            this.label28.AutoSize = true;
            this.label28.Location = new System.Drawing.Point(12, 41);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(180, 13);
            this.label28.Text = "CLI port:";
            // 
            // SSPort
            // 
            this.SSPort.Location = new System.Drawing.Point(220, 38);
            this.SSPort.Name = "SSPort";
            this.SSPort.Size = new System.Drawing.Size(80, 20);
            this.SSPort.TabIndex = 100;
            this.SSPort.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.SSPort.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            // 
            // label29
            // 
            this.label29.AutoSize = true;
            this.label29.Location = new System.Drawing.Point(12, 67);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(180, 13);
            this.label29.Text = "Web port:";
            // 
            // WSPort
            // 
            this.WSPort.Location = new System.Drawing.Point(220, 64);
            this.WSPort.Name = "WSPort";
            this.WSPort.Size = new System.Drawing.Size(80, 20);
            this.WSPort.TabIndex = 101;
            this.WSPort.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.WSPort.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            // 
            // label30
            // 
            this.label30.AutoSize = true;
            this.label30.Location = new System.Drawing.Point(12, 93);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(180, 13);
            this.label30.Text = "Server platform:";
            // 
            // ssPlatform
            // 
            this.ssPlatform.Location = new System.Drawing.Point(220, 90);
            this.ssPlatform.Name = "ssPlatform";
            this.ssPlatform.Size = new System.Drawing.Size(200, 20);
            this.ssPlatform.TabIndex = 102;
            // 
            // label31
            // 
            this.label31.AutoSize = true;
            this.label31.Location = new System.Drawing.Point(12, 119);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(180, 13);
            this.label31.Text = "User:";
            // 
            // secUser
            // 
            this.secUser.Location = new System.Drawing.Point(220, 116);
            this.secUser.Name = "secUser";
            this.secUser.Size = new System.Drawing.Size(200, 20);
            this.secUser.TabIndex = 103;
            // 
            // label32
            // 
            this.label32.AutoSize = true;
            this.label32.Location = new System.Drawing.Point(12, 145);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(180, 13);
            this.label32.Text = "Password:";
            // 
            // secPass
            // 
            this.secPass.Location = new System.Drawing.Point(220, 142);
            this.secPass.Name = "secPass";
            this.secPass.Size = new System.Drawing.Size(200, 20);
            this.secPass.TabIndex = 104;
            this.secPass.UseSystemPasswordChar = true;
            // 
            // label33
            // 
            this.label33.AutoSize = true;
            this.label33.Location = new System.Drawing.Point(12, 171);
            this.label33.Name = "label33";
            this.label33.Size = new System.Drawing.Size(180, 13);
            this.label33.Text = "Server cache folder:";
            // 
            // dbPath
            // 
            this.dbPath.Location = new System.Drawing.Point(220, 168);
            this.dbPath.Name = "dbPath";
            this.dbPath.Size = new System.Drawing.Size(360, 20);
            this.dbPath.TabIndex = 105;
            // 
            // label34
            // 
            this.label34.AutoSize = true;
            this.label34.Location = new System.Drawing.Point(12, 197);
            this.label34.Name = "label34";
            this.label34.Size = new System.Drawing.Size(400, 13);
            this.label34.Text = "Media folder equivalences:";
            // 
            // eqGrid
            // 
            this.eqGrid.Location = new System.Drawing.Point(12, 214);
            this.eqGrid.Name = "eqGrid";
            this.eqGrid.Size = new System.Drawing.Size(540, 120);
            this.eqGrid.TabIndex = 106;
            this.eqGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.eqGrid.DataMember = "Equivalence";
            // 
            // label35
            // 
            this.label35.AutoSize = true;
            this.label35.Location = new System.Drawing.Point(12, 345);
            this.label35.Name = "label35";
            this.label35.Size = new System.Drawing.Size(400, 13);
            this.label35.Text = "Playlists folder:";
            // 
            // plGrid
            // 
            this.plGrid.Location = new System.Drawing.Point(12, 362);
            this.plGrid.Name = "plGrid";
            this.plGrid.Size = new System.Drawing.Size(540, 70);
            this.plGrid.TabIndex = 107;
            this.plGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.plGrid.DataMember = "Equivalence";
            // 
            // cbAutoSych
            // 
            this.cbAutoSych.Location = new System.Drawing.Point(12, 440);
            this.cbAutoSych.Name = "cbAutoSych";
            this.cbAutoSych.Size = new System.Drawing.Size(420, 20);
            this.cbAutoSych.TabIndex = 108;
            this.cbAutoSych.Text = "Synchronise with the server at start-up";
            this.cbAutoSych.UseVisualStyleBackColor = true;
            // 
            // cbDaily
            // 
            this.cbDaily.Location = new System.Drawing.Point(12, 466);
            this.cbDaily.Name = "cbDaily";
            this.cbDaily.Size = new System.Drawing.Size(200, 20);
            this.cbDaily.TabIndex = 109;
            this.cbDaily.Text = "Synchronise daily at";
            this.cbDaily.UseVisualStyleBackColor = true;
            // 
            // cbDailyTime
            // 
            this.cbDailyTime.Location = new System.Drawing.Point(220, 466);
            this.cbDailyTime.Name = "cbDailyTime";
            this.cbDailyTime.Size = new System.Drawing.Size(120, 21);
            this.cbDailyTime.TabIndex = 110;
            this.cbDailyTime.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDailyTime.FormatString = "HH:mm";
            this.cbDailyTime.FormattingEnabled = true;
            // 
            // cbCacheDB
            // 
            this.cbCacheDB.Location = new System.Drawing.Point(12, 492);
            this.cbCacheDB.Name = "cbCacheDB";
            this.cbCacheDB.Size = new System.Drawing.Size(420, 20);
            this.cbCacheDB.TabIndex = 111;
            this.cbCacheDB.Text = "Cache the server database";
            this.cbCacheDB.UseVisualStyleBackColor = true;
            // 
            // cbImportCueLMS
            // 
            this.cbImportCueLMS.Location = new System.Drawing.Point(12, 518);
            this.cbImportCueLMS.Name = "cbImportCueLMS";
            this.cbImportCueLMS.Size = new System.Drawing.Size(420, 20);
            this.cbImportCueLMS.TabIndex = 112;
            this.cbImportCueLMS.Text = "Import cue sheets from the server";
            this.cbImportCueLMS.UseVisualStyleBackColor = true;
            // 
            // sbsMaster
            // 
            this.sbsMaster.Location = new System.Drawing.Point(12, 544);
            this.sbsMaster.Name = "sbsMaster";
            this.sbsMaster.Size = new System.Drawing.Size(420, 20);
            this.sbsMaster.TabIndex = 113;
            this.sbsMaster.Text = "Server is master for ratings";
            this.sbsMaster.UseVisualStyleBackColor = true;
            // 
            // tagMaster
            // 
            this.tagMaster.Location = new System.Drawing.Point(12, 570);
            this.tagMaster.Name = "tagMaster";
            this.tagMaster.Size = new System.Drawing.Size(420, 20);
            this.tagMaster.TabIndex = 114;
            this.tagMaster.Text = "Tags are master";
            this.tagMaster.UseVisualStyleBackColor = true;
            // 
            // trackstat
            // 
            this.trackstat.Location = new System.Drawing.Point(12, 596);
            this.trackstat.Name = "trackstat";
            this.trackstat.Size = new System.Drawing.Size(420, 20);
            this.trackstat.TabIndex = 115;
            this.trackstat.Text = "TrackStat plugin installed";
            this.trackstat.UseVisualStyleBackColor = true;
            // 
            // preserveSourceDateLMS
            // 
            this.preserveSourceDateLMS.Location = new System.Drawing.Point(12, 622);
            this.preserveSourceDateLMS.Name = "preserveSourceDateLMS";
            this.preserveSourceDateLMS.Size = new System.Drawing.Size(420, 20);
            this.preserveSourceDateLMS.TabIndex = 116;
            this.preserveSourceDateLMS.Text = "Keep the server date of imported tracks";
            this.preserveSourceDateLMS.UseVisualStyleBackColor = true;
            // 
            // groupBox7
            // 
            this.groupBox7.Location = new System.Drawing.Point(12, 648);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new System.Drawing.Size(540, 48);
            this.groupBox7.TabIndex = 117;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "Server date";
            // 
            // preserveSourceDateLMSAdded
            // 
            this.preserveSourceDateLMSAdded.Location = new System.Drawing.Point(12, 20);
            this.preserveSourceDateLMSAdded.Name = "preserveSourceDateLMSAdded";
            this.preserveSourceDateLMSAdded.Size = new System.Drawing.Size(252, 20);
            this.preserveSourceDateLMSAdded.TabIndex = 118;
            this.preserveSourceDateLMSAdded.TabStop = true;
            this.preserveSourceDateLMSAdded.Text = "Date added";
            this.preserveSourceDateLMSAdded.UseVisualStyleBackColor = true;
            // 
            // preserveSourceDateLMSTimestamp
            // 
            this.preserveSourceDateLMSTimestamp.Location = new System.Drawing.Point(272, 20);
            this.preserveSourceDateLMSTimestamp.Name = "preserveSourceDateLMSTimestamp";
            this.preserveSourceDateLMSTimestamp.Size = new System.Drawing.Size(252, 20);
            this.preserveSourceDateLMSTimestamp.TabIndex = 119;
            this.preserveSourceDateLMSTimestamp.TabStop = true;
            this.preserveSourceDateLMSTimestamp.Text = "Timestamp";
            this.preserveSourceDateLMSTimestamp.UseVisualStyleBackColor = true;
            // 
            // classicalSpecialized
            // 
            this.classicalSpecialized.Location = new System.Drawing.Point(12, 12);
            this.classicalSpecialized.Name = "classicalSpecialized";
            this.classicalSpecialized.Size = new System.Drawing.Size(420, 20);
            this.classicalSpecialized.TabIndex = 120;
            this.classicalSpecialized.Text = "Classical music specialised";
            this.classicalSpecialized.UseVisualStyleBackColor = true;
            // 
            // jazzCategory
            // 
            this.jazzCategory.Location = new System.Drawing.Point(12, 38);
            this.jazzCategory.Name = "jazzCategory";
            this.jazzCategory.Size = new System.Drawing.Size(420, 20);
            this.jazzCategory.TabIndex = 121;
            this.jazzCategory.Text = "Jazz category";
            this.jazzCategory.UseVisualStyleBackColor = true;
            // 
            // audiobookCategory
            // 
            this.audiobookCategory.Location = new System.Drawing.Point(12, 64);
            this.audiobookCategory.Name = "audiobookCategory";
            this.audiobookCategory.Size = new System.Drawing.Size(420, 20);
            this.audiobookCategory.TabIndex = 122;
            this.audiobookCategory.Text = "Audiobook category";
            this.audiobookCategory.UseVisualStyleBackColor = true;
            // 
            // allowMultipleModes
            // 
            this.allowMultipleModes.Location = new System.Drawing.Point(12, 90);
            this.allowMultipleModes.Name = "allowMultipleModes";
            this.allowMultipleModes.Size = new System.Drawing.Size(420, 20);
            this.allowMultipleModes.TabIndex = 123;
            this.allowMultipleModes.Text = "Allow several modes at once";
            this.allowMultipleModes.UseVisualStyleBackColor = true;
            // 
            // label36
            // 
            this.label36.AutoSize = true;
            this.label36.Location = new System.Drawing.Point(12, 119);
            this.label36.Name = "label36";
            this.label36.Size = new System.Drawing.Size(400, 13);
            this.label36.Text = "Composers:";
            // 
            // composerView
            // 
            this.composerView.Location = new System.Drawing.Point(12, 136);
            this.composerView.Name = "composerView";
            this.composerView.Size = new System.Drawing.Size(540, 150);
            this.composerView.TabIndex = 124;
            this.composerView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            // 
            // label37
            // 
            this.label37.AutoSize = true;
            this.label37.Location = new System.Drawing.Point(12, 297);
            this.label37.Name = "label37";
            this.label37.Size = new System.Drawing.Size(400, 13);
            this.label37.Text = "Classical periods:";
            // 
            // periodView
            // 
            this.periodView.Location = new System.Drawing.Point(12, 314);
            this.periodView.Name = "periodView";
            this.periodView.Size = new System.Drawing.Size(540, 100);
            this.periodView.TabIndex = 125;
            this.periodView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            // 
            // label38
            // 
            this.label38.AutoSize = true;
            this.label38.Location = new System.Drawing.Point(12, 425);
            this.label38.Name = "label38";
            this.label38.Size = new System.Drawing.Size(400, 13);
            this.label38.Text = "Classical genres:";
            // 
            // classicalGenreView
            // 
            this.classicalGenreView.Location = new System.Drawing.Point(12, 442);
            this.classicalGenreView.Name = "classicalGenreView";
            this.classicalGenreView.Size = new System.Drawing.Size(540, 100);
            this.classicalGenreView.TabIndex = 126;
            this.classicalGenreView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            // 
            // label39
            // 
            this.label39.AutoSize = true;
            this.label39.Location = new System.Drawing.Point(12, 553);
            this.label39.Name = "label39";
            this.label39.Size = new System.Drawing.Size(400, 13);
            this.label39.Text = "Jazz genres:";
            // 
            // jazzGenreView
            // 
            this.jazzGenreView.Location = new System.Drawing.Point(12, 570);
            this.jazzGenreView.Name = "jazzGenreView";
            this.jazzGenreView.Size = new System.Drawing.Size(540, 100);
            this.jazzGenreView.TabIndex = 127;
            this.jazzGenreView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            // 
            // label40
            // 
            this.label40.AutoSize = true;
            this.label40.Location = new System.Drawing.Point(12, 681);
            this.label40.Name = "label40";
            this.label40.Size = new System.Drawing.Size(400, 13);
            this.label40.Text = "Audiobook genres:";
            // 
            // audiobookGenreView
            // 
            this.audiobookGenreView.Location = new System.Drawing.Point(12, 698);
            this.audiobookGenreView.Name = "audiobookGenreView";
            this.audiobookGenreView.Size = new System.Drawing.Size(540, 100);
            this.audiobookGenreView.TabIndex = 128;
            this.audiobookGenreView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            // 
            // label41
            // 
            this.label41.AutoSize = true;
            this.label41.Location = new System.Drawing.Point(12, 15);
            this.label41.Name = "label41";
            this.label41.Size = new System.Drawing.Size(400, 13);
            this.label41.Text = "Artist sort names:";
            // 
            // sortGrid
            // 
            this.sortGrid.Location = new System.Drawing.Point(12, 32);
            this.sortGrid.Name = "sortGrid";
            this.sortGrid.Size = new System.Drawing.Size(540, 250);
            this.sortGrid.TabIndex = 129;
            this.sortGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            // 
            // feedSort
            // 
            this.feedSort.Location = new System.Drawing.Point(12, 290);
            this.feedSort.Name = "feedSort";
            this.feedSort.Size = new System.Drawing.Size(420, 20);
            this.feedSort.TabIndex = 130;
            this.feedSort.Text = "Sort by feed tags";
            this.feedSort.UseVisualStyleBackColor = true;
            // 
            // feedSortTag1
            // 
            this.feedSortTag1.Location = new System.Drawing.Point(12, 316);
            this.feedSortTag1.Name = "feedSortTag1";
            this.feedSortTag1.Size = new System.Drawing.Size(84, 20);
            this.feedSortTag1.TabIndex = 131;
            // 
            // feedSortTag2
            // 
            this.feedSortTag2.Location = new System.Drawing.Point(102, 316);
            this.feedSortTag2.Name = "feedSortTag2";
            this.feedSortTag2.Size = new System.Drawing.Size(84, 20);
            this.feedSortTag2.TabIndex = 132;
            // 
            // feedSortTag3
            // 
            this.feedSortTag3.Location = new System.Drawing.Point(192, 316);
            this.feedSortTag3.Name = "feedSortTag3";
            this.feedSortTag3.Size = new System.Drawing.Size(84, 20);
            this.feedSortTag3.TabIndex = 133;
            // 
            // feedSortTag4
            // 
            this.feedSortTag4.Location = new System.Drawing.Point(282, 316);
            this.feedSortTag4.Name = "feedSortTag4";
            this.feedSortTag4.Size = new System.Drawing.Size(84, 20);
            this.feedSortTag4.TabIndex = 134;
            // 
            // feedSortTag5
            // 
            this.feedSortTag5.Location = new System.Drawing.Point(372, 316);
            this.feedSortTag5.Name = "feedSortTag5";
            this.feedSortTag5.Size = new System.Drawing.Size(84, 20);
            this.feedSortTag5.TabIndex = 135;
            // 
            // feedSortTag6
            // 
            this.feedSortTag6.Location = new System.Drawing.Point(462, 316);
            this.feedSortTag6.Name = "feedSortTag6";
            this.feedSortTag6.Size = new System.Drawing.Size(84, 20);
            this.feedSortTag6.TabIndex = 136;
            // 
            // useTags
            // 
            this.useTags.Location = new System.Drawing.Point(12, 12);
            this.useTags.Name = "useTags";
            this.useTags.Size = new System.Drawing.Size(420, 20);
            this.useTags.TabIndex = 137;
            this.useTags.Text = "Use tags";
            this.useTags.UseVisualStyleBackColor = true;
            // 
            // label42
            // 
            this.label42.AutoSize = true;
            this.label42.Location = new System.Drawing.Point(12, 41);
            this.label42.Name = "label42";
            this.label42.Size = new System.Drawing.Size(100, 13);
            this.label42.Text = "Categories:";
            // 
            // cat1
            // 
            this.cat1.Location = new System.Drawing.Point(120, 38);
            this.cat1.Name = "cat1";
            this.cat1.Size = new System.Drawing.Size(140, 20);
            this.cat1.TabIndex = 138;
            // 
            // cat2
            // 
            this.cat2.Location = new System.Drawing.Point(265, 38);
            this.cat2.Name = "cat2";
            this.cat2.Size = new System.Drawing.Size(140, 20);
            this.cat2.TabIndex = 139;
            // 
            // cat3
            // 
            this.cat3.Location = new System.Drawing.Point(410, 38);
            this.cat3.Name = "cat3";
            this.cat3.Size = new System.Drawing.Size(140, 20);
            this.cat3.TabIndex = 140;
            // 
            // tagsPanel
            // 
            this.tagsPanel.Location = new System.Drawing.Point(12, 64);
            this.tagsPanel.Name = "tagsPanel";
            this.tagsPanel.Size = new System.Drawing.Size(540, 420);
            this.tagsPanel.TabIndex = 141;
            // 
            // tag1
            // 
            this.tag1.Location = new System.Drawing.Point(4, 2);
            this.tag1.Name = "tag1";
            this.tag1.Size = new System.Drawing.Size(30, 22);
            this.tag1.TabIndex = 142;
            this.tag1.UseVisualStyleBackColor = true;
            // 
            // tag1label
            // 
            this.tag1label.Location = new System.Drawing.Point(36, 3);
            this.tag1label.Name = "tag1label";
            this.tag1label.Size = new System.Drawing.Size(136, 20);
            this.tag1label.TabIndex = 143;
            // 
            // tag2
            // 
            this.tag2.Location = new System.Drawing.Point(4, 28);
            this.tag2.Name = "tag2";
            this.tag2.Size = new System.Drawing.Size(30, 22);
            this.tag2.TabIndex = 144;
            this.tag2.UseVisualStyleBackColor = true;
            // 
            // tag2label
            // 
            this.tag2label.Location = new System.Drawing.Point(36, 29);
            this.tag2label.Name = "tag2label";
            this.tag2label.Size = new System.Drawing.Size(136, 20);
            this.tag2label.TabIndex = 145;
            // 
            // tag3
            // 
            this.tag3.Location = new System.Drawing.Point(4, 54);
            this.tag3.Name = "tag3";
            this.tag3.Size = new System.Drawing.Size(30, 22);
            this.tag3.TabIndex = 146;
            this.tag3.UseVisualStyleBackColor = true;
            // 
            // tag3label
            // 
            this.tag3label.Location = new System.Drawing.Point(36, 55);
            this.tag3label.Name = "tag3label";
            this.tag3label.Size = new System.Drawing.Size(136, 20);
            this.tag3label.TabIndex = 147;
            // 
            // tag4
            // 
            this.tag4.Location = new System.Drawing.Point(4, 80);
            this.tag4.Name = "tag4";
            this.tag4.Size = new System.Drawing.Size(30, 22);
            this.tag4.TabIndex = 148;
            this.tag4.UseVisualStyleBackColor = true;
            // 
            // tag4label
            // 
            this.tag4label.Location = new System.Drawing.Point(36, 81);
            this.tag4label.Name = "tag4label";
            this.tag4label.Size = new System.Drawing.Size(136, 20);
            this.tag4label.TabIndex = 149;
            // 
            // tag5
            // 
            this.tag5.Location = new System.Drawing.Point(4, 106);
            this.tag5.Name = "tag5";
            this.tag5.Size = new System.Drawing.Size(30, 22);
            this.tag5.TabIndex = 150;
            this.tag5.UseVisualStyleBackColor = true;
            // 
            // tag5label
            // 
            this.tag5label.Location = new System.Drawing.Point(36, 107);
            this.tag5label.Name = "tag5label";
            this.tag5label.Size = new System.Drawing.Size(136, 20);
            this.tag5label.TabIndex = 151;
            // 
            // tag6
            // 
            this.tag6.Location = new System.Drawing.Point(4, 132);
            this.tag6.Name = "tag6";
            this.tag6.Size = new System.Drawing.Size(30, 22);
            this.tag6.TabIndex = 152;
            this.tag6.UseVisualStyleBackColor = true;
            // 
            // tag6label
            // 
            this.tag6label.Location = new System.Drawing.Point(36, 133);
            this.tag6label.Name = "tag6label";
            this.tag6label.Size = new System.Drawing.Size(136, 20);
            this.tag6label.TabIndex = 153;
            // 
            // tag7
            // 
            this.tag7.Location = new System.Drawing.Point(4, 158);
            this.tag7.Name = "tag7";
            this.tag7.Size = new System.Drawing.Size(30, 22);
            this.tag7.TabIndex = 154;
            this.tag7.UseVisualStyleBackColor = true;
            // 
            // tag7label
            // 
            this.tag7label.Location = new System.Drawing.Point(36, 159);
            this.tag7label.Name = "tag7label";
            this.tag7label.Size = new System.Drawing.Size(136, 20);
            this.tag7label.TabIndex = 155;
            // 
            // tag8
            // 
            this.tag8.Location = new System.Drawing.Point(4, 184);
            this.tag8.Name = "tag8";
            this.tag8.Size = new System.Drawing.Size(30, 22);
            this.tag8.TabIndex = 156;
            this.tag8.UseVisualStyleBackColor = true;
            // 
            // tag8label
            // 
            this.tag8label.Location = new System.Drawing.Point(36, 185);
            this.tag8label.Name = "tag8label";
            this.tag8label.Size = new System.Drawing.Size(136, 20);
            this.tag8label.TabIndex = 157;
            // 
            // tag9
            // 
            this.tag9.Location = new System.Drawing.Point(4, 210);
            this.tag9.Name = "tag9";
            this.tag9.Size = new System.Drawing.Size(30, 22);
            this.tag9.TabIndex = 158;
            this.tag9.UseVisualStyleBackColor = true;
            // 
            // tag9label
            // 
            this.tag9label.Location = new System.Drawing.Point(36, 211);
            this.tag9label.Name = "tag9label";
            this.tag9label.Size = new System.Drawing.Size(136, 20);
            this.tag9label.TabIndex = 159;
            // 
            // tag10
            // 
            this.tag10.Location = new System.Drawing.Point(4, 236);
            this.tag10.Name = "tag10";
            this.tag10.Size = new System.Drawing.Size(30, 22);
            this.tag10.TabIndex = 160;
            this.tag10.UseVisualStyleBackColor = true;
            // 
            // tag10label
            // 
            this.tag10label.Location = new System.Drawing.Point(36, 237);
            this.tag10label.Name = "tag10label";
            this.tag10label.Size = new System.Drawing.Size(136, 20);
            this.tag10label.TabIndex = 161;
            // 
            // tag11
            // 
            this.tag11.Location = new System.Drawing.Point(4, 262);
            this.tag11.Name = "tag11";
            this.tag11.Size = new System.Drawing.Size(30, 22);
            this.tag11.TabIndex = 162;
            this.tag11.UseVisualStyleBackColor = true;
            // 
            // tag11label
            // 
            this.tag11label.Location = new System.Drawing.Point(36, 263);
            this.tag11label.Name = "tag11label";
            this.tag11label.Size = new System.Drawing.Size(136, 20);
            this.tag11label.TabIndex = 163;
            // 
            // tag12
            // 
            this.tag12.Location = new System.Drawing.Point(4, 288);
            this.tag12.Name = "tag12";
            this.tag12.Size = new System.Drawing.Size(30, 22);
            this.tag12.TabIndex = 164;
            this.tag12.UseVisualStyleBackColor = true;
            // 
            // tag12label
            // 
            this.tag12label.Location = new System.Drawing.Point(36, 289);
            this.tag12label.Name = "tag12label";
            this.tag12label.Size = new System.Drawing.Size(136, 20);
            this.tag12label.TabIndex = 165;
            // 
            // tag13
            // 
            this.tag13.Location = new System.Drawing.Point(4, 314);
            this.tag13.Name = "tag13";
            this.tag13.Size = new System.Drawing.Size(30, 22);
            this.tag13.TabIndex = 166;
            this.tag13.UseVisualStyleBackColor = true;
            // 
            // tag13label
            // 
            this.tag13label.Location = new System.Drawing.Point(36, 315);
            this.tag13label.Name = "tag13label";
            this.tag13label.Size = new System.Drawing.Size(136, 20);
            this.tag13label.TabIndex = 167;
            // 
            // tag14
            // 
            this.tag14.Location = new System.Drawing.Point(4, 340);
            this.tag14.Name = "tag14";
            this.tag14.Size = new System.Drawing.Size(30, 22);
            this.tag14.TabIndex = 168;
            this.tag14.UseVisualStyleBackColor = true;
            // 
            // tag14label
            // 
            this.tag14label.Location = new System.Drawing.Point(36, 341);
            this.tag14label.Name = "tag14label";
            this.tag14label.Size = new System.Drawing.Size(136, 20);
            this.tag14label.TabIndex = 169;
            // 
            // tag15
            // 
            this.tag15.Location = new System.Drawing.Point(4, 366);
            this.tag15.Name = "tag15";
            this.tag15.Size = new System.Drawing.Size(30, 22);
            this.tag15.TabIndex = 170;
            this.tag15.UseVisualStyleBackColor = true;
            // 
            // tag15label
            // 
            this.tag15label.Location = new System.Drawing.Point(36, 367);
            this.tag15label.Name = "tag15label";
            this.tag15label.Size = new System.Drawing.Size(136, 20);
            this.tag15label.TabIndex = 171;
            // 
            // tag16
            // 
            this.tag16.Location = new System.Drawing.Point(4, 392);
            this.tag16.Name = "tag16";
            this.tag16.Size = new System.Drawing.Size(30, 22);
            this.tag16.TabIndex = 172;
            this.tag16.UseVisualStyleBackColor = true;
            // 
            // tag16label
            // 
            this.tag16label.Location = new System.Drawing.Point(36, 393);
            this.tag16label.Name = "tag16label";
            this.tag16label.Size = new System.Drawing.Size(136, 20);
            this.tag16label.TabIndex = 173;
            // 
            // tag17
            // 
            this.tag17.Location = new System.Drawing.Point(182, 2);
            this.tag17.Name = "tag17";
            this.tag17.Size = new System.Drawing.Size(30, 22);
            this.tag17.TabIndex = 174;
            this.tag17.UseVisualStyleBackColor = true;
            // 
            // tag17label
            // 
            this.tag17label.Location = new System.Drawing.Point(214, 3);
            this.tag17label.Name = "tag17label";
            this.tag17label.Size = new System.Drawing.Size(136, 20);
            this.tag17label.TabIndex = 175;
            // 
            // tag18
            // 
            this.tag18.Location = new System.Drawing.Point(182, 28);
            this.tag18.Name = "tag18";
            this.tag18.Size = new System.Drawing.Size(30, 22);
            this.tag18.TabIndex = 176;
            this.tag18.UseVisualStyleBackColor = true;
            // 
            // tag18label
            // 
            this.tag18label.Location = new System.Drawing.Point(214, 29);
            this.tag18label.Name = "tag18label";
            this.tag18label.Size = new System.Drawing.Size(136, 20);
            this.tag18label.TabIndex = 177;
            // 
            // tag19
            // 
            this.tag19.Location = new System.Drawing.Point(182, 54);
            this.tag19.Name = "tag19";
            this.tag19.Size = new System.Drawing.Size(30, 22);
            this.tag19.TabIndex = 178;
            this.tag19.UseVisualStyleBackColor = true;
            // 
            // tag19label
            // 
            this.tag19label.Location = new System.Drawing.Point(214, 55);
            this.tag19label.Name = "tag19label";
            this.tag19label.Size = new System.Drawing.Size(136, 20);
            this.tag19label.TabIndex = 179;
            // 
            // tag20
            // 
            this.tag20.Location = new System.Drawing.Point(182, 80);
            this.tag20.Name = "tag20";
            this.tag20.Size = new System.Drawing.Size(30, 22);
            this.tag20.TabIndex = 180;
            this.tag20.UseVisualStyleBackColor = true;
            // 
            // tag20label
            // 
            this.tag20label.Location = new System.Drawing.Point(214, 81);
            this.tag20label.Name = "tag20label";
            this.tag20label.Size = new System.Drawing.Size(136, 20);
            this.tag20label.TabIndex = 181;
            // 
            // tag21
            // 
            this.tag21.Location = new System.Drawing.Point(182, 106);
            this.tag21.Name = "tag21";
            this.tag21.Size = new System.Drawing.Size(30, 22);
            this.tag21.TabIndex = 182;
            this.tag21.UseVisualStyleBackColor = true;
            // 
            // tag21label
            // 
            this.tag21label.Location = new System.Drawing.Point(214, 107);
            this.tag21label.Name = "tag21label";
            this.tag21label.Size = new System.Drawing.Size(136, 20);
            this.tag21label.TabIndex = 183;
            // 
            // tag22
            // 
            this.tag22.Location = new System.Drawing.Point(182, 132);
            this.tag22.Name = "tag22";
            this.tag22.Size = new System.Drawing.Size(30, 22);
            this.tag22.TabIndex = 184;
            this.tag22.UseVisualStyleBackColor = true;
            // 
            // tag22label
            // 
            this.tag22label.Location = new System.Drawing.Point(214, 133);
            this.tag22label.Name = "tag22label";
            this.tag22label.Size = new System.Drawing.Size(136, 20);
            this.tag22label.TabIndex = 185;
            // 
            // tag23
            // 
            this.tag23.Location = new System.Drawing.Point(182, 158);
            this.tag23.Name = "tag23";
            this.tag23.Size = new System.Drawing.Size(30, 22);
            this.tag23.TabIndex = 186;
            this.tag23.UseVisualStyleBackColor = true;
            // 
            // tag23label
            // 
            this.tag23label.Location = new System.Drawing.Point(214, 159);
            this.tag23label.Name = "tag23label";
            this.tag23label.Size = new System.Drawing.Size(136, 20);
            this.tag23label.TabIndex = 187;
            // 
            // tag24
            // 
            this.tag24.Location = new System.Drawing.Point(182, 184);
            this.tag24.Name = "tag24";
            this.tag24.Size = new System.Drawing.Size(30, 22);
            this.tag24.TabIndex = 188;
            this.tag24.UseVisualStyleBackColor = true;
            // 
            // tag24label
            // 
            this.tag24label.Location = new System.Drawing.Point(214, 185);
            this.tag24label.Name = "tag24label";
            this.tag24label.Size = new System.Drawing.Size(136, 20);
            this.tag24label.TabIndex = 189;
            // 
            // tag25
            // 
            this.tag25.Location = new System.Drawing.Point(182, 210);
            this.tag25.Name = "tag25";
            this.tag25.Size = new System.Drawing.Size(30, 22);
            this.tag25.TabIndex = 190;
            this.tag25.UseVisualStyleBackColor = true;
            // 
            // tag25label
            // 
            this.tag25label.Location = new System.Drawing.Point(214, 211);
            this.tag25label.Name = "tag25label";
            this.tag25label.Size = new System.Drawing.Size(136, 20);
            this.tag25label.TabIndex = 191;
            // 
            // tag26
            // 
            this.tag26.Location = new System.Drawing.Point(182, 236);
            this.tag26.Name = "tag26";
            this.tag26.Size = new System.Drawing.Size(30, 22);
            this.tag26.TabIndex = 192;
            this.tag26.UseVisualStyleBackColor = true;
            // 
            // tag26label
            // 
            this.tag26label.Location = new System.Drawing.Point(214, 237);
            this.tag26label.Name = "tag26label";
            this.tag26label.Size = new System.Drawing.Size(136, 20);
            this.tag26label.TabIndex = 193;
            // 
            // tag27
            // 
            this.tag27.Location = new System.Drawing.Point(182, 262);
            this.tag27.Name = "tag27";
            this.tag27.Size = new System.Drawing.Size(30, 22);
            this.tag27.TabIndex = 194;
            this.tag27.UseVisualStyleBackColor = true;
            // 
            // tag27label
            // 
            this.tag27label.Location = new System.Drawing.Point(214, 263);
            this.tag27label.Name = "tag27label";
            this.tag27label.Size = new System.Drawing.Size(136, 20);
            this.tag27label.TabIndex = 195;
            // 
            // tag28
            // 
            this.tag28.Location = new System.Drawing.Point(182, 288);
            this.tag28.Name = "tag28";
            this.tag28.Size = new System.Drawing.Size(30, 22);
            this.tag28.TabIndex = 196;
            this.tag28.UseVisualStyleBackColor = true;
            // 
            // tag28label
            // 
            this.tag28label.Location = new System.Drawing.Point(214, 289);
            this.tag28label.Name = "tag28label";
            this.tag28label.Size = new System.Drawing.Size(136, 20);
            this.tag28label.TabIndex = 197;
            // 
            // tag29
            // 
            this.tag29.Location = new System.Drawing.Point(182, 314);
            this.tag29.Name = "tag29";
            this.tag29.Size = new System.Drawing.Size(30, 22);
            this.tag29.TabIndex = 198;
            this.tag29.UseVisualStyleBackColor = true;
            // 
            // tag29label
            // 
            this.tag29label.Location = new System.Drawing.Point(214, 315);
            this.tag29label.Name = "tag29label";
            this.tag29label.Size = new System.Drawing.Size(136, 20);
            this.tag29label.TabIndex = 199;
            // 
            // tag30
            // 
            this.tag30.Location = new System.Drawing.Point(182, 340);
            this.tag30.Name = "tag30";
            this.tag30.Size = new System.Drawing.Size(30, 22);
            this.tag30.TabIndex = 200;
            this.tag30.UseVisualStyleBackColor = true;
            // 
            // tag30label
            // 
            this.tag30label.Location = new System.Drawing.Point(214, 341);
            this.tag30label.Name = "tag30label";
            this.tag30label.Size = new System.Drawing.Size(136, 20);
            this.tag30label.TabIndex = 201;
            // 
            // tag31
            // 
            this.tag31.Location = new System.Drawing.Point(182, 366);
            this.tag31.Name = "tag31";
            this.tag31.Size = new System.Drawing.Size(30, 22);
            this.tag31.TabIndex = 202;
            this.tag31.UseVisualStyleBackColor = true;
            // 
            // tag31label
            // 
            this.tag31label.Location = new System.Drawing.Point(214, 367);
            this.tag31label.Name = "tag31label";
            this.tag31label.Size = new System.Drawing.Size(136, 20);
            this.tag31label.TabIndex = 203;
            // 
            // tag32
            // 
            this.tag32.Location = new System.Drawing.Point(182, 392);
            this.tag32.Name = "tag32";
            this.tag32.Size = new System.Drawing.Size(30, 22);
            this.tag32.TabIndex = 204;
            this.tag32.UseVisualStyleBackColor = true;
            // 
            // tag32label
            // 
            this.tag32label.Location = new System.Drawing.Point(214, 393);
            this.tag32label.Name = "tag32label";
            this.tag32label.Size = new System.Drawing.Size(136, 20);
            this.tag32label.TabIndex = 205;
            // 
            // tag33
            // 
            this.tag33.Location = new System.Drawing.Point(360, 2);
            this.tag33.Name = "tag33";
            this.tag33.Size = new System.Drawing.Size(30, 22);
            this.tag33.TabIndex = 206;
            this.tag33.UseVisualStyleBackColor = true;
            // 
            // tag33label
            // 
            this.tag33label.Location = new System.Drawing.Point(392, 3);
            this.tag33label.Name = "tag33label";
            this.tag33label.Size = new System.Drawing.Size(136, 20);
            this.tag33label.TabIndex = 207;
            // 
            // tag34
            // 
            this.tag34.Location = new System.Drawing.Point(360, 28);
            this.tag34.Name = "tag34";
            this.tag34.Size = new System.Drawing.Size(30, 22);
            this.tag34.TabIndex = 208;
            this.tag34.UseVisualStyleBackColor = true;
            // 
            // tag34label
            // 
            this.tag34label.Location = new System.Drawing.Point(392, 29);
            this.tag34label.Name = "tag34label";
            this.tag34label.Size = new System.Drawing.Size(136, 20);
            this.tag34label.TabIndex = 209;
            // 
            // tag35
            // 
            this.tag35.Location = new System.Drawing.Point(360, 54);
            this.tag35.Name = "tag35";
            this.tag35.Size = new System.Drawing.Size(30, 22);
            this.tag35.TabIndex = 210;
            this.tag35.UseVisualStyleBackColor = true;
            // 
            // tag35label
            // 
            this.tag35label.Location = new System.Drawing.Point(392, 55);
            this.tag35label.Name = "tag35label";
            this.tag35label.Size = new System.Drawing.Size(136, 20);
            this.tag35label.TabIndex = 211;
            // 
            // tag36
            // 
            this.tag36.Location = new System.Drawing.Point(360, 80);
            this.tag36.Name = "tag36";
            this.tag36.Size = new System.Drawing.Size(30, 22);
            this.tag36.TabIndex = 212;
            this.tag36.UseVisualStyleBackColor = true;
            // 
            // tag36label
            // 
            this.tag36label.Location = new System.Drawing.Point(392, 81);
            this.tag36label.Name = "tag36label";
            this.tag36label.Size = new System.Drawing.Size(136, 20);
            this.tag36label.TabIndex = 213;
            // 
            // tag37
            // 
            this.tag37.Location = new System.Drawing.Point(360, 106);
            this.tag37.Name = "tag37";
            this.tag37.Size = new System.Drawing.Size(30, 22);
            this.tag37.TabIndex = 214;
            this.tag37.UseVisualStyleBackColor = true;
            // 
            // tag37label
            // 
            this.tag37label.Location = new System.Drawing.Point(392, 107);
            this.tag37label.Name = "tag37label";
            this.tag37label.Size = new System.Drawing.Size(136, 20);
            this.tag37label.TabIndex = 215;
            // 
            // tag38
            // 
            this.tag38.Location = new System.Drawing.Point(360, 132);
            this.tag38.Name = "tag38";
            this.tag38.Size = new System.Drawing.Size(30, 22);
            this.tag38.TabIndex = 216;
            this.tag38.UseVisualStyleBackColor = true;
            // 
            // tag38label
            // 
            this.tag38label.Location = new System.Drawing.Point(392, 133);
            this.tag38label.Name = "tag38label";
            this.tag38label.Size = new System.Drawing.Size(136, 20);
            this.tag38label.TabIndex = 217;
            // 
            // tag39
            // 
            this.tag39.Location = new System.Drawing.Point(360, 158);
            this.tag39.Name = "tag39";
            this.tag39.Size = new System.Drawing.Size(30, 22);
            this.tag39.TabIndex = 218;
            this.tag39.UseVisualStyleBackColor = true;
            // 
            // tag39label
            // 
            this.tag39label.Location = new System.Drawing.Point(392, 159);
            this.tag39label.Name = "tag39label";
            this.tag39label.Size = new System.Drawing.Size(136, 20);
            this.tag39label.TabIndex = 219;
            // 
            // tag40
            // 
            this.tag40.Location = new System.Drawing.Point(360, 184);
            this.tag40.Name = "tag40";
            this.tag40.Size = new System.Drawing.Size(30, 22);
            this.tag40.TabIndex = 220;
            this.tag40.UseVisualStyleBackColor = true;
            // 
            // tag40label
            // 
            this.tag40label.Location = new System.Drawing.Point(392, 185);
            this.tag40label.Name = "tag40label";
            this.tag40label.Size = new System.Drawing.Size(136, 20);
            this.tag40label.TabIndex = 221;
            // 
            // tag41
            // 
            this.tag41.Location = new System.Drawing.Point(360, 210);
            this.tag41.Name = "tag41";
            this.tag41.Size = new System.Drawing.Size(30, 22);
            this.tag41.TabIndex = 222;
            this.tag41.UseVisualStyleBackColor = true;
            // 
            // tag41label
            // 
            this.tag41label.Location = new System.Drawing.Point(392, 211);
            this.tag41label.Name = "tag41label";
            this.tag41label.Size = new System.Drawing.Size(136, 20);
            this.tag41label.TabIndex = 223;
            // 
            // tag42
            // 
            this.tag42.Location = new System.Drawing.Point(360, 236);
            this.tag42.Name = "tag42";
            this.tag42.Size = new System.Drawing.Size(30, 22);
            this.tag42.TabIndex = 224;
            this.tag42.UseVisualStyleBackColor = true;
            // 
            // tag42label
            // 
            this.tag42label.Location = new System.Drawing.Point(392, 237);
            this.tag42label.Name = "tag42label";
            this.tag42label.Size = new System.Drawing.Size(136, 20);
            this.tag42label.TabIndex = 225;
            // 
            // tag43
            // 
            this.tag43.Location = new System.Drawing.Point(360, 262);
            this.tag43.Name = "tag43";
            this.tag43.Size = new System.Drawing.Size(30, 22);
            this.tag43.TabIndex = 226;
            this.tag43.UseVisualStyleBackColor = true;
            // 
            // tag43label
            // 
            this.tag43label.Location = new System.Drawing.Point(392, 263);
            this.tag43label.Name = "tag43label";
            this.tag43label.Size = new System.Drawing.Size(136, 20);
            this.tag43label.TabIndex = 227;
            // 
            // tag44
            // 
            this.tag44.Location = new System.Drawing.Point(360, 288);
            this.tag44.Name = "tag44";
            this.tag44.Size = new System.Drawing.Size(30, 22);
            this.tag44.TabIndex = 228;
            this.tag44.UseVisualStyleBackColor = true;
            // 
            // tag44label
            // 
            this.tag44label.Location = new System.Drawing.Point(392, 289);
            this.tag44label.Name = "tag44label";
            this.tag44label.Size = new System.Drawing.Size(136, 20);
            this.tag44label.TabIndex = 229;
            // 
            // tag45
            // 
            this.tag45.Location = new System.Drawing.Point(360, 314);
            this.tag45.Name = "tag45";
            this.tag45.Size = new System.Drawing.Size(30, 22);
            this.tag45.TabIndex = 230;
            this.tag45.UseVisualStyleBackColor = true;
            // 
            // tag45label
            // 
            this.tag45label.Location = new System.Drawing.Point(392, 315);
            this.tag45label.Name = "tag45label";
            this.tag45label.Size = new System.Drawing.Size(136, 20);
            this.tag45label.TabIndex = 231;
            // 
            // tag46
            // 
            this.tag46.Location = new System.Drawing.Point(360, 340);
            this.tag46.Name = "tag46";
            this.tag46.Size = new System.Drawing.Size(30, 22);
            this.tag46.TabIndex = 232;
            this.tag46.UseVisualStyleBackColor = true;
            // 
            // tag46label
            // 
            this.tag46label.Location = new System.Drawing.Point(392, 341);
            this.tag46label.Name = "tag46label";
            this.tag46label.Size = new System.Drawing.Size(136, 20);
            this.tag46label.TabIndex = 233;
            // 
            // tag47
            // 
            this.tag47.Location = new System.Drawing.Point(360, 366);
            this.tag47.Name = "tag47";
            this.tag47.Size = new System.Drawing.Size(30, 22);
            this.tag47.TabIndex = 234;
            this.tag47.UseVisualStyleBackColor = true;
            // 
            // tag47label
            // 
            this.tag47label.Location = new System.Drawing.Point(392, 367);
            this.tag47label.Name = "tag47label";
            this.tag47label.Size = new System.Drawing.Size(136, 20);
            this.tag47label.TabIndex = 235;
            // 
            // tag48
            // 
            this.tag48.Location = new System.Drawing.Point(360, 392);
            this.tag48.Name = "tag48";
            this.tag48.Size = new System.Drawing.Size(30, 22);
            this.tag48.TabIndex = 236;
            this.tag48.UseVisualStyleBackColor = true;
            // 
            // tag48label
            // 
            this.tag48label.Location = new System.Drawing.Point(392, 393);
            this.tag48label.Name = "tag48label";
            this.tag48label.Size = new System.Drawing.Size(136, 20);
            this.tag48label.TabIndex = 237;
            // 
            // cbCustom
            // 
            this.cbCustom.Location = new System.Drawing.Point(12, 12);
            this.cbCustom.Name = "cbCustom";
            this.cbCustom.Size = new System.Drawing.Size(420, 20);
            this.cbCustom.TabIndex = 238;
            this.cbCustom.Text = "Use custom tags";
            this.cbCustom.UseVisualStyleBackColor = true;
            // 
            // label43
            // 
            this.label43.AutoSize = true;
            this.label43.Location = new System.Drawing.Point(16, 41);
            this.label43.Name = "label43";
            this.label43.Size = new System.Drawing.Size(100, 13);
            this.label43.Text = "Format";
            // 
            // label44
            // 
            this.label44.AutoSize = true;
            this.label44.Location = new System.Drawing.Point(196, 41);
            this.label44.Name = "label44";
            this.label44.Size = new System.Drawing.Size(100, 13);
            this.label44.Text = "Heading";
            // 
            // label45
            // 
            this.label45.AutoSize = true;
            this.label45.Location = new System.Drawing.Point(326, 41);
            this.label45.Name = "label45";
            this.label45.Size = new System.Drawing.Size(100, 13);
            this.label45.Text = "Field";
            // 
            // label46
            // 
            this.label46.AutoSize = true;
            this.label46.Location = new System.Drawing.Point(456, 41);
            this.label46.Name = "label46";
            this.label46.Size = new System.Drawing.Size(100, 13);
            this.label46.Text = "Must exist";
            // 
            // label47
            // 
            this.label47.AutoSize = true;
            this.label47.Location = new System.Drawing.Point(516, 41);
            this.label47.Name = "label47";
            this.label47.Size = new System.Drawing.Size(100, 13);
            this.label47.Text = "Hide";
            // 
            // customBox
            // 
            this.customBox.Location = new System.Drawing.Point(12, 58);
            this.customBox.Name = "customBox";
            this.customBox.Size = new System.Drawing.Size(540, 394);
            this.customBox.TabIndex = 239;
            // 
            // FormatValue1
            // 
            this.FormatValue1.Location = new System.Drawing.Point(4, 2);
            this.FormatValue1.Name = "FormatValue1";
            this.FormatValue1.Size = new System.Drawing.Size(176, 20);
            this.FormatValue1.TabIndex = 240;
            this.FormatValue1.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.FormatValue1.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            // 
            // customTagHeading1
            // 
            this.customTagHeading1.Location = new System.Drawing.Point(184, 2);
            this.customTagHeading1.Name = "customTagHeading1";
            this.customTagHeading1.Size = new System.Drawing.Size(126, 20);
            this.customTagHeading1.TabIndex = 241;
            // 
            // customTagCol1
            // 
            this.customTagCol1.Location = new System.Drawing.Point(314, 2);
            this.customTagCol1.Name = "customTagCol1";
            this.customTagCol1.Size = new System.Drawing.Size(126, 21);
            this.customTagCol1.TabIndex = 242;
            this.customTagCol1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.customTagCol1.FormattingEnabled = true;
            // 
            // ce1
            // 
            this.ce1.Location = new System.Drawing.Point(464, 2);
            this.ce1.Name = "ce1";
            this.ce1.Size = new System.Drawing.Size(20, 20);
            this.ce1.TabIndex = 243;
            this.ce1.UseVisualStyleBackColor = true;
            // 
            // ch1
            // 
            this.ch1.Location = new System.Drawing.Point(514, 2);
            this.ch1.Name = "ch1";
            this.ch1.Size = new System.Drawing.Size(20, 20);
            this.ch1.TabIndex = 244;
            this.ch1.UseVisualStyleBackColor = true;
            // 
            // FormatValue2
            // 
            this.FormatValue2.Location = new System.Drawing.Point(4, 28);
            this.FormatValue2.Name = "FormatValue2";
            this.FormatValue2.Size = new System.Drawing.Size(176, 20);
            this.FormatValue2.TabIndex = 245;
            this.FormatValue2.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.FormatValue2.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            // 
            // customTagHeading2
            // 
            this.customTagHeading2.Location = new System.Drawing.Point(184, 28);
            this.customTagHeading2.Name = "customTagHeading2";
            this.customTagHeading2.Size = new System.Drawing.Size(126, 20);
            this.customTagHeading2.TabIndex = 246;
            // 
            // customTagCol2
            // 
            this.customTagCol2.Location = new System.Drawing.Point(314, 28);
            this.customTagCol2.Name = "customTagCol2";
            this.customTagCol2.Size = new System.Drawing.Size(126, 21);
            this.customTagCol2.TabIndex = 247;
            this.customTagCol2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.customTagCol2.FormattingEnabled = true;
            // 
            // ce2
            // 
            this.ce2.Location = new System.Drawing.Point(464, 28);
            this.ce2.Name = "ce2";
            this.ce2.Size = new System.Drawing.Size(20, 20);
            this.ce2.TabIndex = 248;
            this.ce2.UseVisualStyleBackColor = true;
            // 
            // ch2
            // 
            this.ch2.Location = new System.Drawing.Point(514, 28);
            this.ch2.Name = "ch2";
            this.ch2.Size = new System.Drawing.Size(20, 20);
            this.ch2.TabIndex = 249;
            this.ch2.UseVisualStyleBackColor = true;
            // 
            // FormatValue3
            // 
            this.FormatValue3.Location = new System.Drawing.Point(4, 54);
            this.FormatValue3.Name = "FormatValue3";
            this.FormatValue3.Size = new System.Drawing.Size(176, 20);
            this.FormatValue3.TabIndex = 250;
            this.FormatValue3.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.FormatValue3.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            // 
            // customTagHeading3
            // 
            this.customTagHeading3.Location = new System.Drawing.Point(184, 54);
            this.customTagHeading3.Name = "customTagHeading3";
            this.customTagHeading3.Size = new System.Drawing.Size(126, 20);
            this.customTagHeading3.TabIndex = 251;
            // 
            // customTagCol3
            // 
            this.customTagCol3.Location = new System.Drawing.Point(314, 54);
            this.customTagCol3.Name = "customTagCol3";
            this.customTagCol3.Size = new System.Drawing.Size(126, 21);
            this.customTagCol3.TabIndex = 252;
            this.customTagCol3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.customTagCol3.FormattingEnabled = true;
            // 
            // ce3
            // 
            this.ce3.Location = new System.Drawing.Point(464, 54);
            this.ce3.Name = "ce3";
            this.ce3.Size = new System.Drawing.Size(20, 20);
            this.ce3.TabIndex = 253;
            this.ce3.UseVisualStyleBackColor = true;
            // 
            // ch3
            // 
            this.ch3.Location = new System.Drawing.Point(514, 54);
            this.ch3.Name = "ch3";
            this.ch3.Size = new System.Drawing.Size(20, 20);
            this.ch3.TabIndex = 254;
            this.ch3.UseVisualStyleBackColor = true;
            // 
            // FormatValue4
            // 
            this.FormatValue4.Location = new System.Drawing.Point(4, 80);
            this.FormatValue4.Name = "FormatValue4";
            this.FormatValue4.Size = new System.Drawing.Size(176, 20);
            this.FormatValue4.TabIndex = 255;
            this.FormatValue4.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.FormatValue4.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            // 
            // customTagHeading4
            // 
            this.customTagHeading4.Location = new System.Drawing.Point(184, 80);
            this.customTagHeading4.Name = "customTagHeading4";
            this.customTagHeading4.Size = new System.Drawing.Size(126, 20);
            this.customTagHeading4.TabIndex = 256;
            // 
            // customTagCol4
            // 
            this.customTagCol4.Location = new System.Drawing.Point(314, 80);
            this.customTagCol4.Name = "customTagCol4";
            this.customTagCol4.Size = new System.Drawing.Size(126, 21);
            this.customTagCol4.TabIndex = 257;
            this.customTagCol4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.customTagCol4.FormattingEnabled = true;
            // 
            // ce4
            // 
            this.ce4.Location = new System.Drawing.Point(464, 80);
            this.ce4.Name = "ce4";
            this.ce4.Size = new System.Drawing.Size(20, 20);
            this.ce4.TabIndex = 258;
            this.ce4.UseVisualStyleBackColor = true;
            // 
            // ch4
            // 
            this.ch4.Location = new System.Drawing.Point(514, 80);
            this.ch4.Name = "ch4";
            this.ch4.Size = new System.Drawing.Size(20, 20);
            this.ch4.TabIndex = 259;
            this.ch4.UseVisualStyleBackColor = true;
            // 
            // FormatValue5
            // 
            this.FormatValue5.Location = new System.Drawing.Point(4, 106);
            this.FormatValue5.Name = "FormatValue5";
            this.FormatValue5.Size = new System.Drawing.Size(176, 20);
            this.FormatValue5.TabIndex = 260;
            this.FormatValue5.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.FormatValue5.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            // 
            // customTagHeading5
            // 
            this.customTagHeading5.Location = new System.Drawing.Point(184, 106);
            this.customTagHeading5.Name = "customTagHeading5";
            this.customTagHeading5.Size = new System.Drawing.Size(126, 20);
            this.customTagHeading5.TabIndex = 261;
            // 
            // customTagCol5
            // 
            this.customTagCol5.Location = new System.Drawing.Point(314, 106);
            this.customTagCol5.Name = "customTagCol5";
            this.customTagCol5.Size = new System.Drawing.Size(126, 21);
            this.customTagCol5.TabIndex = 262;
            this.customTagCol5.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.customTagCol5.FormattingEnabled = true;
            // 
            // ce5
            // 
            this.ce5.Location = new System.Drawing.Point(464, 106);
            this.ce5.Name = "ce5";
            this.ce5.Size = new System.Drawing.Size(20, 20);
            this.ce5.TabIndex = 263;
            this.ce5.UseVisualStyleBackColor = true;
            // 
            // ch5
            // 
            this.ch5.Location = new System.Drawing.Point(514, 106);
            this.ch5.Name = "ch5";
            this.ch5.Size = new System.Drawing.Size(20, 20);
            this.ch5.TabIndex = 264;
            this.ch5.UseVisualStyleBackColor = true;
            // 
            // FormatValue6
            // 
            this.FormatValue6.Location = new System.Drawing.Point(4, 132);
            this.FormatValue6.Name = "FormatValue6";
            this.FormatValue6.Size = new System.Drawing.Size(176, 20);
            this.FormatValue6.TabIndex = 265;
            this.FormatValue6.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.FormatValue6.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            // 
            // customTagHeading6
            // 
            this.customTagHeading6.Location = new System.Drawing.Point(184, 132);
            this.customTagHeading6.Name = "customTagHeading6";
            this.customTagHeading6.Size = new System.Drawing.Size(126, 20);
            this.customTagHeading6.TabIndex = 266;
            // 
            // customTagCol6
            // 
            this.customTagCol6.Location = new System.Drawing.Point(314, 132);
            this.customTagCol6.Name = "customTagCol6";
            this.customTagCol6.Size = new System.Drawing.Size(126, 21);
            this.customTagCol6.TabIndex = 267;
            this.customTagCol6.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.customTagCol6.FormattingEnabled = true;
            // 
            // ce6
            // 
            this.ce6.Location = new System.Drawing.Point(464, 132);
            this.ce6.Name = "ce6";
            this.ce6.Size = new System.Drawing.Size(20, 20);
            this.ce6.TabIndex = 268;
            this.ce6.UseVisualStyleBackColor = true;
            // 
            // ch6
            // 
            this.ch6.Location = new System.Drawing.Point(514, 132);
            this.ch6.Name = "ch6";
            this.ch6.Size = new System.Drawing.Size(20, 20);
            this.ch6.TabIndex = 269;
            this.ch6.UseVisualStyleBackColor = true;
            // 
            // FormatValue7
            // 
            this.FormatValue7.Location = new System.Drawing.Point(4, 158);
            this.FormatValue7.Name = "FormatValue7";
            this.FormatValue7.Size = new System.Drawing.Size(176, 20);
            this.FormatValue7.TabIndex = 270;
            this.FormatValue7.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.FormatValue7.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            // 
            // customTagHeading7
            // 
            this.customTagHeading7.Location = new System.Drawing.Point(184, 158);
            this.customTagHeading7.Name = "customTagHeading7";
            this.customTagHeading7.Size = new System.Drawing.Size(126, 20);
            this.customTagHeading7.TabIndex = 271;
            // 
            // customTagCol7
            // 
            this.customTagCol7.Location = new System.Drawing.Point(314, 158);
            this.customTagCol7.Name = "customTagCol7";
            this.customTagCol7.Size = new System.Drawing.Size(126, 21);
            this.customTagCol7.TabIndex = 272;
            this.customTagCol7.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.customTagCol7.FormattingEnabled = true;
            // 
            // ce7
            // 
            this.ce7.Location = new System.Drawing.Point(464, 158);
            this.ce7.Name = "ce7";
            this.ce7.Size = new System.Drawing.Size(20, 20);
            this.ce7.TabIndex = 273;
            this.ce7.UseVisualStyleBackColor = true;
            // 
            // ch7
            // 
            this.ch7.Location = new System.Drawing.Point(514, 158);
            this.ch7.Name = "ch7";
            this.ch7.Size = new System.Drawing.Size(20, 20);
            this.ch7.TabIndex = 274;
            this.ch7.UseVisualStyleBackColor = true;
            // 
            // FormatValue8
            // 
            this.FormatValue8.Location = new System.Drawing.Point(4, 184);
            this.FormatValue8.Name = "FormatValue8";
            this.FormatValue8.Size = new System.Drawing.Size(176, 20);
            this.FormatValue8.TabIndex = 275;
            this.FormatValue8.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.FormatValue8.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            // 
            // customTagHeading8
            // 
            this.customTagHeading8.Location = new System.Drawing.Point(184, 184);
            this.customTagHeading8.Name = "customTagHeading8";
            this.customTagHeading8.Size = new System.Drawing.Size(126, 20);
            this.customTagHeading8.TabIndex = 276;
            // 
            // customTagCol8
            // 
            this.customTagCol8.Location = new System.Drawing.Point(314, 184);
            this.customTagCol8.Name = "customTagCol8";
            this.customTagCol8.Size = new System.Drawing.Size(126, 21);
            this.customTagCol8.TabIndex = 277;
            this.customTagCol8.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.customTagCol8.FormattingEnabled = true;
            // 
            // ce8
            // 
            this.ce8.Location = new System.Drawing.Point(464, 184);
            this.ce8.Name = "ce8";
            this.ce8.Size = new System.Drawing.Size(20, 20);
            this.ce8.TabIndex = 278;
            this.ce8.UseVisualStyleBackColor = true;
            // 
            // ch8
            // 
            this.ch8.Location = new System.Drawing.Point(514, 184);
            this.ch8.Name = "ch8";
            this.ch8.Size = new System.Drawing.Size(20, 20);
            this.ch8.TabIndex = 279;
            this.ch8.UseVisualStyleBackColor = true;
            // 
            // FormatValue9
            // 
            this.FormatValue9.Location = new System.Drawing.Point(4, 210);
            this.FormatValue9.Name = "FormatValue9";
            this.FormatValue9.Size = new System.Drawing.Size(176, 20);
            this.FormatValue9.TabIndex = 280;
            this.FormatValue9.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.FormatValue9.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            // 
            // customTagHeading9
            // 
            this.customTagHeading9.Location = new System.Drawing.Point(184, 210);
            this.customTagHeading9.Name = "customTagHeading9";
            this.customTagHeading9.Size = new System.Drawing.Size(126, 20);
            this.customTagHeading9.TabIndex = 281;
            // 
            // customTagCol9
            // 
            this.customTagCol9.Location = new System.Drawing.Point(314, 210);
            this.customTagCol9.Name = "customTagCol9";
            this.customTagCol9.Size = new System.Drawing.Size(126, 21);
            this.customTagCol9.TabIndex = 282;
            this.customTagCol9.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.customTagCol9.FormattingEnabled = true;
            // 
            // ce9
            // 
            this.ce9.Location = new System.Drawing.Point(464, 210);
            this.ce9.Name = "ce9";
            this.ce9.Size = new System.Drawing.Size(20, 20);
            this.ce9.TabIndex = 283;
            this.ce9.UseVisualStyleBackColor = true;
            // 
            // ch9
            // 
            this.ch9.Location = new System.Drawing.Point(514, 210);
            this.ch9.Name = "ch9";
            this.ch9.Size = new System.Drawing.Size(20, 20);
            this.ch9.TabIndex = 284;
            this.ch9.UseVisualStyleBackColor = true;
            // 
            // FormatValue10
            // 
            this.FormatValue10.Location = new System.Drawing.Point(4, 236);
            this.FormatValue10.Name = "FormatValue10";
            this.FormatValue10.Size = new System.Drawing.Size(176, 20);
            this.FormatValue10.TabIndex = 285;
            this.FormatValue10.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.FormatValue10.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            // 
            // customTagHeading10
            // 
            this.customTagHeading10.Location = new System.Drawing.Point(184, 236);
            this.customTagHeading10.Name = "customTagHeading10";
            this.customTagHeading10.Size = new System.Drawing.Size(126, 20);
            this.customTagHeading10.TabIndex = 286;
            // 
            // customTagCol10
            // 
            this.customTagCol10.Location = new System.Drawing.Point(314, 236);
            this.customTagCol10.Name = "customTagCol10";
            this.customTagCol10.Size = new System.Drawing.Size(126, 21);
            this.customTagCol10.TabIndex = 287;
            this.customTagCol10.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.customTagCol10.FormattingEnabled = true;
            // 
            // ce10
            // 
            this.ce10.Location = new System.Drawing.Point(464, 236);
            this.ce10.Name = "ce10";
            this.ce10.Size = new System.Drawing.Size(20, 20);
            this.ce10.TabIndex = 288;
            this.ce10.UseVisualStyleBackColor = true;
            // 
            // ch10
            // 
            this.ch10.Location = new System.Drawing.Point(514, 236);
            this.ch10.Name = "ch10";
            this.ch10.Size = new System.Drawing.Size(20, 20);
            this.ch10.TabIndex = 289;
            this.ch10.UseVisualStyleBackColor = true;
            // 
            // FormatValue11
            // 
            this.FormatValue11.Location = new System.Drawing.Point(4, 262);
            this.FormatValue11.Name = "FormatValue11";
            this.FormatValue11.Size = new System.Drawing.Size(176, 20);
            this.FormatValue11.TabIndex = 290;
            this.FormatValue11.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.FormatValue11.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            // 
            // customTagHeading11
            // 
            this.customTagHeading11.Location = new System.Drawing.Point(184, 262);
            this.customTagHeading11.Name = "customTagHeading11";
            this.customTagHeading11.Size = new System.Drawing.Size(126, 20);
            this.customTagHeading11.TabIndex = 291;
            // 
            // customTagCol11
            // 
            this.customTagCol11.Location = new System.Drawing.Point(314, 262);
            this.customTagCol11.Name = "customTagCol11";
            this.customTagCol11.Size = new System.Drawing.Size(126, 21);
            this.customTagCol11.TabIndex = 292;
            this.customTagCol11.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.customTagCol11.FormattingEnabled = true;
            // 
            // ce11
            // 
            this.ce11.Location = new System.Drawing.Point(464, 262);
            this.ce11.Name = "ce11";
            this.ce11.Size = new System.Drawing.Size(20, 20);
            this.ce11.TabIndex = 293;
            this.ce11.UseVisualStyleBackColor = true;
            // 
            // ch11
            // 
            this.ch11.Location = new System.Drawing.Point(514, 262);
            this.ch11.Name = "ch11";
            this.ch11.Size = new System.Drawing.Size(20, 20);
            this.ch11.TabIndex = 294;
            this.ch11.UseVisualStyleBackColor = true;
            // 
            // FormatValue12
            // 
            this.FormatValue12.Location = new System.Drawing.Point(4, 288);
            this.FormatValue12.Name = "FormatValue12";
            this.FormatValue12.Size = new System.Drawing.Size(176, 20);
            this.FormatValue12.TabIndex = 295;
            this.FormatValue12.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.FormatValue12.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            // 
            // customTagHeading12
            // 
            this.customTagHeading12.Location = new System.Drawing.Point(184, 288);
            this.customTagHeading12.Name = "customTagHeading12";
            this.customTagHeading12.Size = new System.Drawing.Size(126, 20);
            this.customTagHeading12.TabIndex = 296;
            // 
            // customTagCol12
            // 
            this.customTagCol12.Location = new System.Drawing.Point(314, 288);
            this.customTagCol12.Name = "customTagCol12";
            this.customTagCol12.Size = new System.Drawing.Size(126, 21);
            this.customTagCol12.TabIndex = 297;
            this.customTagCol12.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.customTagCol12.FormattingEnabled = true;
            // 
            // ce12
            // 
            this.ce12.Location = new System.Drawing.Point(464, 288);
            this.ce12.Name = "ce12";
            this.ce12.Size = new System.Drawing.Size(20, 20);
            this.ce12.TabIndex = 298;
            this.ce12.UseVisualStyleBackColor = true;
            // 
            // ch12
            // 
            this.ch12.Location = new System.Drawing.Point(514, 288);
            this.ch12.Name = "ch12";
            this.ch12.Size = new System.Drawing.Size(20, 20);
            this.ch12.TabIndex = 299;
            this.ch12.UseVisualStyleBackColor = true;
            // 
            // FormatValue13
            // 
            this.FormatValue13.Location = new System.Drawing.Point(4, 314);
            this.FormatValue13.Name = "FormatValue13";
            this.FormatValue13.Size = new System.Drawing.Size(176, 20);
            this.FormatValue13.TabIndex = 300;
            this.FormatValue13.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.FormatValue13.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            // 
            // customTagHeading13
            // 
            this.customTagHeading13.Location = new System.Drawing.Point(184, 314);
            this.customTagHeading13.Name = "customTagHeading13";
            this.customTagHeading13.Size = new System.Drawing.Size(126, 20);
            this.customTagHeading13.TabIndex = 301;
            // 
            // customTagCol13
            // 
            this.customTagCol13.Location = new System.Drawing.Point(314, 314);
            this.customTagCol13.Name = "customTagCol13";
            this.customTagCol13.Size = new System.Drawing.Size(126, 21);
            this.customTagCol13.TabIndex = 302;
            this.customTagCol13.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.customTagCol13.FormattingEnabled = true;
            // 
            // ce13
            // 
            this.ce13.Location = new System.Drawing.Point(464, 314);
            this.ce13.Name = "ce13";
            this.ce13.Size = new System.Drawing.Size(20, 20);
            this.ce13.TabIndex = 303;
            this.ce13.UseVisualStyleBackColor = true;
            // 
            // ch13
            // 
            this.ch13.Location = new System.Drawing.Point(514, 314);
            this.ch13.Name = "ch13";
            this.ch13.Size = new System.Drawing.Size(20, 20);
            this.ch13.TabIndex = 304;
            this.ch13.UseVisualStyleBackColor = true;
            // 
            // FormatValue14
            // 
            this.FormatValue14.Location = new System.Drawing.Point(4, 340);
            this.FormatValue14.Name = "FormatValue14";
            this.FormatValue14.Size = new System.Drawing.Size(176, 20);
            this.FormatValue14.TabIndex = 305;
            this.FormatValue14.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.FormatValue14.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            // 
            // customTagHeading14
            // 
            this.customTagHeading14.Location = new System.Drawing.Point(184, 340);
            this.customTagHeading14.Name = "customTagHeading14";
            this.customTagHeading14.Size = new System.Drawing.Size(126, 20);
            this.customTagHeading14.TabIndex = 306;
            // 
            // customTagCol14
            // 
            this.customTagCol14.Location = new System.Drawing.Point(314, 340);
            this.customTagCol14.Name = "customTagCol14";
            this.customTagCol14.Size = new System.Drawing.Size(126, 21);
            this.customTagCol14.TabIndex = 307;
            this.customTagCol14.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.customTagCol14.FormattingEnabled = true;
            // 
            // ce14
            // 
            this.ce14.Location = new System.Drawing.Point(464, 340);
            this.ce14.Name = "ce14";
            this.ce14.Size = new System.Drawing.Size(20, 20);
            this.ce14.TabIndex = 308;
            this.ce14.UseVisualStyleBackColor = true;
            // 
            // ch14
            // 
            this.ch14.Location = new System.Drawing.Point(514, 340);
            this.ch14.Name = "ch14";
            this.ch14.Size = new System.Drawing.Size(20, 20);
            this.ch14.TabIndex = 309;
            this.ch14.UseVisualStyleBackColor = true;
            // 
            // FormatValue15
            // 
            this.FormatValue15.Location = new System.Drawing.Point(4, 366);
            this.FormatValue15.Name = "FormatValue15";
            this.FormatValue15.Size = new System.Drawing.Size(176, 20);
            this.FormatValue15.TabIndex = 310;
            this.FormatValue15.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.FormatValue15.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            // 
            // customTagHeading15
            // 
            this.customTagHeading15.Location = new System.Drawing.Point(184, 366);
            this.customTagHeading15.Name = "customTagHeading15";
            this.customTagHeading15.Size = new System.Drawing.Size(126, 20);
            this.customTagHeading15.TabIndex = 311;
            // 
            // customTagCol15
            // 
            this.customTagCol15.Location = new System.Drawing.Point(314, 366);
            this.customTagCol15.Name = "customTagCol15";
            this.customTagCol15.Size = new System.Drawing.Size(126, 21);
            this.customTagCol15.TabIndex = 312;
            this.customTagCol15.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.customTagCol15.FormattingEnabled = true;
            // 
            // ce15
            // 
            this.ce15.Location = new System.Drawing.Point(464, 366);
            this.ce15.Name = "ce15";
            this.ce15.Size = new System.Drawing.Size(20, 20);
            this.ce15.TabIndex = 313;
            this.ce15.UseVisualStyleBackColor = true;
            // 
            // ch15
            // 
            this.ch15.Location = new System.Drawing.Point(514, 366);
            this.ch15.Name = "ch15";
            this.ch15.Size = new System.Drawing.Size(20, 20);
            this.ch15.TabIndex = 314;
            this.ch15.UseVisualStyleBackColor = true;
            // 
            // groupBox8
            // 
            this.groupBox8.Location = new System.Drawing.Point(12, 12);
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.Size = new System.Drawing.Size(540, 72);
            this.groupBox8.TabIndex = 315;
            this.groupBox8.TabStop = false;
            this.groupBox8.Text = "Amazon store";
            // 
            // none
            // 
            this.none.Location = new System.Drawing.Point(12, 20);
            this.none.Name = "none";
            this.none.Size = new System.Drawing.Size(122, 20);
            this.none.TabIndex = 316;
            this.none.TabStop = true;
            this.none.Text = "None";
            this.none.UseVisualStyleBackColor = true;
            // 
            // us
            // 
            this.us.Location = new System.Drawing.Point(142, 20);
            this.us.Name = "us";
            this.us.Size = new System.Drawing.Size(122, 20);
            this.us.TabIndex = 317;
            this.us.TabStop = true;
            this.us.Text = ".com";
            this.us.UseVisualStyleBackColor = true;
            // 
            // uk
            // 
            this.uk.Location = new System.Drawing.Point(272, 20);
            this.uk.Name = "uk";
            this.uk.Size = new System.Drawing.Size(122, 20);
            this.uk.TabIndex = 318;
            this.uk.TabStop = true;
            this.uk.Text = ".co.uk";
            this.uk.UseVisualStyleBackColor = true;
            // 
            // de
            // 
            this.de.Location = new System.Drawing.Point(402, 20);
            this.de.Name = "de";
            this.de.Size = new System.Drawing.Size(122, 20);
            this.de.TabIndex = 319;
            this.de.TabStop = true;
            this.de.Text = ".de";
            this.de.UseVisualStyleBackColor = true;
            // 
            // fr
            // 
            this.fr.Location = new System.Drawing.Point(12, 44);
            this.fr.Name = "fr";
            this.fr.Size = new System.Drawing.Size(122, 20);
            this.fr.TabIndex = 320;
            this.fr.TabStop = true;
            this.fr.Text = ".fr";
            this.fr.UseVisualStyleBackColor = true;
            // 
            // jp
            // 
            this.jp.Location = new System.Drawing.Point(142, 44);
            this.jp.Name = "jp";
            this.jp.Size = new System.Drawing.Size(122, 20);
            this.jp.TabIndex = 321;
            this.jp.TabStop = true;
            this.jp.Text = ".co.jp";
            this.jp.UseVisualStyleBackColor = true;
            // 
            // ca
            // 
            this.ca.Location = new System.Drawing.Point(272, 44);
            this.ca.Name = "ca";
            this.ca.Size = new System.Drawing.Size(122, 20);
            this.ca.TabIndex = 322;
            this.ca.TabStop = true;
            this.ca.Text = ".ca";
            this.ca.UseVisualStyleBackColor = true;
            // 
            // lastfmlookup
            // 
            this.lastfmlookup.Location = new System.Drawing.Point(12, 92);
            this.lastfmlookup.Name = "lastfmlookup";
            this.lastfmlookup.Size = new System.Drawing.Size(420, 20);
            this.lastfmlookup.TabIndex = 323;
            this.lastfmlookup.Text = "Look up albums and artists on last.fm";
            this.lastfmlookup.UseVisualStyleBackColor = true;
            // 
            // autoWeb
            // 
            this.autoWeb.Location = new System.Drawing.Point(12, 118);
            this.autoWeb.Name = "autoWeb";
            this.autoWeb.Size = new System.Drawing.Size(420, 20);
            this.autoWeb.TabIndex = 324;
            this.autoWeb.Text = "Search the web for missing covers";
            this.autoWeb.UseVisualStyleBackColor = true;
            // 
            // label48
            // 
            this.label48.AutoSize = true;
            this.label48.Location = new System.Drawing.Point(12, 147);
            this.label48.Name = "label48";
            this.label48.Size = new System.Drawing.Size(300, 13);
            this.label48.Text = "Lyrics sites (one URL a line):";
            // 
            // lyricsURLs
            // 
            this.lyricsURLs.Location = new System.Drawing.Point(12, 164);
            this.lyricsURLs.Name = "lyricsURLs";
            this.lyricsURLs.Size = new System.Drawing.Size(540, 100);
            this.lyricsURLs.TabIndex = 325;
            this.lyricsURLs.Multiline = true;
            this.lyricsURLs.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            // 
            // serverMode
            // 
            this.serverMode.Location = new System.Drawing.Point(12, 12);
            this.serverMode.Name = "serverMode";
            this.serverMode.Size = new System.Drawing.Size(420, 20);
            this.serverMode.TabIndex = 326;
            this.serverMode.Text = "Start the remote control server";
            this.serverMode.UseVisualStyleBackColor = true;
            // 
            // minimizedServerMode
            // 
            this.minimizedServerMode.Location = new System.Drawing.Point(12, 38);
            this.minimizedServerMode.Name = "minimizedServerMode";
            this.minimizedServerMode.Size = new System.Drawing.Size(420, 20);
            this.minimizedServerMode.TabIndex = 327;
            this.minimizedServerMode.Text = "Start minimised in server mode";
            this.minimizedServerMode.UseVisualStyleBackColor = true;
            // 
            // label49
            // 
            this.label49.AutoSize = true;
            this.label49.Location = new System.Drawing.Point(12, 67);
            this.label49.Name = "label49";
            this.label49.Size = new System.Drawing.Size(180, 13);
            this.label49.Text = "Remote control port:";
            // 
            // remotePort
            // 
            this.remotePort.Location = new System.Drawing.Point(220, 64);
            this.remotePort.Name = "remotePort";
            this.remotePort.Size = new System.Drawing.Size(80, 20);
            this.remotePort.TabIndex = 328;
            this.remotePort.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.remotePort.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            // 
            // label50
            // 
            this.label50.AutoSize = true;
            this.label50.Location = new System.Drawing.Point(12, 93);
            this.label50.Name = "label50";
            this.label50.Size = new System.Drawing.Size(180, 13);
            this.label50.Text = "Tag playlists - minimum rating and count:";
            // 
            // remoteTagRating
            // 
            this.remoteTagRating.Location = new System.Drawing.Point(220, 90);
            this.remoteTagRating.Name = "remoteTagRating";
            this.remoteTagRating.Size = new System.Drawing.Size(110, 22);
            this.remoteTagRating.TabIndex = 329;
            // 
            // remoteTagNum
            // 
            this.remoteTagNum.Location = new System.Drawing.Point(340, 90);
            this.remoteTagNum.Name = "remoteTagNum";
            this.remoteTagNum.Size = new System.Drawing.Size(80, 20);
            this.remoteTagNum.TabIndex = 330;
            this.remoteTagNum.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            // 
            // label51
            // 
            this.label51.AutoSize = true;
            this.label51.Location = new System.Drawing.Point(12, 123);
            this.label51.Name = "label51";
            this.label51.Size = new System.Drawing.Size(180, 13);
            this.label51.Text = "Genre playlists - minimum rating and count:";
            // 
            // remoteGenreRating
            // 
            this.remoteGenreRating.Location = new System.Drawing.Point(220, 120);
            this.remoteGenreRating.Name = "remoteGenreRating";
            this.remoteGenreRating.Size = new System.Drawing.Size(110, 22);
            this.remoteGenreRating.TabIndex = 331;
            // 
            // remoteGenreNum
            // 
            this.remoteGenreNum.Location = new System.Drawing.Point(340, 120);
            this.remoteGenreNum.Name = "remoteGenreNum";
            this.remoteGenreNum.Size = new System.Drawing.Size(80, 20);
            this.remoteGenreNum.TabIndex = 332;
            this.remoteGenreNum.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            // 
            // label52
            // 
            this.label52.AutoSize = true;
            this.label52.Location = new System.Drawing.Point(12, 153);
            this.label52.Name = "label52";
            this.label52.Size = new System.Drawing.Size(180, 13);
            this.label52.Text = "More playlists - minimum rating and count:";
            // 
            // remoteMoreStars
            // 
            this.remoteMoreStars.Location = new System.Drawing.Point(220, 150);
            this.remoteMoreStars.Name = "remoteMoreStars";
            this.remoteMoreStars.Size = new System.Drawing.Size(110, 22);
            this.remoteMoreStars.TabIndex = 333;
            // 
            // remoteMoreNum
            // 
            this.remoteMoreNum.Location = new System.Drawing.Point(340, 150);
            this.remoteMoreNum.Name = "remoteMoreNum";
            this.remoteMoreNum.Size = new System.Drawing.Size(80, 20);
            this.remoteMoreNum.TabIndex = 334;
            this.remoteMoreNum.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            // 
            // showSaver
            // 
            this.showSaver.Location = new System.Drawing.Point(12, 12);
            this.showSaver.Name = "showSaver";
            this.showSaver.Size = new System.Drawing.Size(420, 20);
            this.showSaver.TabIndex = 335;
            this.showSaver.Text = "Show the screen saver when idle";
            this.showSaver.UseVisualStyleBackColor = true;
            // 
            // label53
            // 
            this.label53.AutoSize = true;
            this.label53.Location = new System.Drawing.Point(12, 41);
            this.label53.Name = "label53";
            this.label53.Size = new System.Drawing.Size(180, 13);
            this.label53.Text = "Minutes before it starts:";
            // 
            // saverMins
            // 
            this.saverMins.Location = new System.Drawing.Point(220, 38);
            this.saverMins.Name = "saverMins";
            this.saverMins.Size = new System.Drawing.Size(80, 20);
            this.saverMins.TabIndex = 336;
            this.saverMins.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.saverMins.Maximum = new decimal(new int[] { 1440, 0, 0, 0 });
            // 
            // saverFSA
            // 
            this.saverFSA.Location = new System.Drawing.Point(12, 64);
            this.saverFSA.Name = "saverFSA";
            this.saverFSA.Size = new System.Drawing.Size(420, 20);
            this.saverFSA.TabIndex = 337;
            this.saverFSA.Text = "Full screen artwork";
            this.saverFSA.UseVisualStyleBackColor = true;
            // 
            // saverMultiple
            // 
            this.saverMultiple.Location = new System.Drawing.Point(12, 90);
            this.saverMultiple.Name = "saverMultiple";
            this.saverMultiple.Size = new System.Drawing.Size(420, 20);
            this.saverMultiple.TabIndex = 338;
            this.saverMultiple.Text = "On all screens";
            this.saverMultiple.UseVisualStyleBackColor = true;
            // 
            // saverFonts
            // 
            this.saverFonts.Location = new System.Drawing.Point(12, 116);
            this.saverFonts.Name = "saverFonts";
            this.saverFonts.Size = new System.Drawing.Size(420, 20);
            this.saverFonts.TabIndex = 339;
            this.saverFonts.Text = "Use the appearance fonts";
            this.saverFonts.UseVisualStyleBackColor = true;
            this.groupBox1.Controls.Add(this.homeWelcome);
            this.groupBox1.Controls.Add(this.homeBrowser);
            this.groupBox2.Controls.Add(this.privateDB);
            this.groupBox2.Controls.Add(this.sharedDB);
            this.groupBox3.Controls.Add(this.cloudExpand);
            this.groupBox3.Controls.Add(this.cloudNavigate);
            this.groupBox4.Controls.Add(this.base5);
            this.groupBox4.Controls.Add(this.base10);
            this.groupBox4.Controls.Add(this.base100);
            this.groupBox5.Controls.Add(this.ra0);
            this.groupBox5.Controls.Add(this.ra1);
            this.groupBox5.Controls.Add(this.ra2);
            this.groupBox5.Controls.Add(this.ra3);
            this.groupBox5.Controls.Add(this.ra4);
            this.groupBox6.Controls.Add(this.preserveSourceDateFile);
            this.groupBox6.Controls.Add(this.preserveSourceDateFolder);
            this.groupBox7.Controls.Add(this.preserveSourceDateLMSAdded);
            this.groupBox7.Controls.Add(this.preserveSourceDateLMSTimestamp);
            this.tagsPanel.Controls.Add(this.tag1);
            this.tagsPanel.Controls.Add(this.tag1label);
            this.tagsPanel.Controls.Add(this.tag2);
            this.tagsPanel.Controls.Add(this.tag2label);
            this.tagsPanel.Controls.Add(this.tag3);
            this.tagsPanel.Controls.Add(this.tag3label);
            this.tagsPanel.Controls.Add(this.tag4);
            this.tagsPanel.Controls.Add(this.tag4label);
            this.tagsPanel.Controls.Add(this.tag5);
            this.tagsPanel.Controls.Add(this.tag5label);
            this.tagsPanel.Controls.Add(this.tag6);
            this.tagsPanel.Controls.Add(this.tag6label);
            this.tagsPanel.Controls.Add(this.tag7);
            this.tagsPanel.Controls.Add(this.tag7label);
            this.tagsPanel.Controls.Add(this.tag8);
            this.tagsPanel.Controls.Add(this.tag8label);
            this.tagsPanel.Controls.Add(this.tag9);
            this.tagsPanel.Controls.Add(this.tag9label);
            this.tagsPanel.Controls.Add(this.tag10);
            this.tagsPanel.Controls.Add(this.tag10label);
            this.tagsPanel.Controls.Add(this.tag11);
            this.tagsPanel.Controls.Add(this.tag11label);
            this.tagsPanel.Controls.Add(this.tag12);
            this.tagsPanel.Controls.Add(this.tag12label);
            this.tagsPanel.Controls.Add(this.tag13);
            this.tagsPanel.Controls.Add(this.tag13label);
            this.tagsPanel.Controls.Add(this.tag14);
            this.tagsPanel.Controls.Add(this.tag14label);
            this.tagsPanel.Controls.Add(this.tag15);
            this.tagsPanel.Controls.Add(this.tag15label);
            this.tagsPanel.Controls.Add(this.tag16);
            this.tagsPanel.Controls.Add(this.tag16label);
            this.tagsPanel.Controls.Add(this.tag17);
            this.tagsPanel.Controls.Add(this.tag17label);
            this.tagsPanel.Controls.Add(this.tag18);
            this.tagsPanel.Controls.Add(this.tag18label);
            this.tagsPanel.Controls.Add(this.tag19);
            this.tagsPanel.Controls.Add(this.tag19label);
            this.tagsPanel.Controls.Add(this.tag20);
            this.tagsPanel.Controls.Add(this.tag20label);
            this.tagsPanel.Controls.Add(this.tag21);
            this.tagsPanel.Controls.Add(this.tag21label);
            this.tagsPanel.Controls.Add(this.tag22);
            this.tagsPanel.Controls.Add(this.tag22label);
            this.tagsPanel.Controls.Add(this.tag23);
            this.tagsPanel.Controls.Add(this.tag23label);
            this.tagsPanel.Controls.Add(this.tag24);
            this.tagsPanel.Controls.Add(this.tag24label);
            this.tagsPanel.Controls.Add(this.tag25);
            this.tagsPanel.Controls.Add(this.tag25label);
            this.tagsPanel.Controls.Add(this.tag26);
            this.tagsPanel.Controls.Add(this.tag26label);
            this.tagsPanel.Controls.Add(this.tag27);
            this.tagsPanel.Controls.Add(this.tag27label);
            this.tagsPanel.Controls.Add(this.tag28);
            this.tagsPanel.Controls.Add(this.tag28label);
            this.tagsPanel.Controls.Add(this.tag29);
            this.tagsPanel.Controls.Add(this.tag29label);
            this.tagsPanel.Controls.Add(this.tag30);
            this.tagsPanel.Controls.Add(this.tag30label);
            this.tagsPanel.Controls.Add(this.tag31);
            this.tagsPanel.Controls.Add(this.tag31label);
            this.tagsPanel.Controls.Add(this.tag32);
            this.tagsPanel.Controls.Add(this.tag32label);
            this.tagsPanel.Controls.Add(this.tag33);
            this.tagsPanel.Controls.Add(this.tag33label);
            this.tagsPanel.Controls.Add(this.tag34);
            this.tagsPanel.Controls.Add(this.tag34label);
            this.tagsPanel.Controls.Add(this.tag35);
            this.tagsPanel.Controls.Add(this.tag35label);
            this.tagsPanel.Controls.Add(this.tag36);
            this.tagsPanel.Controls.Add(this.tag36label);
            this.tagsPanel.Controls.Add(this.tag37);
            this.tagsPanel.Controls.Add(this.tag37label);
            this.tagsPanel.Controls.Add(this.tag38);
            this.tagsPanel.Controls.Add(this.tag38label);
            this.tagsPanel.Controls.Add(this.tag39);
            this.tagsPanel.Controls.Add(this.tag39label);
            this.tagsPanel.Controls.Add(this.tag40);
            this.tagsPanel.Controls.Add(this.tag40label);
            this.tagsPanel.Controls.Add(this.tag41);
            this.tagsPanel.Controls.Add(this.tag41label);
            this.tagsPanel.Controls.Add(this.tag42);
            this.tagsPanel.Controls.Add(this.tag42label);
            this.tagsPanel.Controls.Add(this.tag43);
            this.tagsPanel.Controls.Add(this.tag43label);
            this.tagsPanel.Controls.Add(this.tag44);
            this.tagsPanel.Controls.Add(this.tag44label);
            this.tagsPanel.Controls.Add(this.tag45);
            this.tagsPanel.Controls.Add(this.tag45label);
            this.tagsPanel.Controls.Add(this.tag46);
            this.tagsPanel.Controls.Add(this.tag46label);
            this.tagsPanel.Controls.Add(this.tag47);
            this.tagsPanel.Controls.Add(this.tag47label);
            this.tagsPanel.Controls.Add(this.tag48);
            this.tagsPanel.Controls.Add(this.tag48label);
            this.customBox.Controls.Add(this.FormatValue1);
            this.customBox.Controls.Add(this.customTagHeading1);
            this.customBox.Controls.Add(this.customTagCol1);
            this.customBox.Controls.Add(this.ce1);
            this.customBox.Controls.Add(this.ch1);
            this.customBox.Controls.Add(this.FormatValue2);
            this.customBox.Controls.Add(this.customTagHeading2);
            this.customBox.Controls.Add(this.customTagCol2);
            this.customBox.Controls.Add(this.ce2);
            this.customBox.Controls.Add(this.ch2);
            this.customBox.Controls.Add(this.FormatValue3);
            this.customBox.Controls.Add(this.customTagHeading3);
            this.customBox.Controls.Add(this.customTagCol3);
            this.customBox.Controls.Add(this.ce3);
            this.customBox.Controls.Add(this.ch3);
            this.customBox.Controls.Add(this.FormatValue4);
            this.customBox.Controls.Add(this.customTagHeading4);
            this.customBox.Controls.Add(this.customTagCol4);
            this.customBox.Controls.Add(this.ce4);
            this.customBox.Controls.Add(this.ch4);
            this.customBox.Controls.Add(this.FormatValue5);
            this.customBox.Controls.Add(this.customTagHeading5);
            this.customBox.Controls.Add(this.customTagCol5);
            this.customBox.Controls.Add(this.ce5);
            this.customBox.Controls.Add(this.ch5);
            this.customBox.Controls.Add(this.FormatValue6);
            this.customBox.Controls.Add(this.customTagHeading6);
            this.customBox.Controls.Add(this.customTagCol6);
            this.customBox.Controls.Add(this.ce6);
            this.customBox.Controls.Add(this.ch6);
            this.customBox.Controls.Add(this.FormatValue7);
            this.customBox.Controls.Add(this.customTagHeading7);
            this.customBox.Controls.Add(this.customTagCol7);
            this.customBox.Controls.Add(this.ce7);
            this.customBox.Controls.Add(this.ch7);
            this.customBox.Controls.Add(this.FormatValue8);
            this.customBox.Controls.Add(this.customTagHeading8);
            this.customBox.Controls.Add(this.customTagCol8);
            this.customBox.Controls.Add(this.ce8);
            this.customBox.Controls.Add(this.ch8);
            this.customBox.Controls.Add(this.FormatValue9);
            this.customBox.Controls.Add(this.customTagHeading9);
            this.customBox.Controls.Add(this.customTagCol9);
            this.customBox.Controls.Add(this.ce9);
            this.customBox.Controls.Add(this.ch9);
            this.customBox.Controls.Add(this.FormatValue10);
            this.customBox.Controls.Add(this.customTagHeading10);
            this.customBox.Controls.Add(this.customTagCol10);
            this.customBox.Controls.Add(this.ce10);
            this.customBox.Controls.Add(this.ch10);
            this.customBox.Controls.Add(this.FormatValue11);
            this.customBox.Controls.Add(this.customTagHeading11);
            this.customBox.Controls.Add(this.customTagCol11);
            this.customBox.Controls.Add(this.ce11);
            this.customBox.Controls.Add(this.ch11);
            this.customBox.Controls.Add(this.FormatValue12);
            this.customBox.Controls.Add(this.customTagHeading12);
            this.customBox.Controls.Add(this.customTagCol12);
            this.customBox.Controls.Add(this.ce12);
            this.customBox.Controls.Add(this.ch12);
            this.customBox.Controls.Add(this.FormatValue13);
            this.customBox.Controls.Add(this.customTagHeading13);
            this.customBox.Controls.Add(this.customTagCol13);
            this.customBox.Controls.Add(this.ce13);
            this.customBox.Controls.Add(this.ch13);
            this.customBox.Controls.Add(this.FormatValue14);
            this.customBox.Controls.Add(this.customTagHeading14);
            this.customBox.Controls.Add(this.customTagCol14);
            this.customBox.Controls.Add(this.ce14);
            this.customBox.Controls.Add(this.ch14);
            this.customBox.Controls.Add(this.FormatValue15);
            this.customBox.Controls.Add(this.customTagHeading15);
            this.customBox.Controls.Add(this.customTagCol15);
            this.customBox.Controls.Add(this.ce15);
            this.customBox.Controls.Add(this.ch15);
            this.groupBox8.Controls.Add(this.none);
            this.groupBox8.Controls.Add(this.us);
            this.groupBox8.Controls.Add(this.uk);
            this.groupBox8.Controls.Add(this.de);
            this.groupBox8.Controls.Add(this.fr);
            this.groupBox8.Controls.Add(this.jp);
            this.groupBox8.Controls.Add(this.ca);
            // 
            // status
            // 
            this.status.AutoSize = true;
            this.status.Location = new System.Drawing.Point(12, 584);
            this.status.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.status.Name = "status";
            this.status.Size = new System.Drawing.Size(0, 13);
            // 
            // lnkSaveOptions
            // 
            this.lnkSaveOptions.AutoSize = true;
            this.lnkSaveOptions.Location = new System.Drawing.Point(680, 584);
            this.lnkSaveOptions.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lnkSaveOptions.Name = "lnkSaveOptions";
            this.lnkSaveOptions.TabIndex = 3;
            this.lnkSaveOptions.TabStop = true;
            this.lnkSaveOptions.Text = "Save";
            this.lnkSaveOptions.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkSaveOptions_LinkClicked);
            // 
            // lnkCancelOptions
            // 
            this.lnkCancelOptions.AutoSize = true;
            this.lnkCancelOptions.Location = new System.Drawing.Point(730, 584);
            this.lnkCancelOptions.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lnkCancelOptions.Name = "lnkCancelOptions";
            this.lnkCancelOptions.TabIndex = 4;
            this.lnkCancelOptions.TabStop = true;
            this.lnkCancelOptions.Text = "Cancel";
            this.lnkCancelOptions.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkCancelOptions_LinkClicked);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(520, 580);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.Text = "OK";
            this.btnOK.Visible = false;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(600, 580);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Visible = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.Filter = "iTunes library (*.xml)|*.xml|All files (*.*)|*.*";
            // 
            // Options
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(804, 608);
            this.Controls.Add(this.winTreeView1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.OptionTabs);
            this.Controls.Add(this.status);
            this.Controls.Add(this.lnkSaveOptions);
            this.Controls.Add(this.lnkCancelOptions);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.MinimizeBox = false;
            this.Name = "Options";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Options";
            this.Load += new System.EventHandler(this.Options_Load);
            this.checkBox3.CheckedChanged += new System.EventHandler(this.checkBox3_CheckedChanged);
            this.checkBox6.CheckedChanged += new System.EventHandler(this.checkBox6_CheckedChanged);
            this.headingFont.SelectedIndexChanged += new System.EventHandler(this.drawHeadingSample);
            this.headingSize.ValueChanged += new System.EventHandler(this.drawHeadingSample);
            this.headingCase.SelectedIndexChanged += new System.EventHandler(this.drawHeadingSample);
            this.artistFont.SelectedIndexChanged += new System.EventHandler(this.drawArtistSample);
            this.artistSize.ValueChanged += new System.EventHandler(this.drawArtistSample);
            this.artistCase.SelectedIndexChanged += new System.EventHandler(this.drawArtistSample);
            this.albumFont.SelectedIndexChanged += new System.EventHandler(this.drawAlbumSample);
            this.albumSize.ValueChanged += new System.EventHandler(this.drawAlbumSample);
            this.albumCase.SelectedIndexChanged += new System.EventHandler(this.drawAlbumSample);
            this.webFont.SelectedIndexChanged += new System.EventHandler(this.drawWebSample);
            this.webSize.ValueChanged += new System.EventHandler(this.drawWebSample);
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            this.newFolder.TextChanged += new System.EventHandler(this.newFolder_TextChanged);
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            this.button5.Click += new System.EventHandler(this.button5_Click);
            this.btnAdd2.Click += new System.EventHandler(this.btnAdd2_Click);
            this.btnDel.Click += new System.EventHandler(this.btnDel_Click);
            this.cbiTunes.CheckedChanged += new System.EventHandler(this.cbiTunes_CheckedChanged);
            this.cbSlimserver.CheckedChanged += new System.EventHandler(this.cbSlimServer_CheckedChanged);
            this.button4.Click += new System.EventHandler(this.button4_Click);
            this.button1.Click += new System.EventHandler(this.button1_Click);
            this.SSPort.ValueChanged += new System.EventHandler(this.SSPort_ValueChanged);
            this.none.CheckedChanged += new System.EventHandler(this.amazon_CheckedChanged);
            this.us.CheckedChanged += new System.EventHandler(this.amazon_CheckedChanged);
            this.uk.CheckedChanged += new System.EventHandler(this.amazon_CheckedChanged);
            this.de.CheckedChanged += new System.EventHandler(this.amazon_CheckedChanged);
            this.fr.CheckedChanged += new System.EventHandler(this.amazon_CheckedChanged);
            this.jp.CheckedChanged += new System.EventHandler(this.amazon_CheckedChanged);
            this.ca.CheckedChanged += new System.EventHandler(this.amazon_CheckedChanged);
            ((System.ComponentModel.ISupportInitialize)(this.AlbumMinTracks)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AlbumMinDuration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.albumsInSet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.magicNumber)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.opacity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.headingSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.artistSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.composerSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.albumSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.webSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.HQeqGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SSPort)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.WSPort)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.eqGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.plGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.composerView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.periodView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.classicalGenreView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.jazzGenreView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.audiobookGenreView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sortGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.remotePort)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.remoteTagNum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.remoteGenreNum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.remoteMoreNum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.saverMins)).EndInit();
            this.tagsPanel.ResumeLayout(false);
            this.customBox.ResumeLayout(false);
            this.optionsPanel1.ResumeLayout(false);
            this.optionsPanel2.ResumeLayout(false);
            this.optionsPanel3.ResumeLayout(false);
            this.optionsPanel4.ResumeLayout(false);
            this.optionsPanel5.ResumeLayout(false);
            this.optionsPanel6.ResumeLayout(false);
            this.optionsPanel7.ResumeLayout(false);
            this.optionsPanel8.ResumeLayout(false);
            this.optionsPanel9.ResumeLayout(false);
            this.optionsPanel10.ResumeLayout(false);
            this.optionsPanel11.ResumeLayout(false);
            this.optionsPanel12.ResumeLayout(false);
            this.optionsPanel13.ResumeLayout(false);
            this.hqplayer.ResumeLayout(false);
            this.defaultplayer.ResumeLayout(false);
            this.pageGeneral.ResumeLayout(false);
            this.pageAlbums.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.pageFolders.ResumeLayout(false);
            this.pagePlayers.ResumeLayout(false);
            this.pageLMS.ResumeLayout(false);
            this.pageCategories.ResumeLayout(false);
            this.pageNameSort.ResumeLayout(false);
            this.pageTags.ResumeLayout(false);
            this.pageCustom.ResumeLayout(false);
            this.pageInternet.ResumeLayout(false);
            this.pageRemote.ResumeLayout(false);
            this.pageScreenSaver.ResumeLayout(false);
            this.OptionTabs.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TabControl OptionTabs;
        private CustomControlLibrary.WinTreeView winTreeView1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label status;
        private System.Windows.Forms.LinkLabel lnkSaveOptions;
        private System.Windows.Forms.LinkLabel lnkCancelOptions;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private Ookii.Dialogs.WinForms.VistaFolderBrowserDialog vistaFolderBrowserDialog1;
        private System.Windows.Forms.TabPage pageGeneral;
        private System.Windows.Forms.Panel optionsPanel1;
        private System.Windows.Forms.CheckBox showSplash;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton homeWelcome;
        private System.Windows.Forms.RadioButton homeBrowser;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton privateDB;
        private System.Windows.Forms.RadioButton sharedDB;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label musoFolder;
        private System.Windows.Forms.CheckBox openLog;
        private System.Windows.Forms.CheckBox previewImport;
        private System.Windows.Forms.CheckBox autoRefreshPlaylist;
        private System.Windows.Forms.CheckBox animationEffects;
        private System.Windows.Forms.CheckBox groupHeaderNP;
        private System.Windows.Forms.CheckBox CollapseTracks;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.RadioButton cloudExpand;
        private System.Windows.Forms.RadioButton cloudNavigate;
        private System.Windows.Forms.CheckBox timeline;
        private System.Windows.Forms.CheckBox checkBox3;
        private System.Windows.Forms.CheckBox checkBox6;
        private System.Windows.Forms.TabPage pageAlbums;
        private System.Windows.Forms.Panel optionsPanel2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown AlbumMinTracks;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown AlbumMinDuration;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown albumsInSet;
        private System.Windows.Forms.CheckBox collateByFolder;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox itemSeparator;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox ignorePrefix;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox noArtistsGroupName;
        private System.Windows.Forms.CheckBox noArtistShow;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.NumericUpDown magicNumber;
        private System.Windows.Forms.CheckBox useRatings;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.RadioButton base5;
        private System.Windows.Forms.RadioButton base10;
        private System.Windows.Forms.RadioButton base100;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.RadioButton ra0;
        private System.Windows.Forms.RadioButton ra1;
        private System.Windows.Forms.RadioButton ra2;
        private System.Windows.Forms.RadioButton ra3;
        private System.Windows.Forms.RadioButton ra4;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.Panel optionsPanel3;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.ComboBox theme;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TrackBar opacity;
        private System.Windows.Forms.Panel backGround;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.ComboBox headingFont;
        private System.Windows.Forms.NumericUpDown headingSize;
        private System.Windows.Forms.ComboBox headingCase;
        private System.Windows.Forms.Label headingSample;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.ComboBox artistFont;
        private System.Windows.Forms.NumericUpDown artistSize;
        private System.Windows.Forms.ComboBox artistCase;
        private System.Windows.Forms.Label artistSample;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.ComboBox composerFont;
        private System.Windows.Forms.NumericUpDown composerSize;
        private System.Windows.Forms.ComboBox composerCase;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.ComboBox albumFont;
        private System.Windows.Forms.NumericUpDown albumSize;
        private System.Windows.Forms.ComboBox albumCase;
        private System.Windows.Forms.Label albumSample;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.ComboBox webFont;
        private System.Windows.Forms.NumericUpDown webSize;
        private System.Windows.Forms.Label webSample;
        private System.Windows.Forms.Label warning;
        private System.Windows.Forms.Button btnReset;
        private System.Windows.Forms.CheckBox reflection;
        private System.Windows.Forms.CheckBox ArtworkBackground;
        private System.Windows.Forms.CheckBox textThumb;
        private System.Windows.Forms.TabPage pageFolders;
        private System.Windows.Forms.Panel optionsPanel4;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.TextBox newFolder;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button button5;
        private System.Windows.Forms.Button btnAdd2;
        private System.Windows.Forms.Button btnDel;
        private System.Windows.Forms.CheckBox startupQuickScan;
        private System.Windows.Forms.CheckBox checkMetadataUpdate;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.TextBox fileTypes;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.TextBox fileSpec;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.TextBox fileSpecDisk;
        private System.Windows.Forms.CheckBox copyArt;
        private System.Windows.Forms.CheckBox showArtworkOther;
        private System.Windows.Forms.CheckBox preserveSourceDate;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.RadioButton preserveSourceDateFile;
        private System.Windows.Forms.RadioButton preserveSourceDateFolder;
        private System.Windows.Forms.TabPage pagePlayers;
        private System.Windows.Forms.Panel optionsPanel5;
        private System.Windows.Forms.CheckBox cbiTunes;
        private System.Windows.Forms.CheckBox cbSlimserver;
        private System.Windows.Forms.CheckBox cbFoobar;
        private System.Windows.Forms.CheckBox cbHqp;
        private System.Windows.Forms.CheckBox cbDefaultPlayer;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.TextBox xmlPath;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Panel hqplayer;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.TextBox hqp_folder;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.TextBox ffmpeg_path;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.TextBox hqBuffer;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.TextBox hqp_server;
        private System.Windows.Forms.CheckBox hqConfig;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.DataGridView HQeqGrid;
        private System.Windows.Forms.Panel defaultplayer;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.TextBox defaultBuffer;
        private System.Windows.Forms.TabPage pageLMS;
        private System.Windows.Forms.Panel optionsPanel6;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.TextBox SSHost;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.NumericUpDown SSPort;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.NumericUpDown WSPort;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.TextBox ssPlatform;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.TextBox secUser;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.TextBox secPass;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.TextBox dbPath;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.DataGridView eqGrid;
        private System.Windows.Forms.Label label35;
        private System.Windows.Forms.DataGridView plGrid;
        private System.Windows.Forms.CheckBox cbAutoSych;
        private System.Windows.Forms.CheckBox cbDaily;
        private System.Windows.Forms.ComboBox cbDailyTime;
        private System.Windows.Forms.CheckBox cbCacheDB;
        private System.Windows.Forms.CheckBox cbImportCueLMS;
        private System.Windows.Forms.CheckBox sbsMaster;
        private System.Windows.Forms.CheckBox tagMaster;
        private System.Windows.Forms.CheckBox trackstat;
        private System.Windows.Forms.CheckBox preserveSourceDateLMS;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.RadioButton preserveSourceDateLMSAdded;
        private System.Windows.Forms.RadioButton preserveSourceDateLMSTimestamp;
        private System.Windows.Forms.TabPage pageCategories;
        private System.Windows.Forms.Panel optionsPanel7;
        private System.Windows.Forms.CheckBox classicalSpecialized;
        private System.Windows.Forms.CheckBox jazzCategory;
        private System.Windows.Forms.CheckBox audiobookCategory;
        private System.Windows.Forms.CheckBox allowMultipleModes;
        private System.Windows.Forms.Label label36;
        private System.Windows.Forms.DataGridView composerView;
        private System.Windows.Forms.Label label37;
        private System.Windows.Forms.DataGridView periodView;
        private System.Windows.Forms.Label label38;
        private System.Windows.Forms.DataGridView classicalGenreView;
        private System.Windows.Forms.Label label39;
        private System.Windows.Forms.DataGridView jazzGenreView;
        private System.Windows.Forms.Label label40;
        private System.Windows.Forms.DataGridView audiobookGenreView;
        private System.Windows.Forms.TabPage pageNameSort;
        private System.Windows.Forms.Panel optionsPanel8;
        private System.Windows.Forms.Label label41;
        private System.Windows.Forms.DataGridView sortGrid;
        private System.Windows.Forms.CheckBox feedSort;
        private System.Windows.Forms.TextBox feedSortTag1;
        private System.Windows.Forms.TextBox feedSortTag2;
        private System.Windows.Forms.TextBox feedSortTag3;
        private System.Windows.Forms.TextBox feedSortTag4;
        private System.Windows.Forms.TextBox feedSortTag5;
        private System.Windows.Forms.TextBox feedSortTag6;
        private System.Windows.Forms.TabPage pageTags;
        private System.Windows.Forms.Panel optionsPanel9;
        private System.Windows.Forms.CheckBox useTags;
        private System.Windows.Forms.Label label42;
        private System.Windows.Forms.TextBox cat1;
        private System.Windows.Forms.TextBox cat2;
        private System.Windows.Forms.TextBox cat3;
        private System.Windows.Forms.Panel tagsPanel;
        private System.Windows.Forms.CheckBox tag1;
        private System.Windows.Forms.TextBox tag1label;
        private System.Windows.Forms.CheckBox tag2;
        private System.Windows.Forms.TextBox tag2label;
        private System.Windows.Forms.CheckBox tag3;
        private System.Windows.Forms.TextBox tag3label;
        private System.Windows.Forms.CheckBox tag4;
        private System.Windows.Forms.TextBox tag4label;
        private System.Windows.Forms.CheckBox tag5;
        private System.Windows.Forms.TextBox tag5label;
        private System.Windows.Forms.CheckBox tag6;
        private System.Windows.Forms.TextBox tag6label;
        private System.Windows.Forms.CheckBox tag7;
        private System.Windows.Forms.TextBox tag7label;
        private System.Windows.Forms.CheckBox tag8;
        private System.Windows.Forms.TextBox tag8label;
        private System.Windows.Forms.CheckBox tag9;
        private System.Windows.Forms.TextBox tag9label;
        private System.Windows.Forms.CheckBox tag10;
        private System.Windows.Forms.TextBox tag10label;
        private System.Windows.Forms.CheckBox tag11;
        private System.Windows.Forms.TextBox tag11label;
        private System.Windows.Forms.CheckBox tag12;
        private System.Windows.Forms.TextBox tag12label;
        private System.Windows.Forms.CheckBox tag13;
        private System.Windows.Forms.TextBox tag13label;
        private System.Windows.Forms.CheckBox tag14;
        private System.Windows.Forms.TextBox tag14label;
        private System.Windows.Forms.CheckBox tag15;
        private System.Windows.Forms.TextBox tag15label;
        private System.Windows.Forms.CheckBox tag16;
        private System.Windows.Forms.TextBox tag16label;
        private System.Windows.Forms.CheckBox tag17;
        private System.Windows.Forms.TextBox tag17label;
        private System.Windows.Forms.CheckBox tag18;
        private System.Windows.Forms.TextBox tag18label;
        private System.Windows.Forms.CheckBox tag19;
        private System.Windows.Forms.TextBox tag19label;
        private System.Windows.Forms.CheckBox tag20;
        private System.Windows.Forms.TextBox tag20label;
        private System.Windows.Forms.CheckBox tag21;
        private System.Windows.Forms.TextBox tag21label;
        private System.Windows.Forms.CheckBox tag22;
        private System.Windows.Forms.TextBox tag22label;
        private System.Windows.Forms.CheckBox tag23;
        private System.Windows.Forms.TextBox tag23label;
        private System.Windows.Forms.CheckBox tag24;
        private System.Windows.Forms.TextBox tag24label;
        private System.Windows.Forms.CheckBox tag25;
        private System.Windows.Forms.TextBox tag25label;
        private System.Windows.Forms.CheckBox tag26;
        private System.Windows.Forms.TextBox tag26label;
        private System.Windows.Forms.CheckBox tag27;
        private System.Windows.Forms.TextBox tag27label;
        private System.Windows.Forms.CheckBox tag28;
        private System.Windows.Forms.TextBox tag28label;
        private System.Windows.Forms.CheckBox tag29;
        private System.Windows.Forms.TextBox tag29label;
        private System.Windows.Forms.CheckBox tag30;
        private System.Windows.Forms.TextBox tag30label;
        private System.Windows.Forms.CheckBox tag31;
        private System.Windows.Forms.TextBox tag31label;
        private System.Windows.Forms.CheckBox tag32;
        private System.Windows.Forms.TextBox tag32label;
        private System.Windows.Forms.CheckBox tag33;
        private System.Windows.Forms.TextBox tag33label;
        private System.Windows.Forms.CheckBox tag34;
        private System.Windows.Forms.TextBox tag34label;
        private System.Windows.Forms.CheckBox tag35;
        private System.Windows.Forms.TextBox tag35label;
        private System.Windows.Forms.CheckBox tag36;
        private System.Windows.Forms.TextBox tag36label;
        private System.Windows.Forms.CheckBox tag37;
        private System.Windows.Forms.TextBox tag37label;
        private System.Windows.Forms.CheckBox tag38;
        private System.Windows.Forms.TextBox tag38label;
        private System.Windows.Forms.CheckBox tag39;
        private System.Windows.Forms.TextBox tag39label;
        private System.Windows.Forms.CheckBox tag40;
        private System.Windows.Forms.TextBox tag40label;
        private System.Windows.Forms.CheckBox tag41;
        private System.Windows.Forms.TextBox tag41label;
        private System.Windows.Forms.CheckBox tag42;
        private System.Windows.Forms.TextBox tag42label;
        private System.Windows.Forms.CheckBox tag43;
        private System.Windows.Forms.TextBox tag43label;
        private System.Windows.Forms.CheckBox tag44;
        private System.Windows.Forms.TextBox tag44label;
        private System.Windows.Forms.CheckBox tag45;
        private System.Windows.Forms.TextBox tag45label;
        private System.Windows.Forms.CheckBox tag46;
        private System.Windows.Forms.TextBox tag46label;
        private System.Windows.Forms.CheckBox tag47;
        private System.Windows.Forms.TextBox tag47label;
        private System.Windows.Forms.CheckBox tag48;
        private System.Windows.Forms.TextBox tag48label;
        private System.Windows.Forms.TabPage pageCustom;
        private System.Windows.Forms.Panel optionsPanel10;
        private System.Windows.Forms.CheckBox cbCustom;
        private System.Windows.Forms.Label label43;
        private System.Windows.Forms.Label label44;
        private System.Windows.Forms.Label label45;
        private System.Windows.Forms.Label label46;
        private System.Windows.Forms.Label label47;
        private System.Windows.Forms.Panel customBox;
        private System.Windows.Forms.TextBox FormatValue1;
        private System.Windows.Forms.TextBox customTagHeading1;
        private System.Windows.Forms.ComboBox customTagCol1;
        private System.Windows.Forms.CheckBox ce1;
        private System.Windows.Forms.CheckBox ch1;
        private System.Windows.Forms.TextBox FormatValue2;
        private System.Windows.Forms.TextBox customTagHeading2;
        private System.Windows.Forms.ComboBox customTagCol2;
        private System.Windows.Forms.CheckBox ce2;
        private System.Windows.Forms.CheckBox ch2;
        private System.Windows.Forms.TextBox FormatValue3;
        private System.Windows.Forms.TextBox customTagHeading3;
        private System.Windows.Forms.ComboBox customTagCol3;
        private System.Windows.Forms.CheckBox ce3;
        private System.Windows.Forms.CheckBox ch3;
        private System.Windows.Forms.TextBox FormatValue4;
        private System.Windows.Forms.TextBox customTagHeading4;
        private System.Windows.Forms.ComboBox customTagCol4;
        private System.Windows.Forms.CheckBox ce4;
        private System.Windows.Forms.CheckBox ch4;
        private System.Windows.Forms.TextBox FormatValue5;
        private System.Windows.Forms.TextBox customTagHeading5;
        private System.Windows.Forms.ComboBox customTagCol5;
        private System.Windows.Forms.CheckBox ce5;
        private System.Windows.Forms.CheckBox ch5;
        private System.Windows.Forms.TextBox FormatValue6;
        private System.Windows.Forms.TextBox customTagHeading6;
        private System.Windows.Forms.ComboBox customTagCol6;
        private System.Windows.Forms.CheckBox ce6;
        private System.Windows.Forms.CheckBox ch6;
        private System.Windows.Forms.TextBox FormatValue7;
        private System.Windows.Forms.TextBox customTagHeading7;
        private System.Windows.Forms.ComboBox customTagCol7;
        private System.Windows.Forms.CheckBox ce7;
        private System.Windows.Forms.CheckBox ch7;
        private System.Windows.Forms.TextBox FormatValue8;
        private System.Windows.Forms.TextBox customTagHeading8;
        private System.Windows.Forms.ComboBox customTagCol8;
        private System.Windows.Forms.CheckBox ce8;
        private System.Windows.Forms.CheckBox ch8;
        private System.Windows.Forms.TextBox FormatValue9;
        private System.Windows.Forms.TextBox customTagHeading9;
        private System.Windows.Forms.ComboBox customTagCol9;
        private System.Windows.Forms.CheckBox ce9;
        private System.Windows.Forms.CheckBox ch9;
        private System.Windows.Forms.TextBox FormatValue10;
        private System.Windows.Forms.TextBox customTagHeading10;
        private System.Windows.Forms.ComboBox customTagCol10;
        private System.Windows.Forms.CheckBox ce10;
        private System.Windows.Forms.CheckBox ch10;
        private System.Windows.Forms.TextBox FormatValue11;
        private System.Windows.Forms.TextBox customTagHeading11;
        private System.Windows.Forms.ComboBox customTagCol11;
        private System.Windows.Forms.CheckBox ce11;
        private System.Windows.Forms.CheckBox ch11;
        private System.Windows.Forms.TextBox FormatValue12;
        private System.Windows.Forms.TextBox customTagHeading12;
        private System.Windows.Forms.ComboBox customTagCol12;
        private System.Windows.Forms.CheckBox ce12;
        private System.Windows.Forms.CheckBox ch12;
        private System.Windows.Forms.TextBox FormatValue13;
        private System.Windows.Forms.TextBox customTagHeading13;
        private System.Windows.Forms.ComboBox customTagCol13;
        private System.Windows.Forms.CheckBox ce13;
        private System.Windows.Forms.CheckBox ch13;
        private System.Windows.Forms.TextBox FormatValue14;
        private System.Windows.Forms.TextBox customTagHeading14;
        private System.Windows.Forms.ComboBox customTagCol14;
        private System.Windows.Forms.CheckBox ce14;
        private System.Windows.Forms.CheckBox ch14;
        private System.Windows.Forms.TextBox FormatValue15;
        private System.Windows.Forms.TextBox customTagHeading15;
        private System.Windows.Forms.ComboBox customTagCol15;
        private System.Windows.Forms.CheckBox ce15;
        private System.Windows.Forms.CheckBox ch15;
        private System.Windows.Forms.TabPage pageInternet;
        private System.Windows.Forms.Panel optionsPanel11;
        private System.Windows.Forms.GroupBox groupBox8;
        private System.Windows.Forms.RadioButton none;
        private System.Windows.Forms.RadioButton us;
        private System.Windows.Forms.RadioButton uk;
        private System.Windows.Forms.RadioButton de;
        private System.Windows.Forms.RadioButton fr;
        private System.Windows.Forms.RadioButton jp;
        private System.Windows.Forms.RadioButton ca;
        private System.Windows.Forms.CheckBox lastfmlookup;
        private System.Windows.Forms.CheckBox autoWeb;
        private System.Windows.Forms.Label label48;
        private System.Windows.Forms.TextBox lyricsURLs;
        private System.Windows.Forms.TabPage pageRemote;
        private System.Windows.Forms.Panel optionsPanel12;
        private System.Windows.Forms.CheckBox serverMode;
        private System.Windows.Forms.CheckBox minimizedServerMode;
        private System.Windows.Forms.Label label49;
        private System.Windows.Forms.NumericUpDown remotePort;
        private System.Windows.Forms.Label label50;
        private CustomControlLibrary.RatingPanel remoteTagRating;
        private System.Windows.Forms.NumericUpDown remoteTagNum;
        private System.Windows.Forms.Label label51;
        private CustomControlLibrary.RatingPanel remoteGenreRating;
        private System.Windows.Forms.NumericUpDown remoteGenreNum;
        private System.Windows.Forms.Label label52;
        private CustomControlLibrary.RatingPanel remoteMoreStars;
        private System.Windows.Forms.NumericUpDown remoteMoreNum;
        private System.Windows.Forms.TabPage pageScreenSaver;
        private System.Windows.Forms.Panel optionsPanel13;
        private System.Windows.Forms.CheckBox showSaver;
        private System.Windows.Forms.Label label53;
        private System.Windows.Forms.NumericUpDown saverMins;
        private System.Windows.Forms.CheckBox saverFSA;
        private System.Windows.Forms.CheckBox saverMultiple;
        private System.Windows.Forms.CheckBox saverFonts;
    }
}
