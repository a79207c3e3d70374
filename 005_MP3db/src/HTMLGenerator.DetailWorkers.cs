/*
 * Fills in album, track and artist pages after they are shown. Each DoWork runs on a background
 * thread and gathers sections from the library, last.fm, Amazon, Wikipedia and MusicBrainz,
 * reporting each one through ReportProgress as soon as it is ready. Every report's user state is
 * an object array whose first two entries are a section tag (such as "cover", "links" or "DONE")
 * and its HTML; album reports add the track id and album id. The ProgressChanged handlers turn
 * these arrays into event arguments and raise DivContentFetched or ArtistDivContentFetched. A
 * final "DONE" report, carrying "Done." or an exception message, tells listeners the worker has
 * finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text;
using CustomFunctions;
using System.Diagnostics;
using System.Web;
using System.Linq;

namespace MP3db
{
	public partial class HTMLGenerator
	{
		private void albumWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			LogDebug.WriteLine("albumWorker_DoWork ");

			// Cancellation is checked only here, before any work; a cancel requested later does
			// not stop the steps below.
			if (albumWorker.CancellationPending)
			{
				LogDebug.WriteLine(". cancellation pending ");
				e.Cancel = true;
				return;
			}

			// Declared outside the try so the error report can still include it.
			int trackId = 0;
			try
			{
				object[] o = (object[])e.Argument;

				// The arguments are dumped only when a trace listener beyond the default one is
				// attached.
				if (Trace.Listeners.Count > 1)
				{
					LogDebug.WriteLine(". args " + o.Length.ToString());
					for (int i = 0; i < o.Length; i++)
					{
						LogDebug.WriteLine(". . " + o[i].ToString());
					}
				}

				string albumId = o[0].ToString();
				// An empty album id ends the worker without any report, not even DONE.
				if (albumId == "") return;
				// trackId -1 asks for the album page, and any other id for that track's page. The
				// third argument selects last.fm full content (1) or summary (2).
				trackId = int.Parse(o[1].ToString());
				int internetFetchStepping = int.Parse(o[2].ToString());

				LogDebug.WriteLine(". *** Load Page for " + albumId);

				Album album = MyMusic._albums[albumId];

				string titledArtists = album.TitledArtists;
				Track track = null;
				// A track id missing from _tracks leaves track null, so the page is built as for
				// the album, but with that id in the reports.
				if (trackId > -1 && MyMusic._tracks.ContainsKey(trackId))
				{
					track = MyMusic._tracks[trackId];
					titledArtists = track.PrimaryAttribute;
				}
				// The group name used for tracks without an artist is treated as no artist,
				// compared case-insensitively. An empty titledArtists then skips the artist-based
				// sections below.
				if (titledArtists.Trim().ToLower() == MyMusic.NoArtistGroupName.Trim().ToLower())
				{
					titledArtists = "";
				}

				if (MyMusic.ArtworkBackground)
				{
					string imagefile = "";
					if (trackId == -1)
					{
						// sometimes the cover will be an external URL, so use that:
						string c = album.CoverFile;
						if (c.StartsWith("http") || c == "bw.png")
						{
							imagefile = c;
						}
						else if (!c.Contains("blankcd"))
						{
							imagefile = "file:///" + c.Replace("\\", "/").Replace(" ", "%20");
						}
					}
					else
					{
						// but track images always local
						string artistName = MyMusic.FirstItem(titledArtists);
						// When the first artist is the one whose background was shown last,
						// bw2.png is reused instead of asking last.fm again.
						if (artistName == AlbumDataManager.lastBgArtist)
						{
							imagefile = "bw2.png";
						}
						else
						{
							string bio, imageurl, thumburl, image, thumb;
							AlbumDataManager.GetLastFMArtistData(artistName, out bio, out imageurl, out thumburl, out image, out thumb, 999);

							if (thumb != "")
							{
								string c = thumb;
								if (c.StartsWith("http") || c == "bw.png")
								{
									imagefile = c;
								}
								else if (!c.Contains("blankcd"))
								{
									imagefile = "file:///" + c.Replace("\\", "/").Replace(" ", "%20");
								}
							}
						}
					}
					if (imagefile != "")
					{
						// Progress 10: the background image URL is reported before any page
						// content.
						albumWorker.ReportProgress(10, new object[] { "bgpic", imagefile, trackId, albumId });
					}
				}

				// tracks
				if (trackId == -1)
				{
					// Only the album page gets the themed track list.
					albumWorker.ReportProgress(30, new object[] { "tracks", embedTheme(MakeTracks(album)), trackId, albumId });
				}

				// cover
				albumWorker.ReportProgress(40, new object[] { "cover", MakeCover(album, trackId), trackId, albumId });

				// label
				if (track != null)
				{
					string customs = "";
					// The label comes first, then each custom field as a title and value pair, all
					// HTML-encoded; nothing is reported when both are empty.
					if (track.Label != "") customs += string.Format("<div><span class='gtitle'>{0}:</span> {1}</div>", "Label", HttpUtility.HtmlEncode(track.Label));
					foreach (DictionaryEntry cdet in track.CustomFieldValues)
					{
						customs += string.Format("<div><span class='gtitle'>{0}:</span> {1}</div>", HttpUtility.HtmlEncode(Convert.ToString(cdet.Key)), HttpUtility.HtmlEncode(Convert.ToString(cdet.Value)));
					}
					if (customs != "")
					{
						albumWorker.ReportProgress(41, new object[] { "customFields", customs, trackId, albumId });
					}
				}
				else
				{
					string customs = "";
					if (album.Label != "") customs += string.Format("<div><span class='gtitle'>{0}:</span> {1}</div>", "Label", HttpUtility.HtmlEncode(album.Label));
					foreach (DictionaryEntry cdet in album.CustomFieldValues)
					{
						customs += string.Format("<div><span class='gtitle'>{0}:</span> {1}</div>", HttpUtility.HtmlEncode(Convert.ToString(cdet.Key)), HttpUtility.HtmlEncode(Convert.ToString(cdet.Value)));
					}
					if (customs != "")
					{
						albumWorker.ReportProgress(41, new object[] { "customFields", customs, trackId, albumId });
					}
				}

				// same name tracks
				if (track != null)
				{
					// A failing filter or row access drops only this section; the rest of the page
					// continues.
					try
					{
						// Single quotes are doubled because the name goes into a DataTable filter
						// string, where '' stands for one quote.
						string n = track.Name.Replace("'", "''").Trim();
						// try to remove "(Explicit)" etc from the title first
						if (n.Contains("("))
						{
							// Everything from the first "(" is dropped, e.g. "Song (Live)" becomes
							// "Song". The filter then matches "Song" itself or any title starting
							// "Song (".
							n = n.Split('(')[0].Trim();
						}
						// track might not have been played yet, so use its database row
						MusicDB.TrackRow[] others = (MusicDB.TrackRow[])MyMusic.MusicDatabase.Track.Select("Title = '" + n + "' or Title like '" + n + " (%'");
						// The current track is among the results, so more than one row means at
						// least one other track exists.
						if (others.Length > 1)
						{
							string om = "";
							int ii = 0;
							int divs = 0;
							foreach (MusicDB.TrackRow ot in others)
							{
								// ii counts every row, the current track included. At rows 10, 20
								// and so on a [More] link opens a hidden div, so those rows appear
								// only after a click.
								if (ii % 10 == 0 && ii > 0)
								{
									om += "<a href='#' onclick='$(this).hide();$(this).siblings().show(100);'>[More]</a><div style='display: none'>"; divs++;
								}
								ii++;
								if (ot.TrackID != track.TrackDatabaseID)
								{
									Track tt = MyMusic._tracks.ContainsKey(ot.TrackID) ? MyMusic._tracks[ot.TrackID] : null;
									// Rows without a loaded Track are skipped.
									if (tt == null) continue;
									// Classical rows show the composer name and other rows the
									// artist, with the album artist as the fallback.
									string artist = MyMusic.IsClassicalGenre(ot.Genre) ? MyMusic.ComposerName(ot.Composer) : ot.Artist;
									if (string.IsNullOrEmpty(artist) && !string.IsNullOrEmpty(ot.AlbumArtist)) artist = ot.AlbumArtist;
									om += "<div>";
									if (!string.IsNullOrEmpty(artist))
									{
										om += MakeArtist("trackArtist", artist);
									}
									om += MakeTrackLink(null, tt, false);
									if (tt.Rating > 0) om += MakeStars2(tt, false);
									if (ot.Album != "") om += "[" + MakeAlbumLink(ot.Album, ot.AlbumKey) + "]";
									om += "</div>";
								}
							}
							for (int dd = 0; dd <= divs; dd++) om += "</div>";

							albumWorker.ReportProgress(41, new object[] { "sameName", "<div class='box'><span class='subheading'><span class='leftTitle'>Other tracks of this name</span></span>" + om + "</div>", trackId, albumId });
						}
					}
					catch (Exception)
					{
					}
				}

				// other albums of this artist
				string otherAlbums = MakeOtherAlbums(titledArtists, album, false);
				// An empty other-albums result sends nothing; otherwise it goes out at progress
				// 45.
				if (otherAlbums != "")
				{
					albumWorker.ReportProgress(45, new object[] { "otherAlbums", embedTheme(string.Format("<div class='box'><span class='subheading'><span class='leftTitle'>More By This Artist</span><span class='wiz' title='Queue 10 from this Artist' onClick=\"window.external.wizArtist();\">&nbsp;</span></span><div class='oaBody'>{0}</div></div>", otherAlbums)), trackId, albumId });
				}

				if ((album.TitledArtists != "") && (album.Name != ""))
				{
					// last.fm album data
					LogDebug.WriteLine(". lastfm album data");
					string summary = "";
					string content = "";
					string image = "";
					string thumbImage = "";
					AlbumDataManager.GetLastFMAlbumData(album.TitledArtists, album.Name, album.Id, out summary, out content, out image, out thumbImage, 30);
					// Every link in the last.fm text is routed through the page's ClickLink
					// handler.
					summary = summary.Replace("<a ", "<a onClick=\"ClickLink(this)\" ");
					content = content.Replace("<a ", "<a onClick=\"ClickLink(this)\" ");
					// Stepping 1 shows the full content with line breaks as <br>, and stepping 2
					// shows the summary; any other value or an empty summary sends no album info.
					if ((internetFetchStepping == 1) && (summary != ""))
					{
						// insert full content
						albumWorker.ReportProgress(50, new object[] { "albumInfo", embedTheme(string.Format("<div class='box'><span class='subheading'><span class='rightlogo'><img src='../themes/Light/images/lastfm.gif' onClick=\"return window.external.ClickLinkExternal('{0}{1}/{2}')\" border='0' /></span><span class='leftTitle'>Album Information</span></span><div>{3}</div></div>", "http://last.fm/music/", album.TitledArtists.Replace(" ", "+").Replace("'", "").Replace("\"", ""), album.Name.Replace(" ", "+").Replace("'", "").Replace("\"", ""), MakeParas(content))), trackId, albumId });
					}
					else if ((internetFetchStepping == 2) && (summary != ""))
					{
						// if in stage 2, insert summary
						albumWorker.ReportProgress(50, new object[] { "albumInfo", embedTheme(string.Format("<div class='box'><span class='subheading'><span class='rightlogo'><img src='../themes/Light/images/lastfm.gif' onClick=\"return window.external.ClickLinkExternal('{0}{1}/{2}')\" border='0' /></span><span class='leftTitle'>Album Summary</span></span><div>{3}</div></div>", "http://last.fm/music/", album.TitledArtists.Replace(" ", "+").Replace("'", "").Replace("\"", ""), album.Name.Replace(" ", "+").Replace("'", "").Replace("\"", ""), summary)), trackId, albumId });
					}
				}

				if (album.Name != "")
				{
					// amazon album data
					LogDebug.WriteLine(". amazon album data");
					string reviews = "";
					string links = "";
					string tracks = "";
					// Classical albums skip the Amazon lookup, leaving reviews, links and tracks
					// empty.
					if (!album.IsClassical) AlbumDataManager.GetAmazonAlbumData(album.TitledArtists, album.Name, album.Id, out reviews, out links, out tracks, 7);
					// Spaces become +, and quotes and & are removed from each term. For example,
					// artist "A & B" with album "Live" gives q=A++B+Live, and each other
					// contributor is appended the same way.
					string gUrl = "https://www.google.com/images?q=" + album.TitledArtists.Replace(" ", "+").Replace("'", "").Replace("\"", "").Replace("&", "") + "+" + album.Name.Replace(" ", "+").Replace("'", "").Replace("\"", "").Replace("&", "");
					foreach (string contribName in album.OtherContributors) gUrl += "+" + contribName.Replace(" ", "+").Replace("'", "").Replace("\"", "").Replace("&", "");
					// The cache-reset control is added once, only when Amazon returned links that
					// do not already contain it.
					if (!links.Contains("clearAmazonCache") && links != "") links += string.Format("<span id='clearAmazonCache' title='Clear/Refresh Amazon Data for this Album' onClick=\"return window.external.ResetAmazonCache('{0}')\"> </span>", album.Id);
					links += string.Format("<div class='linesep'><a href=\"#\" class='externalLink' onClick=\"return window.external.ClickLinkExternal('{0}')\">{1}</a><br>(drag any image to this page to set artwork)</div>", gUrl, "Google Image Search");
					string buyOn = "http://amazon" + AlbumDataManager.AmazonServer;
					if (links != "")
					{
						// When the Buy-on link is present, its URL replaces the default Amazon
						// address. The marker is 20 characters long, so i + 21 also skips the
						// opening quote, and the URL runs up to the next quote.
						int i = links.IndexOf("<div>Buy on <a href=");
						if (i > -1)
						{
							string restOfLinks = links.Substring(i + 21);
							int endQuote = restOfLinks.IndexOf("\"");
							buyOn = restOfLinks.Substring(0, endQuote);
						}
					}
					if (reviews != "")
					{
						string myReviews = embedTheme(string.Format("<span class='subheading'><span class='rightlogo'><img src='../themes/Light/images/amazon.gif' onClick=\"return window.external.ClickLinkExternal('{0}')\" border='0' /></span><span class='leftTitle'>Album Reviews</span></span>{1}", buyOn, reviews));
						albumWorker.ReportProgress(50, new object[] { "reviews", myReviews, trackId, albumId });
					}
					if (links != "")
					{
						albumWorker.ReportProgress(60, new object[] { "links", links, trackId, albumId });
					}

					if (tracks != "" && internetFetchStepping == 1)
					{
						// Splitting on "[" gives the text before the first track plus one piece
						// per track. A 12-track album therefore needs 13 pieces before the Use
						// link is offered.
						string[] ts = tracks.Split('[');
						// if we have all the tracks then use the track listing
						string use = "";
						if (ts.Length == album.TrackCount + 1)
						{
							use = "<a href='#' title='Use this track listing in muso (takes you to album edit window with opportunity to edit/cancel)' onClick=\"return window.external.UseTracks();\"> &gt;&gt;Use</a>";
						}
						albumWorker.ReportProgress(70, new object[] { "amazonTracks", embedTheme(string.Format("<span class='subheading'><span class='rightlogo'> <img src='../themes/Light/images/amazon.gif' onClick=\"return window.external.ClickLinkExternal('{0}')\" border='0' /></span><span class='leftTitle'>Track Listing</span></span><div>{1}{2}</div>", buyOn, tracks, use)), trackId, albumId });
					}
				}
				else
				{
					// Without an album name, only the Google search link is sent.
					string gUrl = "https://www.google.com/images?q=" + album.TitledArtists.Replace(" ", "+").Replace("'", "").Replace("\"", "").Replace("&", "") + "+" + album.Name.Replace(" ", "+").Replace("'", "").Replace("\"", "").Replace("&", "");
					string links = string.Format("<div><a href=\"#\" class='externalLink' onClick=\"return window.external.ClickLinkExternal('{0}')\">{1}</a> (drag any image to this page to set artwork)</div>", gUrl, "Google Image Search");
					if (links != "")
					{
						albumWorker.ReportProgress(60, new object[] { "links", links, trackId, albumId });
					}
				}

				// Artist sections are skipped when there is no artist, or when it starts with
				// VARIOUS in any letter case.
				if (titledArtists != "" && !titledArtists.ToUpper().StartsWith("VARIOUS"))
				{
					// prog is passed on to GetLastFMSimilarArtists: 80 for classical albums, 70
					// otherwise.
					int prog = 70;
					if (album.IsClassical)
					{
						prog = 80;
					}

					// lastfm artist images + other albums

					LogDebug.WriteLine(". similar artists");

					StringBuilder otherAlbums2 = new StringBuilder();
					StringBuilder simNames = new StringBuilder();

					string name = MyMusic.FirstItem(titledArtists);
					name = RoleAttributes.Strip(name);
					SortedList simNameList = AlbumDataManager.GetLastFMSimilarArtists(name, prog, 7);
					if (simNameList.Count > 0)
					{
						int ii = 0;
						int divs = 0;
						// Names with the artist's own key are left out. Names in neither the
						// artist nor the composer groups go to the You might also like list; the
						// rest contribute their library albums.
						string skey = MyMusic.ArtistKey(name, false);
						foreach (object o1 in simNameList.Values)
						{
							string simkey = MyMusic.ArtistKey(o1.ToString(), false);
							if (simkey != skey)
							{
								if (MyMusic._artistGroups.FindGroup(simkey) == null && MyMusic._composerGroups.FindGroup(simkey) == null)
								{
									// A [More] link is added every ten names, as in the same-name
									// list, and each span it opens is closed after the loop.
									if (ii % 10 == 0 && ii > 0)
									{
										simNames.AppendFormat("&nbsp;<a href='#' onclick='$(this).hide();$(this).siblings().show(100);'>[More]</a><span style='display: none'>"); divs++;
									}
									ii++;
									// The separator depends on whether anything has been written
									// yet, so the first name has no leading comma.
									simNames.AppendFormat("{2}<a href='http://www.last.fm/music/{1}/+wiki' onClick='ClickLink(this)' >{0}</a>", HttpUtility.HtmlEncode(o1.ToString()), o1.ToString().Replace(" ", "+").Replace("'", "").Replace("\"", ""), simNames.ToString() == "" ? "" : ",&nbsp;");
								}
								else
								{
									otherAlbums2.AppendLine(MakeOtherAlbums(o1.ToString(), album, true));
								}
							}
						}
						for (int dd = 0; dd < divs; dd++) simNames.Append("</span>");
					}

					string oal = otherAlbums2.ToString();
					if (oal.Trim(new char[] { '\n', '\r' }) != "")
					{
						// wizSimilar gets the key of the whole titledArtists string, not only the
						// first artist.
						oal = string.Format("<div class='box'><span class='subheading'><span class='leftTitle'>By Similar Artists</span><span class='wiz' title='Queue 10 from these Artists' onclick=\"window.external.wizSimilar('{0}');\">&nbsp;</span></span><div class='oaBody'>{1}</div></div>", MyMusic.ArtistKey(titledArtists, false), oal);
					}
					if (simNames.ToString() != "")
					{
						oal += string.Format("<div class='also box'><span class='subheading'><span class='leftTitle'>You might also like</span></span><div>{0}</div></div>", simNames);
					}
					if (oal.Trim(new char[] { '\n', '\r' }) != "")
					{
						// Sent with tag otherAlbums2 at progress 45, the same percentage as the
						// library's own other albums.
						albumWorker.ReportProgress(45, new object[] { "otherAlbums2", embedTheme(oal), trackId, albumId });
					}

					// lastfm artists

					string summary = "";
					string content = "";
					string image = "";
					string thumbImage = "";
					string imageurl = "";

					StringBuilder om = new StringBuilder();

					List<string> artists = MyMusic.AllItems(titledArtists, false).ToList();
					// Other contributors are added after the titled artists. done holds
					// ArtistKeys, so names that map to the same key are fetched only once.
					artists.AddRange(album.OtherContributors);
					ArrayList done = new ArrayList();
					foreach (string artist in artists)
					{
						LogDebug.WriteLine(". lastfm artist data");
						string n = RoleAttributes.Strip(artist);
						if (!done.Contains(MyMusic.ArtistKey(n, false)))
						{
							done.Add(MyMusic.ArtistKey(n, false));
							AlbumDataManager.GetLastFMArtistData(n, out content, out summary, out image, out thumbImage, out imageurl, 30);
							content = content.Replace("<a ", "<a onClick=\"ClickLink(this)\" ");
							string pix = "";
							// image is preferred over imageurl for the picture beside the text;
							// with neither, the box has no picture.
							if (image != "")
							{
								pix = string.Format("<img class='artistImage' src='{0}'/>", HttpUtility.HtmlAttributeEncode(image));
							}
							else if (imageurl != "")
							{
								pix = string.Format("<img class='artistImage' src='{0}'/>", HttpUtility.HtmlAttributeEncode(imageurl));
							}
							// Classical track pages use the summary, and other pages the content;
							// an artist with neither adds no box.
							if (track != null && track.IsClassicalAlbum && summary != "")
							{
								om.Append(embedTheme(string.Format("<div class='box'><span class='subheading'><span class='rightlogo'><img src='../themes/Light/images/lastfm.gif' onClick=\"return window.external.ClickLinkExternal('{0}{1}')\" border='0' /></span><span class='leftTitle'>{4}</span></span><div>{2}<span class='infoText'>{3}</span></div><div style='clear:both;'></div></div>", "http://last.fm/music/", n.Replace(" ", "+").Replace("'", "").Replace("\"", ""), pix, MakeParas(summary), HttpUtility.HtmlEncode(n))));
							}
							else if (content != "")
							{
								om.Append(embedTheme(string.Format("<div class='box'><span class='subheading'><span class='rightlogo'><img src='../themes/Light/images/lastfm.gif' onClick=\"return window.external.ClickLinkExternal('{0}{1}')\" border='0' /></span><span class='leftTitle'>{4}</span></span><div>{2}<span class='infoText'>{3}</span></div><div style='clear:both;'></div></div>", "http://last.fm/music/", n.Replace(" ", "+").Replace("'", "").Replace("\"", ""), pix, content, HttpUtility.HtmlEncode(n))));
							}
						}
					}
					// All artist boxes go out together in one artistInfo report at progress 50.
					if (om.ToString() != "")
					{
						// put artist images and descriptions in next div which comes in later
						albumWorker.ReportProgress(50, new object[] { "artistInfo", om.ToString(), trackId, albumId });
					}
				}

				string artist2 = MyMusic.FirstItem(titledArtists);

				// The swap applies only to a classical album whose first artist is exactly two
				// space-separated words.
				if (album.IsClassical && artist2.Contains(" ") && artist2.Split(' ').Length == 2)
				{
					// wikipedia links for composer "John Williams" -> "Williams John"
					artist2 = artist2.Split(' ')[1] + " " + artist2.Split(' ')[0];
				}

				// Stripped after the swap, so the name sent to the Wikipedia search carries no
				// role attribute.
				artist2 = RoleAttributes.Strip(artist2);

				WikiPageCollection pgs;

				// The search pairs the artist with the album name on album pages. On track pages
				// it uses the group header without its = signs when there is one, and the track
				// name otherwise.
				if (track == null)
				{
					// album page
					pgs = WikiLookup.PageLinks(artist2, album.Name);
				}
				else if (track.GroupHeader != "")
				{
				    pgs = WikiLookup.PageLinks(artist2, track.GroupHeader.Trim(new char[] { '=' }));
				}
				else
				// track page
				{
					pgs = WikiLookup.PageLinks(artist2, track.Name);
				}
				if (pgs.Count > 0)
				{
					StringBuilder wlist = new StringBuilder();
					int cnt = 0;
					foreach (WikiPage w in pgs)
					{
						wlist.AppendFormat("<div id='wikiLinks'>");
						// cnt numbers the ids wl0, wls0, wlc0 and so on, so the page script can
						// pair each title with its snippet and More link.
						wlist.AppendFormat("<a href='#' class='wikiLink' onClick='wikiClick(this);' id='wl{1}'>{0}</a>", HttpUtility.HtmlEncode(w.PageTitle), cnt);
						wlist.AppendFormat("<span class='wikiSnippet' id='wls{1}'>{0} <a href='#' onClick='wikiNav(this);' id='wlc{1}'>[More]</a></span></div>", w.Snippet, cnt);
						cnt++;
					}
					albumWorker.ReportProgress(95, new object[] { "wiki", "<span class='subheading'><span class='leftTitle'>Wikipedia Pages</span></span><div class='oaBody'>" + wlist.ToString() + "</div>", trackId, albumId });
				}

				string mb = "";
				if (track != null)
				{
					// Each MusicBrainz id is used only when its column is neither null nor empty,
					// and ", " goes before a link only when another link precedes it.
					if (!track.TrackRow.Ismb_albumNull() && (!String.IsNullOrEmpty(track.TrackRow.mb_album)))
					{
						mb += string.Format("<a href='https://musicbrainz.org/release/{0}' onClick='ClickLink(this)'>{1}</a>", HttpUtility.HtmlAttributeEncode(track.TrackRow.mb_album), "Album Page");
					}
					if (!track.TrackRow.Ismb_releasetrackNull() && (!String.IsNullOrEmpty(track.TrackRow.mb_releasetrack)))
					{
						mb += string.Format("{2}<a href='https://musicbrainz.org/track/{0}' onClick='ClickLink(this)'>{1}</a>", HttpUtility.HtmlAttributeEncode(track.TrackRow.mb_releasetrack), "Album Track Entry", mb != "" ? ", " : "");
					}
					if (!track.TrackRow.Ismb_trackNull() && (!String.IsNullOrEmpty(track.TrackRow.mb_track)))
					{
						mb += string.Format("{2}<a href='https://musicbrainz.org/track/{0}' onClick='ClickLink(this)'>{1}</a>", HttpUtility.HtmlAttributeEncode(track.TrackRow.mb_track), "Track Page", mb != "" ? ", " : "");
					}
				}
				else
				{
					// The album page takes the release id from the first of the album's unsorted
					// tracks.
					if (!album.UnsortedTracks[0].TrackRow.Ismb_albumNull() && (!String.IsNullOrEmpty(album.UnsortedTracks[0].TrackRow.mb_album)))
					{
						mb += string.Format("<a href='https://musicbrainz.org/release/{0}' onClick='ClickLink(this)'>{1}</a>", HttpUtility.HtmlAttributeEncode(album.UnsortedTracks[0].TrackRow.mb_album), "Album Page");
					}
				}
				if (mb != "")
				{
					albumWorker.ReportProgress(96, new object[] { "musicbrainz", "<span class='subheading'><span class='leftTitle'>Musicbrainz Pages</span></span><div class='oaBody'>" + mb + "</div>", trackId, albumId });
				}

				if (track!=null)
				{
					string pics = trackImagesDiv(track);
					if (pics != "")
					{
						albumWorker.ReportProgress(97, new object[] { "pics", pics, trackId, albumId });
					}
				}
				else
				{
					string pics = albumImagesDiv(album);
					if (pics != "")
					{
						albumWorker.ReportProgress(97, new object[] { "pics", pics, trackId, albumId });
					}
				}


				// Progress 100 with tag DONE ends the sequence of reports.
				albumWorker.ReportProgress(100, new object[] { "DONE", "Done.", trackId, albumId });
			}
			catch (Exception ex)
			{
				LogDebug.WriteLine(". exception " + ex.Message);
				try
				{
					// The error is reported as DONE with the exception message and an empty album
					// id; a failure of that report is ignored.
					if (albumWorker.IsBusy)
					{
						albumWorker.ReportProgress(100, new object[] { "DONE", ex.Message, trackId, "" });
					}
				}
				catch
				{
				}
			}
		}

		private void albumWorker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
		{
			LogDebug.WriteLine(". albumworker progress " + e.ProgressPercentage.ToString() + "%");
			int percentComplete = e.ProgressPercentage;
			object[] o = (object[])e.UserState;
			DivContentEventArgs an = new DivContentEventArgs();
			an.htmlTag = o[0].ToString();
			an.htmContent = o[1].ToString();
			// The array layout must match what DoWork reports: tag, HTML, track id, album id.
			an.trackId = int.Parse(o[2].ToString());
			an.albumId = o[3].ToString();
			// BackgroundWorker raises ProgressChanged on the thread that called RunWorkerAsync
			// when that thread has a synchronization context, so listeners run there.
			if (DivContentFetched != null)
			{ // Invokes the delegates.
				DivContentFetched(this, an);
			}
		}

		private void albumWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			LogDebug.WriteLine(". worker completed");
		}

		private void artistWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			LogDebug.WriteLine("artistWorker_DoWork ");

			if (artistWorker.CancellationPending)
			{
				LogDebug.WriteLine(". cancellation pending ");
				e.Cancel = true;
				return;
			}

			try
			{
				object[] o = (object[])e.Argument;

				string name = o[0].ToString();
				// The role attribute is stripped before every lookup; the raw argument is still
				// used below to find See Also names.
				name = RoleAttributes.Strip(name);

				Console.WriteLine(". *** Load Page for " + name);

				// An empty name, or one starting with VARIOUS, skips the last.fm sections, but See
				// Also and DONE still run.
				if (name != "" && !name.ToUpper().StartsWith("VARIOUS"))
				{
					// lastfm artist bio

					LogDebug.WriteLine(". lastfm artist data");
					string summary = "";
					string content = "";
					string image = "";
					string imageurl = "";
					string thumburl = "";
					// The biography link uses the stripped name, with spaces as + and quotes
					// removed.
					string bioLink = "<div><a class='bioLink' href='http://www.last.fm/music/" + name.Replace(" ", "+").Replace("'", "").Replace("\"", "") + "/+wiki' onClick='ClickLink(this)' >Full last.fm Biography</a></div>";
					AlbumDataManager.GetLastFMArtistData(name, out summary, out content, out imageurl, out thumburl, out image, 30);

					// The background comes from the image value only, turned into a URL the same
					// way the album worker does it.
					if (MyMusic.ArtworkBackground && (image != ""))
					{
						string imagefile = "";
						string c = image;
						if (c.StartsWith("http") || c == "bw.png")
						{
							imagefile = c;
						}
						else if (!c.Contains("blankcd"))
						{
							imagefile = "file:///" + c.Replace("\\", "/").Replace(" ", "%20");
						}
						if (imagefile != "")
						{
							// Artist reports carry only the tag and the HTML.
							artistWorker.ReportProgress(10, new object[] { "bgpic", imagefile });
						}
					}

					content = content.Replace("<a ", "<a onClick=\"ClickLink(this)\"");
					string thumb = "";
					// The first non-empty of thumburl, image and imageurl becomes the thumbnail.
					if (thumburl != "")
					{
						thumb = string.Format("<img class='artistImage' src='{0}'/>", HttpUtility.HtmlAttributeEncode(thumburl));
					}
					else if (image != "")
					{
						thumb = string.Format("<img class='artistImage' src='{0}'/>", HttpUtility.HtmlAttributeEncode(image));
					}
					else if (imageurl != "")
					{
						thumb = string.Format("<img class='artistImage' src='{0}'/>", HttpUtility.HtmlAttributeEncode(imageurl));
					}
					// The box is sent when there is either text or a picture.
					if ((content != "") || (thumb != ""))
					{
						artistWorker.ReportProgress(50, new object[] { "artistInfo", embedTheme(string.Format("<div class='box'><span class='subheading'><span class='rightlogo'><img src='../themes/Light/images/lastfm.gif' onClick=\"return window.external.ClickLinkExternal('{0}{1}')\" border='0' /></span><span class='leftTitle'>Artist Information</span></span><div>{2}{3}{4}<div style='clear:both;'></div></div></div>", "http://last.fm/music/", name.Replace(" ", "+").Replace("'", "").Replace("\"", ""), thumb, MakeParas(content), bioLink)) });
					}

					// lastfm artist images + other albums

					LogDebug.WriteLine(". similar artist data");

					// 50 is passed where the album worker passes 70 or 80.
					SortedList simNameList = AlbumDataManager.GetLastFMSimilarArtists(name, 50, 7);

					// The artist's own key is excluded from the similar names.
					string skey = MyMusic.ArtistKey(name, false);
					if (simNameList.Count > 0)
					{
						int ii = 0;
						int divs = 0;
						StringBuilder otherAlbums2 = new StringBuilder();
						StringBuilder simNames = new StringBuilder();
						foreach (object o1 in simNameList.Values)
						{
							string simkey = MyMusic.ArtistKey(o1.ToString(), false);
							if (simkey != skey)
							{
								if (MyMusic._artistGroups.FindGroup(simkey) == null && MyMusic._composerGroups.FindGroup(simkey) == null)
								{
									if (ii % 10 == 0 && ii > 0)
									{
										simNames.AppendFormat("&nbsp;<a href='#' onclick='$(this).hide();$(this).siblings().show(100);'>[More]</a><span style='display: none'>"); divs++;
									}
									ii++;
									simNames.AppendFormat("{2}<a href='http://www.last.fm/music/{1}/+wiki' onClick='ClickLink(this)' >{0}</a>", HttpUtility.HtmlEncode(o1.ToString()), o1.ToString().Replace(" ", "+").Replace("'", "").Replace("\"", ""), simNames.ToString() == "" ? "" : ",&nbsp;");
								}
								else
								{
									string oa = MakeOtherAlbums(o1.ToString(), null, true);
									if (oa != "")
									{
										otherAlbums2.AppendLine(oa);
									}
								}
							}
						}
						for (int dd = 0; dd < divs; dd++) simNames.Append("</span>");

						string oal = otherAlbums2.ToString();
						if (oal.Trim(new char[] { '\n', '\r' }) != "")
						{
							oal = string.Format("<div class='also box'><span class='subheading'><span class='leftTitle'>By Similar Artists</span><span class='wiz' title='Queue 10 from these Artists' onClick=\"window.external.wizSimilar('{0}');\">&nbsp;</span></span><div class='oaBody'>{1}</div></div>", MyMusic.ArtistKey(name, false), oal);
						}
						if (simNames.ToString() != "")
						{
							oal += string.Format("<div class='also box'><span class='subheading'><span class='leftTitle'>You might also like</span></span><div>{0}</div></div>", simNames);
						}
						if (oal.Trim(new char[] { '\n', '\r' }) != "")
						{
							artistWorker.ReportProgress(45, new object[] { "otherAlbums2", embedTheme(oal) });
						}
					}
				}

				// A failure here drops only the See Also box; DONE is still reported.
				try
				{ 
					string skeyactual = MyMusic.ArtistKey(o[0].ToString(), false);
					string skey = MyMusic.ArtistKey(name, false);

					// Every library artist key that begins with the stripped key is a candidate,
					// and the key of the name as requested is skipped.
					List<string> otherNames = MyMusic._artistAlbumKeys.Where(x => x.Key.StartsWith(skey)).Select(x => x.Key).ToList();
					string on2 = "";
					foreach (string on in otherNames)
					{
						if (on != skeyactual && MyMusic._artistGroups.HasGroup(on))
						{
							string actual = MyMusic._artistGroups.FindGroup(on).GroupTitle;
							string stripped = RoleAttributes.Strip(actual);
							string strippedkey = MyMusic.ArtistKey(stripped, false);
							// A candidate is kept only when its group title, once stripped, gives
							// exactly the stripped key, which drops other artists whose keys
							// merely share the prefix.
							if (strippedkey == skey)
							{
								on2 += MakeArtist("artistName", actual);
							}
						}
					}
					if (on2 != "")
					{
						artistWorker.ReportProgress(50, new object[] { "otherNames", embedTheme(string.Format("<div class='box'><span class='subheading'><span class='leftTitle'>See Also</span></span><div class='onBody'>{0}</div></div>", on2)) });
					}
				}
				catch (Exception)
				{

				}

				artistWorker.ReportProgress(100, new object[] { "DONE", "Done." });
			}
			catch (Exception ex)
			{
				LogDebug.WriteLine(". exception " + ex.Message);
				try
				{
					if (artistWorker.IsBusy)
					{
						artistWorker.ReportProgress(100, new object[] { "DONE", ex.Message });
					}
				}
				catch
				{
				}
			}
		}

		private void artistWorker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
		{
			LogDebug.WriteLine(". artistWorker progress " + e.ProgressPercentage.ToString() + "%");
			object[] o = (object[])e.UserState;
			ArtistDivContentEventArgs an = new ArtistDivContentEventArgs();
			// The same layout as the album reports, but only the first two entries are read.
			an.htmlTag = o[0].ToString();
			an.htmContent = o[1].ToString();
			if (ArtistDivContentFetched != null)
			{ // Invokes the delegates.
				ArtistDivContentFetched(this, an);
			}
		}

		private void artistWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			LogDebug.WriteLine(". artistWorker completed");
		}

		private string MakeParas(string content)
		{
			// Each \n and each \r becomes its own <br>, so a \r\n line break gives two.
			return content.Replace("\n", "<br>").Replace("\r", "<br>");
		}

		public void SetNumberOfTags(int tagCount)
		{
			// With tags disabled, the count is held at 0.
			TagCount = MyMusic.UseTags ? tagCount : 0;
		}

		public void IncNumberOfTags(bool tagOn)
		{
			// Adds one when a tag is switched on and subtracts one when it is switched off.
			TagCount += tagOn ? 1 : -1;
		}

		private string MakeArtist(string className, string artist, string SeparatorIfMultiple = ", ")
		{
			// An empty string gives no markup; each item of a multi-artist string becomes its own
			// clickable span.
			if (artist == "") return "";
			string[] artists = MyMusic.AllItems(artist, false);
			StringBuilder a = new StringBuilder();
			foreach (string pt in artists)
			{
				string invThe = MyMusic.ComposerName(pt);
				// ComposerName is applied to each item, and the separator goes before every span
				// except the first.
				a.AppendFormat("{0}{1}", a.ToString() != "" ? SeparatorIfMultiple : "", string.Format("<span class='{0}' id={2} title='Artist Page' onclick='clickArtist(this);' onmouseover='hiliteDiv(this);' onmouseout='dehiliteDiv(this);'>{1}</span>", className, MakeForenamesSmaller(invThe), MakeId(invThe)));
			}
			return a.ToString();
		}
	}
}
