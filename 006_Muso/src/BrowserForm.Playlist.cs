/*
 * Wires the browser form's menus and controls for playlist export, the play queue, full-screen
 * mode, savepoint rollback, the new-albums strip and folder import. Each export menu entry routes
 * to bp_clicked, which resolves the playlist folder and passes a tag or genre prefix to
 * SqueezeCenterFn.ExportPlaylists. Queue edits (move, delete) go to Player first and are then
 * mirrored in the queue ListView, and queueArm recomputes which playlist buttons show. Full-screen
 * entry saves window state, slave visibility and toolbar height in f11 fields, and exit restores
 * them. Rollback swaps in a new library and rebinds the grid and table handlers.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Security.Permissions;
using System.Windows.Forms;
using CustomControlLibrary;
using CustomFunctions;
using MP3db;
using AxWMPLib;
using System.Drawing;
using Microsoft.VisualBasic;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;
using SaveFileDialog = System.Windows.Forms.SaveFileDialog;
using OpenFileDialog = System.Windows.Forms.OpenFileDialog;
using WMPLib;


#endregion

namespace Muso
{
	#region Class declarations

	public partial class BrowserForm : Form
	{
		/// <summary>
		///     Method to build a context menu for playlist exports
		/// </summary>
		private void BuildPlaylistMenu(ToolStripMenuItem root, string type)
		{
			// Clearing first lets the menu be rebuilt on every call without piling up duplicate
			// entries.
			root.DropDownItems.Clear();
			// Builds the tag menu only when tags are enabled and type is "#"; "#" with tags off,
			// or any type other than "$", leaves the menu empty.
			if (MyMusic.UseTags && type == "#")
			{
				// Only "All" carries its prefix in Tag, so bp_clicked exports with prefix "#"
				// rather than the text "All"; the other items have no Tag and pass their text,
				// e.g. a tag named Live gives prefix "#Live".
				var at = new ToolStripMenuItem("All");
				at.Tag = "#";
				at.Click += bp_clicked;
				root.DropDownItems.Add(at);
				ToolStripMenuItem o = new ToolStripMenuItem("#OTHERS");
				o.Click += bp_clicked;
				root.DropDownItems.Add(o);
				root.DropDownItems.Add("--");
				// the rows themselves: Mono's AsDataView throws PlatformNotSupportedException
				foreach (TagDB.TagsRow tr in MyMusic.TagDatabase.Tags.OrderBy(x => x.TagName))
				{
					// Tags that exist but are not in use get no entry; the rest appear in name
					// order.
					if (tr.TagInUse)
					{
						ToolStripMenuItem mi = new ToolStripMenuItem("#" + tr.TagName);
						mi.Click += bp_clicked;
						root.DropDownItems.Add(mi);
					}
				}
			}
			else if (type == "$")
			{
				ToolStripMenuItem o1 = new ToolStripMenuItem("All");
				o1.Tag = "$";
				o1.Click += bp_clicked;
				root.DropDownItems.Add(o1);
				ToolStripMenuItem o = new ToolStripMenuItem("$OTHERS");
				o.Click += bp_clicked;
				root.DropDownItems.Add(o);
				ToolStripMenuItem o2 = new ToolStripMenuItem("$NO GENRE");
				o2.Click += bp_clicked;
				root.DropDownItems.Add(o2);
				root.DropDownItems.Add("--");
				// A genre gets its own entry only with more than 20 albums; a group of exactly 20
				// is left out.
				foreach (Group group in MyMusic._genreGroups)
					if (group.Albums.Count > 20)
					{
						ToolStripMenuItem mi = new ToolStripMenuItem("$" + group.GroupTitle);
						mi.Click += bp_clicked;
						root.DropDownItems.Add(mi);
					}
						
			}
		}

		/// <summary>
		///     Handle clicking a playlist export menu item
		/// </summary>
		private void bp_clicked(object sender, EventArgs e)
		{
			try
			{


				// The wait cursor is reset on both the success path and the catch path.
				Cursor.Current = Cursors.WaitCursor;
				String PlaylistFolder = Properties.Settings.Default.playlistsFolder;
				// Any "<host>" token in the folder setting is replaced by the configured server
				// host before use.
				PlaylistFolder = PlaylistFolder.Replace("<host>", Properties.Settings.Default.ssHost);
				// The empty check runs after the replacement, so the fallback to a Playlists
				// folder under the user's Music folder applies only when the setting itself is
				// empty.
				if (PlaylistFolder == "") PlaylistFolder = Path.Combine(
					Environment.GetFolderPath(Environment.SpecialFolder.MyMusic), "Playlists\\");
				ToolStripMenuItem mi = (ToolStripMenuItem)sender;
				// Items with a Tag export by that tag (the "All" entries); the rest export by
				// their visible text, which already begins with "#" or "$".
				string prefix = mi.Tag==null ? mi.Text : mi.Tag.ToString();
				// Passes the resolved folder, the log flag, the star settings, server host, port
				// and credentials, and the chosen prefix.
				SqueezeCenterFn.ExportPlaylists(
					PlaylistFolder,
					openLog,
					Muso.Properties.Settings.Default
						.remoteTagStars,
					true,
					Muso.Properties.Settings.Default
						.remoteGenreStars,
					false,
					15,
					Muso.Properties.Settings.Default
						.ssHost,
					Muso.Properties.Settings.Default
						.ssPort,
					Muso.Properties.Settings.Default
						.secUser,
					Muso.Properties.Settings.Default
						.secPass,
					prefix);
				Cursor.Current = Cursors.Default;
			}
			catch (Exception er)
			{
				// Any export failure is logged with its stack trace and shown to the user instead
				// of propagating.
				Cursor.Current = Cursors.Default;
				LogDebug.WriteLine("SqueezeCenterFn error: {0}",
					er.Message);
				LogDebug.WriteLine(er.StackTrace);
				MessageBox.Show(er.Message);
			}
		}

		private void timeline_TimelineClick(object sender, TimelineArgs e)
		{
			// Fractional seconds are dropped by the cast, so a click at 83.9 s seeks to 83.
			int i = (int)e.newPosition.TotalSeconds;
			Player.SetTimeline(i);
		}

		#region NowPlaying & Popups

		private void ShowHideTimeline()
		{
			// The timeline shows only when enabled, a player exists and that player supports a
			// timeline.
			timeline.Visible = (MyMusic.TimeLineVisible && Player != null && Player.SupportsTimeline());
			// A player without timeline support collapses the panel to 4 logical units; with no
			// player the else branch sizes the panel below the cover, plus the timeline height
			// when enabled. sizePlaylist then refits the playlist to the new panel height.
			if (Player!=null && !Player.SupportsTimeline()) nplPanel.Height = LogicalToDeviceUnits(4);
			else nplPanel.Height = npCover.Bottom + LogicalToDeviceUnits(4) + (MyMusic.TimeLineVisible ? timeline.Height : 0);
			sizePlaylist();
		}
		
		private void clearArtworkToolStripMenuItem_Click(object sender, EventArgs e)
		{
			LogDebug.WriteLine("clearArtwork clicked");
			// Acts on the right-clicked album (_rClickAlbumID), not the currently shown one.
			AlbumDataManager.ClearArtwork(_rClickAlbumID);
			doReload(false);
		}

		public void ClearAlbumDataCache()
		{
			if (MessageBox.Show("This will clear the album data cache, which will force information to be re-queried from online services.",
				"Reset Album Data", MessageBoxButtons.OKCancel,
				MessageBoxIcon.Warning) == DialogResult.OK)
			{
				// Runs only on OK; clears the cache of the currently shown album, then reloads
				// with true.
				AlbumDataManager.ClearAlbumCache(_currentAlbumID);
				doReload(true);
			}
		}



		public void ClearArtistDataCache()
		{
			if (MessageBox.Show("This will clear the artist data cache, which will force information to be re-queried from online services.",
				"Reset Artist Data", MessageBoxButtons.OKCancel,
				MessageBoxIcon.Warning) == DialogResult.OK)
			{
				// The artist key is derived from the current page's p2Id.
				MyMusic.ClearArtistCache(MyMusic.ArtistKey(_curPage.p2Id));
				doReload(true);
			}
		}


		#endregion

		#region main menu

		/// <summary>
		/// Action 1 opens the album's folder(s), action 2 re-imports them; other values only
		/// collect folders and do nothing with them.
		/// </summary>
		public void ActionAlbumFolder(int action)
		{
			Album a = MyMusic._albums[_currentAlbumID];
			if (a != null)
			{
				var exists = new ExistsClass(15);
				List<String> folders = new List<string>();

				// Reads only the first track to pick the mode, so the album must have at least one
				// track; collate type 3 collects every track's own directory.
				if (a.Tracks()[0].CollateType == 3)
				{
					// Each distinct directory is kept once, e.g. a two-disc album stored in two
					// folders yields two entries.
					foreach (Track t in a.Tracks())
					{
						String folder = Pathing.GetDirectoryName(HTMLGenerator.musoPath(t.FullPath));
						if (!folders.Contains(folder)) folders.Add(folder);
					}
					if (action == 1)
						foreach (String folder in folders)
						{
							// Missing folders are skipped silently here, unlike the single-folder
							// branch below, which warns.
							if (exists.DirectoryExists(folder)) DefaultPlayer.Open(folder, "open");
						}
						
				}
				else
				{
					String folder = a.RootFolder();
					folders.Add(folder);
					if (action == 1)
					{
						if (exists.DirectoryExists(folder)) 
							DefaultPlayer.Open(a.RootFolder(), "open");	// Mono's shell opens no folder
						else
							MessageBox.Show("Could not navigate to album folder " + folder, "Folder inaccessible", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
					
				}
				// Applies to the folders gathered by either branch; each is wrapped with the true
				// flag and passed in one ImportFS call.
				if (action ==2)
				{
					List<DirectoryInfo2> info = new List<DirectoryInfo2>();
					foreach (String folder in folders) info.Add(new DirectoryInfo2(new DirectoryInfo(folder), true));
					ImportFS(false, 0, info, true);
				}
				
			}
		}

		private void gridFontZoom_Scroll(object sender, EventArgs e)
		{
			// Slider value 1 gives zoom 0: headers 10 pt, rows 8 pt, header height 23; value 3
			// gives 12 pt, 10 pt and 25.
			int zoom = gridFontZoom.Value-1;
			mdbView.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.DisplayedCells;
			mdbView.ColumnHeadersDefaultCellStyle.Font = new Font(mdbView.ColumnHeadersDefaultCellStyle.Font.FontFamily, 10 + zoom);
			mdbView.RowsDefaultCellStyle.Font = new Font(mdbView.RowsDefaultCellStyle.Font.FontFamily, 8 + zoom);
			mdbView.ColumnHeadersHeight = (23 + zoom);
		}

		#endregion

		#region Tray Icon, Form Events and Disc

		private void trayIcon_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			openToolStripMenuItem_Click(sender, e);
		}

		private void openToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Restores the window only when minimized; otherwise the click does nothing.
			if (WindowState == FormWindowState.Minimized)
			{
				Show();
				WindowState = FormWindowState.Normal;
				BringToFront();
			}
		}

		private void BrowserForm_SizeChanged(object sender, EventArgs e)
		{

		}

		private void diskMenu_Opening(object sender, CancelEventArgs e)
		{
			// "Play next" shows only with shuffle off and either no player or one that supports
			// play-next.
			playDiscNext.Visible = (!shuffle.Checked && (Player == null || Player.SupportsPlayNext()));
		}

		private void diag_CheckedChanged(object sender, EventArgs e)
		{
			// Diag.Active follows the check box; checking opens the log, unchecking closes it.
			Diag.Active = diag.Checked;
			if (diag.Checked)
			{
				diag.ForeColor = Color.Black;
				diag.Image = Properties.Resources.bug16red;
				Diag.OpenLog("muso2", false, true);
				// Written after OpenLog so the message lands in the new log.
				LogDebug.WriteLine("Diagnostics turned on");
			}
			else
			{
				diag.Image = Properties.Resources.bug16grey;
				diag.ForeColor = Color.DarkGray;
				Diag.CloseLog();
			}
		}

		#endregion

		/// <summary>
		/// TopMost serves as the full-screen flag: entering saves state into f11State, f11Slave and
		/// f11Height, and leaving restores from them.
		/// </summary>
		private void ToggleF11()
		{
			SuspendLayout();

			if (!TopMost)
			{
				// Saved before anything changes so the exit branch can put them back.
				f11State = WindowState;
				f11Slave = slave.Visible;
				f11Height = toolStrip1.Height;
				menuStrip1.Visible = false;
				browserStatus.Visible = false;
				themeLabel.Visible = false;
				themeCombo.Visible = false;
				themeSeparator.Visible = false;
				// The toolbar shrinks to 1 pixel with AutoSize off; toolStrip1_MouseHover and
				// MouseLeave expand and collapse it while full screen.
				toolStrip1.Height = 1;
				toolStrip1.AutoSize = false;
				toolStrip1.BringToFront();
				newAlbumsStrip.Height = 0;
				newAlbumsStrip.AutoSize = false;
				slave.Visible = false;
				oNewest.Visible = false;
				// Makes the nav panel's pin state match the pinned_fullScreen setting for
				// full-screen mode.
				if (navPanel.Pinned() && !Properties.Settings.Default.pinned_fullScreen) navPanel.UnPin();
				else if (!navPanel.Pinned() && Properties.Settings.Default.pinned_fullScreen) navPanel.Pin();
				TopMost = true;
				WindowState = FormWindowState.Normal;
				FormBorderStyle = FormBorderStyle.None;
				WindowState = FormWindowState.Maximized;
				f11.Image = Properties.Resources.collapse16grey;
				closeBtn.Visible = true;
			}
			else
			{
				TopMost = false;
				WindowState = FormWindowState.Normal;
				FormBorderStyle = FormBorderStyle.Sizable;
				WindowState = f11State;
				themeLabel.Visible = true;
				themeCombo.Visible = true;
				themeSeparator.Visible = true;
				menuStrip1.Visible = true;
				browserStatus.Visible = true;
				closeBtn.Visible = false;

				newAlbumsStrip.AutoSize = true;
				toolStrip1.AutoSize = true;
				toolStrip1.Height = f11Height;
				toolStrip1.SendToBack();
				menuStrip1.SendToBack();
				oNewest.Visible = true;
				slave.Visible = f11Slave;
				// Records the full-screen pin state for next time, then re-pins only if the normal
				// pinned setting asks for it; it never unpins here.
				Properties.Settings.Default.pinned_fullScreen = navPanel.Pinned();
				if (Properties.Settings.Default.pinned && !navPanel.Pinned()) navPanel.Pin();
				f11.Image = Properties.Resources.expand16grey;
				navPanel.Invalidate();
			}



			// Pairs with SuspendLayout at the top so layout runs once after all the changes.
			ResumeLayout();
		}


		private void toolStrip1_MouseLeave(object sender, EventArgs e)
		{
			// Collapses the toolbar again only in full-screen mode; in normal mode it keeps its
			// size.
			if (TopMost)
			{
				toolStrip1.Height = 1;
				toolStrip1.AutoSize = false;
			}
		}

		private void f11_Click(object sender, EventArgs e)
		{
			ToggleF11();
		}

		private void toolStrip1_MouseHover(object sender, EventArgs e)
		{
			if (TopMost)
				toolStrip1.AutoSize = true;
		}

		private void fullScreenToolStripMenuItem_Click(object sender, EventArgs e)
		{
			LogDebug.WriteLine("F11");
			ToggleF11();
		}


		private void closeBtn_Click(object sender, EventArgs e)
		{
			Close();
		}

		#region Top Menu

		private void quickImportTrackstat_Click(object sender, EventArgs e)
		{
			ImportSS(false, false, true);
		}

		private void rollbackToSavepointToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
		{
			// The submenu is rebuilt on each opening, with "Make new savepoint" always first.
			rollbackToSavepointToolStripMenuItem.DropDownItems.Clear();
			ToolStripMenuItem newSavepointItem = new ToolStripMenuItem("Make new savepoint");
			newSavepointItem.Image = Properties.Resources.add_16;
			newSavepointItem.Click += newSavepoint_Click;
			rollbackToSavepointToolStripMenuItem.DropDownItems.Add(newSavepointItem);

			DirectoryInfo di = new DirectoryInfo(MyMusic.dataFolder);
			FileInfo[] fi = di.GetFiles("Music Library.savepoint*");

			
			// Today's savepoints read "Today [HH:mm]", the previous day's "Yesterday [HH:mm]",
			// others the full date and time; the day test compares short-date strings. Each item's
			// Tag holds the savepoint's DateTime for rollbackToSavepoint_Click.
			foreach (DateTime sp in MyMusic.SortedSavepoints().Values)
			{
				string dateString = sp.ToShortDateString() == DateTime.Now.ToShortDateString() ? "Today " + sp.ToString("[HH:mm]")
					: sp.ToShortDateString() == DateTime.Now.AddDays(-1).ToShortDateString() ? "Yesterday " + sp.ToString("[HH:mm]") 
						: sp.ToString("dd-MMM-yyyy [HH:mm]");

				ToolStripMenuItem mi = new ToolStripMenuItem(dateString);
				mi.Image = Properties.Resources.undo_16;
				mi.Click += rollbackToSavepoint_Click;
				mi.Tag = sp;
				rollbackToSavepointToolStripMenuItem.DropDownItems.Add(mi);
			}
		}

		private void newSavepoint_Click(object sender, EventArgs e)
		{
			MyMusic.SaveMusicDB(true, true, false, false,true);
		}

		private void rollbackToSavepoint_Click(object sender, EventArgs e)
		{
			DateTime dt = (DateTime)((ToolStripMenuItem)sender).Tag;
			DialogResult dr;
			// The warning text differs when there are unsaved changes, but both cases need Yes to
			// continue.
			if (MyMusic.MusicDatabaseChanged())
			{
				dr = MessageBox.Show("Your database has changes unsaved. Are you sure you want to revert to savepoint " + dt.ToString("dd-MMM-yyyy HH:mm") + " ?",
							"WARNING",
							MessageBoxButtons.YesNo);
			}
			else
			{
				dr = MessageBox.Show("Are you sure you want to revert to savepoint " + dt.ToString("dd-MMM-yyyy HH:mm") + " ?",
									"WARNING",
									MessageBoxButtons.YesNo);
			}
			if (dr == DialogResult.Yes)
			{
				Cursor.Current = Cursors.WaitCursor;
				// A failed rollback is logged and reported, yet the rebinding and reload below
				// still run.
				try
				{
					MyMusic.RollbackToSavepoint(dt);
				}
				catch (Exception re)
				{
					LogDebug.WriteLine("Revert to savepoint error " + re.Message);
					MessageBox.Show("Sorry, there was a problem reverting to the selected savepoint, please capture and send a diagnostic log to support if this happens again", "Revert Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}  
				// the rollback puts a new library in place: the grid and its handlers move to it
				currentView = new DataView(MyMusic.MusicDatabase.Track);
				mdbView.DataSource = currentView;
				MyMusic.MusicDatabase.Track.ColumnChanged += Track_ColumnChanged;
				MyMusic.MusicDatabase.Track.RowDeleted += Track_RowDeleted;
				doReload(true);
				Cursor.Current = Cursors.Default;
			}


		}

		#endregion

		private void goSS_Click(object sender, EventArgs e)
		{
			goScreenSaver(true);
		}

		private void track6_Click(object sender, EventArgs e)
		{
			// Uses the right-clicked track, not the selected one.
			Track t = MyMusic._tracks[_rClickTrackID];
			GoTrack(t, false, "");
		}

		/// <summary>
		/// Returns top-level subdirectories of a fixed share that have no ".part" file anywhere
		/// below them and hold at least one file ending in a configured type.
		/// </summary>
		private List<DirectoryInfo2> FoldersAvailable()
		{
			List<DirectoryInfo2> result = new List<DirectoryInfo2>();
			DirectoryInfo di = new DirectoryInfo(@"\\192.168.0.49\files\downloads");
			DirectoryInfo[] directories = di.GetDirectories("*", SearchOption.TopDirectoryOnly);
			foreach (DirectoryInfo directory in directories)
			{
				if (directory.GetFiles("*.part", SearchOption.AllDirectories).Length == 0)
				{
					bool ok = false;
					// fileTypes is space-separated; the empty pieces from repeated spaces are
					// skipped below.
					string[] filetypes = Properties.Settings.Default.fileTypes.Split(' ');
					foreach (string fileType in filetypes)
					{
						if (fileType != "")
						{
							FileInfo[] sourceFile = directory.GetFiles("*" + fileType, SearchOption.AllDirectories);
							foreach (FileInfo f in sourceFile)
							{
								// Keeps only names that truly end with the type, since GetFiles
								// wildcard matching can return names with longer extensions.
								if (f.Name.EndsWith(fileType))
								{
									ok = true;
									break;
								}
							}
						}
						// Stops scanning types at the first match; one matching file is enough.
						if (ok) break;
					}
					if (ok)
					{
						result.Add(new DirectoryInfo2(directory, true));
					}
				}
			}
			return result;
		}

		private void jukeImport_Click(object sender, EventArgs e)
		{
			try
			{
				ShowStatus("Checking for new folders ...");
				Cursor.Current = Cursors.WaitCursor;
				List<DirectoryInfo2> available = FoldersAvailable();
				if (available.Count > 0)
				{
					// Moved folders go into a per-month folder named yyyy_MM, created if it does
					// not exist.
					DirectoryInfo monthFolder = new DirectoryInfo(@"\\192.168.0.49\files\music\flac\" + DateTime.Now.ToString("yyyy_MM"));
					if (!monthFolder.Exists) monthFolder.Create();
					foreach (DirectoryInfo2 d in available)
					{
						ShowStatus("Moving " + d.DirectoryInfo.Name + " to " + monthFolder.Name + "...");
						// MoveTo updates the DirectoryInfo's own path, so the entries passed to
						// ImportFS point at the new location.
						d.DirectoryInfo.MoveTo(Path.Combine(monthFolder.FullName, d.DirectoryInfo.Name));
					}
					ImportFS(false, 0, available, false);
					ShowStatus("Importing " + available.Count.ToString() + " new folders ...");
				}
				else
				{
					ShowStatus("No new folders");
				}
			}
			catch (Exception ex) { ShowStatus(ex.Message); }
			// Reset after the try/catch so it runs on success and on error; an exception mid-loop
			// leaves the folders already moved in place and skips the import.
			Cursor.Current = Cursors.Default;
		}



		private void manageToolStripMenuItem_Click(object sender, EventArgs e)
		{
            ManageBookmarks m = new ManageBookmarks();
            // Bookmarks are rebuilt unless the dialog was cancelled.
            if (m.ShowDialog() != DialogResult.Cancel) buildBookmarks();
        }




        #region newAlbums

        private void oNewest_CheckedChanged(object sender, EventArgs e)
		{
			Properties.Settings.Default.showNewAlbums = oNewest.Checked;
			getNewAlbums();
		}

        private void plus_Click(object sender, EventArgs e)
        {
            // The height grows by 8 with no upper limit; minus_Click shrinks by 8 only while above
            // 32, so 40 goes to 32 and stops, while 36 would go to 28.
            Properties.Settings.Default.newAlbumHeight += 8;
            getNewAlbums();
        }

        private void minus_Click(object sender, EventArgs e)
        {
            if (Properties.Settings.Default.newAlbumHeight > 32)
            {
                Properties.Settings.Default.newAlbumHeight -= 8;
                getNewAlbums();
            }
        }

        #endregion



        private void newLabel_MouseUp(object sender, MouseEventArgs e)
        {
            ToolStripLabel l = (ToolStripLabel)sender;
            LogDebug.WriteLine(e.X.ToString() + "," + e.Y.ToString());


            // Hit-tests against the rectangles computed in newLabel_Paint; a click on either icon
            // adjusts the height.
            if (minusRect.Contains(e.Location))
            {
                minus_Click(sender, null);
                return;
            }
            if (plusRect.Contains(e.Location))
            {
                plus_Click(sender, null);
                return;
            }
        }

        private void newLabel_MouseMove(object sender, MouseEventArgs e)
        {
            if (minusRect.Contains(e.Location))
            {
                Cursor = Cursors.Hand;
                return;
            }
            if (plusRect.Contains(e.Location))
            {
                Cursor = Cursors.Hand;
                return;
            }
            Cursor = Cursors.Default;
        }

        private void newLabel_Paint(object sender, PaintEventArgs e)
        {
            // Both icons are 12×12 about the horizontal centre, their top 3 px above the
            // three-quarter height, e.g. width 100 and height 40 give minus at (36,27) and plus at
            // (52,27).
            minusRect = new Rectangle(e.ClipRectangle.Width / 2 - 14,
                e.ClipRectangle.Height * 3 / 4 - 3, 12, 12);
            plusRect = new Rectangle(e.ClipRectangle.Width / 2 + 2,
                e.ClipRectangle.Height * 3 / 4 - 3, 12, 12);
            // Icons are drawn only while the mouse is over the strip, but the rectangles are set
            // on every paint, so hit-testing stays active.
            if (overLabel)
            {
                e.Graphics.DrawImageUnscaled(Properties.Resources.subheading_collapse, minusRect);
                e.Graphics.DrawImageUnscaled(Properties.Resources.subheading_expand, plusRect);
            }
        }

        private void newAlbumsStrip_MouseEnter(object sender, EventArgs e)
        {
            overLabel = true;
            newLabel.Invalidate();
        }

        private void newAlbumsStrip_MouseLeave(object sender, EventArgs e)
        {
            overLabel = false;
            newLabel.Invalidate();
        }


        private void pStop_Click(object sender, EventArgs e)
        {
            if (Player != null)
                Player.Stop();
        }

        #region playlist stuff

        private void SwapQueueEntries(int n)
        {
            // Swaps item n with item n+1: after removal the later items shift up, so inserting at
            // n+1 puts it after its old neighbour, e.g. A,B,C with n=0 becomes B,A,C.
            ListViewItem swap = queue.Items[n];
            swap.Remove();
            queue.Items.Insert(n + 1, swap);
        }

        private void queue_ItemActivate(object sender, EventArgs e)
        {
            // Plays the first selected entry; the index is assumed to match the player's playlist
            // order.
            int n = queue.SelectedIndices[0];
            Player.PlayPlaylistEntry(n);
        }

        private void queue_KeyDown(object sender, KeyEventArgs e)
        {
            // Delete works only when the player supports deletion, is connected and an entry is
            // selected.
            if (Player != null && Player.SupportsDeletePlaylistEntry &&
                Player.IsConnected() && queue.SelectedItems.Count > 0)
            {
                if (e.KeyCode == Keys.Delete) deleteSelected();
            }
        }

        private void selectedUp()
        {
            // Moves are blocked while shuffle is shown and checked.
            if (shuffle.Visible && shuffle.Checked) return;
            int n = queue.SelectedIndices[0];
            if (n > 0)
            {
                // The player is told first, then the list mirrors it; moving up swaps entries n-1
                // and n.
                Player.PlaylistEntryMove(n, n - 1);
                queue.Visible = false;
                SwapQueueEntries(n - 1);
                queue.Items[n - 1].EnsureVisible();
                queue.Items[n - 1].Selected = true;
                queue.Visible = true;
                queue.Focus();
            }
        }

        private void selectedDown()
        {
            if (shuffle.Visible && shuffle.Checked) return;

            int n = queue.SelectedIndices[0];
            if (n < queue.Items.Count - 1)
            {
                Player.PlaylistEntryMove(n, n + 1);
                queue.Visible = false;
                SwapQueueEntries(n);
                queue.Items[n + 1].EnsureVisible();
                queue.Items[n + 1].Selected = true;
                queue.Visible = true;
                queue.Focus();
            }
        }

        private void deleteSelected()
        {
            // Only the first selected entry is deleted.
            int n = queue.SelectedIndices[0];
            Track delTrack = (Track)queue.Items[n].Tag;
            Player.DeletePlaylistEntry(n);
            queue.Items[n].Remove();
            // The queue length and both tooltips are recomputed from the deleted track's time.
            qLength -= delTrack.TotalTime;
            qtime.Text = string.Format("({0})", HTMLGenerator.display_time(qLength));
            qTitle.ToolTipText = "Playlist - " + queue.Items.Count.ToString() + " tracks " + qtime.Text;
            qtime.ToolTipText = qTitle.ToolTipText;
            // Selection stays at the same index, now the next item, or moves to the last item when
            // the last was removed.
            if (queue.Items.Count > 0)
            {
                if (n < queue.Items.Count) queue.Items[n].Selected = true;
                else queue.Items[queue.Items.Count - 1].Selected = true;
            }
            queueArm(null, null);
        }

        private void delEntry_Click(object sender, EventArgs e)
        {
            deleteSelected();
        }

        private void queueArm(object sender, EventArgs e)
        {
            // The queue counts as focused when it is the active control directly or through
            // mainSplitter's active control.
            bool qFocus = this.ActiveControl != null && (this.ActiveControl.Name == queue.Name ||
								(this.ActiveControl.Name == mainSplitter.Name && mainSplitter.ActiveControl != null &&
                                 mainSplitter.ActiveControl.Name == queue.Name));
            // Save and load show when connected and the queue is not in use with a selection;
            // delete and move show in the opposite case.
            savePlaylist.Visible = Player != null && Player.IsConnected() && (queue.SelectedItems.Count == 0 || !qFocus);
            loadPlaylist.Visible = Player != null && Player.IsConnected() && (queue.SelectedItems.Count == 0 || !qFocus);
            delEntry.Visible = Player != null && Player.SupportsDeletePlaylistEntry &&
                               Player.IsConnected() && queue.SelectedItems.Count > 0 && qFocus;
            entryDown.Visible = Player != null && Player.SupportsMovePlaylistEntry &&
                                Player.IsConnected() && queue.SelectedItems.Count > 0 && qFocus &&
                                (!shuffle.Visible || !shuffle.Checked);
            entryUp.Visible = entryDown.Visible;
            // The && short-circuit reads SelectedIndices[0] only when Visible is true, which
            // already requires a selection.
            entryDown.Enabled = entryDown.Visible && queue.SelectedIndices[0] < queue.Items.Count - 1;
            entryUp.Enabled = entryUp.Visible && queue.SelectedIndices[0] > 0;
            refreshPlaylist.Visible = Player != null && Player.SupportsGetPlaylist && Player.IsConnected();
            clearPlaylist.Visible = Player != null && Player.IsConnected();
            goPlaylist.Visible = Player != null && Player.IsConnected();
        }

        private void entryDown_Click(object sender, EventArgs e)
        {
            selectedDown();
        }

        private void entryUp_Click(object sender, EventArgs e)
        {
            selectedUp();
        }

        private void queue_ListViewSorted(object sender, ListViewSortedEventArgs e)
        {
            LogDebug.WriteLine("Sorted {0} {1}", e.FromIndex, e.ToIndex);
            // A drag-sort has already reordered the ListView, so only the player needs the move.
            Player.PlaylistEntryMove(e.FromIndex, e.ToIndex);
        }

        private void savePlaylist_Click(object sender, EventArgs e)
        {
            // The dialog is created once and reused; InitialDirectory comes from pman only on that
            // first creation.
            if (dl == null)
            {
                dl = new SaveFileDialog();
                dl.AddExtension = true;
                dl.DefaultExt = "m3u";
                dl.Filter = "Playlist Files|*.m3u*";
                dl.Title = "Save playlist";
                dl.InitialDirectory = pman.PlaylistFolder;
                dl.RestoreDirectory = false;
            }
            if (dl.ShowDialog() == DialogResult.OK)
            {
                // Writes the Track objects held by the queue items to the chosen file.
                pman.WritePlaylist(playlistTracks(), dl.FileName);
            }

        }

        private void loadPlaylist_Click(object sender, EventArgs e)
        {
            if (ul == null)
            {
                ul = new OpenFileDialog();
                ul.AddExtension = true;
                ul.DefaultExt = "m3u";
                ul.Filter = "Playlist Files|*.m3u*";
                ul.Title = "Load playlist";
                ul.InitialDirectory = pman.PlaylistFolder;
                ul.RestoreDirectory = false;
            }
            if (ul.ShowDialog() == DialogResult.OK)
            {
                // Loading replaces the player's playlist: it is cleared, then each track is queued
                // in file order.
                List<Track> tracks = pman.ReadPlaylist(ul.FileName);
                Player.ClearPlaylist();
                foreach (Track t in tracks)
                {
                    Player.PlayTrack(t, true);
                }
            }
        }

        List<Track> playlistTracks()
        {
            List<Track> tracks = new List<Track>();
            foreach (ListViewItem li in queue.Items)
            {
                // Items whose Tag is not a Track are skipped.
                Track t = li.Tag is Track ? (Track)li.Tag : null;
                if (t != null) tracks.Add(t);
            }
            return tracks;
        }
        
        private void loadPlaylistToolStripMenuItem_Click(object sender, EventArgs e)
        {
            loadPlaylist_Click(sender, e);      
        }

        private void savePlaylistToolStripMenuItem_Click(object sender, EventArgs e)
        {
            savePlaylist_Click(sender, e);
        }




        private void queue_Resize(object sender, EventArgs e)
        {
            // The single column fills the queue's client width less 4 pixels.
            qtrack.Width = queue.ClientRectangle.Width - 4;
        }


		#endregion

	}

	#endregion
}
