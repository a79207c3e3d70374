/*
 * Answers the remote control page's HTTP calls with static web files, JSON lists and HTML
 * fragments built from the library in MyMusic, and passes commands to MusoServer.Player. Every
 * answer is a stream whose content type is set on the current WebOperationContext, so these
 * methods only work inside a web call. Paging state, sort orders and the item waiting for
 * confirmation are shared by all callers. A click on an album, track or group only stores an
 * action, which a later ConfirmAdd runs or drops. Library text goes through enc before it is put
 * into HTML.
 */
using CustomFunctions;
using MP3db;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel.Web;
using System.Text;
using Regex = System.Text.RegularExpressions.Regex;
using System.Web;
using System.Web.Script.Serialization;

namespace ServerControl
{
	/// <summary>
	/// The remote control service hosted by MusoServer: the page and its files from the web
	/// folder, HTML fragments and JSON lists of the library, and commands for MusoServer.Player.
	/// The service is made anew for each call, so what a phone chose is kept in static fields.
	/// </summary>
	public class WebApp : IWebAppContract
	{
		private static readonly string webFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "web");
		/// <summary>
		/// Page size for albums and track sets: set 2 covers items 200 to 299.
		/// </summary>
		private const int SetSize = 100;
		/// <summary>
		/// These orders apply to every caller until they are changed again.
		/// </summary>
		private static AlbumCollection.SortField albumOrder = AlbumCollection.SortField.SortbyArtist;
		private static string artistOrder = "name";
		/// <summary>
		/// Filled by DoSearch and playRandom, and paged by trackSetHTML.
		/// </summary>
		private static List<Track> trackSet = new List<Track>();
		// what ClickedAlbum, ClickTrack or ClickGroup chose, played by ConfirmAdd (enqueue, next)
		private static Action<bool, bool> pending;
		/// <summary>
		/// The name shown in ConfirmAdd's answer.
		/// </summary>
		private static string pendingName = "";

		#region Answers
		private static Stream answer(string text, string contentType)
		{
			WebOperationContext.Current.OutgoingResponse.ContentType = contentType;
			return new MemoryStream(Encoding.UTF8.GetBytes(text));
		}

		private static Stream html(string text)
		{
			return answer(text, "text/html; charset=utf-8");
		}

		private static Stream json(object o)
		{
			return answer(new JavaScriptSerializer().Serialize(o), "application/json; charset=utf-8");
		}

		/// <summary>
		/// The message is logged, then sent as plain text with the given status.
		/// </summary>
		private static Stream error(HttpStatusCode status, string message)
		{
			LogDebug.WriteLine("::WebApp " + (int)status + " " + message);
			WebOperationContext.Current.OutgoingResponse.StatusCode = status;
			return answer(message, "text/plain; charset=utf-8");
		}

		private static string enc(object s)
		{
			return HttpUtility.HtmlEncode(s);
		}

		/// <summary>
		/// A command for the player in use; without one it is only logged. A player that fails
		/// gives the caller a 500 answer.
		/// </summary>
		private static void command(string name, Action<Player> action)
		{
			// Logged even when no player is connected; the action then never runs.
			LogDebug.WriteLine("::Remote " + name);
			if (MusoServer.Player != null)
				action(MusoServer.Player);
		}
		#endregion

		#region Files
		/// <summary>
		/// The page. Mono's WCF matches none of the file routes below, so the page's own script
		/// and style files are put into it here.
		/// </summary>
		public Stream DefaultLoc()
		{
			string page = File.ReadAllText(Path.Combine(webFolder, "index.html"));
			// Only tags written exactly in this form are inlined, with file names taken relative
			// to the web folder. The stylesheet link on the next line is matched the same way.
			page = Regex.Replace(page, "<script src=\"([^\"]+)\"></script>", m => "<script>\n" + File.ReadAllText(Path.Combine(webFolder, m.Groups[1].Value)) + "</script>");
			page = Regex.Replace(page, "<link rel=\"stylesheet\" href=\"([^\"]+)\">", m => "<style>\n" + File.ReadAllText(Path.Combine(webFolder, m.Groups[1].Value)) + "</style>");
			return html(page);
		}

		public Stream Files(string resource, string extension)
		{
			// Example: resource "app" and extension "js" give web/app.js; Links and Links2 add one
			// or two folders in front.
			return file(resource + "." + extension);
		}

