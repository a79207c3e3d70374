/*
 * Builds the DataView row filter for the track grid and handles the grid's edit, save, cancel and
 * layout work. queryDB reads the form's filter controls and appends one clause per active filter:
 * import or new date, viewed album or artist, rating, tag bits, filter text parts, drives, file
 * types and mode genres. It then assigns the result to currentView.RowFilter. SaveDBViewState and
 * RestoreDBViewState store and reload column order, width and visibility in user settings, and the
 * save paths run doSave then reCollate. The remaining handlers forward player buttons and browse
 * links to other form methods.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Security.Permissions;
using System.Text;
using System.Web;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Globalization;
using System.Diagnostics.PerformanceData;

using CustomFunctions;

using MP3db;
using static MP3db.GroupCollection;
using CatGen;


namespace Muso {
	public partial class BrowserForm : Form {

		/// <summary>
		/// Every clause is appended as " and ..." onto the seed "1=1", so any mix of filters yields
		/// a valid expression, and with no filters every row passes.
		/// </summary>
		private void queryDB() {
			// suspendQuery is set for the whole build, so a call that arrives while the filter is
			// being built returns at once without touching the view.
			if (suspendQuery)
				return;
			LogDebug.WriteLine("queryDB");
			try {
				DBquerying = true;
				suspendQuery = true;
				string srch = "1=1";

				if (justImported.Checked && justImported.Enabled) {
					// Dates go in as #...# literals formatted with the invariant culture, so the
					// expression parses the same way under any UI culture. The new-files cutoff is
					// midnight at the start of yesterday.
					srch = "Updated >= " + String.Format(DateTimeFormatInfo.InvariantInfo, "#{0}#", StartImport);
				} else if (newFiles.Checked && newFiles.Enabled) {
					srch = "Updated > " + String.Format(DateTimeFormatInfo.InvariantInfo, "#{0}#", DateTime.Now.AddDays(-1).Date);
				}
				
				if (justViewed.Checked && justViewed.Enabled) {
					// A context of 0 means queryDBkey is an album key. If that album is no longer
					// in _albums, the viewed box is unchecked and no album clause is added.
					if (queryDBcontext == 0) {
						if (MP3db.MyMusic._albums.ContainsKey(queryDBkey)) {
							// The leading -1 seeds the IN list so each track ID can be added with
							// a comma prefix, and an album with no tracks still gives a valid
							// list.
							srch += " and TrackID IN (-1";
							foreach (MP3db.Track t in MP3db.MyMusic._albums[queryDBkey].Tracks()) {
								srch += "," + t.TrackDatabaseID.ToString();
							}
							srch += ")";
						} else
							justViewed.Checked = false;
					} else if (queryDBkey == "~VA~") {
						// The "~VA~" key selects tracks whose Artist, AlbumArtist and Composer are
						// all empty.
						srch += String.Format(" and Artist = '' and AlbumArtist = '' and Composer = ''");
					} else {
						// Any other key is taken as a person's name. It is matched exactly against
						// six role columns, both stripped of prefixes and with each ignore prefix
						// put back, so for a prefix P both "Name" and "P Name" match.
						srch += " and (";
						string[] ignorePrefixes = MP3db.MyMusic.IgnorePrefixes.Split(new Char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
						// Quotes are doubled so a name such as O'Neil stays inside the string
						// literal.
						string albKey = (AlbumCollection.stripPrefixes(queryDBkey) ?? "").Replace("'", "''");
						srch += "Artist='" + albKey + "' or Conductor='" + albKey + "' or Band='" + albKey + "' or Composer='" + albKey + "' or Soloist='" + albKey + "' or AlbumArtist='" + albKey + "' ";

						foreach (string prefix in ignorePrefixes) {
							string key = prefix + " " + albKey;
							srch += "or Artist='" + key + "' or Conductor='" + key + "' or Band='" + key + "' or Composer='" + key + "' or Soloist='" + key + "' or AlbumArtist='" + key + "' ";
						}
						srch += ")";
					}
				}

				// An exact grid rating overrides the others. Otherwise, only when filtered is
				// checked, it keeps tracks at or above ratingApplied, or those plus unrated (0)
				// ones, or only unrated ones when ratingApplied is 0 and ratingZero is set.
				if (gridRatingCheck.Checked)										// rating filter
					srch += " and Rating=" + gridRating.Rating;
				else if (ratingApplied > 0 && !ratingZero && filtered.Checked)
					srch += " and Rating >= " + ratingApplied;
				else if (ratingApplied > 0 && ratingZero && filtered.Checked)
					srch += " and (Rating >= " + ratingApplied + " or Rating = 0)";
				else if (ratingApplied == 0 && ratingZero && filtered.Checked)
					srch += " and Rating = 0";

				// tagsApplied holds 48 flags: 0–31 are bits of Tags1 and 32–47 are bits 0–15 of
				// Tags2. Flags are ORed within each block of 16 and the blocks are ANDed together.
				if (filtered.Checked && tagsApplied != null && !MP3db.HTMLGenerator.TagsAreAllOff(tagsApplied)) {		// tag filter						
					LogDebug.WriteLine("querydb by tags");

					bool hasGroup1 = false;
					bool hasGroup2 = false;
					bool hasGroup3 = false;
					// A block with no flag set adds no clause at all, so it does not restrict
					// rows.
					for (int b = 0; b <= 15; b++) {
						if (tagsApplied[b]) {
							hasGroup1 = true;
						}
					}
					for (int b = 16; b <= 31; b++) {
						if (tagsApplied[b]) {
							hasGroup2 = true;
						}
					}
					for (int b = 32; b <= 47; b++) {
						if (tagsApplied[b]) {
							hasGroup3 = true;
						}
					}
					if (hasGroup1) {											// 0 - 15 of tag1
						srch += " and (1=0 ";
						if (tagsApplied[0]) {
							// Adding 2^31 to the signed Tags1 makes the value non-negative while
							// keeping its low 31 bits, so % and division read bits as unsigned.
							// Bit n is tested as ((v - v % 2^n) / 2^n) % 2. For example, Tags1 = 6
							// gives v = 2147483654; divider 4 gives (v - 2) / 4 = 536870913, which
							// is odd, so flag 2 matches.
							srch += " or Convert(Tags1+2147483648,'System.Int64') % 2 = 1";
						}
						int divider = 2;
						for (int b=1; b<= 15; b++) { 
							if (tagsApplied[b])
								srch += String.Format(" or Convert(((Tags1+2147483648) - (Tags1+2147483648) % {0})/{0},'System.Int32') % 2 = 1", divider);
							divider *= 2;
						}
						srch += ")";
					}
					if (hasGroup2) {											// 15 - 31 of tag1 with pos 31=neg
						srch += " and (1=0 ";
						// Divider 65536 is 2^16, for flag 16, and it doubles up to 2^30 for flag
						// 30.
						int divider = 65536;
						for (int b = 16; b <= 30; b++) {
							if (tagsApplied[b])
								srch += String.Format(" or Convert(((Tags1+2147483648) - (Tags1+2147483648) % {0})/{0},'System.Int32') % 2 = 1", divider);
							divider *= 2;
						}
						// Bit 31 is the sign bit of Tags1, and the 2^31 offset removes it, so flag
						// 31 is tested as Tags1 < 0.
						if (tagsApplied[31]) {
							srch += " or Tags1 < 0";
						}
						srch += ")";
					}
					if (hasGroup3) {											// 32 - 47 of tag2
						srch += " and (1=0 ";
						if (tagsApplied[32]) {
							// Tags2 goes through the same bit arithmetic with no offset added.
							srch += " or Convert(Tags2,'System.Int64') % 2 = 1";
						}
						int divider = 2;
						for (int b = 33; b <= 47; b++) {
							if (tagsApplied[b])
								srch += String.Format(" or Convert((Tags2 - Tags2 % {0})/{0},'System.Int32') % 2 = 1", divider);
							divider *= 2;
						}
						srch += ")";
					}
					LogDebug.WriteLine("done query string by tags");
				}

				if (filtered.Checked && filter.Text.Trim() != "") {
					// Quotes are doubled before processFilter. Each '|'-separated part becomes one
					// alternative, the alternatives are ORed, and the closing "1=0" ends the
					// trailing OR.
					string[] parts = MP3db.HTMLGenerator.processFilter(filter.Text.Trim().Replace("'", "''")).Split(new Char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
					StringBuilder sb;

					srch = srch + " and (";
					foreach (string part in parts) {
						sb = new StringBuilder();
						// "Year:1975" becomes "Year = 1975".
						if (part.StartsWith("Year:")) {
							sb.Append("Year = " + part.Replace("Year:", ""));
						} else if (part.StartsWith("Decade")) {
							// Year-(Year%10) rounds down to the decade. "1970's" arrives as
							// "1970''s" after quote doubling, hence the removal of "''s":
							// "Decade:1970''s" becomes "Year-(Year%10) = 1970".
							sb.Append("Year-(Year%10) = " + part.Replace("Decade:", "").Replace("''s", ""));
						} else if (part.StartsWith("Genre:")) {
							// Genre and Period parts are looked up in presetLookup by the whole
							// part text, so the key must match exactly.
							sb.Append("Genre = '" + presetLookup[part].ToString() + "'");
						} else if (part.StartsWith("Country:")) {
							// The part becomes the names of composers whose CountryCode matches.
							// The dummy 'xx' keeps the IN list non-empty when no composer matches.
							sb.Append("Composer in ('xx'");
							foreach (ReferenceDB.ComposerRow row in MyMusic.ReferenceDatabase.Composer.Rows) {
								if ("Country:" + row.CountryCode == part) {
									sb.Append(",'" + row.Name.Replace("'", "''") + "'");
								}
							}
							sb.Append(")");
						} else if (part.StartsWith("Period:")) {
							ReferenceDB.ClassicalPeriodRow cRow = MyMusic.FindClassicalPeriod(presetLookup[part].ToString());
							if (cRow != null) {
								sb.Append("Composer in ('xx'");
								foreach (ReferenceDB.ComposerRow row in MyMusic.ReferenceDatabase.Composer.Rows) {
									// A composer counts for a period when birth + 30 falls before
									// the period's end and death - 5 falls after its start. A
									// missing death or end counts as 9999 and a missing start as
									// 0. For example, period 1750–1820 and composer 1770–1827:
									// 1800 < 1820 and 1822 > 1750, so the composer is included.
									short birth = row.Birth;
									short death = row.IsDeathNull() ? (short)9999 : row.Death;
									short start = cRow.IsStart_DateNull() ? (short)0 : cRow.Start_Date;
									short end = cRow.IsEnd_DateNull() ? (short)9999 : cRow.End_Date;
									if ((birth + 30) < end && (death - 5) > start) {
										sb.Append(",'" + row.Name.Replace("'", "''") + "'");
									}
								}
								sb.Append(")");
							}
						} else {
							// Free text is split on spaces and '+', and every word must match
							// (AND) at least one text column with LIKE '%word%'. A '~' becomes a
							// space, so "a~b" searches for the phrase "a b". Thus "bach+cello"
							// needs both words, possibly in different columns.
							string[] multiFilters = part.Split(new Char[] { ' ', '+' }, StringSplitOptions.RemoveEmptyEntries);
							bool many = multiFilters.Length > 1;
							int ix = 0;
							// A single word gets no "(1=1 AND ... 1=1)" wrapper. The do-while runs
							// once, and the trailing " AND " is only added when there are several
							// words.
							if (many) {
								sb.Append("(1=1 AND ");
							}
							do {
								string ff = multiFilters[ix].Replace('~', ' ');
								sb.Append("(Album LIKE '%" + ff.Replace('~', ' ') + "%' or Artist LIKE '%" + ff.Replace('~', ' ') + "%' or AlbumArtist LIKE '%" + ff.Replace('~', ' ') + "%' or Title LIKE '%" + ff.Replace('~', ' ') + "%' or Genre LIKE '%" + ff.Replace('~', ' ') + "%' ");
								sb.Append("or Comment LIKE '%" + ff.Replace('~', ' ') + "%' or Composer LIKE '%" + ff.Replace('~', ' ') + "%' or Band LIKE '%" + ff.Replace('~', ' ') + "%' or Conductor LIKE '%" + ff.Replace('~', ' ') + "%' ");
								sb.Append("or Soloist LIKE '%" + ff.Replace('~', ' ') + "%' or Label LIKE '%" + ff.Replace('~', ' ') + "%' or Lyrics LIKE '%" + ff.Replace('~', ' ') + "%' or FullPath LIKE '%" + ff.Replace('~', ' ') + "%' ");
								sb.Append("or GroupHeader LIKE '%" + ff.Replace('~', ' ') + "%' or AlbumSubheader LIKE '%" + ff.Replace('~', ' ') + "%' or DiskSubheader LIKE '%" + ff.Replace('~', ' ') + "%' ");
								for (int bb = 1; bb <= 10; bb++) {
									sb.Append("or Custom" + bb.ToString() + " LIKE '%" + ff.Replace('~', ' ') + "%' ");
								}
								sb.Append(")");
								if (many) {
									sb.Append(" AND ");
								}
								++ix;
							} while (many && ix < multiFilters.Length);
							if (many) {
								sb.Append("1=1)");
							}
						}
						srch += "(" + sb.ToString() + ") OR ";
					}
					srch += "1=0)";
				}

				if (drives != null && drives.Count > 0) {
					srch += " and (";
					foreach (Object drv in drives) {
						// Each drive matches a FullPath that starts with it or with two
						// backslashes plus it, for network paths. The trailing OR is closed by
						// "1=0".
						srch += "FullPath LIKE '" + drv.ToString() + "%' or FullPath LIKE '\\\\" + drv.ToString() + "%' OR ";

					}
					srch += " 1=0)";
				}

				if (filetypes != null && filetypes.Count > 0) {
					srch += " and (";
					foreach (Object fType in filetypes) {
						// Types in excluded_filetypes are skipped. Each remaining type matches a
						// FullPath ending in that text.
						if (excluded_filetypes != null && excluded_filetypes.Contains(fType)) continue;
						srch += "FullPath LIKE '%" + fType.ToString() + "' OR ";
					}
					srch += " 1=0)";
				}

				// Outside ModeM, and unless the just-imported or just-viewed box is checked,
				// genres are limited by mode. ModeC, ModeJ and ModeA allow only the upper-cased
				// genres of their reference tables. Otherwise genres are excluded, and only ModeR
				// lists all three tables. The final 'x' absorbs the trailing comma, so with no
				// names the clause is NOT IN ('x') or IN ('x').
				if (!MyMusic.ModeM && !justImported.Checked && !justViewed.Checked) {
					StringBuilder b = new StringBuilder();
					if (MyMusic.ModeC || MyMusic.ModeJ || MyMusic.ModeA) {
						b.Append(" and Genre IN (");
					} else {
						b.Append(" and Genre NOT IN (");
					}
					if (MyMusic.ModeC || MyMusic.ModeR) {
						foreach (ReferenceDB.ClassicalGenreRow r in MyMusic.ReferenceDatabase.ClassicalGenre.Rows) {
						b.AppendFormat("'{0}',", r.Name.ToUpper());
					}
					}
					if (MyMusic.ModeJ || MyMusic.ModeR) {
						foreach (ReferenceDB.JazzGenreRow r in MyMusic.ReferenceDatabase.JazzGenre.Rows) {
							b.AppendFormat("'{0}',", r.Name.ToUpper());
						}
					}
					if (MyMusic.ModeA || MyMusic.ModeR) {
						foreach (ReferenceDB.AudiobookGenreRow r in MyMusic.ReferenceDatabase.AudiobookGenre.Rows) {
							b.AppendFormat("'{0}',", r.Name.ToUpper());
						}
					}
					b.Append("'x')");											// to complete the list
					srch += b.ToString();
				}

				LogDebug.WriteLine(". Track ROWFILTER=" + srch);
				// The view re-filters when RowFilter is assigned. A bad expression throws and is
				// only logged, and the flags below are cleared on both paths so later queries
				// still run. Sort changes only for the two special views.
				currentView.RowFilter = srch;
				if (justImported.Checked && justImported.Enabled)
					currentView.Sort = "FullPath";
				else if (justViewed.Checked && justViewed.Enabled)
					currentView.Sort = "Album,DiskNumber,TrackNumber";
			} catch (Exception ex) {
				LogDebug.WriteLine(ex.Message);
			}
			DBquerying = false;
			suspendQuery = false;
			LogDebug.WriteLine("queryDB done");
		}

		private void search_Validated(Object sender, EventArgs e) {
			queryDB();
		}

		/// <summary>
		/// Flags the row and its FullPath cell with an error when the mapped file path does not
		/// exist, and widens the row headers to 40 so there is room to show the row error.
		/// </summary>
		private void checkFileExists(MP3db.MusicDB.TrackRow r) {
			if (!File.Exists(MP3db.HTMLGenerator.musoPath(r.FullPath))) {
				r.RowError = "File not accessible";
				r.SetColumnError("FullPath", "File not accessible");
				mdbView.RowHeadersWidth = 40;
			}
		}

		/// <summary>
		/// Each settings entry is "index,width,visible,name". Two-digit indices let a plain string
		/// sort give display order, so "05,210,True,Title" puts Title at display index 5 with width
		/// 210, visible.
		/// </summary>
		private void RestoreDBViewState(bool useDefault) {
			try {
				try {
					mdbView.Columns["AlbumSubheader"].Visible = false;		// ViewStates were saved in alphabetical order and visbles are reset
					mdbView.Columns["DiskSubheader"].Visible = false;
					mdbView.Columns["Tags1"].Visible = false;
				} catch { }

				LogDebug.WriteLine("Restoring Order:");
				StringCollection colInfo = Properties.Settings.Default.DataGridViewFormColumns;
				// With no saved layout, or on a forced reset, the default list is built with
				// displayIndex++ and saved back to settings before it is applied.
				if (colInfo == null || useDefault) {
					LogDebug.WriteLine("Reset DEFAULT Order:");
					colInfo = new StringCollection();
					int displayIndex = 0;
					string[] str = new string[] {						// has to be in the order of the datagridview's columns/headers
		displayIndex++.ToString("00")+",27,False,Selected",				// 00
		displayIndex++.ToString("00")+",30,False,DiskNumber",			// 01
		displayIndex++.ToString("00")+",33,False,TotalDisks",			// 02	
		displayIndex++.ToString("00")+",30,True,TrackNumber",			// 03
		displayIndex++.ToString("00")+",29,False,TotalTracks",			// 04
		displayIndex++.ToString("00")+",210,True,Title",					// 05
		displayIndex++.ToString("00")+",120,False,GroupHeader",			// 06
		displayIndex++.ToString("00")+",153,True,Album",					// 07
		displayIndex++.ToString("00")+",100,True,AlbumArtist",			// 08
		displayIndex++.ToString("00")+",100,True,Artist",				// 09
		displayIndex++.ToString("00")+",75,False,CollateType",			// 10
		displayIndex++.ToString("00")+",43,False,Compilation",			// 11
		displayIndex++.ToString("00")+",100,True,Composer",				// 12
		displayIndex++.ToString("00")+",100,False,Conductor",			// 13
		displayIndex++.ToString("00")+",100,False,Band",					// 14
		displayIndex++.ToString("00")+",70,False,Soloist",				// 15
		displayIndex++.ToString("00")+",85,True,Rating",					// 16
		displayIndex++.ToString("00")+",100,True,Genre",					// 17
		displayIndex++.ToString("00")+",39,True,Year",					// 18
		displayIndex++.ToString("00")+",74,True,Duration",				// 19
		displayIndex++.ToString("00")+",254,False,FullPath",				// 20
		displayIndex++.ToString("00")+",113,False,Updated",				// 21
		displayIndex++.ToString("00")+",113,True,DateAdded",				// 22
		displayIndex++.ToString("00")+",37,False,PlayCount",				// 23
		displayIndex++.ToString("00")+",120,False,LastPlayed",			// 24
		displayIndex++.ToString("00")+",77,False,Comment",				// 25
		displayIndex++.ToString("00")+",50,False,Lyrics",				// 26
		displayIndex++.ToString("00")+",50,False,Size",					// 27
		displayIndex++.ToString("00")+",50,False,Label",					// 28
		displayIndex++.ToString("00")+",50,False,Bonus",					// 29
		displayIndex++.ToString("00")+",120,False,AlbumSubheader",		// 30
		displayIndex++.ToString("00")+",120,False,DiskSubheader",		// 31
		displayIndex++.ToString("00")+",80,True,Tags1"					// 32
					};
					colInfo.AddRange(str);

					Properties.Settings.Default.DataGridViewFormColumns = colInfo;
					Properties.Settings.Default.Save();
				}

				string[] a = new string[colInfo.Count];
				colInfo.CopyTo(a, 0);
				Array.Sort(a);									// sorted in display order
				// Mono's DisplayIndex does not move the other columns along: two columns share the
				// index and its sort puts them either way. There each column goes to the end in
				// turn, then the columns not listed, which .NET leaves after the listed ones.
				bool mono = Type.GetType("Mono.Runtime") != null;
				for (int b = 0; b < a.Length; b++) {
					string[] col = a[b].Split(new Char[] { ',' });
					string colName = col[3];
					LogDebug.WriteLine(". {0}: #{1} w={2} vis={3}", colName, col[0], col[1], col[2]);

					mdbView.Columns[colName].DisplayIndex = mono ? mdbView.Columns.Count : int.Parse(col[0]);
					mdbView.Columns[colName].Width = int.Parse(col[1]);
					// Columns named Custom* or mb_* keep their current visibility. Rating and
					// Tags1 are hidden while their features are off, whatever the saved value
					// says.
					if (!colName.StartsWith("Custom") && !colName.StartsWith("mb_")) {
						bool visib = bool.Parse(col[2]);
						if ((colName == "Rating" && !MyMusic.UseRatings) || (colName == "Tags1" && !MyMusic.UseTags))
							visib = false;
						mdbView.Columns[colName].Visible = visib;
					}
				}
				// On Mono this repeats once per unlisted column, moving the column left at index 0
				// to the end each time. On .NET the count is 0 and nothing moves.
				for (int u = mono ? mdbView.Columns.Count - a.Length : 0; u > 0; u--)
					foreach (DataGridViewColumn c in mdbView.Columns)
						if (c.DisplayIndex == 0) { c.DisplayIndex = mdbView.Columns.Count; break; }

				// A saved sort is reapplied only when a column name is stored. A missing column
				// makes Sort throw, which falls through to the default reset.
				if (!String.IsNullOrEmpty(Properties.Settings.Default.DataGridViewSortColumn) && Properties.Settings.Default.DataGridViewSortOrder != null) {
					if (Properties.Settings.Default.DataGridViewSortOrder == SortOrder.Ascending.ToString()) {
						mdbView.Sort(
							mdbView.Columns[Properties.Settings.Default.DataGridViewSortColumn],
							ListSortDirection.Ascending);
					} else {
						mdbView.Sort(
							mdbView.Columns[Properties.Settings.Default.DataGridViewSortColumn],
							ListSortDirection.Descending);
					}
				}

			} catch (System.NullReferenceException) {
				LogDebug.WriteLine(". Nullrefexc");
				// A failure retries once with the default layout. With useDefault true there is no
				// further retry, so the recursion stops.
				if (!useDefault)
					RestoreDBViewState(true);
			} catch (Exception ex) {
				LogDebug.WriteLine(". exc:" + ex.Message);
				if (!useDefault)
					RestoreDBViewState(true);
			}
			// Runs after both success and failure.
			mdbView.ResumeLayout();
		}

		/// <summary>
		/// Only columns whose Tag is null are saved, with the same "index,width,visible,name"
		/// format that RestoreDBViewState sorts. The sort settings are written only when a column
		/// is sorted, so the old ones are kept otherwise.
		/// </summary>
		private void SaveDBViewState() {
			StringCollection colbuffer = new StringCollection();
			LogDebug.WriteLine("Saving Order:");
			foreach (DataGridViewColumn col in mdbView.Columns) {
				if (col.Tag == null) {
					string s = String.Format("{0},{1},{2},{3}", col.DisplayIndex.ToString("D2"), col.Width, col.Visible, col.Name);
					LogDebug.WriteLine(". " + s);
					colbuffer.Add(s);
				}
			}
			Properties.Settings.Default.DataGridViewFormColumns = colbuffer;
			if (mdbView.SortedColumn != null) {
				Properties.Settings.Default.DataGridViewSortColumn = mdbView.SortedColumn.Name;
				Properties.Settings.Default.DataGridViewSortOrder = mdbView.SortOrder.ToString();
			}
			Properties.Settings.Default.Save();
		}

	 
		private void mdbView_CellBeginEdit(Object sender, DataGridViewCellCancelEventArgs e) {
			// The first edit attempt on a new row is cancelled and only records that row. A second
			// attempt on the same row succeeds, so edits stay within one row at a time.
			if (e.RowIndex == lastRow)											// restrict DB editing to one row per entry so row can be saved in DB
				e.Cancel = false;
			else
				e.Cancel = true;

			lastRow = e.RowIndex;
		}

		/// <summary>
		/// Only a full save shows status text, and it pumps messages so "Saving ..." is painted
		/// before the save blocks.
		/// </summary>
		private void applySave(bool full, bool writeTags, bool autoSavepoint = false) {
			if (full) {
				ShowStatus("Saving ...");													// user message only for full save
				Application.DoEvents();
			}
			MyMusic.SaveMusicDB(full, false, writeTags, false, autoSavepoint);
			if (full) {
				ShowStatus("Saved Database");
			}
		}

		private void applyCancel() {
			// Drops every pending change in the Track table.
			MyMusic.MusicDatabase.Track.RejectChanges();
		}

		private void applyAccept() {
			// Marks all pending Track changes as accepted, so they no longer count as changes.
			MyMusic.MusicDatabase.Track.AcceptChanges();
		}

		public void WrongAlbum(string albumKey, string ASIN) {
			// The exclusion is keyed by _currentAlbumID, and the reload then picks the album up
			// without that ASIN.
			MyMusic.AddASINExclude(_currentAlbumID, ASIN);
			doReload(true, false);
		}

		public void ResetAmazonCache(string albumKey) {
			MyMusic.ResetAmazonCache(albumKey);
			doReload(true, false);
		}

		/// <summary>
		/// Saves the grid layout, discards any unsaved edits, then hides the database panel and
		/// returns to the current browser view.
		/// </summary>
		private void lnkCancel_LinkClicked(Object sender, LinkLabelLinkClickedEventArgs e) {
			CustomFunctions.LogDebug.WriteLine("*** CANCEL db");
			SaveDBViewState();
			lnkCancel.Focus();

			if (MyMusic.MusicDatabase.GetChanges() != null) {
				applyCancel();
			}

			dbPanel.Visible = false;
			showBrowser(_curBrowser);
			CheckSave();
			showHideHier();
		}

		private void lnkSave_LinkClicked(Object sender, LinkLabelLinkClickedEventArgs e) {
			CustomFunctions.LogDebug.WriteLine("*** APPLY db");
			SaveDBViewState();
			lnkSave.Focus();
			// The changed flag is read before saving, so doReload is told whether anything
			// changed. Tags are written to files only when the sender is writeApply.
			bool changed = MyMusic.MusicDatabaseChanged();
			if (changed) {
				CustomFunctions.LogDebug.WriteLine("*** doSave");
				doSave(true, sender == writeApply, true);
			}
			dbPanel.Visible = false;
			CustomFunctions.LogDebug.WriteLine("*** doReload");
			doReload(changed, false);
			CheckSave();
			showHideHier();
			CustomFunctions.LogDebug.WriteLine("*** done apply");
		}

		/// <summary>
		/// Leaving the page with pending changes asks the user whether to save them or to reject
		/// them all.
		/// </summary>
		private void exitDB() {
			CustomFunctions.LogDebug.WriteLine("*** EXIT db");
			lnkSave.Focus();
			SaveDBViewState();

			if (MyMusic.MusicDatabase.GetChanges() != null) {
				if (MessageBox.Show("Do you wish to save outstanding changes to the music database?", "Exit Database Page", MessageBoxButtons.YesNo) == DialogResult.Yes) {
					doSave(true, false, true);
				} else {
					applyCancel();
				}
			}
			CheckSave();
			showHideHier();
			getNewAlbums();
		}

		/// <summary>
		///     Save changed database, do associated things (e.g. notify)
		/// </summary>
		private void doSave(bool fromDBEdit, bool writeTags, bool autoSavepoint) {
			CustomFunctions.LogDebug.WriteLine("doSAVE");
			// Nothing happens unless the database has changes. For database edits with a
			// SlimServerPlayer and Trackstat enabled, each modified row whose Original and Current
			// Rating differ, compared as text, is pushed to the player first. A null
			// external_trackid is sent as -1.
			if (MyMusic.MusicDatabaseChanged()) {
				if (fromDBEdit && Player is SlimServerPlayer && MyMusic.Trackstat) {
					MusicDB saveMusic = (MusicDB)MyMusic.MusicDatabase.GetChanges(DataRowState.Modified);
					if (saveMusic != null) {
						foreach (MusicDB.TrackRow r in saveMusic.Track.Rows) {
							if (r.HasVersion(DataRowVersion.Original) && r["Rating", DataRowVersion.Original].ToString() != r["Rating", DataRowVersion.Current].ToString()) {
								LogDebug.WriteLine("Rating updated from {0} to {1} for {2} from db, push to LMS", r["Rating", DataRowVersion.Original], r.Rating, r.FullPath);
								if (!((SlimServerPlayer)Player).UpdateRating(r.Isexternal_trackidNull() ? -1 : r.external_trackid, r.FullPath, r.Rating))
									LogDebug.WriteLine("- success undetermined");
							}
						}
					}
				}
				// Saves without the full status messages, then rebuilds albums from the saved
				// tracks.
				applySave(false, writeTags, autoSavepoint);
				reCollate();
			}
		}

		/// <summary>
		/// Re-collates albums, then refreshes artwork, the new-albums list and the filter presets,
		/// in that order, after the collation.
		/// </summary>
		private void reCollate() {
			CustomFunctions.LogDebug.WriteLine("reCollate");
			ShowStatus("Re-collating albums ...", true);
			MyMusic.CollateAlbums(AlbumQualification, AlbumQualificationDuration);
			ShowStatus("Re-collation complete", false);
			FindArtwork(true, false, 1);
			getNewAlbums();
			SetFilterPresets();
		}

		private void lnkAdd_LinkClicked(Object sender, LinkLabelLinkClickedEventArgs e) {
			PlayGridTracks();
		}

		private void toolStripMenuItem3_Click(Object sender, EventArgs e) {
			showOptions("");
		}
		private void pBack_Click(Object sender, EventArgs e) {
			if (Player != null)
				Player.Back();
		}

		private void pPause_Click(Object sender, EventArgs e) {
			if (Player != null)
				Player.Pause();
		}

		private void pPlay_Click(Object sender, EventArgs e) {
			// checkStart and checkEnd wrap the Play call.
			checkStart();
			if (Player != null)
				Player.Play();
			checkEnd();
		}

		private void pFwd_Click(Object sender, EventArgs e) {
			if (Player != null)
				Player.Forward();
		}

		private void urlAddress_Validating(Object sender, CancelEventArgs e) {

		}

		private void toolStripMenuItem4_Click_2(Object sender, EventArgs e) {
			FindArtwork(false, true, 0);
		}

		private void mdbView_UserDeletingRow(Object sender, DataGridViewRowCancelEventArgs e) {

		}

		private void lnkDel_LinkClicked(Object sender, LinkLabelLinkClickedEventArgs e) {
			// Yes deletes the song files and the rows, No deletes only the rows, and Cancel does
			// nothing. Only visible, data-bound selected rows are processed, and deleted rows stay
			// pending until the database is saved.
			DialogResult dr = MessageBox.Show("Do you want to delete actual song files?", "Delete files",
				MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
			if (dr != DialogResult.Cancel) {
				foreach (DataGridViewRow row in mdbView.SelectedRows) {
					if (row.DataBoundItem is DataRowView && row.Visible) {
						MusicDB.TrackRow r = (MusicDB.TrackRow)((DataRowView)row.DataBoundItem).Row;
						if (dr == DialogResult.Yes) {
							File.Delete(MP3db.HTMLGenerator.musoPath(r.FullPath));
						}
						r.Delete();
					}
				}
			}
		}

		private void generic_PreviewKeyDown(Object sender, PreviewKeyDownEventArgs e) {

		}

		private void mdbLink_LinkClicked(Object sender, EventArgs e) {
			goDB();
		}

		private void npLink_Click(Object sender, EventArgs e) {
			GoTrack(playingTrack, true, "P");
		}

		/// <summary>
		/// Clears the hierarchy levels, values and group before showing albums grouped by the given
		/// field, so browsing starts from the top level, and records the step in the trail.
		/// </summary>
		private void linkBrowse(GroupField by) {
			Cursor.Current = Cursors.WaitCursor;
			hierLevels = new List<string>();
			hierValues = new List<string>();
			hierGroup = null;
			showAlbums(by, true, false, true);
			RecordTrail();
			Cursor.Current = Cursors.Default;
			showHideHier();
		}

		private void browseLink_LinkClicked(Object sender, LinkLabelLinkClickedEventArgs e) {
		}


		private void browseLink1_LinkClicked(Object sender, LinkLabelLinkClickedEventArgs e) {
			linkBrowse(GroupField.AlbumArtist);
		}

		private void browseLink2_LinkClicked(Object sender, LinkLabelLinkClickedEventArgs e) {
			linkBrowse(GroupField.Composer);
		}

		private void browseLink3_LinkClicked(Object sender, LinkLabelLinkClickedEventArgs e) {
			linkBrowse(GroupField.Year);
		}

		private void browseLink4_LinkClicked(Object sender, LinkLabelLinkClickedEventArgs e) {
			linkBrowse(GroupField.Genre);
		}

		private void restore_LinkClicked(Object sender, LinkLabelLinkClickedEventArgs e) {
			showChooseDetails();
		}


		private void btnSearch_Click(Object sender, EventArgs e) {
			doSearch();
		}
	}
}
