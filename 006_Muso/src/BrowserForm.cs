/*
 * Sets up and runs the main browsing window. The constructor reads saved settings and the theme
 * for the current mode, initialises the music database and album data manager, and copies tag
 * images into the HTML folder. It then connects the embedded browsers to this form as their script
 * object and shows the start page. The Load handler connects the player, starts the minute-based
 * save and background timers, and defers ImportSS and startRemote to one-shot 700 ms timers. The
 * newest-albums strip stores each album id in its button name, and the hover and click handlers
 * read it back from there.
 */
using System;
using System.Collections;
using System.Data;
using System.ComponentModel;
using System.IO;
using System.Security.Permissions;
using System.Windows.Forms;
using MP3db;
using static MP3db.GroupCollection;
using System.Drawing;
using System.Diagnostics;
using System.Threading;
using Ookii.Dialogs.WinForms;
using MySecurity;
using System.Collections.Generic;
using System.Linq;
using PivotViewer;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Core.Raw;
using CustomFunctions;

namespace Muso
{
	public partial class BrowserForm : System.Windows.Forms.Form
	{
		ArrayList expandedGroups = new ArrayList();

		private string _rClickAlbumID = "";

		private bool receivePlayerFeedback = true;
		private DateTime playingTrackStarted = DateTime.MinValue;
		/// <summary>
		/// Sized to 48, the same count as the tag1 to tag48 images the constructor copies into the
		/// HTML folder.
		/// </summary>
		PictureBox[] tagPics = new PictureBox[48];
		/// <summary>
		/// Evaluated once, when the form is constructed, and not checked again afterwards.
		/// </summary>
		private bool hasAdminPrivs = CustomFunctions.GenericFunctions.HasAdminPrivilege();
		private short hiliteTag = -1;
		GroupField oldGroupBy = GroupField.TRACK;
		BrowserTrail bTrail = new BrowserTrail();
		string hiliteArtist = "";

        private int _rClickTrackID = -1;
		string last3BUrl = "";
		string lastBrowserStatus = "";