		public Stream Links(string path, string resource, string extension)
		{
			return file(Path.Combine(path, resource + "." + extension));
		}

		public Stream Links2(string path1, string path2, string resource, string extension)
		{
			return file(Path.Combine(path1, path2, resource + "." + extension));
		}

		private static Stream file(string name)
		{
			string path = Path.Combine(webFolder, name);
			// Missing files answer 404; found ones are streamed with a MIME type chosen from the
			// extension.
			if (!File.Exists(path))
				return error(HttpStatusCode.NotFound, "Not found: " + name);
			WebOperationContext.Current.OutgoingResponse.ContentType = MimeMapping.GetMimeMapping(path);
			return File.OpenRead(path);
		}
		#endregion

		#region Lists
		public Stream GetSettings()
		{
			// The JSON property names come from the member names; Mode is a char and is sent as a
			// one-letter string.
			return json(new
			{
				MusoServer.PlayerName,
				Mode = MusoServer.Mode.ToString(),
				MusoServer.TagStars,
				MusoServer.TagNum,
				MusoServer.GenreStars,
				MusoServer.GenreNum,
				MusoServer.MoreStars,
				MusoServer.MoreNum,
				MyMusic.UseRatings,
				MyMusic.UseTags,
				MusoServer.ServerPlayerDisconnected,
				MusoServer.lastError
			});
		}

		public Stream GetPlayers()
		{
			return json(MusoServer.Players);
		}

		public Stream BrowseArtists()
		{
			// Sorts what Copy returns, not _artistGroups itself.
			GroupCollection groups = MyMusic._artistGroups.Copy();
			// "count" sorts by album count; any other value sorts by artist.
			if (artistOrder == "count")
				groups.SortByAlbumCount(true, false);
			else
				groups.Sort(GroupCollection.GroupField.GroupbyArtist);
			List<Artist> artists = new List<Artist>();
			foreach (Group g in groups)
			{
				string sorted = g.SortedGroupTitle;
				// Count includes OtherAlbums. Letter is the first character of the sorting title,
				// upper-cased, or empty for an empty title.
				artists.Add(new Artist { Name = g.GroupTitle, Key = g.Key.ToString(), Count = g.Albums.Count + g.OtherAlbums.Count, Letter = sorted.Length > 0 ? sorted.Substring(0, 1).ToUpper() : "" });
			}
			return json(artists);
		}

		public Stream SelectArtistOrder(string aorder)
		{
			artistOrder = aorder;
			return BrowseArtists();
		}

		public Stream BrowseAlbums()
		{
			return GetSet(0);
		}

		public Stream SelectAlbumOrder(string aorder)
		{
			AlbumCollection.SortField order;
			// Case is ignored, and an unknown name keeps the previous order; the first set is sent
			// either way.
			if (Enum.TryParse(aorder, true, out order))
				albumOrder = order;
			return GetSet(0);
		}

		/// <summary>
		/// The albums of the browse category in the chosen order, SetSize at a time.
		/// </summary>
		public Stream GetSet(int setno)
		{
			// Rebuilt and sorted on every call, keeping only full albums and compilations in the
			// current mode. A set past the end gives an empty list.
			AlbumCollection albums = new AlbumCollection();
			foreach (MP3db.Album a in MyMusic._allAlbums)
				if ((a._albumCategory == MP3db.Album.AlbumCategory.FullAlbum || a._albumCategory == MP3db.Album.AlbumCategory.Compilation) && inMode(a.IsClassical))
					albums.Add(a);
			albums.Sort(albumOrder);
			return json(albums.Skip(setno * SetSize).Take(SetSize).Select(a => new Album(a.Id, a.Name, a.TitledArtists, string.Join(", ", a.OtherContributors), a.CoverFile, (float)a.Rating)).ToList());
		}

		private static bool inMode(bool classical)
		{
			// 'C' keeps classical only, 'N' keeps non-classical only, and any other mode, such as
			// 'M', keeps everything.
			return MusoServer.Mode == 'C' ? classical : MusoServer.Mode == 'N' ? !classical : true;
		}

		public Stream GetTagsHTML()
		{
			return playlistsHTML(true, "playTag");
		}

