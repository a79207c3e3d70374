/*
 * Handles menu and window events of the main browser form: licensing, help, file-type filtering,
 * iTunes and LMS playlist export, the pivot and screensaver views, media keys and a background tag
 * export. The file-type menu is built once from the extensions of the collated tracks plus the
 * excluded list. Toggling its items edits both the excludedFileTypes string and the
 * excluded_filetypes list, and Apply re-collates albums with that list before reloading. The tag
 * export runs on the BackgroundWorker held in expWorker: DoWork opens expLog and reports progress
 * as a four-int array of scanned, total, updated and errors, and the completion handler closes the
 * log and shows the counts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Threading;
using SlimServer;
using CustomControlLibrary;

namespace Muso
{
    using MP3db;
    using Microsoft.Win32;
    using Muso.Properties;
    using PivotViewer;
    using System.Collections;
	using System.Security.Permissions;
	using System.Web;
	using System.Windows.Media.Animation;
	using System.Linq;

	using CustomControlLibrary;
	using CustomFunctions;
	using Ookii.Dialogs.WinForms;
	using Microsoft.Web.WebView2;
	using Microsoft.Web.WebView2.Core;

	public partial class BrowserForm : Form
    {
		private void purchaseToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Passes the machine identifier so the purchase flow can tie the key to this machine.
			Program.PurchaseLicenceKey(Program.MachineID);
		}

		private void enterLicenceKeyToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Program.EnterLicenceKey();
		}

		//GUI handling methods from here onwards *****************************************
		private void leftPanel_MouseDown(object sender, MouseEventArgs e)
		{
		}

		private void helpToolStripMenuItem2_Click(object sender, EventArgs e)
		{
			LogDebug.WriteLine("Help");
			// The page is loaded into welcomePage before showBrowser switches the view, so the
			// help text is already requested when the page becomes visible.
			welcomePage.Navigate(new Uri(Path.Combine(HTMLGenerator.htmlFolder, "welcome.html")));
			showBrowser((int)BrowserPage.Welcome);
		}

		private void xMLToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// The dialog gets the current filter text, applied tags and rating, so the catalog
			// options reflect what the browser is showing; ShowDialog blocks until it closes.
			CatalogOptions co = new CatalogOptions(hgen, FilterText, tagsApplied, ratingApplied);
			co.ShowDialog();
		}

		private void filetypesToolStripMenuItem6_DropDownOpened(object sender, EventArgs e)
		{
			// The menu is built only on the first opening, while filetypes is still null; later
			// openings reuse the items and their check states.
			if (filetypes == null)
			{
				filetypes = new ArrayList();
				excluded_filetypes = new ArrayList();

				filetypesToolStripMenuItem.DropDownItems.Clear();

				foreach (Track t in MyMusic._tracks.Values)
				{
					try
					{
						// Each extension is taken after SlimServerAPI.CuedFile has resolved the
						// track path. Substring from the last '.' keeps the dot, so "song.FLAC"
						// gives ".FLAC", stored lower-cased as ".flac". A name with no dot makes
						// Substring(-1) throw, and the catch below skips that track.
						string cuedFile = SlimServerAPI.CuedFile(t.FullPath);
						string stub = cuedFile.Substring(cuedFile.LastIndexOf('.')).Trim();
						if (!string.IsNullOrEmpty(stub))
						{
							if (!filetypes.Contains(stub.ToLower()))
							{
								filetypes.Add(stub.ToLower());
							}
						}
					}
					catch
					{
						//ignore any source files that cannot be queried by SS
					}
				}

				// excludedFileTypes is a concatenated string such as ".wav.ogg". Splitting on '.'
				// with empty entries removed gives "wav" and "ogg", which are rebuilt as ".wav"
				// and ".ogg". They are added to the menu even when no current track has that
				// extension, so an excluded type can still be re-enabled.
				foreach (string ext in excludedFileTypes.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries))
				{
					excluded_filetypes.Add("." + ext);
					if (!filetypes.Contains("." + ext))
					{
						filetypes.Add("." + ext);
					}
				}

				foreach (object ft in filetypes)
				{
					ToolStripMenuItem newItem = new ToolStripMenuItem(ft.ToString());
					// Excluded types start unchecked and all others start checked. Checked
					// therefore means "included in collation".
					if (excludedFileTypes.Contains(ft.ToString()))
					{
						newItem.CheckState = CheckState.Unchecked;
					}
					else
					{
						newItem.CheckState = CheckState.Checked;
					}
					newItem.CheckOnClick = true;
					newItem.Tag = ft.ToString();
					newItem.CheckedChanged += new EventHandler(ft_CheckedChanged);
					newItem.Click += new EventHandler(t_Click);
					filetypesToolStripMenuItem.DropDownItems.Add(newItem);
				}

				// Apply stays hidden until ft_CheckedChanged records a change, so re-collation is
				// offered only after the selection differs.
				okt = new ToolStripMenuItem("Apply");
				okt.Click += new EventHandler(okt_Click);
				okt.Image = Resources.pin;
				okt.Visible = false;
				filetypesToolStripMenuItem.DropDownItems.Add(new ToolStripSeparator());
				filetypesToolStripMenuItem.DropDownItems.Add(okt);

				// Toggle inverts every extension item. Tag is set only on extension items, which
				// is how the separator, Apply and Toggle are told apart from them.
				tog = new ToolStripMenuItem("Toggle");
				tog.Click += new EventHandler(tog_Click);
				tog.Image = Resources.arrow_refresh;
				filetypesToolStripMenuItem.DropDownItems.Add(tog);
			}
		}

		private void tog_Click(object sender, EventArgs e)
		{
			foreach (ToolStripItem ft in filetypesToolStripMenuItem.DropDownItems)
			{
				// Only items carrying a Tag are flipped, so Apply and Toggle themselves are left
				// alone. Each flip fires ft_CheckedChanged, which updates the exclusion lists and
				// reveals Apply.
				if (ft is ToolStripMenuItem && ft.Tag != null)
				{
					ToolStripMenuItem t = (ToolStripMenuItem)ft;
					if (t.Checked)
					{
						t.Checked = false;
					}
					else
					{
						t.Checked = true;
					}
				}
			}

			//keep dropdown active
			ToolStripMenuItem me = sender as ToolStripMenuItem;
			// Clicking an item normally closes the menu. The loop pushes the clicked item and each
			// ToolStripMenuItem owner above it, then pops them outermost first and reopens each
			// drop-down level, so the user can keep toggling.
			Stack<ToolStripMenuItem> stack = new Stack<ToolStripMenuItem>();
			while (true)
			{
				if (me != null) stack.Push(me);
				if (!(me.OwnerItem is ToolStripMenuItem)) break;
				me = me.OwnerItem as ToolStripMenuItem;
			}
			while (stack.Count > 0)
			{
				me = stack.Pop();
				me.ShowDropDown();
			}
		}

		private void okt_Click(object sender, EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;

			LogDebug.WriteLine("okt click");
			ShowStatus("Re-collating albums ...", true);
			// Albums are rebuilt with excluded_filetypes, so tracks of unchecked extensions are
			// left out. The filter presets are then refreshed from the new album set.
			MyMusic.CollateAlbums(AlbumQualification, AlbumQualificationDuration, drives, excluded_filetypes);
			SetFilterPresets();

			ShowStatus("Re-collation complete", false);

			// Refreshes whichever view is showing: the database query when dbPanel is visible,
			// otherwise the browser page.
			if (dbPanel.Visible)
				queryDB();
			else
				doReload();

			okt.Visible = false;
			Cursor.Current = Cursors.Default;
		}

		private void t_Click(object sender, EventArgs e)
		{
			ToolStripMenuItem me = sender as ToolStripMenuItem;

			// CheckOnClick has already flipped the state when Click fires, so Checked here is the
			// new state. Checking removes the extension text from ignoreFileTypes, and unchecking
			// appends it.
			if (me.Checked)
			{
				ignoreFileTypes = ignoreFileTypes.Replace(me.Text, "");
			}
			else
			{
				ignoreFileTypes += me.Text;
			}
			
			//keep dropdown active
			Stack<ToolStripMenuItem> stack = new Stack<ToolStripMenuItem>();
			while (true)
			{
				if (me != null) stack.Push(me);
				if (!(me.OwnerItem is ToolStripMenuItem)) break;
				me = me.OwnerItem as ToolStripMenuItem;
			}
			while (stack.Count > 0)
			{
				me = stack.Pop();
				me.ShowDropDown();
			}
		}

		private void ft_CheckedChanged(object sender, EventArgs e)
		{
			ToolStripMenuItem me = (ToolStripMenuItem)sender;
			// Keeps the string and list forms of the exclusions in step. For example, unchecking
			// ".wav" appends ".wav" to excludedFileTypes and adds it to excluded_filetypes, and
			// rechecking removes both.
			if (me.CheckState == CheckState.Checked)
			{
				excludedFileTypes = excludedFileTypes.Replace(me.Text, "");
				excluded_filetypes.Remove(me.Text);
			}
			else
			{
				excludedFileTypes += me.Text;
				excluded_filetypes.Add(me.Text);
			}
			okt.Visible = true;
		}

		protected override void WndProc(ref Message m)
		{
			try
			{
				// WM_APPCOMMAND carries keyboard and remote buttons such as media, browser and
				// volume keys. Each command this form handles returns before base.WndProc, so the
				// message does not also get the default processing.
				if (m.Msg == WM_APPCOMMAND)
				{
					try
					{
						LogDebug.WriteLine("WndProc::" + m.LParam.ToString());
					}
					catch
					{
						//ignore errors
					}
					{
						try
						{
							// Takes the high word of lParam and clears the device bits in its top
							// four bits to get the command number. For example, lParam 0x800B0000
							// gives 0x800B, masked to 0x000B, which is next track.
							int command = (int)((uint)(m.LParam.ToInt64()) >> 16 & ~0xF000);
							LogDebug.WriteLine("WndProc::commnd=" + command);
							switch (command)
							{
								case 0x01: //APPCOMMAND_BROWSER_BACKWARD
									if (backButton.Enabled)
										backButton_Click(null, null);
									return;
								case 0x02: //APPCOMMAND_BROWSER_FORWARD
									if (fwdButton.Enabled)
										fwdButton_Click(null, null);
									return;
								case APPCOMMAND_MEDIA_PREVIOUSTRACK:
									if (pBack.Enabled)
										pBack_Click(null, null);
									return;
								case 0x0B: //APPCOMMAND_MEDIA_NEXTTRACK
									if (pFwd.Enabled)
										pFwd_Click(null, null);
									return;
								// A single play/pause key acts as a toggle: it pauses when the
								// player reports playing and plays otherwise. Each action runs
								// only if its button is enabled.
								case APPCOMMAND_MEDIA_PLAY_PAUSE:
									if (Player.PlayStatus() == PlayerState.PlayerState_PlayingEnabled)
									{
										if (pPause.Enabled)
											pPause_Click(null, null);
									}
									else
									{
										if (pPlay.Enabled)
											pPlay_Click(null, null);
									}
									return;
								case APPCOMMAND_MEDIA_STOP:
									// Stop is mapped to the pause handler, so playback is paused
									// rather than reset.
									if (pPause.Enabled)
										pPause_Click(null, null);
									return;
								case 0x2E: // APPCOMMAND_MEDIA_PLAY
									if (pPlay.Enabled)
										pPlay_Click(null, null);
									return;
								case 0x07: //APPCOMMAND_BROWSER_HOME
									homeButton_Click(null, null);
									return;
								case 0x03: //APPCOMMAND_RELOAD
									reloadButton_Click(null, null);
									return;
								case 0x1B: //APPCOMMAND_HELP
									helpToolStripMenuItem2_Click(null, null);
									return;
								case APPCOMMAND_MEDIA_REWIND:
									skipBack_Click(null, null);
									return;
								case 0x31: //APPCOMMAND_MEDIA_FAST_FORWARD 
									skipFwd_Click(null, null);
									return;
								case 0x19: //APPCOMMAND_VOLUME_DOWN
									volDown_Click(null, null);
									return;
								case 0x1A: //APPCOMMAND_VOLUME_UP
									volUp_Click(null, null);
									return;
								default:
									//ignore other commands - let them fall through to .NET
									break;
							}
						}
						catch (Exception exParse)
						{
							LogDebug.WriteLine("WndProc:" + exParse.Message);
						}
					}
				}
				// Reached for every message not handled and returned above, including unlisted app
				// commands, so normal form behaviour is kept. The outer catch logs any failure
				// instead of letting it escape the message loop.
				base.WndProc(ref m);
			}
			catch (Exception ex)
			{
				LogDebug.WriteLine("WndProc outer:" + ex.Message);
			}
		}

		private void clearFilter_LinkClicked(object sender, MouseEventArgs e)
		{
			filter.Text = "";
			doSearch();
		}

		private void npCover_MouseEnter(object sender, EventArgs e) { }

		private void npCover2_MouseLeave(object sender, EventArgs e) { }

		private void npCover_MouseLeave(object sender, EventArgs e) { }

		private void npCover2_MouseMove(object sender, MouseEventArgs e) { }

		private void slave_CheckedChanged(object sender, EventArgs e)
		{
			// The slave flag is set only while the checkbox is both checked and visible. A hidden
			// checkbox therefore turns slave mode off even if it was left checked.
			MyMusic.BralenixSlave = slave.Checked && slave.Visible;
		}

		private void npRating_RatingChanged(object sender, RatingEventArgs e)
		{
			if (playingTrack != null)
			{
				// Maps the control's rating to whole stars with integer division: 8 or 7 gives 4,
				// 1 gives 1, and 0 gives 0.
				short new_stars = (short)((e.Rating + 1) / 2);
				SetRating(playingTrack.TrackDatabaseID, new_stars, _curBrowser, 2);

				//if screensaver running, trigger the rating visual effect
				if (ScreenSaver.ScreenSaverUI.IsActive)
				{
					ScreenSaver.ScreenSaverUI.RatingTransition(playingTrack);
				}
			}
		}

		private void gonpAlbum(object sender, EventArgs e)
		{
			if (playingTrack != null && !string.IsNullOrEmpty(playingTrack.AlbumKey))
			{
				GoAlbum(playingTrack.AlbumKey);
			}
		}

		private void allToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// "*" for both the name and the type exports every playlist.
			exportItunes("*", "*");
		}

		private void exportItunes(string name, string ttype)
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				// exportIncremental and openLog are shared settings toggled elsewhere in the form.
				// The cursor is reset on both the success and the error path.
				iTunes.ExportPlaylists(itunesXmlPath, name, ttype, exportIncremental, openLog);
				Cursor.Current = Cursors.Default;
			}
			catch (Exception ex)
			{
				Cursor.Current = Cursors.Default;
				LogDebug.WriteLine("iTunesExport error: {0}", ex.Message);
				LogDebug.WriteLine(ex.StackTrace);
				MessageBox.Show(ex.Message);
			}
		}

		private void iTuneExport_DropDownOpening(object sender, EventArgs e)
		{
			// The submenu holds two items before it is first filled. After filling, the count is
			// larger, so the tag and star entries are added only once.
			if (iTuneExport.DropDownItems.Count == 2)
			{
				foreach (TagDB.TagsRow tr in MyMusic.TagDatabase.Tags)
				{
					if (tr.TagInUse)
					{
						ToolStripItem mi;
						mi = new ToolStripMenuItem(tr.TagName);
						// Tag entries carry "tag" and star entries carry "*". ti_Click passes this
						// as the export type, with the item text as the name.
						mi.Tag = "tag";
						mi.Click += new EventHandler(ti_Click);
						iTuneExport.DropDownItems.Add(mi);
					}
				}
				iTuneExport.DropDownItems.Add(new ToolStripSeparator());

				ToolStripItem mi2a;
				mi2a = new ToolStripMenuItem("3.5 stars");
				mi2a.Tag = "*";
				mi2a.Click += new EventHandler(ti_Click);
				iTuneExport.DropDownItems.Add(mi2a);

				ToolStripItem mi2b;
				mi2b = new ToolStripMenuItem("4 stars");
				mi2b.Tag = "*";
				mi2b.Click += new EventHandler(ti_Click);
				iTuneExport.DropDownItems.Add(mi2b);

				ToolStripItem mi2c;
				mi2c = new ToolStripMenuItem("5 stars");
				mi2c.Tag = "*";
				mi2c.Click += new EventHandler(ti_Click);
				iTuneExport.DropDownItems.Add(mi2c);

				iTuneExport.DropDownItems.Add(new ToolStripSeparator());

				ToolStripMenuItem mi3 = new ToolStripMenuItem("Incremental");
				mi3.Click += new EventHandler(inc_Click);
				// Starts checked; inc_Click later keeps the check mark equal to exportIncremental.
				mi3.Checked = true;
				iTuneExport.DropDownItems.Add(mi3);
			}
		 }

		private void ti_Click(object sender, EventArgs e)
		{
			ToolStripItem me = (ToolStripMenuItem)sender;
			exportItunes(me.Text, me.Tag.ToString());
		}

		private void tagAlbumToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (MyMusic._albums.ContainsKey(_rClickAlbumID))
			{
				Album a = MyMusic._albums[_rClickAlbumID];

				// Acts as a toggle: the highlighted tag is set when the album lacks it and removed
				// when it already has it. The page is then reloaded to show the change.
				SetTagOnAlbum(hiliteTag, _rClickAlbumID, !hgen.AlbumHasTag(a, hiliteTag));

				doReload();
			}
		}

		private void inc_Click(object sender, EventArgs e)
		{
			//keep dropdown active
			ToolStripMenuItem me = sender as ToolStripMenuItem;

			// The flag is flipped and the check mark set from it, so the two cannot drift apart.
			// The stack loop that follows reopens the menus so the submenu stays open.
			exportIncremental = !exportIncremental;
			me.Checked = exportIncremental;

			Stack<ToolStripMenuItem> stack = new Stack<ToolStripMenuItem>();
			while (true)
			{
				if (me != null) stack.Push(me);
				if (!(me.OwnerItem is ToolStripMenuItem)) break;
				me = me.OwnerItem as ToolStripMenuItem;
			}
			while (stack.Count > 0)
			{
				me = stack.Pop();
				me.ShowDropDown();
			}
		}

		private void fullAlbums_CheckedChanged(object sender, EventArgs e)
		{
			// The setting is saved before doReload so the reload uses the new album mode.
			Settings.Default.FullAlbums = fullAlbums.Checked;
			doReload();
		}

		private void gotoPivot()
		{
			AlbumCollection ca = null;
			// A filtered collection is built only when a text, tag or rating filter is active.
			// Otherwise ca stays null and is passed on as null.
			if (!String.IsNullOrEmpty(FilterText) || !HTMLGenerator.TagsAreAllOff(tagsApplied) || ratingApplied > 0 || ratingZero)
			{
				ca = new AlbumCollection(); // filtered music
				foreach (Album a in MyMusic._allAlbums)
				{
					if (HTMLGenerator.AlbumFiltered(a, FilterText, tagsApplied, ratingApplied, ratingZero))
					{
						// Only full albums and compilations qualify. They must also match the
						// pre-filter mode or the mixed mode, or the category mode their genre flag
						// matches.
						if (a._albumCategory == Album.AlbumCategory.Full || a._albumCategory == Album.AlbumCategory.Compilation)
						{
							if (MyMusic.preFilterMode ||
								MyMusic.ModeM || // mixed
								(MyMusic.ModeC && a.IsClassical) ||
								(MyMusic.ModeR && a.IsRockPop) ||
								(MyMusic.ModeJ && a.IsJazz) ||
								(MyMusic.ModeA && a.IsAudiobook))
							{
								ca.Add(a);
							}
						}
					}
				}
			}

			// Mode 'C' is chosen only when classical is the sole active mode, and 'M' in every
			// other case. Keyboard interop lets the WPF window receive typing while hosted by this
			// WinForms app; Pwin_Closed clears pwin on close.
			pwin = new PivotWindow(MyMusic.ModeC && !MyMusic.ModeR && !MyMusic.ModeM && !MyMusic.ModeA && !MyMusic.ModeJ ? 'C' : 'M', Player, SortBy, ca);
			System.Windows.Forms.Integration.ElementHost.EnableModelessKeyboardInterop(pwin);
			pwin.Show();
			pwin.Closed += new EventHandler(Pwin_Closed);
		}

		private void Pwin_Closed(object sender, EventArgs e)
		{
			pwin = null;
		}

		private void goScreenSaver(bool manuallyInvoked)
		{
			//only handle this event once
			if (ScreenSaver.ScreenSaverUI.IsActive) return;

			//don't allow a passive screensaver to kick in when a game is running.
			if (Settings.Default.ScreenSaverFSA && !manuallyInvoked && CustomControlLibrary.Windows.DetectFullScreenApplication())
			{
				LogDebug.WriteLine("- not activating screensaver since full screen application detected");
				return;
			}

			//copy fonts settings to ScreenSaverUI class
			if (Settings.Default.ScreenSaverFonts)
			{
				// The font and case settings are copied only when ScreenSaverFonts is on.
				// Otherwise the screensaver keeps its current values.
				ScreenSaver.ScreenSaverUI.artistFont = Settings.Default.artistFont;
				ScreenSaver.ScreenSaverUI.artistFontSize = Settings.Default.artistFontSize;
				ScreenSaver.ScreenSaverUI.artistCase = Settings.Default.artistCase;
				ScreenSaver.ScreenSaverUI.composerFont = Settings.Default.composerFont;
				ScreenSaver.ScreenSaverUI.composerFontSize = Settings.Default.composerFontSize;
				ScreenSaver.ScreenSaverUI.composerCase = Settings.Default.composerCase;
				ScreenSaver.ScreenSaverUI.headingFont = Settings.Default.headingFont;
				ScreenSaver.ScreenSaverUI.headingFontSize = Settings.Default.headingFontSize;
				ScreenSaver.ScreenSaverUI.headingCase = Settings.Default.headingCase;
			}

			LogDebug.WriteLine("goScreenSaver ****************************************************************************");
			ScreenSaver.ScreenSaverUI.Start(playingTrack, manuallyInvoked, Settings.Default.ScreenSaverMultiple, Settings.Default.ScreenSaverFonts);
			// Removing before adding ensures the close handler is attached just once, even if the
			// screensaver is started repeatedly.
			ScreenSaver.ScreenSaverUI.ScreenSaverUIClosed -= new ScreenSaver.ScreenSaverUIClosedHandler(ScreenSaverUI_ScreenSaverUIClosed);
			ScreenSaver.ScreenSaverUI.ScreenSaverUIClosed += new ScreenSaver.ScreenSaverUIClosedHandler(ScreenSaverUI_ScreenSaverUIClosed);

			if (manuallyInvoked)
			{
				// Only manually started screensaver windows get keyboard interop.
				foreach (ScreenSaver.MainWindow win in ScreenSaver.ScreenSaverUI.GetWindows())
				{
					System.Windows.Forms.Integration.ElementHost.EnableModelessKeyboardInterop(win);
				}
			}
		}

		/// <summary>
		/// Event handler for ScreenSaverUIClosed
		/// </summary>
		/// <param name="e"></param>
		private void ScreenSaverUI_ScreenSaverUIClosed(EventArgs e)
		{
			LogDebug.WriteLine("**************************************************************************** ScreenSaverUI_ScreenSaverUIClosed");
			// The handler detaches itself, so it is active only while a screensaver started by
			// goScreenSaver is running.
			ScreenSaver.ScreenSaverUI.ScreenSaverUIClosed -= new ScreenSaver.ScreenSaverUIClosedHandler(ScreenSaverUI_ScreenSaverUIClosed);
		}

		private void pivot_Click(object sender, EventArgs e)
		{
			try
			{
				gotoPivot();
			}
			catch (Exception ex) when (ex is System.IO.FileNotFoundException || ex is TypeLoadException)
			{
				// Without WPF (Mono) PivotWindow cannot load (the first try finds no file, later ones
				// no type); the program carries on without it.
				LogDebug.WriteLine("Pivot View: " + ex.Message);
				MessageBox.Show(ex.Message, "Pivot View");
			}
		}

		private void allToolStripMenuItem1_Click(object sender, EventArgs e)
		{
			exportLMSPlaylists();
		}

		private void exportLMSPlaylists()
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				int ratingExp = Properties.Settings.Default.remoteTagStars;
				int genreExp = Properties.Settings.Default.remoteGenreStars;
				// The "<host>" placeholder in the playlists folder is replaced with the configured
				// server host. An empty setting falls back to a Playlists folder under the user's
				// Music folder.
				string pFolder = Properties.Settings.Default.playlistsFolder.Replace("<host>", Properties.Settings.Default.ssHost);
				if (pFolder == "")
				{
					pFolder = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyMusic), "Playlists\\");
				}
				SqueezeCenterFn.ExportPlaylists(pFolder, openLog, ratingExp, true, genreExp, false, 15, Properties.Settings.Default.ssHost, Properties.Settings.Default.ssPort, Properties.Settings.Default.secUser, Properties.Settings.Default.secPass, "*");
				Cursor.Current = Cursors.Default;
			}
			catch (Exception ex)
			{
				Cursor.Current = Cursors.Default;
				LogDebug.WriteLine("SqueezeCenterFn error: {0}", ex.Message);
				LogDebug.WriteLine(ex.StackTrace);
				MessageBox.Show(ex.Message);
			}
		}

		private void checkStart()
		{
			// Only a standalone player is started here. With the Squeezebox player nothing is
			// done.
			if (Properties.Settings.Default.currentPlayer != "SQUEEZEBOX")
			{
				//if standalone player was not running, try starting it and connecting
				// (through the file association, which Shlwapi gives on Windows only)
				if ((Player == null || !Player.IsConnected()) && Environment.OSVersion.Platform == PlatformID.Win32NT)
				{
					//open the file here using the associated appkication - AIMP - to make sure it is running before the pwin loads
					string connect = FileAssociation.Get(".mp3");
					string player = Properties.Settings.Default.currentPlayer;
					// The program registered for .mp3 is started only if its name contains the
					// configured player name, ignoring case.
					if (connect.ToLower().Contains(player.ToLower()))
					{
						Process.Start(connect);
						int tries = 0;
						// The loop polls only while Player is null, at 50 ms intervals. ++tries <
						// 10 allows at most nine connectPlayer attempts, about 450 ms, and the
						// count reached is logged.
						while (Player == null && ++tries < 10)
						{
							Thread.Sleep(50);
							connectPlayer();
						}
						LogDebug.WriteLine("connection tries = {0}", tries);
					}
				}
			}
		}

		private void checkEnd() { }

		private void dynamicAttributes_Click(object sender, EventArgs e)
		{
			if (processBusy())
				return;

			// acknowledged is shared by the dynamic and static export commands. After one
			// confirmation, neither asks again.
			if (acknowledged ||
				MessageBox.Show("This function writes the dynamic track attributes (play count, last played date/time, rating & lyrics) to track tags (PLAY_COUNTER, LAST_PLAYED, RATING & LYRICS respectively). This acts as a safe backup of the dynamic attributes, but this process could take some time.\n\nAre you sure you wish to proceed?", "Information",
					MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
			{
				acknowledged = true;
				// A new worker replaces expWorker each run. processStart is called before the
				// progress and completion handlers are attached, and RunWorkerAsync comes last, so
				// every event finds its handler.
				expWorker = new BackgroundWorker();
				expWorker.DoWork += new DoWorkEventHandler(ew_DoWork);
				expWorker.WorkerReportsProgress = true;
				expWorker.WorkerSupportsCancellation = true;
				processStart("Exporting Dynamic Attributes ...", ProgressBarStyle.Continuous, expWorker);
				expWorker.ProgressChanged += new ProgressChangedEventHandler(ew_ProgressChanged);
				expWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(ew_RunWorkerCompleted);
				expWorker.RunWorkerAsync();
			}
		}

		private void staticAttributes_Click(object sender, EventArgs e)
		{
			if (processBusy())
				return;

			if (acknowledged ||
				MessageBox.Show("This function writes the static track attributes to the track tags. This process could take some time.\n\nAre you sure you wish to proceed?", "Information",
					MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
			{
				acknowledged = true;
				expWorker = new BackgroundWorker();
				// Shares ew_ProgressChanged and ew_RunWorkerCompleted with the dynamic export, so
				// static_DoWork must report and return the same four-int array of scanned, total,
				// updated and errors.
				expWorker.DoWork += new DoWorkEventHandler(static_DoWork);
				expWorker.WorkerReportsProgress = true;
				expWorker.WorkerSupportsCancellation = true;
				processStart("Exporting Static Attributes ...", ProgressBarStyle.Continuous, expWorker);
				expWorker.ProgressChanged += new ProgressChangedEventHandler(ew_ProgressChanged);
				expWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(ew_RunWorkerCompleted);
				expWorker.RunWorkerAsync();
			}
		}

		private void ew_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			processEnd();

			// A cancelled run has no usable Result, so zeros stand in and the cancelled message is
			// shown. Index 2 holds the updated count and index 3 the error count.
			int[] chs = e.Cancelled ? new int[] { 0, 0, 0, 0 } : (int[])e.Result;
			if (chs[2] == 0 && chs[3] == 0)
			{
				if (e.Cancelled)
				{
					ShowStatus("Dynamic Attribute Cancelled.");
				}
				else
				{
					ShowStatus(String.Format("All Dynamic Attributes up to date."));
				}
			}
			else if (chs[3] == 0)
			{
				ShowStatus(String.Format("Exported Dynamic Attributes for {0} files.", chs[2]));
			}
			else
			{
				ShowStatus(String.Format("Exported Dynamic Attributes for {0} files, {1} errors (see log).", chs[2], chs[3]));
			}

			// expLog was opened by the worker's DoWork and is closed here once the worker has
			// finished writing to it.
			expLog.Close();

			if (openLog && expLogPath != "")
			{
				Process.Start(expLogPath);
			}
		}

		private void ew_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			int[] chs = (int[])e.UserState;
			string tmsg = String.Format("{0} of {1} files scanned ({2}%), updated {3}",
				chs[0], chs[1], e.ProgressPercentage.ToString(), chs[2]);

			//once enough files are scanned estimate the remaining time
			if (chs[0] > 50 && chs[1] > 100
				&& processStarted != DateTime.MinValue)
			{
				TimeSpan elapsed = DateTime.Now.Subtract(processStarted);
				//computed in 64 bit to avoid overflow
				TimeSpan expected = TimeSpan.FromTicks((elapsed.Ticks * (chs[1] - chs[0])) / chs[0]);
				if (expected.Hours > 0)
				{
					tmsg += String.Format(" remaining {0}h:{1:D2}m",
						expected.Hours, expected.Minutes);
				}
				else
				{
					tmsg += String.Format(" remaining {0}m:{1:D2}s",
						expected.Minutes, expected.Seconds);
				}
			}

			processProgress(e.ProgressPercentage, tmsg);
		}

		private void ew_DoWork(object sender, DoWorkEventArgs e)
		{
			DateTime start = DateTime.Now;
			string path = Path.Combine(MyMusic.SharedMusoFolder, @"logs\");
			Directory.CreateDirectory(path);
			// A timestamp such as yyMMdd_HHmmss gives each run its own log file in the shared logs
			// folder, which is created if it is missing.
			expLogPath = path + @"tagExport_" + DateTime.Now.ToString(@"yyMMdd_HHmmss") + ".log";
			expLog = new StreamWriter(expLogPath, false, Encoding.Default);
			expLog.WriteLine("DYNAMIC TAG EXPORT LOG");
			expLog.WriteLine();

			oggMax = MyMusic._tracks.Count;
			expLog.WriteLine(String.Format("{0} files to scan:", oggMax));

			oggCnt = 0;
			int ogg = 0;
			int errors = 0;

			string msg, err, fpath;

			// processStarted is read by ew_ProgressChanged on the UI thread for the time estimate.
			// It is set just before the loop so the estimate excludes log setup.
			processStarted = DateTime.Now;

			foreach (Track k in MyMusic._tracks.Values)
			{
				// Cancellation is checked before each track, so the track in progress is always
				// finished and logged before stopping.
				if (expWorker.CancellationPending)
				{
					e.Cancel = true;
					break;
				}
				oggCnt++;
				k.WriteTags(false, true, true, out msg, out err);
				// A non-empty msg means the track's tags were written, and its text goes to the
				// log. Otherwise a non-empty err counts as an error. A track with neither counts
				// only as scanned.
				if (msg != "")
				{
					ogg++;

					fpath = k.FullPath;

					expLog.WriteLine(String.Format("[{1}] {0}", HTMLGenerator.musoPath(fpath), oggCnt));
					expLog.Write(msg);
				}
				else if (err != "")
				{
					errors++;

					fpath = k.FullPath;

					expLog.WriteLine(String.Format("[{1}] {0}", HTMLGenerator.musoPath(fpath), oggCnt));
					expLog.WriteLine(String.Format(". ERROR {0}", err));
				}

				// Percent is scanned × 100 / total, for example 250 of 1000 gives 25. With no
				// tracks the loop body never runs, so there is no division by zero.
				expWorker.ReportProgress((oggCnt * 100 / oggMax), new int[] { oggCnt, oggMax, ogg, errors });
			}

			expLog.WriteLine("");
			expLog.WriteLine(String.Format("{0} tracks scanned", oggCnt));
			expLog.WriteLine(String.Format("{0} tracks updated", ogg));
			expLog.WriteLine(String.Format("{0} update errors", errors));
			TimeSpan t = DateTime.Now - start;
			expLog.WriteLine("Total time " + t.ToString());
			// e.Cancel is set when the loop stops on CancellationPending, so the final 100% report
			// runs only for a run that was not cancelled.
			if (e.Cancel)
			{
				expLog.WriteLine("(cancelled)");
			}
			else
			{
				expWorker.ReportProgress(100, new int[] { oggCnt, oggMax, ogg, errors });
			}
			// The counts array is always set, but the completion handler ignores it when the run
			// was cancelled.
			e.Result = new int[] { oggCnt, oggMax, ogg, errors };
	    }
		}
}
