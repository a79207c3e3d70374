/*
 * Builds the hierarchical browse view: menus let the user pick a chain of grouping levels, and the
 * albums are grouped by the first level into a WinForms tree and an HTML list shown in an embedded
 * browser. Clicking a cascading menu item walks its Tag chain back to the root to get the level
 * IDs. linkBrowseHierarchical stores them in hierLevels and calls hier_BuildTree, which groups
 * albums by the first level, prunes them by the active filters and emits one tree node and one
 * list item per non-empty group. _index, _treeNodes and _treeNodeIndexes tie each HTML item id to
 * its TreeNode, so expandNode and selectNode can map script calls back to the tree. The file also
 * holds a background tag-export worker, the Squeezebox power icon and the statistics page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using CustomControlLibrary;
using CustomFunctions;
using MP3db;
using Muso.Properties;


namespace Muso
{
    public partial class BrowserForm : Form
    {

        #region static export functions

				/// <summary>
				/// DoWork handler for expWorker: writes tags for every track in MyMusic._tracks,
				/// logs each change or error and reports progress. It stops early when cancellation
				/// is requested.
				/// </summary>
				void static_DoWork(object sender, DoWorkEventArgs e)
				{
					DateTime startTime = DateTime.Now;
					string logFolder = Path.Combine(MyMusic.SharedMusoFolder, @"logs\");
					Directory.CreateDirectory(logFolder);
					// Each run gets its own log, named from the start time to the second, e.g.
					// tagExport_240102_153000.log.
					expLogPath = logFolder + "tagExport_" + DateTime.Now.ToString("yyMMdd_HHmmss") + ".log";
					expLog = new StreamWriter(expLogPath, false, Encoding.Default);
					expLog.WriteLine("STATIC TAG EXPORT LOG");
					expLog.WriteLine();
					// oggMax is the divisor for the progress percentage; with zero tracks the loop
					// body never runs, so no division by zero occurs.
					oggMax = MyMusic._tracks.Count;
					expLog.WriteLine(string.Format("{0} files to scan:", oggMax));
					oggCnt = 0;
					int updC = 0;
					int errC = 0;
				
					this.processStarted = System.DateTime.Now;
					foreach (Track track in MyMusic._tracks.Values)
					{
						// Cancellation is checked before each track, so the track in progress
						// always finishes and is counted.
						if (expWorker.CancellationPending)
						{
							break;
						}
						oggCnt++;
						string changes;
						string error;
						track.WriteTags(true, false, true, out changes, out error);
						// Non-empty changes mean tags were written and count as an update. error is
						// looked at only when nothing was written, so one track never counts as
						// both.
						if (changes != "")
						{
							updC++;
							expLog.WriteLine(string.Format("[{1}] {0}", HTMLGenerator.musoPath(track.FullPath), oggCnt));
							expLog.Write(changes);
						}else if (error != "")
            {
							errC++;
							expLog.WriteLine(string.Format("[{1}] {0}", HTMLGenerator.musoPath(track.FullPath), oggCnt));
							expLog.WriteLine(string.Format(". ERROR {0}", error));
						}
						// Percent uses integer division, e.g. 37 of 200 tracks gives 3700/200 =
						// 18. The state array is always ordered scanned, total, updated, errors.
						expWorker.ReportProgress((oggCnt * 100) / oggMax, new int[] { oggCnt, oggMax, updC, errC });
					}
					expLog.WriteLine("");
					expLog.WriteLine(string.Format("{0} tracks scanned", oggCnt));
					expLog.WriteLine(string.Format("{0} tracks updated", updC));
					expLog.WriteLine(string.Format("{0} update errors", errC));
					TimeSpan duration = DateTime.Now - startTime;
					expLog.WriteLine("Total time " + duration);
					// After a cancel the loop has already broken, so the log is marked and no 100%
					// report is sent. Only a completed run reports 100.
					if (expWorker.CancellationPending)
					{
						expLog.WriteLine("(cancelled)");
					}
					else
					{
						expWorker.ReportProgress(100, new int[] { oggCnt, oggMax, updC, errC });
					}
					// The result carries the same four counts as the progress reports.
					e.Result = new int[] { oggCnt, oggMax, updC, errC };
				}
        #endregion
        #region Player icon / stats

        /// <summary>
        /// Acts only when the current player setting is SQUEEZEBOX. There Player is cast to
        /// SlimServerPlayer, its power is toggled and the icon is redrawn from the new state.
        /// </summary>
        private void playerIcon_Click(object sender, EventArgs e)
        {
            if (Properties.Settings.Default.currentPlayer == "SQUEEZEBOX")
            {
                SlimServerPlayer lp = (SlimServerPlayer)Player;
                lp.TogglePower();
                refreshLMSpower();
            }
        }

        /// <summary>
        /// Power counts as on only if the player is connected; the &amp;&amp; skips the PoweredOn
        /// query on a disconnected player. Tag keeps "1" or "0" alongside the icon image.
        /// </summary>
        private void refreshLMSpower()
        {
            if (Properties.Settings.Default.currentPlayer == "SQUEEZEBOX")
            {
                bool isOn = Player.IsConnected() && ((SlimServerPlayer)Player).PoweredOn();
                playerIcon.Image = isOn ? Muso.Properties.Resources.logitech : Muso.Properties.Resources.logitech_off;
                LogDebug.WriteLine("In UI power = {0}", isOn);
                if (isOn)
                {
                    playerIcon.Tag = "1";
                }
                else
                {
                    playerIcon.Tag = "0";
                }
            }
        }

        private void libraryStatisticsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            showStats(true);
        }


				/// <summary>
				/// Shows the statistics page in the secondary browser and marks it as the current
				/// secondary page.
				/// </summary>
				private void showStats(bool addToTrail)
				{
					string localURL = hgen.StatsHTML();
					// Navigates only when the browser is not already on the stats file. Refresh
					// runs every time, so the same URL is still reloaded and picks up any
					// regenerated content.
					if (secondBrowser.Url == null || secondBrowser.Url.LocalPath != localURL)
					{
						secondBrowser.Navigate(new Uri(localURL));
					}
					secondBrowser.Refresh();
					showBrowser((int)BrowserPage.Secondary);
					// The page type and an empty id are set before RecordTrail runs, so when
					// addToTrail is true the trail is recorded only after this page has been set
					// as current.
					b2_type = b2pageType.statsPage;
					b2_id = "";
					if (addToTrail)
					{
						RecordTrail();
					}
				}

				/// <summary>
				/// Maps a stats type to a GroupField by name, e.g. "Gallery" gives
				/// NoGroupingGallery. A name with no matching enum member makes Enum.Parse throw.
				/// </summary>
				public void clickStats(string statsType)
				{
					GroupCollection.GroupField gf = (GroupCollection.GroupField)Enum.Parse(typeof(GroupCollection.GroupField), "NoGrouping" + statsType.ToString());
					linkBrowse(gf);
				}
        #endregion
        #region Browse menu

        private void byPerformerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            linkBrowse(GroupCollection.GroupField.Soloist);
        }

        private void byArtistToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            linkBrowse(GroupCollection.GroupField.Artist);
        }

        private void byGenreToolStripMenuItem_Click(object sender, EventArgs e)
        {
            linkBrowse(GroupCollection.GroupField.Genre);
        }

        private void byMonthAddedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            linkBrowse(GroupCollection.GroupField.MonthAdded);
        }

        private void byComposerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            linkBrowse(GroupCollection.GroupField.Composer);
        }

        private void byBandEnsembleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            linkBrowse(GroupCollection.GroupField.Band);
        }

        private void byYearToolStripMenuItem_Click(object sender, EventArgs e)
        {
            linkBrowse(GroupCollection.GroupField.Year);
        }

        private void byConductorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            linkBrowse(GroupCollection.GroupField.Conductor);
        }


        private void galleryViewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            linkBrowse(GroupCollection.GroupField.NoGroupingGallery);
        }

				/// <summary>
				/// Rebuilds the top hierarchy submenu every time it opens, so mode and custom-tag
				/// settings changed since the last opening are reflected.
				/// </summary>
				private void hierarchyToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
				{
					attach((ToolStripMenuItem)sender);
				}

				/// <summary>
				/// Fills a new ContextMenuStrip with one item per grouping level and makes it mi's
				/// dropdown. It is used for the top menu and, through mi_cascade, for every deeper
				/// level. Conductor and the two classical levels appear only in classical mode;
				/// Album Score appears only when ratings are in use.
				/// </summary>
				private void attach(ToolStripMenuItem mi)
				{
					LogDebug.WriteLine("ATTACH " + mi.Text);
					ContextMenuStrip cms = new ContextMenuStrip();
					attachItem(mi, cms, "GENRE", "by Genre");
					attachItem(mi, cms, "ARTST", "by Artist");
					attachItem(mi, cms, "COMPO", "by Composer");
					attachItem(mi, cms, "YEAR_", "by Year");
					attachItem(mi, cms, "MONTH", "by Month Added");
					if (MyMusic.ModeC)
					{
						attachItem(mi, cms, "CONDU", "by Conductor");
						attachItem(mi, cms, "CLASH", "by Classical Homeland");
						attachItem(mi, cms, "CLASP", "by Classical Period");
					}
					attachItem(mi, cms, "PERFO", "by Performer");
					attachItem(mi, cms, "BAND_", "by Band/Ensemble");
					attachItem(mi, cms, "GRPHD", "by Group Header");
					attachItem(mi, cms, "LABEL", "by Label");
					attachItem(mi, cms, "ALBUM", "by Album Name");
					attachItem(mi, cms, "COMME", "by Comment");
					if (MyMusic.UseRatings)
					{
						attachItem(mi, cms, "SCORE", "by Album Score");
					}
					if (Properties.Settings.Default.customTags)
					{
						try
						{
							// Custom tags 1 to 15 are offered only if they have a format value or
							// a header and a field named CustomN. The menu ID is zero-padded, e.g.
							// Custom7 becomes CUS07.
							for (int i = 1; i <= 15; i++)
							{
								MusicDB.CustomTagsRow row = MyMusic.MusicDatabase.CustomTags.FindByCustomTagNo(i);
								if (row != null)
								{
									if (!row.IsFormatValueNull() && row.FormatValue != "" || (!row.IsCustomTagHeaderNull() && row.CustomTagHeader != ""))
									{
										if (!row.IsCustomTagFieldNull())
										{
											string CustomTagField = row.CustomTagField;
											if (CustomTagField.StartsWith("Custom"))
											{
												int n = int.Parse(CustomTagField.Replace("Custom", ""));
												// With no header the caption is the bare field name;
												// otherwise it reads e.g. "by Mood (Custom7)".
												string caption = (row.IsCustomTagHeaderNull() || row.CustomTagHeader == "") ? CustomTagField : "by " + row.CustomTagHeader + " (" + CustomTagField + ")";
												attachItem(mi, cms, "CUS" + n.ToString("00"), caption);
											}
										}
									}
								}
							}
						}
						catch { }
					}
					// The catch wraps the whole loop, so a failure on one tag skips the remaining
					// custom tags, but these last fixed items are still added.
					attachItem(mi, cms, "ALBAR", "by Album Artist");
					attachItem(mi, cms, "FTBIT", "by Filetype / Bitrate");
					mi.DropDown = cms;
				}

				/// <summary>
				/// Adds one level item unless an item with the same label already sits on the path
				/// from parent up through OwnerItem. A level therefore cannot repeat within one
				/// chain, e.g. under "by Genre" there is no second "by Genre".
				/// </summary>
				void attachItem(ToolStripMenuItem parent, ContextMenuStrip strip, string attID, string label)
				{
					ToolStripItem pc;
					for (pc = parent; pc != null; pc = pc.OwnerItem)
					{
						if (pc.Text == label)
						{
							return;
						}
					}
					ToolStripMenuItem tsmi = new ToolStripMenuItem(label);
					tsmi.Image = global::Muso.Properties.Resources.blugo2;
					tsmi.Name = attID;
					// hierarchyMenu is only the starting dropdown; when this item's submenu opens,
					// mi_cascade runs attach and replaces it with a fresh strip for the next
					// level.
					tsmi.DropDown = hierarchyMenu;
					tsmi.ToolTipText = "Click to Select, hover to expand further options";
					tsmi.DropDownOpening += mi_cascade;
					tsmi.DropDownItemClicked += mi_DropDownItemClicked;
					tsmi.MouseUp += mi_MouseUp;
					// Mono's menu item reports no mouse release once its submenu is open, only the click
					if (Type.GetType("Mono.Runtime") != null)
						tsmi.Click += (o, e) => mi_MouseUp(o, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
					// Tag points to the item whose submenu holds this one; mi_MouseUp follows
					// these links to rebuild the chosen path.
					tsmi.Tag = parent;
					strip.Items.Add(tsmi);
				}

				void mi_cascade(object sender, EventArgs e)
				{
					attach((ToolStripMenuItem)sender);
				}

				void mi_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
				{
				}

				/// <summary>
				/// A left release on any level item selects the path that ends at it. Names are
				/// collected leaf first, then reversed into root-to-leaf order.
				/// </summary>
				private void mi_MouseUp(object sender, MouseEventArgs e)
				{
					if (e.Button == MouseButtons.Left)
					{
						hierarchyToolStripMenuItem.HideDropDown();
						List<string> hl = new List<string>();

						ToolStripItem tsmi = (ToolStripItem)sender;
						hl.Add(tsmi.Name);
						// An ancestor's Name is added only if that ancestor has a Tag of its own,
						// so the outermost item of the chain, the one without a Tag, adds no
						// level. E.g. clicking "by Year" under "by Genre" yields ["GENRE",
						// "YEAR_"].
						while (tsmi.Tag != null && tsmi.Tag is ToolStripItem)
						{
							tsmi = (ToolStripItem)tsmi.Tag;
							if (tsmi.Tag != null)
							{
								hl.Add(tsmi.Name);
							}
						};
						hl.Reverse();

						linkBrowseHierarchical(hl, new List<string>(), true);
						saveMRU();
					}
				}

				/// <summary>
				/// hierLevels and hierValues are set and hierGroup is cleared before the tree is
				/// built, because hier_BuildTree reads hierLevels[0]. The browser is then switched
				/// to hierarchy mode and the trail is optionally recorded.
				/// </summary>
				void linkBrowseHierarchical(List<string> defaultLevels, List<string> defaultValues, bool recordTrail)
				{
					hierLevels = defaultLevels;
					hierValues = defaultValues;
					Cursor.Current = Cursors.WaitCursor;
					hierGroup = null;
					hier_BuildTree();
					showAlbums(GroupCollection.GroupField.NoGroupingHierarchy, true, false, true);
					if (recordTrail)
					{
						RecordTrail();
					}
					Cursor.Current = Cursors.Default;
				}
				#endregion
        #region Hierarchy

				/// <summary>
				/// Hashtable.Add throws on a duplicate id; the tables are recreated at the start of
				/// each hier_BuildTree, so every id is registered once per build.
				/// </summary>
				private void registerHLookup(string id, string name, string column)
				{
					lookupNameById.Add(id, name);
					lookupColumnById.Add(id, column);
				}

				/// <summary>
				/// Trims each id, drops blank ones and replaces known ids by their display name;
				/// unknown ids pass through. E.g. ["GENRE", " ", "XYZ"] gives ["Genre", "XYZ"].
				/// </summary>
				List<string> TranslateToNames(List<string> ids)
				{
					List<string> result = new List<string>();
					foreach (string id in ids)
					{
						if (!string.IsNullOrEmpty(id.Trim()))
						{
							if (lookupNameById.Contains(id.Trim()))
								result.Add(lookupNameById[id.Trim()].ToString());
							else
								result.Add(id.Trim());
						}
					}
					return result;
				}

				/// <summary>
				/// Groups the albums by hierLevels[0], removes albums that fail the current filters
				/// and shows one top-level node per non-empty group. Then it sends the matching
				/// HTML list to treeBrowser. Child levels are not built here; each node only gets a
				/// "..." placeholder.
				/// </summary>
				void hier_BuildTree()
				{
					winTreeView1.SuspendLayout();
					winTreeView1.Visible = false;
					winTreeView1.Nodes.Clear();

					// The lookup tables must be filled before the header text is set below, since
					// that line reads lookupNameById[hierLevels[0]].
					lookupNameById = new System.Collections.Hashtable();
					lookupColumnById = new System.Collections.Hashtable();
					registerHLookup("ARTST", "Artist", "Artist");
					registerHLookup("GENRE", "Genre", "Genre");
					registerHLookup("MONTH", "Month Added", "DateAdded");
					registerHLookup("YEAR_", "Year", "Year");
					registerHLookup("COMPO", "Composer", "Composer");
					registerHLookup("CLASP", "Classical Period", "ClassicalPeriod");
					registerHLookup("CLASH", "Classical Homeland", "ClassicalHomeland");
					registerHLookup("BAND_", "Band/Ensemble", "Band");
					registerHLookup("PERFO", "Performer", "Soloist");
					registerHLookup("CONDU", "Conductor", "Conductor");
					registerHLookup("LABEL", "Label", "Label");
					registerHLookup("GRPHD", "Group Header", "GroupHeader");
					registerHLookup("ALBUM", "Album Name", "Album");
					registerHLookup("COMME", "Comment", "Comment");
					if (MyMusic.UseRatings)
					{
						registerHLookup("SCORE", "Album Score", "Rating");
					}

					// Unlike in attach, each custom tag has its own try, so one bad row is logged
					// and skipped while the others are still registered.
					if (Properties.Settings.Default.customTags)
					{
						for (int i = 1; i <= 15; i++)
						{
							try
							{
								MusicDB.CustomTagsRow row = MyMusic.MusicDatabase.CustomTags.FindByCustomTagNo(i);
								if (row != null)
								{
									if (!row.IsFormatValueNull() && row.FormatValue != "" || (!row.IsCustomTagHeaderNull() && row.CustomTagHeader != ""))
									{
										if (!row.IsCustomTagFieldNull())
										{
											string CustomTagField = row.CustomTagField;
											LogDebug.WriteLine(". " + i.ToString() + " " + CustomTagField);
											if (CustomTagField.StartsWith("Custom"))
											{
												int n = int.Parse(CustomTagField.Replace("Custom", ""));
												registerHLookup("CUS" + n.ToString("00"), (row.IsCustomTagHeaderNull() || row.CustomTagHeader == "") ? CustomTagField : row.CustomTagHeader, CustomTagField);
											}
										}
									}
								}
							}
							catch (Exception e)
							{
								LogDebug.WriteLine("Exception registering custom tag {0}: {1}", i, e.Message);
							}
						}
					}
					registerHLookup("ALBAR", "Album Artist", "AlbumArtist");
					registerHLookup("FTBIT", "FileType + Bitrate", "Bitrate");


					// hierSortBy 1 reverses name order. With 2, the name sorts here are skipped
					// because groups are sorted by album count after filtering.
					GroupCollection.ReverseOrder = hierSortBy == 1;
					if (hierLevels[0] == "ARTST")
					{
						_hGroups = MyMusic._artistGroups.Copy();
						if (hierSortBy != 2) { _hGroups.Sort(GroupCollection.GroupField.Artist); }
					}
					else if (hierLevels[0] == "GENRE")
					{
						_hGroups = MyMusic._genreGroups.Copy();
						if (hierSortBy != 2) { _hGroups.SortByName(); }
					}
					else if (hierLevels[0] == "MONTH")
					{
						_hGroups = MyMusic._monthGroups.Copy();
						if (hierSortBy != 2) { _hGroups.Sort(GroupCollection.GroupField.MonthAdded); }
					}
					else if (hierLevels[0] == "YEAR_")
					{
						_hGroups = MyMusic._yearGroups.Copy();
						if (hierSortBy != 2) { _hGroups.Sort(GroupCollection.GroupField.Year); }
					}
					else if (hierLevels[0] == "COMPO")
					{
						_hGroups = MyMusic._composerGroups.Copy();
						if (hierSortBy != 2) { _hGroups.Sort(GroupCollection.GroupField.Composer); }
					}
					else if (hierLevels[0] == "BAND_")
					{
						_hGroups = MyMusic._bandGroups.Copy();
						if (hierSortBy != 2) { _hGroups.Sort(GroupCollection.GroupField.Band); }
					}
					else if (hierLevels[0] == "PERFO")
					{
						_hGroups = MyMusic._soloistGroups.Copy();
						if (hierSortBy != 2) { _hGroups.Sort(GroupCollection.GroupField.Soloist); }
					}
					else if (hierLevels[0] == "CONDU")
					{
						_hGroups = MyMusic._conductorGroups.Copy();
						if (hierSortBy != 2) { _hGroups.Sort(GroupCollection.GroupField.Conductor); }
					}
					else
					{
						// For levels with no precomputed group collection, groups are built by
						// scanning every album.
						_hGroups = new GroupCollection(GroupCollection.GroupField.Hierarchy);

						foreach (Album alb in MyMusic._allAlbums)
						{
							// In pre-filter mode every album passes; otherwise each active mode
							// (classical, rock/pop, jazz, audiobook) requires the album to carry
							// that flag.
							bool preFilterOK = (MyMusic.preFilterMode || (!MyMusic.ModeC || alb.IsClassical) && (!MyMusic.ModeR || alb.IsRockPop) && (!MyMusic.ModeJ || alb.IsJazz) && (!MyMusic.ModeA || alb.IsAudiobook));
							if (preFilterOK)// OK, album modes (classical/jazz etc) are satisfied
							{
								if (alb._albumCategory != Album.AlbumCategory.Composition)
								{
									// Compositions are never grouped. Concert programs are grouped
									// only when fullAlbums is checked.
									if (fullAlbums.Checked || alb._albumCategory != Album.AlbumCategory.ConcertProgram)
									{
										// Studio and mixed albums go into a group's Albums; all
										// other categories go into OtherAlbums. HasAlbum keeps an
										// album from being added twice when several tracks give
										// the same value.
										bool primary = (alb._albumCategory == Album.AlbumCategory.StudioAlbum || alb._albumCategory == Album.AlbumCategory.MixedAlbum);
										if (MyMusic.UseRatings && hierLevels[0] == "SCORE")
										{
											// Scores are bucketed by their whole part, e.g. a
											// rating of 7.5 goes into group "7".
											string val = Math.Floor(alb.Rating).ToString();
											Group grp;
											if (_hGroups.HasGroup(val))
											{
												grp = _hGroups.FindGroup(val);
											}
											else
											{
												grp = new Group(GroupCollection.GroupField.Hierarchy, val, val);
												_hGroups.Add(grp);
											}
											if (primary && !grp.Albums.HasAlbum(alb))
											{
												grp.Albums.Add(alb);
											}
											else if (!primary && !grp.OtherAlbums.HasAlbum(alb))
											{
												grp.OtherAlbums.Add(alb);
											}
										}
										else if (hierLevels[0] == "ALBAR")
										{
											string val = alb.OnlyAlbumArtists.Trim();
											// Multi-artist values are split and re-joined with ",
											// ", and the key is upper-cased, so spelling and case
											// variants of the same list share one group.
											if (val.IndexOfAny(MyMusic.DelimiterString.ToCharArray()) > -1)
											{
												val = string.Join(", ", MyMusic.AllItems(val, false));
											}
											string key = val.ToUpper();
											Group grp;
											if (_hGroups.HasGroup(key))
											{
												grp = _hGroups.FindGroup(key);
											}
											else
											{
												grp = new Group(GroupCollection.GroupField.Hierarchy, val, key);
												_hGroups.Add(grp);
											}
											if (primary && !grp.Albums.HasAlbum(alb))
											{
												grp.Albums.Add(alb);
											}
											else if (!primary && !grp.OtherAlbums.HasAlbum(alb))
											{
												grp.OtherAlbums.Add(alb);
											}
										}
										else if (hierLevels[0] == "CLASH")
										{
											if (alb.IsClassical)
											{
												foreach (string country in MyMusic.Split(alb.ClassicalCountries, false))
												{
													logHierGroup(alb, country, country);
												}
											}
										}
										else if (hierLevels[0] == "CLASP")
										{
											if (alb.IsClassical)
											{
												foreach (string period in MyMusic.Split(alb.ClassicalPeriods, false))
												{
													logHierGroup(alb, period, period);
												}
											}
										}
										else if (hierLevels[0] == "ALBUM")
										{
											logHierGroup(alb, alb.Name, alb.Name);
										}
										else if (hierLevels[0] == "FTBIT")
										{
											if (alb.Tracks().Length > 0 && alb.Tracks()[0].TrackRow != null)
											{
												string val = alb.Tracks()[0].FileTypeSummary;
												// The group key is FileTypeSummary from its tenth
												// character on, while the title keeps the full text.
												// Albums with no tracks or no track row are left
												// out.
												logHierGroup(alb, val, val.Substring(9));
											}
										}
										else
										{
											// For the remaining tag levels every track contributes
											// its value, which is split into items, so one album
											// can join several groups.
											foreach (Track trk in alb.Tracks())
											{
												string rawTagValue = "";
												if (hierLevels[0] == "LABEL")
												{
													rawTagValue = trk.Label;
												}
												else if (hierLevels[0] == "GRPHD")
												{
													rawTagValue = trk.GroupHeader.Trim(new char[] { '=' });
												}
												else if (hierLevels[0] == "COMME")
												{
													rawTagValue = trk.Comment;
												}
												else if (hierLevels[0].StartsWith("CUS"))
												{
													// The zero padding is undone to get the field name,
													// e.g. CUS07 becomes "Custom7".
													string field = "Custom" + hierLevels[0].Substring(3, 2).TrimStart(new char[] { '0' });
													rawTagValue = trk.Custom(field);
												}
												// Only custom tags collect blank values, in a
												// "[blank]" group whose key "zzz" puts it after the
												// named values in key order. Blank labels, group
												// headers or comments are dropped.
												if (rawTagValue.Trim() == "" && hierLevels[0].StartsWith("CUS"))
												{
													rawTagValue = "[blank]";
												}
												if (!string.IsNullOrEmpty(rawTagValue.Trim()))
												{
													foreach (string raw in MyMusic.Split(rawTagValue, false))
													{
														string art = raw.Trim();
														string key = art == "[blank]" ? "zzz" : art.ToUpper();
														Group grp;
														if (_hGroups.HasGroup(key))
														{
															grp = _hGroups.FindGroup(key);
														}
														else
														{
															grp = new Group(GroupCollection.GroupField.Hierarchy, art, key);
															_hGroups.Add(grp);
														}
														if (primary && !grp.Albums.HasAlbum(alb))
														{
															grp.Albums.Add(alb);
														}
														else if (!primary && !grp.OtherAlbums.HasAlbum(alb))
														{
															grp.OtherAlbums.Add(alb);
														}
													}
												}

											}
										}

									}
								}
							}
						}
						// Album-artist groups are always sorted as artists; other scanned levels
						// are sorted by key unless sorting by count.
						if (hierLevels[0] == "ALBAR")
						{
							_hGroups.Sort(GroupCollection.GroupField.Artist);
						}
						else if (hierSortBy != 2)
						{
							_hGroups.SortByKey();
						}
					}

				// Because && binds tighter than ||, filtering runs when any text, tag or rating
				// filter is set, or when both ModeM and pre-filter mode are off.
				if (!string.IsNullOrEmpty(FilterText) || tagsApplied != null || ratingApplied > 0 || ratingZero || !MyMusic.ModeM && !MyMusic.preFilterMode)
				{
					foreach (Group grp in _hGroups)
					{
						// Rejected albums are collected first and removed afterwards, because the
						// collection being enumerated is not changed inside its foreach.
						AlbumCollection notMine = new AlbumCollection();
						foreach (Album alb in grp.Albums)
						{
							if (!HTMLGenerator.ModeFiltered(alb) || !HTMLGenerator.AlbumFiltered(alb, FilterText, tagsApplied, ratingApplied, ratingZero))
							{
								notMine.Add(alb);
							}
						}
						foreach (Album ax in notMine)
						{
							grp.Albums.Remove(ax);
						}
						notMine.Clear();
						foreach (Album alb in grp.OtherAlbums)
						{
							if (!HTMLGenerator.ModeFiltered(alb) || !HTMLGenerator.AlbumFiltered(alb, FilterText, tagsApplied, ratingApplied, ratingZero))
							{
								notMine.Add(alb);
							}
						}
						foreach (Album ax in notMine)
						{
							grp.OtherAlbums.Remove(ax);
						}

					}
				}

				if (hierSortBy == 2)
				{
					// Count sorting happens after filtering, so the order matches the counts that
					// are shown.
					_hGroups.SortByAlbumCount(!fullAlbums.Checked, false);
				}


				foreach (Group g in _hGroups)
				{
					// With fullAlbums checked only primary albums are counted; otherwise other
					// albums are added in. Groups left empty get no node.
					int gsize = fullAlbums.Checked ? g.Albums.Count : (g.Albums.Count + g.OtherAlbums.Count);
					if (gsize > 0)
					{
						string gs = g.GroupTitle;
						if (g._groupType == GroupCollection.GroupField.Composer ||
							g._groupType == GroupCollection.GroupField.Conductor ||
							g._groupType == GroupCollection.GroupField.Soloist)
						{
							gs = AlbumCollection.PersonName(gs);
						}
						TreeNode n = new TreeNode(gs + " (" + gsize + ")");
						n.Tag = g;
						// ImageIndex holds the group's album count, which the HTML step reads back
						// as the count badge.
						n.ImageIndex = gsize;
						if (hierLevels[0] == "SCORE")
						{
							// The "Album Score: " prefix lets _addHTMLChildNode recognise score
							// nodes and draw their title as stars.
							n.Name = "Album Score: " + g.GroupTitle;
							n.ToolTipText = HTMLGenerator.formatScoreHierarchical(g.GroupTitle);
						}
						else
						{
							n.Name = g.GroupTitle;
							n.ToolTipText = n.Name;
						}
						winTreeView1.Nodes.Add(n);
						TreeNode dummyNode = new TreeNode("...");
						// The "..." placeholder child gives the node an expand arrow before its
						// real children exist. _addHTMLChildNode emits nothing for it.
						n.Nodes.Add(dummyNode);
					}
				}

				winTreeView1.ResumeLayout();
				winTreeView1.Visible = true;
				if (winTreeView1.Nodes.Count > 0)
				{
					winTreeView1.SelectedNode = winTreeView1.Nodes[0];
				}

				treeHeader.Text = (string)lookupNameById[hierLevels[0]] + " (count: " + winTreeView1.Nodes.Count.ToString() + ")";
				StringBuilder html = new StringBuilder();
				_treeNodes = new System.Collections.Hashtable();
				_treeNodeIndexes = new System.Collections.Hashtable();
				html.AppendLine("<ul>");
				bool first = true;
				foreach (TreeNode node in winTreeView1.Nodes)
				{

					Group grp = (Group)node.Tag;
					// _index is not reset between builds, so HTML ids stay unique across rebuilds.
					// Both tables are recreated here, so only the current nodes can be found.
					_index++;
					_treeNodes.Add(_index, node);
					_treeNodeIndexes.Add(node, _index);
					// The first letter of the sort title, limited to A to Z, becomes a class such
					// as "letterB"; any other first character gives no letter class.
					char nodeLabel = grp.SortedGroupTitle.Trim().Length > 0 ? grp.SortedGroupTitle.Trim().ToUpper()[0] : ' ';
					if (nodeLabel < 'A' || nodeLabel > 'Z')
					{
						nodeLabel = ' ';
					}
					string nodeText = node.Text.Replace("<", "&lt;").Replace(">", "&gt;");

					// Removes the " (n)" count suffix; the -1 also drops the preceding space, e.g.
					// "Jazz (12)" becomes "Jazz".
					if (nodeText.LastIndexOf("(") > 0)
						nodeText = nodeText.Substring(0, nodeText.LastIndexOf("(") - 1);

					if (hierLevels[0] == "SCORE")
					{
						nodeText = makeStars(int.Parse(nodeText));
					}


					string countIcon = node.ImageIndex > 0 ? string.Format("<span class='count'>{0}</span>", node.ImageIndex) : "";
					// Only the first item gets "selected", matching the tree where Nodes[0] was
					// just selected.
					html.AppendFormat("<li id='i_{0}' class='level_{3} {5}'><span class='treerow{4}'><i class='fa fa-caret-right dot'></i><span class='label'>{1}</span> {2}</span> <ul></ul> </li>", _index, nodeText, countIcon, node.Level, first ? " selected" : "", nodeLabel == ' ' ? "" : "letter" + nodeLabel.ToString());
					first = false;
				}

				html.AppendLine("</ul>");

				// The page scripts are called only once treeBrowser has a loaded document.
				if (treeBrowser.Document != null)
				{
					treeBrowser.Document.InvokeScript("FillNode", new object[] { "ROOT", html.ToString() });
					treeBrowser.Document.InvokeScript("SetHeader", new object[] { treeHeader.Text, hierSortBy });
				}
			}

			/// <summary>
			/// Draws a 0 to 10 rating as five stars worth two points each. A star is empty below
			/// its odd threshold (1, 3, 5, 7, 9), half at it and full above it. E.g. 6 gives three
			/// full and two empty stars, and 7 gives three full, one half and one empty.
			/// </summary>
			private string makeStars(int base10rating)
			{
				StringBuilder sb = new StringBuilder();
				sb.AppendFormat("<i class='fa fa-star{0}'></i>", (base10rating < 1 ? "-o" : (base10rating == 1 ? "-half-o" : "")));
				sb.AppendFormat("<i class='fa fa-star{0}'></i>", (base10rating < 3 ? "-o" : (base10rating == 3 ? "-half-o" : "")));
				sb.AppendFormat("<i class='fa fa-star{0}'></i>", (base10rating < 5 ? "-o" : (base10rating == 5 ? "-half-o" : "")));
				sb.AppendFormat("<i class='fa fa-star{0}'></i>", (base10rating < 7 ? "-o" : (base10rating == 7 ? "-half-o" : "")));
				sb.AppendFormat("<i class='fa fa-star{0}'></i>", (base10rating < 9 ? "-o" : (base10rating == 9 ? "-half-o" : "")));
				return sb.ToString();
			}


			/// <summary>
			/// Returns the HTML list item for a child node and registers it under a new _index, or
			/// "" for the "..." placeholder. Angle brackets become square brackets. Leaves get a
			/// square bullet, "T" nodes get a title row with no caret and all others get a caret.
			/// </summary>
			private string _addHTMLChildNode(TreeNode n, string boxIcon, bool leaf = false, bool addSubNodePlaceholder = false)
			{
				if (n.Text == "...")
				{
					return "";
				}
				else
				{
					_index++;
					_treeNodes.Add(_index, n);
					_treeNodeIndexes.Add(n, _index);
					string notChild = leaf ? "<i class='fa dot'>▪</i>" : (boxIcon == "T" ? "" : "<i class='fa fa-caret-right dot'></i>");
					string extra = (boxIcon == "T" ? "title" : "");
					string nodeText = n.Text.Replace("<", "[").Replace(">", "]");
					if (nodeText.LastIndexOf("(") > 0)
						nodeText = nodeText.Substring(0, nodeText.LastIndexOf("(") - 1);
                    if (n.Name.StartsWith("Album Score: "))
                    {
                        nodeText = makeStars(int.Parse(nodeText));
                    }
                 
                    string treeLine;
					// Group nodes carry a count badge and an empty list for later children. Other
					// nodes can instead carry a SUBTREE marker inside their list when
					// addSubNodePlaceholder is set.
					if (n.Tag is Group)
					{
						Group grp = (Group)n.Tag;
						string countIcon = n.ImageIndex > 0 ? string.Format("<span class='count'>{0}</span>", n.ImageIndex) : "";
						treeLine = string.Format("<li id='i_{0}' class='level_{3} {5}'><span class='treerow'>{4}<span class='label'>{1}</span> {2}</span> <ul></ul> </li>", _index, nodeText, countIcon, n.Level, notChild, extra);

					}
					else
					{
						treeLine = string.Format("<li id='i_{0}' class='level_{3} {5}'><span class='treerow'>{4}<span class='label'>{1}</span></span> <ul>{6}</ul> </li>", _index, nodeText, 0, n.Level, notChild, extra, addSubNodePlaceholder ? "<!--SUBTREE-->" : "");
					}
					return treeLine;
				}
			}

			/// <summary>
			/// Maps an HTML item id back to its TreeNode and calls the tree's BeforeExpand handler
			/// directly, as if the user had expanded it. An id missing from _treeNodes yields a
			/// null node.
			/// </summary>
			public void expandNode(int nodeID)
			{
				TreeViewCancelEventArgs tvce = new TreeViewCancelEventArgs((TreeNode)_treeNodes[nodeID], false, TreeViewAction.Expand);
				winTreeView1_BeforeExpand(winTreeView1, tvce);
			}

			/// <summary>
			/// Replays a left click on the node with the given id. When the click leaves several
			/// nodes selected, the ids of all of them are sent to hiliteNodes, each as a separate
			/// script argument; a single selection sends nothing.
			/// </summary>
			public void selectNode(int nodeID)
			{
				TreeNodeMouseClickEventArgs tnmce = new TreeNodeMouseClickEventArgs((TreeNode)_treeNodes[nodeID], MouseButtons.Left, 1, 1, 1);
				winTreeView1.WinTreeView_NodeMouseClick(winTreeView1, tnmce);
				if(winTreeView1.SelectedNodes.Count>1)
                {
					ArrayList sl = new ArrayList();
					foreach(TreeNode tn in winTreeView1.SelectedNodes)
                    {
						sl.Add(_treeNodeIndexes[tn]);
                    }
					if (treeBrowser.Document != null)
					{
						treeBrowser.Document.InvokeScript("hiliteNodes", sl.ToArray());
					}
				}
			}
        #endregion
    }
}