		public Stream GetGenresHTML()
		{
			return playlistsHTML(false, "playGenre");
		}

		/// <summary>
		/// The tag (or genre) playlists of tracks rated at least TagStars (GenreStars), keyed by
		/// the playlist name as GetTagAndGenrePlaylists makes it ("t_Party", "g_ROCK").
		/// </summary>
		private static SortedList playlists(bool tags)
		{
			// Passing tags and !tags asks for exactly one of the two kinds.
			return MyMusic.GetTagAndGenrePlaylists(tags, !tags, MusoServer.TagStars, false, MusoServer.GenreStars, false, 0, MusoServer.Mode);
		}

		private static Stream playlistsHTML(bool tags, string play)
		{
			StringBuilder sb = new StringBuilder("<ul class='lists'>");
			foreach (DictionaryEntry de in playlists(tags))
			{
				object[] pl = (object[])de.Value;
				// Each value is an object[] holding the display name at index 0 and the track
				// ArrayList at index 2. The id is the key without its first eight characters, the
				// same cut that playlist() matches on.
				sb.AppendFormat("<li data-id='{0}' onclick='{1}(this.dataset.id)'>{2} <span class='count'>({3})</span></li>", enc(de.Key.ToString().Substring(8)), play, enc(pl[0]), ((ArrayList)pl[2]).Count);
			}
			return html(sb.Append("</ul>").ToString());
		}
		#endregion

		#region Albums, artists and tracks
		public Stream GetAlbumHTML(string albumID)
		{
			MP3db.Album a;
			if (albumID == null || !MyMusic._albums.TryGetValue(albumID, out a))
				return error(HttpStatusCode.NotFound, "Album not found: " + albumID);
			return html(albumHTML(a, -1));
		}