		ArrayList indexes = new ArrayList();
		string lastIndex = "";
		ArrayList indexes2 = new ArrayList();
		List<StatusHistory> statusHistory = new List<StatusHistory>();
		private string lastStatus = "";
		private int apSort = 1;
		private string apArtist = "";
		private string trackSource = "";
		private string queryDBkey = "";
		private int lastRow = -1;
		private string lastFilter = "";
		private MP3db.BookmarkDB trailBookmarks = new MP3db.BookmarkDB();
		public System.Collections.Hashtable presetLookup = new System.Collections.Hashtable();
		private int ovc = 1;
		private bool LookInSongFolder = true;
		private BackgroundWorker bg = new BackgroundWorker();
		int lastExpandWidth = 9999;
		private string ignoreFileTypes = "";
		private string excludedFileTypes = "";
		bool exportIncremental = true;
		DateTime processStarted = DateTime.MinValue;
		private Hashtable _treeNodes = new Hashtable();
		private Hashtable _treeNodeIndexes = new Hashtable();
		List<string> hierLevels = new List<string>();
		List<string> hierValues = new List<string>();
		bool checkBackground = true;
		public bool firstlog = true;
		private int _rClickDisk = -1;
		private string _rClickGroup = "";
		private string _dragAlbum = "";
		private int _dragTrack = -1;
		private bool staticTags = true;
		private bool dynamicTags = true;
		private string errs = "";
		private int f11Height = 33;
		private int beforeSplitterDistance = 244;
		/// <summary>
		/// The remoteControl flag is only stored here; Load reads StartRemote later to schedule
		/// startRemote after the form is up.
		/// </summary>
		public BrowserForm(bool remoteControl)
		{
			this.StartRemote = remoteControl;
			InitializeComponent();
			purchaseToolStripMenuItem.Visible = false;
            enterLicenceKeyToolStripMenuItem.Visible = false;
			ShowStatus("Initialised BrowserForm");
			Deactivate += new EventHandler(BrowserForm_Deactivate);
			Activated += new EventHandler(BrowserForm_Activated);
			if (Diag.Active)
			{
				diag.Checked = true;
				diag.ForeColor = Color.White;
				diag.Image = Muso.Properties.Resources.bug16red;
			}
			// Calls the resize handler directly, with a null sender and null event args, so the
			// queue is sized once before anything else is set up.
			queue_Resize(null, null);
			MP3db.MyMusic.ShowSplash = Muso.Properties.Settings.Default.showSplash;
			if (SplashActive)
				Program.splash.AddStatus("Initialising");
			LogDebug.WriteLine("Application " + Application.ProductName + " " + Application.ProductVersion);
			// When the current Windows account matches either of two fixed account names, compared
			// case-insensitively, MyMusic.BralenixOnly is set; Load later uses that flag to show
			// extra buttons and menu items.
			if (String.Compare(System.Security.Principal.WindowsIdentity.GetCurrent().Name, "DEVPC-01\\DevUser", true) == 0 ||
				String.Compare(System.Security.Principal.WindowsIdentity.GetCurrent().Name, "OFFICEPC\\DevUserB", true) == 0)
				MP3db.MyMusic.BralenixOnly = true;
			slave.Visible = String.Compare(System.Security.Principal.WindowsIdentity.GetCurrent().Name, "DEVPC-01\\DevUserB", true) == 0;
			try
			{
				LogDebug.WriteLine("Initialised Form");
                mainSplitter.SplitterWidth = LogicalToDeviceUnits(3);
				queue.Items.Clear();
				if (SplashActive)
					Program.splash.AddStatus("Loading saved settings");
				ShowStatus("Loading saved settings");
				// The five mode flags must be set before RetrieveTheme runs, because the theme
				// setting it reads is chosen from these flags.
				MP3db.MyMusic.ModeM = Muso.Properties.Settings.Default.modeM;
				MP3db.MyMusic.ModeR = Muso.Properties.Settings.Default.modeN;
				MP3db.MyMusic.ModeC = Muso.Properties.Settings.Default.modeC;
				MP3db.MyMusic.ModeJ = Muso.Properties.Settings.Default.modeJ;
				MP3db.MyMusic.ModeA = Muso.Properties.Settings.Default.modeA;
				theme = RetrieveTheme();
				hgen = new MP3db.HTMLGenerator(theme);
				GetImplicitSettings();
				GetPreferences();
				GetThemes(false);
				themeCombo.Text = theme;
				// Splits the stored string on '.', drops empty pieces and puts the dot back on
				// each one, so ".wav.tmp" becomes ".wav" and ".tmp". An empty string leaves
				// excluded_filetypes as it is.
				if (excludedFileTypes != "")
				{
					excluded_filetypes = new ArrayList();
					foreach (string s in excludedFileTypes.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries))
						excluded_filetypes.Add("." + s);
				}

				ShowDBType();
				Cursor.Current = Cursors.WaitCursor;

				MP3db.HTMLGenerator.ssHost = Muso.Properties.Settings.Default.ssHost;

				ShowStatus("Initialising Database");
				// Gets the exclusion list built just above, along with the album qualification
				// values, the private-database setting and the drives.
				MP3db.MyMusic.InitDb(AlbumQualification, AlbumQualificationDuration, Muso.Properties.Settings.Default.privateDB, false, drives, excluded_filetypes);
				MP3db.AlbumDataManager.InitAlbumDataManager(Muso.Properties.Settings.Default.amazonServer, Muso.Properties.Settings.Default.LastFmLookup);

				pman = new PlaylistManager();

				hgen.RegisterOtherArtwork(Muso.Properties.Settings.Default.otherAlbumsArtwork);

				if (SplashActive)
					Program.splash.AddStatus("Opening");
				ShowStatus("Opening");

				if (MP3db.MyMusic.UseTags)
				{
					// For each tag number, the bundled resource image is written first and then
					// overwritten by a same-named gif from usertags if one exists, so a user image
					// wins. A resource that is missing is skipped without error.
					for (int z = 1; z <= 48; z++)
					{
						Image im = (Image)Muso.Properties.Resources.ResourceManager.GetObject("tag" + z);
						if (im != null)
							CustomControlLibrary.CopyUtility.CopyImageToFolder(MP3db.HTMLGenerator.htmlFolder, im, "tag" + z + ".gif", true);
						if (System.IO.File.Exists(MP3db.HTMLGenerator.htmlFolder + "usertags/tag" + z + ".gif"))
							System.IO.File.Copy(MP3db.HTMLGenerator.htmlFolder + "usertags/tag" + z + ".gif", MP3db.HTMLGenerator.htmlFolder + "tag" + z + ".gif", true);
					}
                }

                SetAppearance();

                hgen.DivContentFetched += new DivContentHandler(hgen_DivContentFetched);
				hgen.ArtistDivContentFetched += new ArtistDivContentHandler(hgen_ArtistDivContentFetched);

                mainBrowser.WebBrowserShortcutsEnabled = true;

                mainBrowser.AllowWebBrowserDrop = false;
                mainBrowser.IsWebBrowserContextMenuEnabled = false;
                // Setting ObjectForScripting to the form lets page script in this browser call the
                // form's public members through window.external.
                mainBrowser.ObjectForScripting = this;

                mainBrowser.Navigated += new WebBrowserNavigatedEventHandler(mainBrowser_Refresh);
                mainBrowser.Navigating += browser_Navigating;

                treeBrowser.IsWebBrowserContextMenuEnabled = false;
				treeBrowser.ObjectForScripting = this;
				treeBrowser.WebBrowserShortcutsEnabled = false;
				// The tree pane loads a local tree.html from the HTML folder, with shortcuts and
				// the context menu turned off.
				treeBrowser.Navigate(Path.Combine(MP3db.HTMLGenerator.htmlFolder, "tree.html"));


				secondBrowser.AllowWebBrowserDrop = true;
                secondBrowser.IsWebBrowserContextMenuEnabled = false;
                secondBrowser.WebBrowserShortcutsEnabled = true;
                secondBrowser.ObjectForScripting = this;

                secondBrowser.Navigated += new WebBrowserNavigatedEventHandler(secondBrowser_Refresh);
                secondBrowser.StatusTextChanged += new System.EventHandler(this.browser_StatusTextChanged);
                secondBrowser.Navigating += browser_Navigating;
				secondBrowser.DocumentCompleted += secondBrowser_DocumentCompleted;

                this.npBrowser.AllowWebBrowserDrop = true;
                this.npBrowser.IsWebBrowserContextMenuEnabled = false;
                this.npBrowser.WebBrowserShortcutsEnabled = true;
                npBrowser.ObjectForScripting = this;

				npBrowser.Navigated += new WebBrowserNavigatedEventHandler(npBrowser_Refresh);
                npBrowser.StatusTextChanged += new System.EventHandler(this.browser_StatusTextChanged);
                npBrowser.Navigating += browser_Navigating;
                npBrowser.DocumentCompleted += NpBrowser_DocumentCompleted;
                
                // Unlike the other panes, thirdBrowser raises WebView2 navigation events, so its
                // handlers take CoreWebView2 event args.
                thirdBrowser.NavigationCompleted += thirdBrowser_Navigated;
				thirdBrowser.NavigationStarting += ThirdBrowser_NavigationStarting;

                welcomePage.ObjectForScripting = this;

				// These delegates are built once here so the same instances can be handed to the
				// player callbacks.
				currenttrackhandler = new CurrentTrackHandler(this.TrackChange);
				trackstathandler = new FormTrackStatHandler(this.TrackStat);
				trackAddedCallback = new TrackAddedCallback(this.TrackAdded);
				playlistClearedCallback = new PlaylistClearedCallback(this.PlaylistCleared);
                
				themeCombo.SelectedIndexChanged += new EventHandler(theme_SelectedIndexChanged);

                // If showing the home page fails, the exception is only logged, and construction
                // goes on to build the database view and bookmarks.
                try
				{ goHome(); }
				catch (Exception ux)
				{
					LogDebug.WriteLine("Caught Exception in startup: " + ux.Message);
					LogDebug.WriteLine(ux.StackTrace);
				}

				// Pumps pending window messages so the navigations started above can make progress
				// before the rest of the setup runs.
				Application.DoEvents();

				// Hooked only after the home page is shown, so nothing done to fullAlbums earlier
				// in the constructor raises this handler.
				fullAlbums.CheckedChanged += fullAlbums_CheckedChanged;

                InitDBView();

				buildBookmarks();
				// Full screen and unpinning are exclusive here: the nav panel is unpinned only
				// when full screen is not restored.
				if (Muso.Properties.Settings.Default.fullScreen)
					ToggleF11();
				else if (!Muso.Properties.Settings.Default.pinned)
					navPanel.UnPin();
				// A saved open tags panel is restored by calling the toggle's click handler with
				// null arguments; otherwise the tags are just shown.
				if (Muso.Properties.Settings.Default.TagsOpened)
					tagsToggle_MouseClick(null, null);
				else
					showTags();
				if (Muso.Properties.Settings.Default.ScreenSaver)
					StartInactivityPoller();
				getNewAlbums();

                LogDebug.WriteLine("End of form constructor");
			}
			catch (Exception x)
			{
				LogDebug.WriteLine("EXCEPTION in form constructor: {0}", x.Message);
				Program.CloseSplashScreen();
				if (Program.splash is null || !Program.splash.Cancelled)
					throw x;
			}
			if (SplashActive)
				Program.splash.ShowInTaskbar = false;
			ShowStatus("Form Initialised");
		}


