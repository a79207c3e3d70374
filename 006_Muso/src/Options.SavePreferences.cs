/*
 * Copies the Options form's controls into the application settings store and persists them, and
 * decides how the modal dialog closes. When the save link is clicked, doClose runs
 * SavePreferences, which writes every setting, updates custom tag rows, prunes empty equivalence
 * rows, then saves settings, watch folders and theme opacity. doClose then saves the reference and
 * tag data and turns the RescanOnClose and ReshowOnClose flags into a DialogResult. Those flags
 * are set by value-changed handlers. The draw*Sample handlers refresh font previews, and
 * OnSelectTab binds reference grids the first time their tab is shown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using MP3db;
using CustomFunctions;

namespace Muso
{
	public partial class Options : Form
	{
		/// <summary>
		/// Assigns each Settings.Default property from its control, then calls Save() once at the
		/// end, so nothing persists unless the whole method gets that far. EquivalencePaths and
		/// HQEquivalencePaths are assigned here and again after pruning below.
		/// </summary>
		private void SavePreferences()
		{
			Properties.Settings.Default.AlbumsInSet = (int)albumsInSet.Value;
			Properties.Settings.Default.AlbumQualification = (int)AlbumMinTracks.Value;
			Properties.Settings.Default.AlbumQualificationDuration = (int)AlbumMinDuration.Value;
			Properties.Settings.Default.headingFont = headingFont.Text;
			Properties.Settings.Default.headingFontSize = headingSize.Value;
			Properties.Settings.Default.headingCase = headingCase.Text;
			Properties.Settings.Default.artistFont = artistFont.Text;
			Properties.Settings.Default.artistFontSize = artistSize.Value;
			Properties.Settings.Default.artistCase = artistCase.Text;
			Properties.Settings.Default.composerFont = composerFont.Text;
			Properties.Settings.Default.composerFontSize = composerSize.Value;
			Properties.Settings.Default.composerCase = composerCase.Text;
			Properties.Settings.Default.albumFont = albumFont.Text;
			Properties.Settings.Default.albumFontSize = albumSize.Value;
			Properties.Settings.Default.albumCase = albumCase.Text;
			Properties.Settings.Default.webFont = webFont.Text;
			Properties.Settings.Default.webFontSize = webSize.Value;
			Properties.Settings.Default.sampleHeadingText = headingSample.Text;
			Properties.Settings.Default.sampleAlbumText = albumSample.Text;
			Properties.Settings.Default.sampleArtistText = artistSample.Text;
			Properties.Settings.Default.sampleWebText = webSample.Text;

			Properties.Settings.Default.playerItunes = cbiTunes.Checked;
			Properties.Settings.Default.playerSS = cbSlimserver.Checked;
			Properties.Settings.Default.playerFoobar = cbFoobar.Checked;
			Properties.Settings.Default.playerHQ = cbHqp.Checked;
			Properties.Settings.Default.HQFolder = hqp_folder.Text;
			Properties.Settings.Default.ffmpeg_path = ffmpeg_path.Text;
			Properties.Settings.Default.HQBuffer = hqBuffer.Text;
			Properties.Settings.Default.HQConfig = hqConfig.Checked;
			Properties.Settings.Default.HQServer = hqp_server.Text;
			HQPlayer.musoConfig = hqConfig.Checked;
			Properties.Settings.Default.playerDefault = cbDefaultPlayer.Checked;
			Properties.Settings.Default.DefaultBuffer = defaultBuffer.Text;
			Properties.Settings.Default.xmlPath =xmlPath.Text;
			Properties.Settings.Default.ssHost = SSHost.Text;
			Properties.Settings.Default.ssPort = (int)SSPort.Value;
			Properties.Settings.Default.wsPort = (int)WSPort.Value;
			Properties.Settings.Default.ssPlatform = ssPlatform.Text;
			Properties.Settings.Default.fileTypes = fileTypes.Text;

			Properties.Settings.Default.checkMetadataUpdate = checkMetadataUpdate.Checked;
			Properties.Settings.Default.startupQuickScan = startupQuickScan.Checked;
			Properties.Settings.Default.sbsMaster = sbsMaster.Checked;
			Properties.Settings.Default.tagMaster = tagMaster.Checked;

			Properties.Settings.Default.preserveSourceDate = preserveSourceDate.Checked;
			// Stores which radio option is chosen as an index: 0 when preserveSourceDateFile is
			// checked, otherwise 1. The LMS setting below works the same way.
			Properties.Settings.Default.preserveSourceDateSetting = preserveSourceDateFile.Checked ? 0:1;
			Properties.Settings.Default.preserveSourceDateLMS = preserveSourceDateLMS.Checked;
			Properties.Settings.Default.preserveSourceDateLMSSetting = preserveSourceDateLMSAdded.Checked ? 0:1;

			Properties.Settings.Default.autoWeb = autoWeb.Checked;
			Properties.Settings.Default.fileSpec = fileSpec.Text;
			Properties.Settings.Default.fileSpecDisk = fileSpecDisk.Text;

			Properties.Settings.Default.secUser = secUser.Text;
			Properties.Settings.Default.secPass = secPass.Text;
			
			Properties.Settings.Default.feedSort = feedSort.Checked;
			// Joins the six tag boxes with '|' and keeps empty boxes, so each position survives.
			// For example, only the first two filled as "A" and "B" gives "A|B||||".
			Properties.Settings.Default.feedSortTags = feedSortTag1.Text + '|' + feedSortTag2.Text + '|' + feedSortTag3.Text
				+ '|' + feedSortTag4.Text + '|' + feedSortTag5.Text + '|' + feedSortTag6.Text;
			
			// amazonServer is the form field that idm() sets from the country radio buttons, not a
			// control value.
			Properties.Settings.Default.amazonServer = amazonServer;
			Properties.Settings.Default.LastFmLookup = lastfmlookup.Checked;
			
			Properties.Settings.Default.LyricsURLs = lyricsURLs.Text;
			Properties.Settings.Default.openLog = openLog.Checked;

			Properties.Settings.Default.previewImport = previewImport.Checked;

			Properties.Settings.Default.EquivalencePaths = MyMusic.Equivalences;
			Properties.Settings.Default.HQEquivalencePaths = MyMusic.HQEquivalences;
			// Only the first playlist grid row is read, and only when the grid has rows. Its two
			// prefix cells become the playlist folder settings.
			if(plGrid.Rows.Count>0)
			{
				Properties.Settings.Default.playlistsFolder = plGrid.Rows[0].Cells["musoPrefix"].Value.ToString();
				Properties.Settings.Default.sbsPlaylistsFolder = plGrid.Rows[0].Cells["scPrefix"].Value.ToString();
			}
			
			Properties.Settings.Default.itemSeparator = itemSeparator.Text;
			
			Properties.Settings.Default.otherAlbumsArtwork = showArtworkOther.Checked;
			Properties.Settings.Default.copyArt = copyArt.Checked;
			
			Properties.Settings.Default.ignorePrefix = ignorePrefix.Text;
			Properties.Settings.Default.privateDB = privateDB.Checked;
			Properties.Settings.Default.useTags = useTags.Checked;

			Properties.Settings.Default.useRatings = useRatings.Checked;
			// Maps the rating scale radios to a number: base10 gives 10, base100 gives 100, and
			// anything else gives 5.
			Properties.Settings.Default.scoreBase = base10.Checked ? 10 : (base100.Checked ? 100 : 5);

			Properties.Settings.Default.collateByFolder = collateByFolder.Checked;
			Properties.Settings.Default.classicalSpecialized = classicalSpecialized.Checked;
			Properties.Settings.Default.jazzCategory = jazzCategory.Checked;
			Properties.Settings.Default.audiobookCategory = audiobookCategory.Checked;
			
			Properties.Settings.Default.allowMultipleModes = allowMultipleModes.Checked;
			Properties.Settings.Default.homeWelcome = homeWelcome.Checked;

			Properties.Settings.Default.OpenCollapsed = CollapseTracks.Checked;
			
			Properties.Settings.Default.CloudExpand = cloudExpand.Checked;

			Properties.Settings.Default.Trackstat = trackstat.Checked;
			Properties.Settings.Default.Reflection = reflection.Checked;
			
			Properties.Settings.Default.ArtworkBackground = ArtworkBackground.Checked;
			Properties.Settings.Default.TextThumb = textThumb.Checked;

			Properties.Settings.Default.TimeLine = timeline.Checked;
			
			Properties.Settings.Default.autoRefreshPlaylist = autoRefreshPlaylist.Checked;
			Properties.Settings.Default.AnimationEffects = animationEffects.Checked;

			Properties.Settings.Default.ssAutoSynch = cbAutoSych.Checked;
			Properties.Settings.Default.DailyLMS = cbDaily.Checked;
			// The cast requires the items in cbDailyTime to be DateTime values.
			Properties.Settings.Default.DailyLMSTime = (DateTime)cbDailyTime.SelectedItem;
			Properties.Settings.Default.CacheLMSDB = cbCacheDB.Checked;
			Properties.Settings.Default.ImportCueLMS = cbImportCueLMS.Checked;

			Properties.Settings.Default.NoArtistGroup = noArtistsGroupName.Text;
			Properties.Settings.Default.NoArtistGroupShow = noArtistShow.Checked;

			Properties.Settings.Default.magicNumber = (int)magicNumber.Value ;

			Properties.Settings.Default.showSplash = showSplash.Checked;
			
			Properties.Settings.Default.ScreenSaver = showSaver.Checked;
			Properties.Settings.Default.ScreenSaverMins = (int)saverMins.Value;
			Properties.Settings.Default.ScreenSaverFSA = saverFSA.Checked;
			Properties.Settings.Default.ScreenSaverMultiple = saverMultiple.Checked;
			Properties.Settings.Default.ScreenSaverFonts = saverFonts.Checked;


			// A change to the private database choice marks the database as changed and forces a
			// rescan, which doClose reports as DialogResult.Yes.
			if(this.privateDb != this.privateDB.Checked)
			{
				changedDatabase = true;
				RescanOnClose = true;
			}
			Properties.Settings.Default.DbPath = dbPath.Text;

			Properties.Settings.Default.customTags = cbCustom.Checked;

			// Custom tags are numbered 1 to 15, and each number has its own controls found by name
			// suffix, such as FormatValue3 and ce3. An existing row is written only in the columns
			// that differ from its stored value, with a null column compared as "" or false.
			for (int i=1;i<=15;i++)
			{
				MusicDB.CustomTagsRow cRow = MyMusic.MusicDatabase.CustomTags.FindByCustomTagNo(i);

				TextBox formatValueBox = (TextBox)customBox.Controls["FormatValue"+ i.ToString()];
				TextBox headerBox = (TextBox)customBox.Controls["customTagHeading"+ i.ToString()];
				ComboBox fieldCombo = (ComboBox)customBox.Controls["customTagCol"+ i.ToString()];
				CheckBox existBox = (CheckBox)customBox.Controls["ce"+ i.ToString()];
				CheckBox hideBox = (CheckBox)customBox.Controls["ch"+ i.ToString()];
				if (cRow != null)
				{
					if (formatValueBox.Text != (cRow.IsFormatValueNull() ? "" : cRow.FormatValue))
						cRow.FormatValue = formatValueBox.Text;
					if (headerBox.Text != (cRow.IsCustomTagHeaderNull() ? "" : cRow.CustomTagHeader))
						cRow.CustomTagHeader = headerBox.Text;
					if (fieldCombo.SelectedItem != null)
					{
						// The field column is left untouched when nothing is selected in the
						// combo.
						if (fieldCombo.SelectedItem.ToString() != (cRow.IsCustomTagFieldNull() ? "" : cRow.CustomTagField))
							cRow.CustomTagField = fieldCombo.SelectedItem.ToString();
					}
					if (existBox.Checked != (cRow.IsMustExistNull() ? false : cRow.MustExist))
						cRow.MustExist = existBox.Checked;
					if (hideBox.Checked != (cRow.IsHideNull() ? false : cRow.Hide))
						cRow.Hide = hideBox.Checked;
				}
				else
				{
					// With no row for number i, a new one is added using the selected field name,
					// or "" when none is selected, plus the box texts.
					MyMusic.MusicDatabase.CustomTags.AddCustomTagsRow(i, fieldCombo.SelectedItem != null ? fieldCombo.SelectedItem.ToString() : "",
						formatValueBox.Text, headerBox.Text, false, formatValueBox.Text, false);
				}
			}			
			
			Properties.Settings.Default.groupHeaderNP = groupHeaderNP.Checked;

			Properties.Settings.Default.remotePort = (int)remotePort.Value;
			Properties.Settings.Default.remoteTagStars = remoteTagRating.Rating;
			Properties.Settings.Default.remoteGenreStars = remoteGenreRating.Rating;
			Properties.Settings.Default.remoteMoreStars = remoteMoreStars.Rating;
			Properties.Settings.Default.remoteTagNum = (int)remoteTagNum.Value;
			Properties.Settings.Default.remoteGenreNum = (int)remoteGenreNum.Value;
			Properties.Settings.Default.remoteMoreNum = (int)remoteMoreNum.Value;

			// Stores the index of the first checked radio among ra0 to ra3, or 4 when none of them
			// is checked.
			Properties.Settings.Default.roleAttributes = 
				ra0.Checked ? 0 :
				ra1.Checked ? 1 :
				ra2.Checked ? 2 :
				ra3.Checked ? 3 : 4; 

			Properties.Settings.Default.ServerMode = serverMode.Checked;
			Properties.Settings.Default.MinimizedServerMode = minimizedServerMode.Checked;

			try
			{
				// Collects equivalence rows whose musoPrefix and scPrefix are both null or empty,
				// then deletes them in a second pass so the Rows collection is not changed while
				// it is being enumerated. AcceptChanges commits the deletions before the table is
				// stored again. An exception is only logged, so the settings save still happens.
				List<Equivalences.EquivalenceRow> dRows = new List<Equivalences.EquivalenceRow>();
				foreach (Equivalences.EquivalenceRow r in MyMusic.Equivalences.Equivalence.Rows)
				{
					if (r.IsmusoPrefixNull() || r.musoPrefix == "")
					{
						if (r.IsscPrefixNull() || r.scPrefix == "")
						{
							dRows.Add(r);
						}
					}
				}

				if (dRows.Count > 0)
				{
					foreach (Equivalences.EquivalenceRow r in dRows)
						r.Delete();
					MyMusic.Equivalences.AcceptChanges();
				}
				Properties.Settings.Default.EquivalencePaths = MyMusic.Equivalences;
			}
			catch(Exception ex)
			{
				LogDebug.WriteLine("Exception saving equivalences: {0}", ex.Message);
			}
			try
			{
				// Same pruning as above, applied to the HQPlayer equivalence table.
				List<Equivalences.EquivalenceRow> dRows = new List<Equivalences.EquivalenceRow>();
				foreach (Equivalences.EquivalenceRow r in MyMusic.HQEquivalences.Equivalence.Rows)
				{
					if (r.IsmusoPrefixNull() || r.musoPrefix == "")
					{
						if (r.IsscPrefixNull() || r.scPrefix == "")
						{
							dRows.Add(r);
						}
					}
				}

				if (dRows.Count > 0)
				{
					foreach (Equivalences.EquivalenceRow r in dRows)
						r.Delete();
					MyMusic.HQEquivalences.AcceptChanges();
				}
				Properties.Settings.Default.HQEquivalencePaths = MyMusic.HQEquivalences;
			}
			catch(Exception ex)
			{
				LogDebug.WriteLine("Exception saving equivalences: {0}", ex.Message);
			}

			Properties.Settings.Default.OptionsFormSize = this.Size;

			// Settings are written first, then watch folders are saved by the scanner, and last
			// the opacity of the selected theme.
			Properties.Settings.Default.Save();
			MP3Scanner.SaveWatchFolders();
			
			saveOpacity(theme.Text);
		}

		
		/// <summary>
		/// Writes the opacity value as a single line to bg_&lt;theme&gt;.txt, but only when
		/// bg_&lt;theme&gt;.png exists, replacing any earlier file. The path is a plain
		/// concatenation, so htmlFolder must end with a separator. For example, theme "Dark" gives
		/// htmlFolder + "bg_Dark.txt".
		/// </summary>
		private void saveOpacity(string theme)
		{
			if(System.IO.File.Exists(htmlFolder+"bg_"+theme+".png"))
			{
				System.IO.StreamWriter w = new System.IO.StreamWriter(htmlFolder+"bg_"+theme+".txt");
				w.WriteLine(opacity.Value);
				w.Close();
			}
		}


		/// <summary>
		/// Changing the album track minimum makes doClose return DialogResult.Yes so the caller
		/// rescans.
		/// </summary>
		private void AlbumMinTracks_ValueChanged(object sender, System.EventArgs e)
		{
			RescanOnClose = true;
		}

		private void AlbumMinDuration_ValueChanged(object sender, System.EventArgs e)
		{
			RescanOnClose = true;
		}

		/// <summary>
		/// Only a redisplay is requested, which doClose reports as Retry when no rescan is pending.
		/// </summary>
		private void albumsInSet_ValueChanged(object sender, System.EventArgs e)
		{
			ReshowOnClose = true;
		}

		

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			// Any result other than Cancel copies the chosen path into the new-folder box. Nothing
			// is added until btnAdd2 is clicked.
			if (vistaFolderBrowserDialog1.ShowDialog() != DialogResult.Cancel)
			{
				newFolder.Text = vistaFolderBrowserDialog1.SelectedPath;
			}
		}


		private void btnDel_Click(object sender, System.EventArgs e)
		{
			// Removes only the first selected row, even when several rows are selected.
			if (dataGridView1.SelectedRows.Count>0)
			{
				dataGridView1.Rows.RemoveAt(dataGridView1.SelectedRows[0].Index);
			}
		}

		/// <summary>
		/// Rebuilds the heading preview. An empty font name falls back to Arial, and the size
		/// control is a percentage of 10pt, so 100 gives 10pt and 150 gives 15pt. A family without
		/// Regular style leaves the old font and shows a warning. The text is reloaded from the
		/// saved setting before the case rule is applied, so repeated redraws do not stack
		/// transforms. "lower" and "UPPER" are matched exactly, and anything else gets InitCap. Any
		/// exception, such as a null SelectedItem, is swallowed.
		/// </summary>
		private void drawHeadingSample(object sender, System.EventArgs e)
		{
			try
			{
				warning.Text="";
				System.Drawing.FontFamily family;

				if (headingFont.SelectedItem.ToString() == "")
					family=new System.Drawing.FontFamily("Arial");
				else 
					family=new System.Drawing.FontFamily(headingFont.SelectedItem.ToString());

				if (family.IsStyleAvailable(System.Drawing.FontStyle.Regular))
				{
					headingSample.Font=new Font(family, 10f*(float)headingSize.Value / 100f);
				}
				else 
				{
					warning.Text="WARNING: " + headingFont.SelectedItem.ToString() + " does not support style 'Regular'";
				}

				headingSample.Text = Properties.Settings.Default.sampleHeadingText;

				if (headingCase.Text == "lower")
					headingSample.Text = headingSample.Text.ToLower();
				else if (headingCase.Text == "UPPER")
					headingSample.Text = headingSample.Text.ToUpper();
				else
					headingSample.Text = GenericFunctions.InitCap(headingSample.Text);
			}
			catch
			{
			}

		}
		
		/// <summary>
		/// Same preview logic as the heading sample, for the artist font, size and case controls.
		/// </summary>
		private void drawArtistSample(object sender, System.EventArgs e)
		{
			try
			{
				warning.Text="";
				System.Drawing.FontFamily family;

				if (artistFont.SelectedItem.ToString() == "")
					family=new System.Drawing.FontFamily("Arial");
				else 
					family=new System.Drawing.FontFamily(artistFont.SelectedItem.ToString());

				if (family.IsStyleAvailable(System.Drawing.FontStyle.Regular))
				{
					artistSample.Font=new Font(family, 10f*(float)artistSize.Value / 100f);
				}
				else 
				{
					warning.Text="WARNING: " + artistFont.SelectedItem.ToString() + " does not support style 'Regular'";
				}

				artistSample.Text = Properties.Settings.Default.sampleArtistText;

				if (artistCase.Text == "lower")
					artistSample.Text = artistSample.Text.ToLower();
				else if (artistCase.Text == "UPPER")
					artistSample.Text = artistSample.Text.ToUpper();
				else
					artistSample.Text = GenericFunctions.InitCap(artistSample.Text);
			}
			catch
			{
			}
		}
		
		/// <summary>
		/// Same preview logic as the heading sample, for the album controls.
		/// </summary>
		private void drawAlbumSample(object sender, System.EventArgs e)
		{
			try
			{
				warning.Text="";
				System.Drawing.FontFamily family;

				if (albumFont.SelectedItem.ToString() == "")
					family=new System.Drawing.FontFamily("Arial");
				else 
					family=new System.Drawing.FontFamily(albumFont.SelectedItem.ToString());

				if (family.IsStyleAvailable(System.Drawing.FontStyle.Regular))
				{
					albumSample.Font=new Font(family, 10f*(float)albumSize.Value / 100f);
				}
				else 
				{
					warning.Text="WARNING: " + albumFont.SelectedItem.ToString() + " does not support style 'Regular'";
				}
				albumSample.Text = Properties.Settings.Default.sampleAlbumText;

				if (albumCase.Text == "lower")
					albumSample.Text = albumSample.Text.ToLower();
				else if (albumCase.Text == "UPPER")
					albumSample.Text = albumSample.Text.ToUpper();
				else
					albumSample.Text = GenericFunctions.InitCap(albumSample.Text);

			}
			catch
			{
			}
		}
		
		/// <summary>
		/// Web preview differs from the others: its fallback family is Trebuchet MS, and its text
		/// and case are never changed.
		/// </summary>
		private void drawWebSample(object sender, System.EventArgs e)
		{
			try
			{
				warning.Text="";
				System.Drawing.FontFamily family;

				if (webFont.SelectedItem.ToString() == "")
					family=new System.Drawing.FontFamily("Trebuchet MS");
				else 
					family=new System.Drawing.FontFamily(webFont.SelectedItem.ToString());

				if (family.IsStyleAvailable(System.Drawing.FontStyle.Regular))
				{
					webSample.Font=new Font(family, 10f*(float)webSize.Value / 100f);
				}
				else 
				{
					warning.Text="WARNING: " + webFont.SelectedItem.ToString() + " does not support style 'Regular'";
				}
			}
			catch
			{
			}

		}

		/// <summary>
		/// After confirmation, resets only the five font choices to the first list entry and the
		/// five sizes to 100. Case and sample text stay as they are, and nothing persists until the
		/// options are saved.
		/// </summary>
		private void btnReset_Click(object sender, System.EventArgs e)
		{
			if(MessageBox.Show("This will reset all your Appearance settings to their defaults. Are you sure you want to do this?", 
				"Reset Appearance", MessageBoxButtons.YesNo)==DialogResult.Yes)
			{

				webFont.SelectedIndex = 0;
				headingFont.SelectedIndex = 0;
				artistFont.SelectedIndex = 0;
				composerFont.SelectedIndex = 0;
				albumFont.SelectedIndex = 0;

				webSize.Value = 100;
				headingSize.Value = 100;
				artistSize.Value = 100;
				composerSize.Value = 100;
				albumSize.Value = 100;
			}

		}

		private void Options_Load(object sender, System.EventArgs e)
		{
			InitOptions();
		}

		private void button4_Click(object sender, System.EventArgs e)
		{
			// The chosen path takes effect only after the options are saved and the application
			// restarts, as the message says.
			if(openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				xmlPath.Text = openFileDialog1.FileName;			
				MessageBox.Show("Changes will be reflected next time you start this application.");
			}

		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			// Builds the default iTunes library path under the current user's My Music folder.
			string path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyMusic);
			xmlPath.Text= path + "\\iTunes\\iTunes Music Library.xml";
			MessageBox.Show("Changes will be reflected next time you start this application.");
		}

		private void cbSlimServer_CheckedChanged(object sender, System.EventArgs e)
		{
		}

		private void cbiTunes_CheckedChanged(object sender, System.EventArgs e)
		{
		}

		private void SSPort_ValueChanged(object sender, System.EventArgs e)
		{
		}
		
		/// <summary>
		/// Checks run in this order. An empty path is rejected. A path shorter than 5 characters,
		/// such as "D:\", is treated as a drive root and needs confirmation. A missing folder needs
		/// confirmation only if the path is still allowed. My Documents and the iTunes Music folder
		/// are refused even after confirmation. A duplicate is refused. The comparisons are exact
		/// string matches, so a trailing slash or different case counts as a different path.
		/// </summary>
		private void btnAdd2_Click(object sender, System.EventArgs e)
		{
			if (newFolder.Text == "")
			{
				MessageBox.Show("No path specified.", "Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}
			bool canAdd=true;
			if (newFolder.Text.Length < 5)
				if (MessageBox.Show("Are you sure you want to add a drive root ?\nNOT RECOMMENDED FOR SYSTEM DRIVES!!!\nMay take ages to scan and may pick up temporary internet files.", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
					canAdd = false;

			if (canAdd)
				if (!System.IO.Directory.Exists(newFolder.Text))
					if (MessageBox.Show("Are you sure you want to add path which is not a valid folder ?", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
						canAdd = false;

			if (newFolder.Text == System.Environment.GetFolderPath(Environment.SpecialFolder.Personal))
			{
				MessageBox.Show("Do not add a My Documents folder (will pick up temporary internet files).", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			if (newFolder.Text == System.Environment.GetFolderPath(Environment.SpecialFolder.MyMusic) + "\\iTunes\\iTunes Music")
			{
				MessageBox.Show("Do not add your iTunes Music folder (will pick up new songs organised by library).", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			if (watchFolders.WatchFolders.FindByFolder(newFolder.Text) != null)
			{
				MessageBox.Show("Path already watched.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			else if (canAdd)
			{
				watchFolders.WatchFolders.AddWatchFoldersRow(newFolder.Text, true, true);
			}
		}

		/// <summary>
		/// Shared by the country radio buttons. Unchecking the previous button also raises this
		/// event, so only the newly checked one acts, and nothing happens while the starting flag
		/// is set during initialisation.
		/// </summary>
		private void amazon_CheckedChanged(object sender, System.EventArgs e)
		{
			RadioButton rb = (RadioButton)sender;
			if (!starting && rb.Checked)
				idm();
		}

		/// <summary>
		/// Maps the checked country to a domain suffix, or "" when none is checked. It
		/// reinitialises AlbumDataManager at once, so the change applies even if the dialog is
		/// later cancelled.
		/// </summary>
		private void idm()
		{
			if (uk.Checked)
				amazonServer = ".co.uk";
			else if (us.Checked)
				amazonServer = ".com";
			else if (de.Checked)
				amazonServer = ".de";
			else if (jp.Checked)
				amazonServer = ".co.jp";
			else if (fr.Checked)
				amazonServer = ".fr";
			else if (ca.Checked)
				amazonServer = ".ca";
			else amazonServer = "";
			AlbumDataManager.InitAlbumDataManager(amazonServer, lastfmlookup.Checked);
		}

		private void lnkSaveOptions_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			doClose();



		}

		/// <summary>
		/// Saves preferences first, then the reference database, whose return value says whether a
		/// scan is needed, then the tags. Cached artwork is copied only when copyArt was turned on
		/// in this session. DoEvents lets the status label repaint before the blocking copy. The
		/// result follows a priority: Yes for a rescan, then Retry for a redisplay, otherwise OK.
		/// Setting DialogResult closes the modal form.
		/// </summary>
		private void doClose()
		{
			SavePreferences();

			bool needScan = MyMusic.SaveReferenceDB();

			SaveTags();

			MyMusic.CopyArt = copyArt.Checked;

			if (copyArt.Checked && !origCopyArt)
			{
				status.Text = "Copying cached artwork to album folders (please wait) ...";
				System.Windows.Forms.Application.DoEvents();
				Cursor.Current = Cursors.WaitCursor;
				AlbumDataManager.CopyCachedArtwork();
				status.Text = "Done.";
				Cursor.Current = Cursors.Default;
				System.Windows.Forms.Application.DoEvents();

			}
			if (RescanOnClose || needScan)
			{
				DialogResult = DialogResult.Yes;
				return;
			}

			if (ReshowOnClose)
			{
				DialogResult = DialogResult.Retry;
				return;
			}

			DialogResult = DialogResult.OK;
		}

		private void lnkCancelOptions_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// Closes without saving any control values.
			DialogResult = DialogResult.Cancel;
		}

		private void button5_Click(object sender, System.EventArgs e)
		{
			// Fills the new-folder box from the network folder picker. Adding it still needs
			// btnAdd2.
			newFolder.Text = NetworkFolders.GetNetworkFolder();
		}

		private void newFolder_TextChanged(object sender, System.EventArgs e)
		{
			// The Add button is enabled only while the path box holds text.
			btnAdd2.Enabled = !string.IsNullOrEmpty(newFolder.Text);
		}

		private void theme_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Reloads the wallpaper for the new theme and requests a redisplay on close.
			GetThemeWallpaper();
			ReshowOnClose = true;
		}

		private void tabPage2_Click(object sender, System.EventArgs e)
		{

		}

		private void checkBox3_CheckedChanged(object sender, System.EventArgs e)
		{

		}

		private void checkBox6_CheckedChanged(object sender, System.EventArgs e)
		{

		}

		/// <summary>
		/// Binds grids only on the first visit to a tab, detected by a null DataSource. Before the
		/// sort grid is bound, null selected and imported flags on ArtistSort rows default to true.
		/// The composer grid sets column weights by position and hides the sixth column, so this
		/// depends on the Composer table's column order.
		/// </summary>
		private void OnSelectTab(string name)
		{
			if(name == "pageNameSort" && sortGrid.DataSource == null)
			{
				foreach (MusicDB.ArtistSortRow r in MyMusic.MusicDatabase.ArtistSort.Rows)
				{
					if (r.IsselectedNull())
						r.selected = true;
					if (r.IsimportedNull())
						r.imported = true;
				}
				sortGrid.SuspendLayout();
				sortGrid.DataSource=MyMusic.MusicDatabase.ArtistSort;
				sortGrid.Columns["selected"].HeaderText="Use";
				sortGrid.Columns["selected"].DisplayIndex = 0;
				sortGrid.ResumeLayout();
				sortGrid.Columns["selected"].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
				sortGrid.Columns["imported"].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			}
			if(name == "pageCategories" && composerView.DataSource == null)
			{		
				composers = new DataView(MyMusic.ReferenceDatabase.Composer);
				composers.Sort="Sort";
				composerView.DataSource=composers;
				composerView.Columns[0].FillWeight=100;
				composerView.Columns[1].FillWeight=70;
				composerView.Columns[2].FillWeight=20;
				composerView.Columns[3].FillWeight=20;
				composerView.Columns[4].FillWeight=20;
				composerView.Columns[5].Visible=false;

				DataView periods = new DataView(MyMusic.ReferenceDatabase.ClassicalPeriod);
				periods.Sort="Start Date";
				periodView.DataSource=periods;
				periodView.Columns[0].FillWeight=100;
				periodView.Columns[1].FillWeight=40;
				periodView.Columns[2].FillWeight=40;

				DataView classicalGenres = new DataView(MyMusic.ReferenceDatabase.ClassicalGenre);
				classicalGenreView.DataSource=classicalGenres;
				
				DataView jazzGenres = new DataView(MyMusic.ReferenceDatabase.JazzGenre);
				jazzGenreView.DataSource=jazzGenres;

				DataView audiobookGenres = new DataView(MyMusic.ReferenceDatabase.AudiobookGenre);
				audiobookGenreView.DataSource=audiobookGenres;
				
			}

		}

	}
}