		private static string albumHTML(MP3db.Album a, int playingID)
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("<div class='album'><h2>{0}</h2><div class='artist'>{1}</div><div class='info'>{2} {3}</div>", enc(a.Name), enc(a.TitledArtists), enc(a.YearDisplay), enc(a.MainGenre));
			sb.AppendFormat("<button data-id='{0}' onclick='clickAlbum(this.dataset.id)'>Play album</button><ol class='tracks'>", enc(a.Id));
			string group = "";
			foreach (Track t in a.Tracks())
			{
				// A group row is written when the header prefix is non-empty and differs from the
				// previous track's. Because group is updated on every track, the prefixes "=A=",
				// "=A=", "", "=A=" give rows before the first and fourth tracks. The '=' signs are
				// trimmed for both id and label.
				string prefix = HTMLGenerator.GroupHeaderPrefix(t.GroupHeader);
				if (prefix != "" && prefix != group)
					sb.AppendFormat("<li class='group' data-aid='{0}' data-gid='{1}' onclick='clickGroup(this.dataset.aid, this.dataset.gid)'>{2}</li>", enc(a.Id), enc(prefix.Trim('=')), enc(prefix.Trim('=')));
				group = prefix;
				sb.Append(trackHTML(t, t.TrackDatabaseID == playingID));
			}
			return sb.Append("</ol></div>").ToString();
		}

		private static string trackHTML(Track t, bool playing)
		{
			// stopPropagation keeps a click on + from also firing clickTrack on the row. Stars get
			// rtype -1, so they are not links.
			return string.Format("<li class='track{0}' onclick='clickTrack({1})'><span class='name'>{2}</span> <span class='by'>{3}</span> <span class='time'>{4}</span> {5}<a class='add' onclick='event.stopPropagation(); addTrack({1})'>+</a></li>",
				playing ? " playing" : "", t.TrackDatabaseID, enc(t.Name), enc(t.PrimaryAttribute), HTMLGenerator.display_time(t.TotalTime), stars(t.Rating, -1));
		}

		/// <summary>
		/// Five stars for a rating of 0-10; with an rtype they set the rating (SetRating).
		/// </summary>
		private static string stars(int rating, int rtype)
		{
			StringBuilder sb = new StringBuilder("<span class='stars'>");
			// Star i is filled when 2i <= rating, so a half star rounds down: 7 fills three. With
			// rtype 0 or more, each star calls setRating(rtype, i).
			for (int i = 1; i <= 5; i++)
				sb.AppendFormat(rtype < 0 ? "{1}" : "<a onclick='setRating({0},{2})'>{1}</a>", rtype, i * 2 <= rating ? "&#9733;" : "&#9734;", i);
			return sb.Append("</span>").ToString();
		}

		private static string albumsHTML(IEnumerable<MP3db.Album> albums)
		{
			StringBuilder sb = new StringBuilder("<ul class='albums'>");
			foreach (MP3db.Album a in albums)
				sb.AppendFormat("<li data-id='{0}' onclick='showAlbum(this.dataset.id)'>{1} <span class='by'>{2} {3}</span></li>", enc(a.Id), enc(a.Name), enc(a.TitledArtists), enc(a.YearDisplay));
			return sb.Append("</ul>").ToString();
		}

		public Stream GetArtist(string artistID)
		{
			Group g = artistID == null ? null : MyMusic._artistGroups.FindGroup(artistID);
			if (g == null)
				return error(HttpStatusCode.NotFound, "Artist not found: " + artistID);
			// Lists the group's own albums first, then OtherAlbums.
			return html("<h2>" + enc(g.GroupTitle) + "</h2>" + albumsHTML(g.Albums.Concat(g.OtherAlbums)));
		}

		private static Stream confirm(string name, Action<bool, bool> play)
		{
			// Only the last choice is kept, whoever made it; a new click replaces one that was not
			// confirmed.
			pending = play;
			pendingName = name;
			return html("<div class='confirm'><p>" + enc(name) + "</p><button onclick=\"confirmAdd('play')\">Play now</button><button onclick=\"confirmAdd('next')\">Play next</button>" +
				"<button onclick=\"confirmAdd('add')\">Add to queue</button><button onclick=\"confirmAdd('cancel')\">Cancel</button></div>");
		}

		public Stream ClickedAlbum(string albumID)
		{
			MP3db.Album a;
			if (albumID == null || !MyMusic._albums.TryGetValue(albumID, out a))
				return error(HttpStatusCode.NotFound, "Album not found: " + albumID);
			// The action reads MusoServer.Player when ConfirmAdd runs it, so it uses whichever
			// player is in use at that time.
			return confirm(a.Name, (enqueue, next) => MusoServer.Player.PlayAlbum(a.Id, enqueue, false, next));
		}

		public Stream ClickTrack(int trackDatabaseID)
		{
			Track t = Helper.GetTrackFromID(trackDatabaseID);
			if (t == null)
				return error(HttpStatusCode.NotFound, "Track not found: " + trackDatabaseID);
			return confirm(t.Name, (enqueue, next) => MusoServer.Player.PlayTrack(t, enqueue, next));
		}

		public Stream ClickGroup(string albumID, string groupID)
		{
			MP3db.Album a;
			if (albumID == null || !MyMusic._albums.TryGetValue(albumID, out a))
				return error(HttpStatusCode.NotFound, "Album not found: " + albumID);
			return confirm(a.Name + ": " + groupID, (enqueue, next) => MusoServer.Player.PlayTrackGroup(albumID, groupID, enqueue, false, next));
		}

		/// <summary>
		/// btn: play (replaces the playlist), next (after the playing track), add (at the end);
		/// anything else cancels.
		/// </summary>
		public Stream ConfirmAdd(string btnID)
		{
			Action<bool, bool> play = pending;
			// Cleared before the checks, so a choice runs at most once, and cancel or an unknown
			// button drops it.
			pending = null;
			if (play == null || (btnID != "play" && btnID != "next" && btnID != "add"))
				return html("");
			if (MusoServer.Player == null)
				return error(HttpStatusCode.ServiceUnavailable, "No player");
			// "play" passes (false, false), "next" passes (true, true), and "add" passes (true,
			// false).
			play(btnID != "play", btnID == "next");
			return html((btnID == "play" ? "Playing " : "Queued ") + enc(pendingName));
		}

		public Stream AddTrack(int trackDatabaseID)
		{
			Track t = Helper.GetTrackFromID(trackDatabaseID);
			if (t == null)
				return error(HttpStatusCode.NotFound, "Track not found: " + trackDatabaseID);
			if (MusoServer.Player == null)
				return error(HttpStatusCode.ServiceUnavailable, "No player");
			// Appends at once, with no confirmation step.
			MusoServer.Player.PlayTrack(t, true);
			return html("Queued " + enc(t.Name));
		}
		#endregion

		#region Now playing
		public Stream GetNPHTML()
		{
			Track t = MusoServer.currentTrack;
			MP3db.Album a = MusoServer.currentAlbum;
			// data-tid 0 marks that nothing is playing, the value GetNPHTMLRefresh compares with;
			// lastError is shown instead when it is set.
			if (t == null)
				return html("<div class='np' data-tid='0'>" + (MusoServer.lastError != "" ? enc(MusoServer.lastError) : "Nothing playing") + "</div>");
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("<div class='np' data-tid='{0}'><h2>{1}</h2><div class='artist'>{2}</div>", t.TrackDatabaseID, enc(t.Name), enc(t.PrimaryAttribute));
			if (a != null)
				sb.AppendFormat("<div class='album' data-id='{0}' onclick='showAlbum(this.dataset.id)'>{1}</div>", enc(a.Id), enc(a.Name));
			if (MyMusic.UseRatings)
			{
				// Here the stars are links: 0 rates the track and 1 rates the album, through
				// SetRating.
				sb.Append("<div>Track " + stars(t.Rating, 0) + "</div>");
				if (a != null)
					sb.Append("<div>Album " + stars(a.TracksRating, 1) + "</div>");
			}
			return html(sb.Append("</div>").ToString());
		}

		/// <summary>
		/// Nothing while the track playing is still trackID, else the now playing fragment.
		/// </summary>
		public Stream GetNPHTMLRefresh(int trackID)
		{
			Track t = MusoServer.currentTrack;
			// An empty answer tells the page to keep what it shows; nothing playing counts as
			// track 0.
			if ((t == null ? 0 : t.TrackDatabaseID) == trackID)
				return html("");
			return GetNPHTML();
		}

		/// <summary>
		/// Nothing while the album and track playing are still albumID and trackID, else the
		/// album playing with its track marked.
		/// </summary>
		public Stream GetNPAlbumRefresh(string albumID, int trackID)
		{
			Track t = MusoServer.currentTrack;
			MP3db.Album a = MusoServer.currentAlbum;
			// Also empty when no album or no track is playing.
			if (a == null || t == null || (a.Id == albumID && t.TrackDatabaseID == trackID))
				return html("");
			return html(albumHTML(a, t.TrackDatabaseID));
		}

		/// <summary>
		/// rtype 0 rates the track playing, 1 every track of the album playing; starNum 0-5.
		/// </summary>
		public Stream SetRating(int rtype, int starNum)
		{
			Track t = MusoServer.currentTrack;
			MP3db.Album a = MusoServer.currentAlbum;
			// Stars are stored as half stars, so 3 becomes 6; a starNum of 6 gives 12 and is
			// refused.
			short r = (short)(starNum * 2);
			if (r < 0 || r > 10)
				return error(HttpStatusCode.BadRequest, "Rating out of range: " + starNum);
			Track[] rated;
			if (rtype == 0 && t != null)
			{
				t.Rating = r;
				rated = new Track[] { t };
			}
			else if (rtype == 1 && a != null)
			{
				a.TracksRating = r;
				// The album's tracks are the ones passed on below.
				rated = a.UnsortedTracks;
			}
			else
				return error(HttpStatusCode.NotFound, "Nothing playing to rate");
			// With Trackstat on and a SlimServerPlayer in use, each changed rating is pushed to
			// the player; a track without an external id is sent as -1.
			if (MyMusic.Trackstat && MusoServer.Player is SlimServerPlayer)
			{
				foreach (Track p in rated)
					((SlimServerPlayer)MusoServer.Player).UpdateRating(p.TrackRow.Isexternal_trackidNull() ? -1 : p.TrackRow.external_trackid, p.FullPath, p.Rating);
			}
			return GetNPHTML();
		}
		#endregion

		#region Search and random play
		/// <summary>
		/// The albums whose text matches, then the matching tracks, kept for GetTrackSet.
		/// </summary>
		public Stream DoSearch(string txt, int SetNo)
		{
			// Replaces the shared trackSet on every search; albums are listed only with the first
			// set.
			trackSet = MyMusic._tracks.Values.Where(t => HTMLGenerator.TrackFiltered(t, txt, new BitArray(64), 0, false)).ToList();
			string albums = SetNo == 0 ? albumsHTML(MyMusic._allAlbums.Where(a => HTMLGenerator.AlbumFiltered(a, txt))) : "";
			return html(albums + trackSetHTML(SetNo));
		}

		public Stream GetTrackSet(int SetNo)
		{
			return html(trackSetHTML(SetNo));
		}

		private static string trackSetHTML(int setNo)
		{
			StringBuilder sb = new StringBuilder("<ol class='tracks'>");
			foreach (Track t in trackSet.Skip(setNo * SetSize).Take(SetSize))
				sb.Append(trackHTML(t, false));
			sb.Append("</ol>");
			// More appears only when tracks remain past this set. With 250 tracks, set 1 shows 100
			// to 199 and offers set 2, which shows 200 to 249 and offers nothing.
			if (trackSet.Count > (setNo + 1) * SetSize)
				sb.AppendFormat("<button onclick='trackSet({0})'>More</button>", setNo + 1);
			return sb.ToString();
		}

		/// <summary>
		/// Plays up to num of the tracks in random order.
		/// </summary>
		private static void playRandom(IEnumerable<Track> tracks, int num)
		{
			// Nulls are dropped before shuffling. The first track starts playing with enqueue
			// false, and the rest are queued after it; trackSet then lists what was played.
			Track[] tl = tracks.Where(t => t != null).ToArray();
			MusoServer.Player.RandomiseTracks(ref tl);
			tl = tl.Take(num).ToArray();
			for (int i = 0; i < tl.Length; i++)
				MusoServer.Player.PlayTrack(tl[i], i > 0);
			trackSet = tl.ToList();
		}

		private static IEnumerable<Track> playlist(bool tags, string key)
		{
			foreach (DictionaryEntry de in playlists(tags))
				if (de.Key.ToString().Substring(8) == key)
					return ((ArrayList)((object[])de.Value)[2]).OfType<Track>();
			// An unknown key falls through to an empty list, so nothing plays.
			return new Track[0];
		}

		public void PlayTag(string tagid)
		{
			command("PlayTag " + tagid, p => playRandom(playlist(true, tagid), MusoServer.TagNum));
		}

		public void PlayGenre(string gid)
		{
			command("PlayGenre " + gid, p => playRandom(playlist(false, gid), MusoServer.GenreNum));
		}

		/// <summary>
		/// Plays MoreNum random tracks of the browse category rated at least MoreStars, and lists them.
		/// </summary>
		public Stream Wiz()
		{
			// Checked here because playRandom calls the player directly, outside command.
			if (MusoServer.Player == null)
				return error(HttpStatusCode.ServiceUnavailable, "No player");
			playRandom(MyMusic._tracks.Values.Where(t => inMode(t.IsClassicalTrack) && HTMLGenerator.TrackFiltered(t, "", new BitArray(64), MusoServer.MoreStars, false)), MusoServer.MoreNum);
			return GetTrackSet(0);
		}
		#endregion

		#region Player
		public void SelectBrowseCategory(string bcat)
		{
			LogDebug.WriteLine("::Remote category " + bcat);
			// Only the first letter counts, upper-cased, so "classical" gives 'C'; an empty value
			// gives 'M'.
			MusoServer.Mode = string.IsNullOrEmpty(bcat) ? 'M' : char.ToUpper(bcat[0]);
		}

		public void SelectPlayer(string pname)
		{
			MusoServer.ConnectPlayer(pname);
		}

		public void PrevTrack()
		{
			command("PrevTrack", p => p.Back());
		}

		public void NextTrack()
		{
			command("NextTrack", p => p.Forward());
		}

		public void Play()
		{
			command("Play", p => p.Play());
		}

		public void Pause()
		{
			command("Pause", p => p.Pause());
		}

		public void SkipBack()
		{
			command("SkipBack", p => p.SkipB());
		}

		public void SkipFwd()
		{
			command("SkipFwd", p => p.SkipF());
		}

		public void VolumeUp()
		{
			// Volume moves in steps of 5 and stays within 0 to 100, so 98 goes to 100.
			command("VolumeUp", p => p.SetVolume(Math.Min(100, p.GetVolume() + 5)));
		}

		public void VolumeDown()
		{
			command("VolumeDown", p => p.SetVolume(Math.Max(0, p.GetVolume() - 5)));
		}
		#endregion
	}
}