		/// <summary>
		/// Hides the WebView2 panel as soon as any navigation in thirdBrowser starts.
		/// </summary>
		private void ThirdBrowser_NavigationStarting(object sender, CoreWebView2NavigationStartingEventArgs e)
		{
			webview2panel.Visible = false;
        }

        /// <summary>
        /// Removing the handler before adding it keeps one Body_Drag subscription per document
        /// body, even when DocumentCompleted fires more than once.
        /// </summary>
        private void NpBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            this.npBrowser.Document.Body.Drag -= Body_Drag;
			this.npBrowser.Document.Body.Drag += Body_Drag;
		}

		/// <summary>
		/// Rebuilds the newest-albums strip. Albums are sorted by Added, newest first, and the
		/// count shown is the strip width divided by the icon size using integer division: a 600 px
		/// strip with 48 px icons shows 12 albums. The strip is hidden when the setting is off or
		/// no album was added, because z stays 0.
		/// </summary>
		private void getNewAlbums()
		{
			int z = 0;
			newAlbumsStrip.SuspendLayout();
			if (oNewest.Checked != Muso.Properties.Settings.Default.showNewAlbums)
				oNewest.Checked = Muso.Properties.Settings.Default.showNewAlbums;
			if (Muso.Properties.Settings.Default.showNewAlbums)
			{
				LogDebug.WriteLine("getNewAlbums");
				var v = from b in MP3db.MyMusic._allAlbums
						orderby b.Added descending
						select b;
				// Old album buttons are gathered first and removed in a second loop, because
				// removing items while enumerating Items would break the enumeration. Only items
				// whose name starts with "NEWALBUM " are removed.
				ArrayList toRemove = new ArrayList();
				foreach (ToolStripItem t in newAlbumsStrip.Items)
				{
					if (t.Name.StartsWith("NEWALBUM "))
						toRemove.Add(t);
                }
				foreach (ToolStripItem t in toRemove)
					newAlbumsStrip.Items.Remove(t);
                newAlbumsStrip.ImageScalingSize = new System.Drawing.Size(Muso.Properties.Settings.Default.newAlbumHeight, Muso.Properties.Settings.Default.newAlbumHeight);
                newLabel.Height = Muso.Properties.Settings.Default.newAlbumHeight + 4;
				int _numToTake = (newAlbumsStrip.Width / Muso.Properties.Settings.Default.newAlbumHeight);
                foreach (var a in v.Take(_numToTake))
                {
					Image im = CustomControlLibrary.Imaging.GenerateThumbnail(a.Thumb, new Size(Muso.Properties.Settings.Default.newAlbumHeight, Muso.Properties.Settings.Default.newAlbumHeight), Color.FromArgb(44,44,44), Color.Transparent, 0);
					// Single-artist and featured-artist albums get a corner radius of half the
					// icon size, which turns a square thumbnail into a circle.
					if (a._albumCategory == Album.AlbumCategory.SingleArtist || a._albumCategory == Album.AlbumCategory.FeaturedArtists)
                        im = CustomControlLibrary.Imaging.ApplyRoundedCorners(im, Muso.Properties.Settings.Default.newAlbumHeight/2, Color.LightGray);

                    ToolStripButton tsb = new ToolStripButton(im);
                    // The tooltip is just the album name when TitledArtists is empty; otherwise it
                    // is the artists joined with commas, then " - " and the album name.
                    tsb.ToolTipText = string.IsNullOrEmpty(a.TitledArtists) ? a.Name :
						string.Join(", ", MP3db.MyMusic.AllItems(a.TitledArtists, false))+ " - " + a.Name;
                    // The album id is stored in the button name after the "NEWALBUM " prefix; the
                    // click and hover handlers strip that prefix to get the id back.
                    tsb.Name = "NEWALBUM " + a.Id;
                    tsb.Click += new EventHandler(this.N_Click);
					tsb.MouseEnter += N_MouseEnter;
					tsb.MouseLeave += new EventHandler(N_MouseLeave);
					newAlbumsStrip.Items.Add(tsb);
                    z++;
				}
                LogDebug.WriteLine("Got " + z + " New Albums");
			}
			newAlbumsStrip.Visible = z > 0;
            newAlbumsStrip.ResumeLayout();

        }

        private void N_MouseLeave(object sender, EventArgs e)
        {
			overAlbum = false;
		}

        /// <summary>
        /// Hovering marks the pointer as over an album and records that album's id in
        /// _rClickAlbumID.
        /// </summary>
        private void N_MouseEnter(object sender, EventArgs e)
        {
			overAlbum = true;
			_rClickAlbumID = ((ToolStripButton)sender).Name.Replace("NEWALBUM ", "");
        }

        private void N_Click(object sender, EventArgs e)
        {
            string _albumid = ((ToolStripButton)sender).Name.Replace("NEWALBUM ", "");
			GoAlbum(_albumid);
        }


        /// <summary>
        /// Clears the bookmark menu, then adds every current bookmark row in order of orderNo, page
        /// type, the three p1 grouping and sort fields, p2Type descending, and finally Description.
        /// </summary>
        private void buildBookmarks()
		{
			deleteBookmarks();
			IEnumerator en = new DataView(MyMusic.bookmarkDatabase.Bookmark, "", "orderNo,PageType,p1GroupBy,p1GroupSortBy,p1SortBy,p2Type desc,Description", DataViewRowState.CurrentRows).GetEnumerator();
			while (en.MoveNext())
			{
				BookmarkDB.BookmarkRow r = (BookmarkDB.BookmarkRow)((DataRowView)en.Current).Row;
				addBookmark(r);
			}
		}

		private void BrowserForm_Activated(object sender, System.EventArgs e)
		{
			LogDebug.WriteLine("ACTIVATED");
		}

		private void BrowserForm_Deactivate(object sender, System.EventArgs e)
		{
			LogDebug.WriteLine("DEACTIVATE");
		}

		/// <summary>
		/// The System.Timers.Timer fires every 15 seconds on a worker thread, and AutoReset keeps
		/// it repeating. The screen saver is suppressed only when the app is not in server mode.
		/// </summary>
		private void StartInactivityPoller()
		{
			LogDebug.WriteLine("StartInactivityPoller");
			saverTimer = new System.Timers.Timer();
			saverTimer.Interval = 15000;
			saverTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.SaverTimer_Elapsed);
			saverTimer.AutoReset = true;
			saverTimer.Start();
			if (!Muso.Properties.Settings.Default.ServerMode)
				SleepUtil.PreventScreenSaver();
		}

		private void EndInactivityPoller()
		{
			LogDebug.WriteLine("EndInactivityPoller");
			// The null check covers the case where the poller was never started, because
			// ScreenSaver was off at startup.
			if (saverTimer != null)
			{
				saverTimer.Stop();
				saverTimer.Dispose();
			}
		}


		/// <summary>
		/// Runs on the timer's worker thread. For example, with ScreenSaverMins set to 10, an idle
		/// time of 10.2 minutes triggers the screen saver, while exactly 10 does not, because the
		/// test is strictly greater.
		/// </summary>
		private void SaverTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			TimeSpan ts = IdleTime.GetIdleTime();
			if (ts.TotalMinutes > Muso.Properties.Settings.Default.ScreenSaverMins)
			{
				LogDebug.WriteLine("INACTIVE > " + ts.TotalMinutes + " minutes!!!");
				LogDebug.WriteLine("Invoke screensaver from UI Thread");
				// Invoke marshals the call to the UI thread and blocks this timer thread until
				// goScreenSaver returns.
				this.Invoke(new Dummy_UpdateEventHandler(SaverTimer_Elapsed2));
			}
		}

		private void SaverTimer_Elapsed2()
		{
			LogDebug.WriteLine("Invoked UI Thread");
			goScreenSaver(false);
		}


		private void treeBrowser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
		{
		}

		/// <summary>
		/// A mode-specific theme is used only when exactly one of C, R, J or A is set and every
		/// other flag, M included, is clear. Otherwise MixedTheme is used when M is set together
		/// with any specialised category, and Theme in all other cases. For example, C and R both
		/// set with M clear gives Theme. An empty result falls back to "Dark".
		/// </summary>
		private string RetrieveTheme()
		{
			string theme1;
			if (MP3db.MyMusic.ModeC && !MP3db.MyMusic.ModeR && !MP3db.MyMusic.ModeM && !MP3db.MyMusic.ModeJ && !MP3db.MyMusic.ModeA)
				theme1 = Muso.Properties.Settings.Default.ClassicalTheme;
			else if (MP3db.MyMusic.ModeR && !MP3db.MyMusic.ModeC && !MP3db.MyMusic.ModeM && !MP3db.MyMusic.ModeJ && !MP3db.MyMusic.ModeA)
				theme1 = Muso.Properties.Settings.Default.NonclassicalTheme;
			else if (MP3db.MyMusic.ModeJ && !MP3db.MyMusic.ModeR && !MP3db.MyMusic.ModeM && !MP3db.MyMusic.ModeC && !MP3db.MyMusic.ModeA)
				theme1 = Muso.Properties.Settings.Default.JazzTheme;
			else if (MP3db.MyMusic.ModeA && !MP3db.MyMusic.ModeR && !MP3db.MyMusic.ModeM && !MP3db.MyMusic.ModeJ && !MP3db.MyMusic.ModeC)
				theme1 = Muso.Properties.Settings.Default.AudiobookTheme;
			else
			{
				if (MP3db.MyMusic.ModeM && (Muso.Properties.Settings.Default.classicalSpecialized ||
											Muso.Properties.Settings.Default.jazzCategory ||
											Muso.Properties.Settings.Default.audiobookCategory))
					theme1 = Muso.Properties.Settings.Default.MixedTheme;
				else
					theme1 = Muso.Properties.Settings.Default.Theme;
			}
			if (theme1 == "")
				theme1 = "Dark";
			return theme1;
		}

		/// <summary>
		/// Uses the same mode tests as RetrieveTheme, so a theme is written to the setting it will
		/// later be read from. It only assigns the in-memory setting; nothing here calls Save.
		/// </summary>
		private void SaveTheme(string theme)
		{
			if (MP3db.MyMusic.ModeC && !MP3db.MyMusic.ModeR && !MP3db.MyMusic.ModeM && !MP3db.MyMusic.ModeJ && !MP3db.MyMusic.ModeA)
				Muso.Properties.Settings.Default.ClassicalTheme = theme;
			else if (MP3db.MyMusic.ModeR && !MP3db.MyMusic.ModeC && !MP3db.MyMusic.ModeM && !MP3db.MyMusic.ModeJ && !MP3db.MyMusic.ModeA)
				Muso.Properties.Settings.Default.NonclassicalTheme = theme;
			else if (MP3db.MyMusic.ModeJ && !MP3db.MyMusic.ModeR && !MP3db.MyMusic.ModeM && !MP3db.MyMusic.ModeC && !MP3db.MyMusic.ModeA)
				Muso.Properties.Settings.Default.JazzTheme = theme;
			else if (MP3db.MyMusic.ModeA && !MP3db.MyMusic.ModeR && !MP3db.MyMusic.ModeM && !MP3db.MyMusic.ModeJ && !MP3db.MyMusic.ModeC)
				Muso.Properties.Settings.Default.AudiobookTheme = theme;
			else
			{
				if (MP3db.MyMusic.ModeM && (Muso.Properties.Settings.Default.classicalSpecialized ||
											Muso.Properties.Settings.Default.jazzCategory ||
											Muso.Properties.Settings.Default.audiobookCategory))
					Muso.Properties.Settings.Default.MixedTheme = theme;
				else
					Muso.Properties.Settings.Default.Theme = theme;
			}
		}

		/// <summary>
		/// True when the splash is enabled, unless server mode and minimized server mode are both
		/// on. Server mode with the window not minimized still shows the splash.
		/// </summary>
		public bool SplashActive
		{
			get
			{
				return Muso.Properties.Settings.Default.showSplash &&
						(!Muso.Properties.Settings.Default.ServerMode || !Muso.Properties.Settings.Default.MinimizedServerMode);
			}
		}

		/// <summary>
		/// Links with no onclick attribute, where GetAttribute returns an empty string, get routed
		/// to ClickLink through link_Click. Links that have their own onclick are left to their
		/// script.
		/// </summary>
		private void secondBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
		{
			secondBrowser.Document.Body.Drag -= Body_Drag;
			secondBrowser.Document.Body.Drag += Body_Drag;
			foreach (HtmlElement L in secondBrowser.Document.Links)
			{
				if (L.GetAttribute("onclick") == "")
				{
					L.Click += link_Click;
				}
			}

		}

        private void Body_Drag(object sender, HtmlElementEventArgs e)
        {
			// Setting ReturnValue to false cancels the drag inside the page.
			e.ReturnValue = false;
        }

        private void link_Click(object sender, HtmlElementEventArgs e)
		{
			HtmlElement L = (HtmlElement)sender;
			ClickLink(L.GetAttribute("href"));
		}


		private void thirdBrowser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
		{
		}

		private void Window_Error(object sender, HtmlElementErrorEventArgs e)
		{
			LogDebug.WriteLine("Script error " + e.Url + " line#" + e.LineNumber.ToString() + ": " + e.Description);
			// Marking the error as handled stops the browser from reporting the script error
			// itself; it is only logged.
			e.Handled = true;
		}


		private void BrowserForm_Load(object sender, EventArgs e)
		{
			try
			{
				if (Muso.Properties.Settings.Default.ServerMode && Muso.Properties.Settings.Default.MinimizedServerMode)
				{
					this.WindowState = FormWindowState.Minimized;
				}

				if (SplashActive)
					Program.splash.AddStatus("Connecting");
				ShowStatus("Connecting");

				connectPlayer();

				// This Windows Forms timer ticks on the UI thread every 60 seconds;
				// SavePoller_Tick decides whether a save actually happens.
				SavePoller = new System.Windows.Forms.Timer();
				SavePoller.Interval = 60 * 1000;
				SavePoller.Tick += new EventHandler(SavePoller_Tick);
				SavePoller.Start();


                rcAddress.Text = "";
				if (MP3db.MyMusic.BralenixOnly)
				{
					btnSave.Visible = true;
					btnRollback.Visible = true;
					genCopyScript.Visible = true;
                    jukeFolders.Visible = true;
                    jukeImport.Visible = true;
                    goSS.Visible = true;
					writeTagsToolStripMenuItem.Visible = true;
				}
				SetFilterPresets();
				if (CustomFunctions.GenericFunctions.WindowsUsername() == "GuestUser")
					importSSb.Enabled = false;

				// Each one-shot timer is stopped by its own tick handler, so ImportSS runs once,
				// 700 ms after Load has started it.
				if (Muso.Properties.Settings.Default.ssAutoSynch)
				{
					System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
					t.Interval = 700;
					t.Tick += new EventHandler(delay_Tick);
					t.Start();
				}

				if (Muso.Properties.Settings.Default.startupQuickScan)
					ImportFS(false, 1);

				sizePlaylist();

				// A cancelled splash closes the form and sets the splash's DialogResult to Cancel;
				// otherwise an active splash is simply closed.
				if (Program.splash != null && Program.splash.Cancelled)
				{
					LogDebug.WriteLine("STARTUP CANCELLED, close app");
					Program.splash.DialogResult = DialogResult.Cancel;
					this.Close();
				}
				else if (SplashActive)
				{
					LogDebug.WriteLine("Closing Splash");
					Program.CloseSplashScreen();
				}

				timeline.RegisterTooltop(toolTip1);

				// Like the ImportSS timer, this timer fires once, 700 ms later, to turn on server
				// status and call startRemote.
				if (StartRemote)
				{
					System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
					t.Interval = 700;
					t.Tick += new EventHandler(delay2_Tick);
					t.Start();
				}
				bgTimer = new System.Windows.Forms.Timer();
				bgTimer.Interval = 60 * 1000;
				bgTimer.Tick += new EventHandler(bgTimer_Tick);
				bgTimer.Start();
				// Hooked at the end of Load, so setting diag.Checked in the constructor did not
				// raise diag_CheckedChanged.
				diag.CheckedChanged += new EventHandler(diag_CheckedChanged);
                this.mainSplitter.Panel1.Resize += this.splitContainer1_Panel1_Resize;
                Microsoft.Win32.SystemEvents.PowerModeChanged += SystemEvents_PowerModeChanged;
                // When diagnostics are off, the log is closed only after startup logging has
                // finished.
                if (!Diag.Active)
					Diag.CloseLog();
			}
			catch (Exception x)
			{
				LogDebug.WriteLine("EXCEPTION in form load: {0}", x.Message);
				Program.CloseSplashScreen();
				if (Program.splash is null || !Program.splash.Cancelled)
					throw x;
			}
			ShowStatus("Ready");
		}

		/// <summary>
		/// On suspend, the player's TrackPlaying handler is removed and the player is disposed and
		/// set to null. On resume, if a player name is saved, this handler waits 5 seconds on its
		/// own thread and then reconnects. A resume with no saved name leaves Player null.
		/// </summary>
		private void SystemEvents_PowerModeChanged(object sender, Microsoft.Win32.PowerModeChangedEventArgs e)
		{
            LogDebug.WriteLine("BrowserForm.STATUS:" + e.Mode.ToString());
			if (e.Mode == Microsoft.Win32.PowerModes.Suspend)
			{
				if (Player != null)
				{
					Player.TrackPlaying -= new MP3db.TrackPlayingHandler(Player_TrackPlaying);
					Player.Dispose();
					Player = null;
				}
			}
			if (e.Mode == Microsoft.Win32.PowerModes.Resume && !String.IsNullOrEmpty(Muso.Properties.Settings.Default.currentPlayerName))
			{
				Thread.Sleep(5000);
				connectPlayer();
			}
		}

		private void delay_Tick(object sender, EventArgs e)
		{
			((System.Windows.Forms.Timer)sender).Stop();
			ImportSS(false, true, false);
		}
		/// <summary>
		/// Fires once: the timer stops itself, then server status is checked and the remote service
		/// is started.
		/// </summary>
		private void delay2_Tick(object sender, EventArgs e)
		{
			((System.Windows.Forms.Timer)sender).Stop();
			serverStatus.Checked = true;
			startRemote();
		}

		/// <summary>
		/// Shows the welcome page when the setting asks for it or the track table is empty, and the
		/// stats page in minimized server mode. Otherwise it returns to the last grouping, and
		/// hierarchical grouping reuses the saved hierLevels and hierValues.
		/// </summary>
		private void goHome()
		{
			if (Muso.Properties.Settings.Default.homeWelcome || MyMusic.MusicDatabase.Track.Rows.Count == 0)
			{
				LogDebug.WriteLine("Navigate to Welcome Page ");
				welcomePage.Navigate(new Uri(Path.Combine(MP3db.HTMLGenerator.htmlFolder, "welcome.html")));
				showBrowser((int)BrowserPage.Welcome);
			}
			else if (Muso.Properties.Settings.Default.ServerMode && Muso.Properties.Settings.Default.MinimizedServerMode)
			{
				LogDebug.WriteLine("Navigate to Stats Page ");
				showStats(true);
			}
			else
			{
				LogDebug.WriteLine("Navigate to Last Browser View ");
				if (GroupBy == GroupField.HIERARCHICAL)
					linkBrowseHierarchical(hierLevels, hierValues, true);
				else
					linkBrowse(GroupBy);
			}
		}
		/// <summary>
		/// Skips the save while an import is running or the database panel is open; otherwise it
		/// calls applySave and then CheckSave.
		/// </summary>
		private void SavePoller_Tick(object sender, EventArgs e)
		{
			if (!importing && !dbPanel.Visible)
			{
				applySave(false, false, false);
				CheckSave();
			}
		}
	}
}
