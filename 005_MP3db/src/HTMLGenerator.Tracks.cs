/*
 * Builds the HTML fragments for album and track listings in an embedded browser page, whose script
 * handlers call back into the host through window.external. MakeTracks walks an album's tracks in
 * order and inserts disc separators, group headers and bonus fillers before each track that passes
 * the artist filter; each row comes from MakeTrack. MakeFilteredTracks scans the whole track
 * collection and renders its matches through MakeTrack3. The renderers share MakeTrackLink,
 * GroupHeaderPrefix and GroupHeaderSuffix, which split a track's group header at "::" and strip
 * header text from the track name. MakeCover writes orig.png, and optionally reflection.png, into
 * htmlFolder and returns img markup that points at those files; it passes fileSpec from
 * RegisterFileSpec to the cover lookup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Net;
using System.Text;

using CustomFunctions;
using CustomControlLibrary;
using MP3db.Properties;

namespace MP3db
{
	public partial class HTMLGenerator
	{
		/// <summary>
		/// Uses the HTML-encoded album name, or noalbumText when the name is empty, and appends the
		/// subheader from the first track's row. The album must therefore have at least one track,
		/// or indexing the track array throws.
		/// </summary>
		private string MakeAlbumTitle(Album a)
		{
			string title = a.Name == "" ? noalbumText : WebUtility.HtmlEncode(a.Name);
			MusicDB.TrackRow t1 = a.Tracks()[0].TrackRow;
			if (!t1.IsAlbumSubheaderNull() && t1.AlbumSubheader != "")
			{
				title += string.Format("<span class='albumSubheader'>{0}</span>", WebUtility.HtmlEncode(t1.AlbumSubheader));
			}
			return title;
		}
		/// <summary>
		/// The key is escaped for a single-quoted JavaScript literal, then HTML-encoded because it
		/// sits inside a double-quoted attribute. Backslashes are doubled before quotes are
		/// escaped, so the added escapes are not doubled again; for example O'Neil becomes O\'Neil.
		/// A null key becomes an empty string.
		/// </summary>
		private string MakeAlbumLink(string albumName, string albumKey)
		{
			if (albumName == "")
				return noalbumText;
			return
				"<span class='albumLink' title='Album Page' onclick=\"window.external.GoAlbum('" + WebUtility.HtmlEncode((albumKey ?? "").Replace("\\", "\\\\").Replace("'", "\\'")) + "');\" onmouseover='hiliteDiv(this);' onmouseout='dehiliteDiv(this);'>"
				+ WebUtility.HtmlEncode(albumName) + "</span>";
		}

		/// <summary>
		/// fileSpec is what MakeCover hands to AlbumDataManager.GetCover, so set it before building
		/// covers.
		/// </summary>
		public void RegisterFileSpec(string fs, string fsd)
		{
			fileSpec = fs;
			fileSpecDisk = fsd;
		}
		/// <summary>
		/// Chooses the image in this order: the disc image of the given track (a trackId of -1
		/// skips it), the album cover from AlbumDataManager, a download from p.CoverFile when the
		/// cover is not cached, and finally the blank CD placeholder. Any error while loading the
		/// disc image is swallowed, so control falls through to the album cover.
		/// </summary>
		private string MakeCover(Album p, int trackId)
		{
			bool largeCoverFile = false;
			Image img = null;
			Image thumb;
			if (trackId != -1)
			{
				try
				{
					string imgPath = Helper.GetTrackFromID(trackId).DiscImagePath;
					if (imgPath != "")
					{
						img = Image.FromFile(musoPath(imgPath));
					}
				}
				catch
				{
				}
			}
			if (img == null)
			{
				img = AlbumDataManager.GetCover(p, true, false, true, fileSpec, true);
			}
			if (img != null)
			{
				// Width is fixed at 256 and the height keeps the aspect ratio in integer
				// arithmetic; a 500x400 cover gives 256*400/500 = 204, so the thumbnail is
				// 256x204.
				thumb = Imaging.GenerateThumbnail(img, new Size(256, 256 * img.Height / img.Width), false, Color.Transparent, Color.Transparent, 0, null);
				// Only covers larger than 256 in both dimensions get the hover preview, which uses
				// lowsrc pointing at CoverFile.
				largeCoverFile = (img.Width > 256 && img.Height > 256);
			}
			else if (AlbumDataManager.CoverCached(p) == CoverCachingStatus.NotCached)
			{
				img = Imaging.GetImageFromURL(p.CoverFile);
				if (img != null)
				{
					// A downloaded image is forced to 256x256 whatever its aspect ratio, and
					// largeCoverFile stays false, so no hover preview is offered.
					thumb = Imaging.GenerateThumbnail(img, new Size(256, 256), false, Color.Transparent, Color.Transparent, 0, null);
				}
				else
				{
					thumb = Imaging.ApplyRoundedCorners(largeBlankCD, 0, Color.FromArgb(150, 177, 177, 177));
				}
			}
			else
			{
				thumb = Imaging.ApplyRoundedCorners(largeBlankCD, 0, Color.FromArgb(150, 177, 177, 177));
			}
			// Overwrites orig.png on every call, and the returned markup refers to it by that
			// relative name, so each call replaces the previous cover shown.
			CopyUtility.CopyImageToFolder(htmlFolder, thumb, "orig.png", true);
			if (MyMusic.Reflection)
			{
				Image reflection = Imaging.GenerateReflection(thumb, 80, 4, 80);
				CopyUtility.CopyImageToFolder(htmlFolder, reflection, "reflection.png", true);
			}
			// The ranking badge appears only for a positive ranking; RankingMode becomes part of
			// the CSS class.
			string rankhtml = (p.Ranking > 0) ? string.Format("<div class='albumRanking mode{1}'><span>{0}</span></div>", p.Ranking, p.RankingMode) : "";
			string html = largeCoverFile ? ("lowsrc=\"" + WebUtility.HtmlEncode(p.CoverFile) + "\" onmouseover='showFullCover(this,1000);' onmouseout='cancelFullCover();' ") : "";
			// The reflection div is added under the same setting that decided whether
			// reflection.png was written above.
			return MyMusic.Reflection ? string.Format("{1}<img {0} src='orig.png' /><div class='reflection'><img src='reflection.png' /></div>", html, rankhtml) : string.Format("{1}<img {0} src='orig.png' />", html, rankhtml);
		}

		public string MakeTracks(Album p)
		{
			return MakeTracks(p, "", 0);
		}
		/// <summary>
		/// An albumNo of 0 means a standalone album with a plain "Tracks" heading. A nonzero value
		/// means one album in a list, with a collapsible header and the rows wrapped in div
		/// tracks_{albumNo}, which is closed after the loop. An empty Artist shows every track;
		/// otherwise only tracks credited to that artist are rendered. Any exception is logged and
		/// an empty string is returned.
		/// </summary>
		public string MakeTracks(Album p, string Artist, int albumNo)
		{
			try
			{
				LogDebug.WriteLine("MAKETRACKS " + TagCount.ToString() + " tags");

				// The first track with a TotalTime of 0 sets duration to int.MaxValue, and it
				// stays there, so the footer leaves out the total time.
				int duration = 0;
				bool collapse = MyMusic.OpenCollapsed;
				bool showMultiDisk = (p.DiskCount > 1);

				StringBuilder sb = new StringBuilder();
				if (albumNo == 0)
				{
					if (MyMusic.UseTags && albumNo == 0 && TagCount > 0)
					{
						string extra = "<a class='rightTagOption' href=\"#\" title='Click to toggle track tag visibility' onClick=\"window.external.ToggleTrackTags();\" >";
						if (Settings.Default.hidingTrackTags)
						{
							extra += "Show Track Tags</a>";
						}
						else
						{
							extra += "Hide Track Tags</a>";
						}
						sb.AppendLine("<span class='subheading'><span class='leftTitle'>Tracks</span>" + extra + "</span>");
					}
					else
						sb.AppendLine("<span class='subheading'><span class='leftTitle'>Tracks</span></span>");
				}
				else
				{
					// The toggle icon starts as "plus" when sections open collapsed, matching the
					// display:none set on the tracks div below.
					string extra = string.Format("<img id='toggle_{0}' src=\"../themes/Light/images/{1}.gif\">", albumNo, collapse ? "plus" : "minus");

					// Credits the album's titled artists and other contributors in the header only
					// when their ArtistKey differs from the page's artist. Extra names are joined
					// with the first delimiter.
					string anotherArtist = (MyMusic.ArtistKey(p.TitledArtists, false) != MyMusic.ArtistKey(Artist, false)) ? p.TitledArtists : "";
					foreach (string s in p.OtherContributors)
						if (MyMusic.ArtistKey(s, false) != MyMusic.ArtistKey(Artist, false))
							anotherArtist += string.Format("{0}{1}", MyMusic.Delimiters[0], s);
					sb.AppendFormat("<div class='albumTitle tracksToggle' onClick=\"ToggleTracks('{4}');\" title='Expand/Collapse Tracks'>{3}{0}<span class='year'>{1}</span><span class='albumArtists'>{2}</span>{5}</div>",
						MakeAlbumTitle(p), p.YearDisplay, MakeArtist("performer", anotherArtist, "/"), extra, albumNo, (MyMusic.UseRatings && p.Rating > 0) ? ("<span class='score' title='Album Score'>" + formatScore(p.Rating) + "</span>") : "");
					sb.AppendFormat("<div id='tracks_{0}' class='tracksSection' {1}>", albumNo, collapse ? "style='display: none;'" : "");
				}

				// The variables below carry state from one track to the next. selectEnqueue
				// collects the indexes of shown tracks between pipes; with tracks 0 and 2 shown it
				// becomes "|0|2|".
				Track[] trks = p.Tracks();
				int iDisk = -1;
				string diskBreak = "";
				string selectEnqueue = "|";
				string lastGroupHeader = "";
				string lastTrackGroupSuffix = "";

				bool lastWasBonus = false;
				string freeblock = "";
				string unclickable = "";

				int tnum = 0;
				for (int i = 0; i < trks.Length; i++)
				{
					if (trks[i].TotalTime == 0)
						duration = int.MaxValue;
					else if (duration < int.MaxValue)
						duration += trks[i].TotalTime;

					// iDisk starts at -1, so the first track of a multi-disc album always opens a
					// disc, and each later rise in DiscNumber opens another.
					if (showMultiDisk && trks[i].DiscNumber > iDisk)
					{
						// On an artist list, disc separators are built only when the album's
						// category for that artist is the default value or SupportingArtist.
						if (albumNo == 0 || p.CategoryFor(Artist) == default(Album.AlbumCategoryFor) || p.CategoryFor(Artist) == Album.AlbumCategoryFor.SupportingArtist)
						{
							// Sums the run of tracks that share this disc number, starting at i.
							// Any zero-length track resets the sum to 0, which hides the duration;
							// tracks of 180 and 200 give 380.
							int disk_duration = 0;
							for (int j = i; j < trks.Length; j++)
							{
								if (trks[i].DiscNumber != trks[j].DiscNumber)
									break;
								if (trks[j].TotalTime == 0)
								{
									disk_duration = 0;
									break;
								}
								disk_duration += trks[j].TotalTime;
							}

							string durationText = "";
							if (disk_duration > 0)
								durationText = string.Format("<div class='duration totalduration'>[{0}]</div>", display_time(disk_duration));
							string diskimg = "";

							// Placeholders: {0} album id, {1} disc number, {2} duration, {3}
							// optional HTML-encoded disc subheader, {4} disc image markup, which
							// is empty here.
							diskBreak = string.Format("<div class='diskSeparator' data='{1}'>{4}<span title='Enqueue Disc' onClick='window.external.PlayDisk(\"{0}\",{1},1,0)' onmouseover='hiliteDiv(this);window.external.setDisk({1})' onmouseout='dehiliteDiv(this);window.external.unsetDisk()'><span class='diskNo'>Disc {1}</span>{3}</span>{2}</div>",
									p.Id, trks[i].DiscNumber, durationText,
									(trks[i].TrackRow.IsDiskSubheaderNull() || trks[i].TrackRow.DiskSubheader == "") ? "" : string.Format("<span class='diskSubheader'>{0}</span>", WebUtility.HtmlEncode(trks[i].TrackRow.DiskSubheader)),
									diskimg);
						}
					}

					// A change of prefix from the previous track starts a new header block; tracks
					// after a grouped run that have no prefix get a filler spacer instead.
					string prefix = GroupHeaderPrefix(trks[i].GroupHeader);
					string suffix = GroupHeaderSuffix(trks[i].GroupHeader);
					if (prefix != lastGroupHeader)
					{
						if (prefix == "")
						{
							freeblock = "<div class='groupFiller'>&nbsp;</div>";
						}
						else
						{
							// Adds up the consecutive tracks that share this prefix, with the same
							// zero-length rule as the disc total.
							int groupDuration = 0;
							for (int j = i; j < trks.Length; j++)
							{
								if (prefix != GroupHeaderPrefix(trks[j].GroupHeader))
									break;
								if (trks[j].TotalTime == 0)
								{
									groupDuration = 0;
									break;
								}
								groupDuration += trks[j].TotalTime;
							}
							string durationText = "";
							if (groupDuration > 0)
								durationText = string.Format("<div class='duration totalduration'>{0}</div>", display_time(groupDuration));

							double rank = 0;
							int ranksCounted = 0;
							string groupArtist = "";
							string groupArtists = "";
							// A prefix that starts with "=" suppresses group artists, and the "="
							// is trimmed from the displayed title and the group key.
							if (!prefix.StartsWith("="))
							{
								// ranksCounted serves only as a separator counter, first for the
								// prefix artists and then, after the reset, for the suffix
								// artists.
								ArtistHelper.Artists k = ArtistHelper.GetArtists(p, trks[i], ArtistHelper.ArtistContext.Group);
								foreach (string s in k.prefixes)
									groupArtist = groupArtist + (ranksCounted++ == 0 ? "" : ", ") + MakeArtist("trackArtist", s, ", ");
								if (groupArtist != "")
									groupArtist += "&nbsp;&nbsp;&nbsp;";
								ranksCounted = 0;
								foreach (string s in k.suffixes)
									groupArtists = groupArtists + ((ranksCounted++ == 0) ? "" : ",&nbsp;") + MakeArtist("performer", s, ", ");
								// Several suffix artists move to their own line when a prefix
								// artist is present or the title is longer than 40 characters.
								if (ranksCounted > 1)
									if (groupArtist != "" || prefix.Length > 40)
										groupArtists = "<br><span class='groupSuffix'>" + groupArtists + "</span>";
							}
							string ranktext = "";
							// The group key passed to PlayTrackGroup and setGroup has its quotes
							// and backslashes removed, so it cannot end the quoted script string.
							// {3} is the displayed title.
							freeblock = string.Format("<div class='trackGroupHeader'>{5}<span class='title' title='Enqueue Group{6}' onClick='window.external.PlayTrackGroup(\"{0}\",\"{1}\",1,0)' onmouseover='hiliteDiv(this);window.external.setGroup(\"{1}\")' onmouseout='dehiliteDiv(this);window.external.unsetGroup()' >{3}</span>{2}{4}{7}</div>",
									p.Id, WebUtility.HtmlEncode(prefix.Replace("'", "").Replace("\"", "").Replace("\\", "").Trim('=')), groupArtists, WebUtility.HtmlEncode(prefix.Trim('=')), durationText, groupArtist, (rank > 0) ? (" (" + rank.ToString("0.00") + ")") : "", ranktext);
						}
					}
					else if (trks[i].BonusTrack != lastWasBonus && trks[i].TrackNumber > 1)
					{
						// Reached only when the prefix did not change. A flip between bonus and
						// regular tracks adds a spacer, except at track number 1.
						freeblock = "<div class='bonusFiller'>&nbsp;</div>";
					}
					if (!string.IsNullOrEmpty(suffix) && suffix != lastTrackGroupSuffix)
					{
						// A new suffix adds a subheader even inside the same prefix group, after
						// any header or filler already pending.
						freeblock += string.Format("<div class='trackGroupSubheader'>{0}</div>", WebUtility.HtmlEncode(suffix));
					}

					// album or track filtering takes place here...
					if (Artist == "" || Artist == MyMusic.NoArtistGroupName
						|| (MyMusic.ArtistMatch(trks[i].PrimaryAttribute, Artist, true, false))
						|| (!string.IsNullOrEmpty(trks[i].AlbumArtist) && MyMusic.ArtistMatch(trks[i].AlbumArtist, Artist, true, false))
						|| (!string.IsNullOrEmpty(trks[i].SecondaryAttribute) && MyMusic.ArtistMatch(trks[i].SecondaryAttribute, Artist, true, false))
						|| (!string.IsNullOrEmpty(trks[i].Conductor) && MyMusic.ArtistMatch(trks[i].Conductor, Artist, true, false))
						|| (!string.IsNullOrEmpty(trks[i].Band) && MyMusic.ArtistMatch(trks[i].Band, Artist, true, false))
						|| (!string.IsNullOrEmpty(trks[i].Soloist)) && MyMusic.ArtistMatch(trks[i].Soloist, Artist, true, false))
					{
						// The pending separator and header are written only before a shown track
						// and then cleared. For hidden tracks they wait, and a later disc's
						// separator can replace them.
						if (diskBreak != "")
							sb.AppendLine(diskBreak);
						if (freeblock != "")
							sb.Append(freeblock);

						sb.AppendLine(MakeTrack(p, i, Artist, albumNo, false));

						if (!string.IsNullOrEmpty(Artist) && albumNo > 0 && artistTracks != null)
							artistTracks.Add(artistTrackNo++.ToString("00000000"), trks[i]);

						diskBreak = "";
						freeblock = "";

						tnum++;
						selectEnqueue += string.Format("{0}|", i);
					}
					// These run for every track, shown or hidden, so the disc, group and bonus
					// checks always compare with the track just before.
					iDisk = trks[i].DiscNumber;
					lastWasBonus = trks[i].BonusTrack;
					lastGroupHeader = prefix;
					lastTrackGroupSuffix = suffix;
				}

				if (albumNo != 0)
				{
					sb.AppendLine("</div>");
				}
				string tracks = "";
				string button = "";
				// When the filter hid some tracks, the footer shows "(of N)" and the buttons call
				// PlayAlbumTracks with the index list. button is only the start of a script call;
				// the formats below finish it with the album id and 0 to play now or 1 to enqueue.
				if (tnum < p.TrackCount)
				{
					tracks = string.Format(" (of {0})", p.TrackCount);
					button = "window.external.PlayAlbumTracks(\"" + selectEnqueue + "\",";
				}
				else
				{
					tracks = "";
					button = "window.external.PlayAlbum(";
				}

				sb.AppendLine("<div class='footer'>");
				// With three shown tracks and a known total this gives "3 tracks [time]"; one
				// track gives the singular "track".
				if (duration > 0 && duration < int.MaxValue)
					sb.AppendFormat("<span class='leftAlign'>{0} track{2}{3} [{1}]</span>",
						tnum, display_time(duration), tnum == 1 ? "" : "s", tracks);
				else
					sb.AppendFormat("<span class='leftAlign'>{0} track{1}{2}</span>",
						tnum, tnum == 1 ? "" : "s", tracks);
				sb.AppendLine("<span class='rightAlign'>");
				// The "Album" wording is used only on an unfiltered page of a named album.
				if (Artist == "" && p.Name != "")
				{
					sb.AppendFormat("<span class='imgNoFocus' onClick='{1}\"{0}\",0)' onmouseover='imgOver(this)' onmouseout='imgOut(this)' >Play Album Now&nbsp;<img src=\"../themes/Light/images/play_16.png\" /></span>",
							p.Id, button);
					sb.AppendFormat("<span class='imgNoFocus' onClick='{1}\"{0}\",1)' onmouseover='imgOver(this)' onmouseout='imgOut(this)' >Enqueue Album&nbsp;<img src=\"../themes/Light/images/add_16.png\" /></span>",
							p.Id, button);
				}
				else
				{
					sb.AppendFormat("<span class='imgNoFocus' onClick='{1}\"{0}\",0)' onmouseover='imgOver(this)' onmouseout='imgOut(this)' >Play Now&nbsp;<img src=\"../themes/Light/images/play_16.png\" /></span>",
							p.Id, button);
					sb.AppendFormat("<span class='imgNoFocus' onClick='{1}\"{0}\",1)' onmouseover='imgOver(this)' onmouseout='imgOut(this)' >Enqueue&nbsp;<img src=\"../themes/Light/images/add_16.png\" /></span>",
							p.Id, button);
				}
				sb.AppendLine("</span></div>");

				return sb.ToString();
			}
			catch (Exception ex)
			{
				LogDebug.WriteLine("EXC in WriteTracks:{0}", ex.Message);
				return "";
			}
		}
		/// <summary>
		/// Keeps tracks that pass the mode check and TrackFiltered, keyed by artist sort name, then
		/// track name, then a running counter. The counter keeps keys unique, since SortedList.Add
		/// throws on a duplicate key. The scan stops once 1000 matches are collected. Errors are
		/// logged and an empty string is returned.
		/// </summary>
		public string MakeFilteredTracks(string filter, BitArray tags, int minRating, bool unrated)
		{
			try
			{
				LogDebug.WriteLine("MAKEFILTEREDTRACKS");
				StringBuilder sb = new StringBuilder();

				string extra = "";
				if (MyMusic.UseTags && !TagsAreAllOff(tags))
				{
					extra = "<a class='rightTagOption' href=\"#\" title='Click to toggle track tag visibility' onClick=\"window.external.ToggleTrackTags();\" >";
					if (Settings.Default.hidingTrackTags)
					{
						extra += "Show Track Tags</a>";
					}
					else
					{
						extra += "Hide Track Tags</a>";
					}
				}

				LogDebug.WriteLine("Filtering tracks");
				SortedList filteredTracks = new SortedList();
				int match = 0;
				foreach (Track t in MyMusic._tracks.Values)
				{
					// preFilterMode or ModeM admits every track; otherwise the track must belong
					// to an active genre mode. Each && pair binds before the ||.
					if (MyMusic.preFilterMode || MyMusic.ModeM || MyMusic.ModeC && t.IsClassicalTrack || MyMusic.ModeJ && t.IsJazzTrack || MyMusic.ModeA && t.IsAudiobookTrack || MyMusic.ModeR && t.IsRockPopTrack)
					{
						if (TrackFiltered(t, filter, tags, minRating, unrated))
						{
							string artistName = string.IsNullOrEmpty(t.PrimaryAttribute) ? t.SecondaryAttribute : t.PrimaryAttribute;
							// Tracks with no artist get the key "zzz", which sorts them after most
							// artist names.
							string artistSort = string.IsNullOrEmpty(artistName) ? "zzz" : AlbumCollection.getNameSort(MyMusic.FirstItem(artistName));
							filteredTracks.Add(artistSort + t.Name + match++.ToString(), t);
						}
					}
					if (match > 999)
						break;
				}
				sb.AppendFormat("<span class='subheading'><span class='leftTitle'>{0} Tracks</span>{1}</span>", filteredTracks.Count, extra);

				foreach (DictionaryEntry d in filteredTracks)
				{
					Track t = (Track)d.Value;
					sb.AppendLine(MakeTrack3(t, false));
				}

				LogDebug.WriteLine("Filtered {0} tracks", filteredTracks.Count);

				return sb.ToString();
			}
			catch (Exception ex)
			{
				LogDebug.WriteLine("EXC in WriteTracks:{0}", ex.Message);
				return "";
			}
		}
		/// <summary>
		/// Returns an empty string when the track has no disc image path; otherwise returns a span
		/// whose src and lowsrc are the HTML-encoded path.
		/// </summary>
		public string diskImage(Track t)
		{
			string diskimg = t.DiscImagePath;
			if (diskimg != "")
				diskimg = string.Format("<span class='discImage'><img src='{0}' lowsrc='{0}' onmouseover='showFullCover(this,500);' onmouseout='cancelFullCover();'/></span>",
					WebUtility.HtmlEncode(diskimg));
			return diskimg;
		}
		/// <summary>
		/// Returns the trimmed text before the first "::", or the whole header untrimmed when there
		/// is no "::". For "Act 1 :: Scene 2" the result is "Act 1".
		/// </summary>
		public static string GroupHeaderPrefix(string groupHeader)
		{
			if (string.IsNullOrEmpty(groupHeader))
				return "";
			if (groupHeader.Contains("::"))
				groupHeader = groupHeader.Substring(0, groupHeader.IndexOf("::")).Trim();
			return groupHeader;
		}
		/// <summary>
		/// Returns the trimmed text after the first "::", or "" when there is none. For "Act 1 ::
		/// Scene 2" the result is "Scene 2".
		/// </summary>
		private string GroupHeaderSuffix(string groupHeader)
		{
			if (string.IsNullOrEmpty(groupHeader))
				return "";
			string suffix = "";
			if (groupHeader.Contains("::"))
				suffix = groupHeader.Substring(groupHeader.IndexOf("::") + 2).Trim();
			return suffix;
		}

		/// <summary>
		/// Renders row tno of the album, in this order: duration, stars, tags, play count, track
		/// number, enqueue icon, then artist, link and year. The div id track{TrackDatabaseID} is
		/// the element that script looks up for this row.
		/// </summary>
		public string MakeTrack(Album p, int tno, string Artist, int albumNo, bool hilite)
		{
			LogDebug.WriteLine(". MAKETRACK " + tno.ToString() + " " + TagCount.ToString() + " tags");
			Track t = p.Tracks()[tno];
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("<div class='track{1}' id='track{0}'>", t.TrackDatabaseID, t.GroupHeader != "" ? " groupedTrack" : "");

			string freeblock = "";
			string subClick = "'trackname'";

			sb.AppendFormat("<span class='duration'>{0}</span>", t.TotalTime > 0 ? display_time(t.TotalTime) : "");

			if (MyMusic.UseRatings)
			{
				sb.AppendLine("<span class='stars' id='track" + t.TrackDatabaseID.ToString() + "stars'>");
				sb.Append(MakeStars2(t));
				sb.AppendLine("</span>");
			}

			if (MyMusic.UseTags && TagCount > 0 && albumNo == 0 && !Settings.Default.hidingTrackTags) // albumNo==0 to show tags only outside an album (i.e. search results)
			{
				BitArray a = p.GetTags();
				BitArray b = t.GetTags();
				sb.AppendFormat("<span class='trackTags' {0}>", freeblock);
				// There are 48 tag slots, and icon ids run from 1 to 48. Only tags the album has
				// get an icon, shown on or off according to this track. Apostrophes in
				// descriptions become &#39; to fit the single-quoted title.
				for (int ii = 0; ii < 48; ii++)
				{
					if (a[ii])
					{
						string clss = "tagOff";
						if (b[ii])
							clss = "tagOn";
						sb.AppendFormat("<img id='trackTag{0}' alt='{3}' class='{2}' src='tag{0}.gif' onClick='toggleTagTrack(this,1)' onMouseOver='hiliteTag(this)' onMouseOut='dehiliteTag(this)' title='{1}' />",
							ii + 1, TagDescription((short)(ii + 1)).Replace("'", "&#39;"), clss, t.TrackDatabaseID);
					}
				}
				sb.AppendFormat("</span>");
			}
			// The tooltip always gives the play count; the visible "(n)" appears only when the
			// count is positive.
			sb.AppendFormat("<span class='playCount' title='{1}'>{0}</span>", t.PlayCount > 0 ? ("(" + t.PlayCount.ToString() + ")") : "",
					t.PlayCount.ToString() + " Play(s)" + TrackLastPlayed(t, ", Last Played: ", "ddd d-MMM-yyyy", "h:mmtt"));
			sb.AppendFormat("<span class='tracknum{1}' onmouseover='window.external.setTrackNum({2});showArrow(this);' onmouseout='window.external.unsetTrackNum();hideArrow(this);' onclick='window.external.clickTrackNum();'>{0}</span>",
				t.TrackNumber > 0 ? t.TrackNumber.ToString() : "-", "", t.TrackDatabaseID);
			sb.AppendFormat("<img title='Enqueue track' class='enqTrack imgNoFocus' src=\"../themes/Light/images/add_16.png\" onClick='window.external.EnqTrack(" +
					t.TrackDatabaseID.ToString() + ")' onmouseover='imgOver(this)' onmouseout='imgOut(this)' />");

			sb.AppendFormat("<span class={1} {0}>", freeblock, subClick);
			string anyArtist = "";
			// Artist prefixes are joined with the first delimiter. They are displayed with commas
			// for classical albums or more than two names, otherwise with " & ".
			anyArtist = string.Join(MyMusic.Delimiters[0], ArtistHelper.GetArtists(p, t, ArtistHelper.ArtistContext.Track).prefixes);
			if (!string.IsNullOrEmpty(anyArtist))
				sb.Append(MakeArtist("trackArtist", anyArtist, (p.IsClassical || MyMusic.Split(anyArtist, false).Length > 2) ? ", " : " & "));
			sb.Append(MakeTrackLink(p, t));
			// The track year is shown only when it is above 1000 and differs from the album year.
			if (t.Year > 1000 && t.Year != p.Year)
				sb.Append(string.Format("<span class='composer trackyear'>({0})</span>", t.Year));

			sb.Append("</span>");
			sb.AppendLine("</div>");
			return sb.ToString();
		}

		/// <summary>
		/// A compact row for a track outside an album page. MakeTrackLink gets a null album, so the
		/// group header may appear in bold before the name and classical performers are left out.
		/// </summary>
		public string MakeTrack2(Track t, bool hilite)
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("<div class='track' id='track" + t.TrackDatabaseID.ToString() + "' >");
			string album = "";
			if (t.Album != "")
				album = string.Format(" <span class='albumname'>{0}</span>", MakeAlbumLink(t.Album, t.AlbumKey));

			string subClick = "'trackname'";

			sb.AppendFormat("<img title='Enqueue track' class='enqTrack imgNoFocus' src=\"../themes/Light/images/add_16.png\" onClick='window.external.EnqTrack(" +
					t.TrackDatabaseID.ToString() + ")' onmouseover='imgOver(this)' onmouseout='imgOut(this)' />");
			sb.Append(string.Format("<span class={2}>{0}{1}</span>", MakeTrackLink(null, t), album, subClick));
			sb.AppendFormat("<span class='duration'>{0}</span>", t.TotalTime > 0 ? display_time(t.TotalTime) : "");
			if (MyMusic.UseRatings)
			{
				sb.AppendLine("<span class='stars' id='track" + t.TrackDatabaseID.ToString() + "stars' >");
				sb.Append(MakeStars2(t));
				sb.AppendLine("</span>");
			}
			sb.AppendFormat("<span class='playCount' title='{1}'>{0}</span>", t.PlayCount > 0 ? ("(" + t.PlayCount.ToString() + ")") : "", t.PlayCount.ToString() + " Play(s)" + TrackLastPlayed(t, ", Last Played: ", "ddd d-MMM-yyyy", "h:mmtt"));
			sb.AppendLine("</div>");
			return sb.ToString();
		}
		/// <summary>
		/// The row used by MakeFilteredTracks. The artist is PrimaryAttribute, falling back to
		/// SecondaryAttribute; the link is the simple form; only the tags that are set are shown,
		/// and they are hidden while hidingTrackTags is on.
		/// </summary>
		public string MakeTrack3(Track t, bool hilite)
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("<div class='track' id='track" + t.TrackDatabaseID.ToString() + "' >");
			string album = "";
			if (t.Album != "")
				album = string.Format("<span class='albumname'>{0}</span>", MakeAlbumLink(t.Album, t.AlbumKey));

			string subClick = "'trackname'";

			sb.AppendFormat("<img title='Enqueue track' class='enqTrack imgNoFocus' src=\"../themes/Light/images/add_16.png\" onClick='window.external.EnqTrack(" +
					t.TrackDatabaseID.ToString() + ")' onmouseover='imgOver(this)' onmouseout='imgOut(this)' />");

			sb.Append("<div class='fill'>");
			string artistName = string.IsNullOrEmpty(t.PrimaryAttribute) ? t.SecondaryAttribute : t.PrimaryAttribute;
			if (!string.IsNullOrEmpty(artistName))
				sb.Append(MakeArtist("trackArtist", artistName, ", "));
			sb.Append(string.Format("<span class={2}>{0}{1}</span>", MakeTrackLink(null, t, true), album, subClick));
			sb.Append("</div>");

			BitArray b = t.GetTags();
			if (MyMusic.UseTags && !TagsAreAllOff(b) && !Settings.Default.hidingTrackTags)
			{
				sb.AppendFormat("<span class='trackTags'>");
				for (int ii = 0; ii < 48; ii++)
				{
					if (b[ii])
					{
						string clss = "tagOff";
						if (b[ii])
							clss = "tagOn";
						sb.AppendFormat("<img id='trackTag{0}' alt='{3}' class='{2}' src='tag{0}.gif' onClick='toggleTagTrack(this,1)' onMouseOver='hiliteTag(this)' onMouseOut='dehiliteTag(this)' title='{1}' />",
							ii + 1, TagDescription((short)(ii + 1)).Replace("'", "&#39;"), clss, t.TrackDatabaseID);
					}
				}
				sb.AppendFormat("</span>");
			}
			sb.AppendFormat("<span class='playCount' title='{1}'>{0}</span>", t.PlayCount > 0 ? ("(" + t.PlayCount.ToString() + ")") : "", t.PlayCount.ToString() + " Play(s)" + TrackLastPlayed(t, ", Last Played: ", "ddd d-MMM-yyyy", "h:mmtt"));
			if (MyMusic.UseRatings)
			{
				sb.AppendLine("<span class='stars' id='track" + t.TrackDatabaseID.ToString() + "stars' >");
				sb.Append(MakeStars2(t));
				sb.AppendLine("</span>");
			}
			sb.AppendFormat("<span class='duration'>{0}</span>", t.TotalTime > 0 ? display_time(t.TotalTime) : "");

			sb.AppendLine("</div>");
			return sb.ToString();
		}
		/// <summary>
		/// Strips the group prefix, then the suffix, from the start of the name when the name
		/// starts with them and is not just that text, and trims the punctuation that follows. With
		/// header "Symphony No. 5 :: I", the name "Symphony No. 5: Allegro" becomes "Allegro".
		/// </summary>
		public string MakeTrackLink(Album a, Track t, bool simple = false)
		{
			string trackName = t.Name;
			string prefix = GroupHeaderPrefix(t.GroupHeader);
			string suffix = GroupHeaderSuffix(t.GroupHeader);
			if (!string.IsNullOrEmpty(prefix))
				if (trackName.StartsWith(prefix))
					if (prefix.Length != trackName.Trim().Length)
						trackName = trackName.Substring(prefix.Length).TrimStart(' ', '.', ',', '"', '\'', '!', '£', '$', '%', '^', '&', '*', '(', ')', '[', '{', ':', ';', '<', '>', '#', '@', '-');
			if (!string.IsNullOrEmpty(suffix))
				if (trackName.StartsWith(suffix))
					if (suffix.Length != trackName.Trim().Length)
						trackName = trackName.Substring(suffix.Length).TrimStart(' ', '.', ',', '"', '\'', '!', '£', '$', '%', '^', '&', '*', '(', ')', '[', '{', ':', ';', '<', '>', '#', '@', '-');
			trackName = WebUtility.HtmlEncode(trackName);
			// With no album context and GroupHeaderNP set, the full header (minus "=") is shown in
			// bold ahead of the name.
			if (a == null && !string.IsNullOrEmpty(t.GroupHeader) && MyMusic.GroupHeaderNP)
				trackName = "<b>" + WebUtility.HtmlEncode(t.GroupHeader.Trim('=')) + "</b>: " + trackName;

			string html = string.Format("<span class='trackLink' title='View Track Page' onmousedown='window.external.dragTrack();' onClick='window.external.ClickTrack({0})' " +
					"onmouseover='hiliteDiv(this); window.external.setTrack({0});' onmouseout='dehiliteDiv(this); window.external.unsetTrack();'>{1}</span>",
					t.TrackDatabaseID, trackName);

			// The simple form returns only the clickable name, without composer or performer
			// credits.
			if (simple)
				return html;

			// For classical albums only performers are appended, and only when an album is given.
			// Other albums get composers from SecondaryAttribute in parentheses, followed by
			// performers.
			if (t.IsClassicalAlbum)
			{
				// we only add the performer here since it was not mentioned in the composer section
				if (a != null)
				{
					int kk = 0;
					foreach (string s in ArtistHelper.GetArtists(a, t, ArtistHelper.ArtistContext.Track).suffixes)
						html = html + ((kk++ == 0) ? "" : ", ") + MakeArtist("performer", s, ", ");
				}
			}
			else
			{
				// here we split out the composer(s) and performers
				List<string> composerIndex = new List<string>();
				if (!string.IsNullOrEmpty(t.SecondaryAttribute))
				{
					int nn = 0;
					html += "<span class='composer nopad'>(";
					foreach (string s in MyMusic.AllItems(t.SecondaryAttribute, false))
					{
						html = html + ((nn++ == 0) ? "" : ", ") + MakeArtist("composer nopad", s, ", ");
						composerIndex.Add(s.Trim());
					}
					html += ")</span>";
				}
				{
					ArtistHelper.Artists artists = ArtistHelper.GetArtists(a, t, ArtistHelper.ArtistContext.Track);
					if (artists.suffixes.Count > 0)
					{
						int jj = 0;
						html += "<span class='performer nopad'>";
						foreach (string s in artists.suffixes)
							html = html + ((jj++ == 0) ? "" : ", ") + MakeArtist("performer nopad", s, ", ");
						html += "</span>";
					}
				}
			}
			return html;
		}
		public string MakeStars2(Track t)
		{
			return MakeStars2(t, true);
		}
		/// <summary>
		/// The image name carries the rating, so a rating of 3 gives star3.png. Bonus tracks add
		/// the bonusRating class, and the non-clickable form gets a fixed small style instead of
		/// the setRating handler.
		/// </summary>
		public string MakeStars2(Track t, bool clickable)
		{
			string boptions = clickable ? "onClick='setRating(this)'" : "style='height:8px;margin-right:8px;'";
			if (t.BonusTrack)
				return string.Format("<img src='star{0}.png' class='bonusRating' {1}/>", t.Rating, boptions);
			return string.Format("<img src='star{0}.png' {1}/>", t.Rating, boptions);
		}
	}
}
