/*
 * Keeps the folders, cover file names, colours and filter state that every HTMLGenerator shares,
 * and builds the HTML that the browser pages are made from. Small builders feed larger ones:
 * display_time feeds FileInfoHtml and MakeInfo, and addAlbumHTML, MakeAttribs and MakeOtherAlbums
 * give pieces of album markup. TrackFiltered tests a track against a text filter, a tag selection
 * and a rating limit. ExpandGroup uses groupKeys from the last page and records the group in
 * ExpandedGroupKeys, then filters, sorts and renders that group's albums. ArtistHTML and StatsHTML
 * build whole pages, write them into htmlFolder and return the written file's path.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using CustomFunctions;
using CustomControlLibrary;

namespace MP3db
{
    /// <summary>
    /// Folders, colours and filter state shared by the pages, and the small page parts the other
    /// pieces of HTMLGenerator build on.
    /// </summary>
    public partial class HTMLGenerator
    {
        /// <summary>
        /// Static initialisers run once, when the class is first used, so a later change to
        /// MyMusic.SharedMusoFolder doesn't reach these three folder fields.
        /// </summary>
        public static string musoFolder = MyMusic.SharedMusoFolder;
        // With the platform's separator at the end, since callers add file names to them directly.
        public static string htmlFolder = Path.Combine(MyMusic.SharedMusoFolder, "html") + Path.DirectorySeparatorChar;
        /// <summary>
        /// Ends with a separator, like htmlFolder.
        /// </summary>
        public static string themesFolder = Path.Combine(MyMusic.SharedMusoFolder, "themes") + Path.DirectorySeparatorChar;
        public static string ssHost = "127.0.0.1";
        /// <summary>
        /// File names separated by spaces; fileSpecDisk below has the same form.
        /// </summary>
        public static string fileSpec = "folder.jpg cover.jpg front.jpg";
        public static string fileSpecDisk = "disc.jpg disk.jpg cd.jpg";
        /// <summary>
        /// Read only by ArtistHTML, which applies it to that one sort and then puts the global
        /// order back.
        /// </summary>
        public static bool ReverseArtistSort = false;

        // text on light backgrounds / on dark backgrounds of the text thumbnails
        public static Color[] DarkColours = new Color[] {
            Color.DarkBlue, Color.DarkRed, Color.DarkGreen, Color.Indigo, Color.SaddleBrown, Color.DarkSlateGray, Color.Maroon, Color.MidnightBlue };
        /// <summary>
        /// Eight entries, the same count as DarkColours.
        /// </summary>
        public static Color[] LightColours = new Color[] {
            Color.LightYellow, Color.LightBlue, Color.MistyRose, Color.Honeydew, Color.Lavender, Color.PeachPuff, Color.LightCyan, Color.Beige };

        /// <summary>
        /// Static, so all HTMLGenerator instances share them; a null tag array counts as no tag
        /// selection, as TagsAreAllOff shows.
        /// </summary>
        private static BitArray tagsLastFiltered = null;
        private static int ratingLastFiltered = 0;
        private static bool unratedLastFiltered = false;

        /// <summary>
        /// Forgets the tag and rating settings of the last filter, so the short AlbumFiltered
        /// filters by text alone until the next full call.
        /// </summary>
        public void ResetFilter()
        {
            tagsLastFiltered = null;
            ratingLastFiltered = 0;
            unratedLastFiltered = false;
        }

        public void RegisterOtherArtwork(bool show)
        {
            otherArtwork = show;
        }

        public void ToggleTrackTags()
        {
            // Flips the stored setting and saves it straight away, so the choice is kept for the
            // next run.
            Properties.Settings.Default.hidingTrackTags = !Properties.Settings.Default.hidingTrackTags;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// A null array, or one with no bit set, is "all off".
        /// </summary>
        public static bool TagsAreAllOff(BitArray tags)
        {
            if (tags == null)
                return true;
            foreach (bool b in tags)
                if (b)
                    return false;
            return true;
        }

        /// <summary>
        /// tagNo counts from 1.
        /// </summary>
        public bool AlbumHasTag(Album a, short tagNo)
        {
            // The tagNo > 0 test returns false for 0 or a negative number before any indexing; tag
            // 1 reads bit 0.
            return tagNo > 0 && a.GetTags()[tagNo - 1];
        }

        public static string TagDescription(short tagNo)
        {
            TagDB.TagsRow row = MyMusic.TagDatabase.Tags.FindByTagNo(tagNo);
            // Falls back to a generic name such as "Tag 5" when the tag has no row or its name is
            // null; stored names are trimmed.
            return (row == null || row.IsTagNameNull()) ? "Tag " + tagNo.ToString() : row.TagName.Trim();
        }

        public static string TagDescriptions(BitArray tags)
        {
            List<string> names = new List<string>();
            // Bit i stands for tag number i + 1, so bits 0 and 2 give the names of tags 1 and 3
            // joined with ", "; with no bit set the result is "".
            for (int i = 0; i < tags.Length; i++)
                if (tags[i])
                    names.Add(TagDescription((short)(i + 1)));
            return string.Join(", ", names);
        }

        /// <summary>
        /// Track filter: the same text clauses as AlbumFiltered, over the track's own fields, then
        /// its tags (any selected tag of each group of 16) and its rating.
        /// </summary>
        public static bool TrackFiltered(Track t, string filter, BitArray tags, int minRating, bool unrated)
        {
            // Starts true, so an empty filter lets every track through the text stage and leaves
            // only the tag and rating tests.
            bool addIt = true;
            if (!string.IsNullOrEmpty(filter))
            {
                // All searchable fields go into one string, so a part can match any field; the
                // year is prefixed with "Year:" so that a part like "Year:1999" can aim at it.
                string text = string.Join("|", t.Name, t.ArtistForCollation, t.AlbumArtist, t.Album, t.Genre, t.Composer, t.Conductor, t.Band, t.Soloist, t.Label, t.Comment, t.GroupHeader, "Year:" + t.Year.ToString());
                addIt = false;
                // Clauses separated by '|' are alternatives: the first clause whose parts all hold
                // accepts the track, and the rest are not tested.
                foreach (string clause in processFilter(filter).Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    bool all = true;
                    // Within a clause, parts split on spaces or '+' must all hold. A leading '-'
                    // means the text must not contain the part, and '~' stands for a space inside
                    // a part. For example, "beatles -live|stones" takes tracks with "beatles" but
                    // not "live", or any track with "stones".
                    foreach (string part in clause.Split(new[] { ' ', '+' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        bool match = text.ContainsIgnoreCase(part.TrimStart('-').Replace('~', ' '));
                        all &= part.StartsWith("-") ? !match : match;
                    }
                    if (all)
                    {
                        addIt = true;
                        break;
                    }
                }
            }
            // Skipped when no tag is selected, so an empty or null selection never filters
            // anything out.
            if (addIt && !TagsAreAllOff(tags))
            {
                BitArray ttags = t.GetTags();
                // Tags form groups of 16, with at most four groups. Inside a group any one
                // selected tag is enough, and every group that has a selection must be met. With
                // tags 1 and 2 (group 0) and 20 (group 1) selected, a track tagged 2 and 20
                // passes, but one tagged only 2 fails.
                for (int g = 0; g < 4 && addIt; g++)
                {
                    bool wanted = false, has = false;
                    for (int i = g * 16; i < g * 16 + 16 && i < tags.Length; i++)
                    {
                        wanted |= tags[i];
                        has |= tags[i] && ttags[i];
                    }
                    if (wanted && !has)
                        addIt = false;
                }
            }
            // With a minimum rating, lower-rated tracks fail, except that unrated (0) tracks pass
            // when unrated is set. With minRating 3 and unrated, ratings 0, 3, 4 and 5 pass, and 1
            // and 2 fail. With no minimum and unrated set, only tracks rated 0 remain.
            if (addIt && minRating > 0 && t.Rating < minRating && !(unrated && t.Rating == 0))
                addIt = false;
            else if (addIt && minRating == 0 && unrated && t.Rating > 0)
                addIt = false;
            return addIt;
        }

        /// <summary>
        /// prefix then date and time of the last play, e.g. ", Last Played: Mon 1-Jan-2024 9:05PM";
        /// "" for a track never played.
        /// </summary>
        public string TrackLastPlayed(Track t, string prefix, string dateFormat, string timeFormat)
        {
            // Both a missing value and DateTime.MinValue mean the track was never played.
            if (!t.LastPlayed.HasValue || t.LastPlayed.Value == DateTime.MinValue)
                return "";
            return prefix + t.LastPlayed.Value.ToString(dateFormat) + " " + t.LastPlayed.Value.ToString(timeFormat);
        }

        /// <summary>
        /// Seconds as m:ss, or h:mm:ss from an hour.
        /// </summary>
        public static string display_time(int seconds)
        {
            // 125 seconds gives "2:05" and 3725 gives "1:02:05". Hours are not wrapped at 24, so
            // 90000 gives "25:00:00".
            TimeSpan ts = TimeSpan.FromSeconds(seconds);
            if (ts.TotalHours >= 1)
                return string.Format("{0}:{1:00}:{2:00}", (int)ts.TotalHours, ts.Minutes, ts.Seconds);
            return string.Format("{0}:{1:00}", ts.Minutes, ts.Seconds);
        }

        /// <summary>
        /// Characters outside ASCII in a page template as numeric entities, so the page reads the
        /// same whatever encoding the browser picks.
        /// </summary>
        public static string HTMLEncodeSpecialChars(string s)
        {
            // The input length is only a starting capacity, because each replaced character grows
            // into several.
            StringBuilder sb = new StringBuilder(s.Length);
            foreach (char c in s)
            {
                // Each char above 127 becomes a decimal entity, e.g. 'é' (233) becomes "&#233;";
                // ASCII passes unchanged.
                if (c > 127)
                    sb.AppendFormat("&#{0};", (int)c);
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// An element id made of the letters and digits of a name.
        /// </summary>
        private string MakeId(string name)
        {
            // The value returned includes the surrounding single quotes and the "a_" prefix:
            // "AC/DC" gives "'a_ACDC'".
            return "'a_" + new string(name.Where(char.IsLetterOrDigit).ToArray()) + "'";
        }

        /// <summary>
        /// The people of the album besides its titled artists: composers, conductors, bands, soloists.
        /// </summary>
        private string MakeAttribs(Album a)
        {
            StringBuilder sb = new StringBuilder();
            // roles and intros are parallel: index r pairs a role's names with its label.
            string[][] roles = new string[][] { a.Composers, a.Conductors, a.Bands, a.Soloists };
            string[] intros = new string[] { "Composer:", "Conductor:", "Band:", "Soloist:" };
            for (int r = 0; r < roles.Length; r++)
            {
                int i = 0;
                // Each entry may hold several names, which AllItems splits apart; duplicates are
                // dropped, and names that match the album's titled artists are skipped.
                foreach (string n in roles[r].SelectMany(x => MyMusic.AllItems(x)).Distinct())
                {
                    if (MyMusic.ArtistMatch(a.TitledArtists, n, true, false))
                        continue;
                    // Arguments run left to right, so the first name sees i++ == 0 (labelled with
                    // the intro) and then i == 1 (class "intro"); every later name gets ", " and
                    // class "separator".
                    sb.AppendFormat("<span class='filler {2}'>{0}</span>{1}", i++ == 0 ? intros[r] : ", ", MakeArtist("albumAttribute", n, ", "), i == 1 ? "intro" : "separator");
                }
            }
            return sb.ToString();
        }

        private static string FileInfoHtml(string label, long bytes, int seconds)
        {
            // Bytes over 2^20 give megabytes to one decimal: 5242880 bytes shows as "5.0 MB".
            return string.Format("<div class='info'><span class='gtitle'>{0}</span> {1}, {2:N1} MB</div>", label, display_time(seconds), bytes / 1048576.0);
        }

        public string MakeInfo(Track t)
        {
            return FileInfoHtml(HttpUtility.HtmlEncode(t.FileTypeSummary), t.Size, t.TotalTime);
        }

        public string MakeInfo(Album a)
        {
            // Singular for exactly one track: "1 track", "12 tracks".
            return FileInfoHtml(string.Format("{0} track{1}", a.TrackCount, a.TrackCount == 1 ? "" : "s"), a.TotalSize, a.TotalTime);
        }

        /// <summary>
        /// Links to the other albums of the artists, the given album left out; "" when there are none.
        /// With withArtist the list is headed by the artist's name.
        /// </summary>
        private string MakeOtherAlbums(string artists, Album album, bool withArtist)
        {
            StringBuilder sb = new StringBuilder();
            List<string> seen = new List<string>();
            foreach (string artist in MyMusic.AllItems(artists))
            {
                ArrayList keys;
                // Artists with no entry in the artist-to-album map add nothing.
                if (!MyMusic._artistAlbumKeys.TryGetValue(MyMusic.ArtistKey(artist), out keys))
                    continue;
                foreach (string key in keys)
                {
                    Album other;
                    // seen stops an album that two of the artists share from being listed twice;
                    // the current album and albums with an empty name are left out.
                    if (seen.Contains(key) || (album != null && key == album.Id) || !MyMusic._albums.TryGetValue(key, out other) || other.Name == "")
                        continue;
                    seen.Add(key);
                    sb.AppendFormat("<div class='otherAlbum'>{0}<span class='year'>{1}</span></div>", MakeAlbumLink(other.Name, other.Id), other.YearDisplay);
                }
            }
            if (sb.Length == 0)
                return "";
            // The heading shows the whole artists string given, not each single name.
            return withArtist ? "<div class='otherArtist'>" + MakeArtist("artistName", artists) + "</div>" + sb.ToString() : sb.ToString();
        }

        /// <summary>
        /// One album of the album browser: cover, name, year and artists; a click opens its page.
        /// </summary>
        private void addAlbumHTML(StringBuilder body, Album a)
        {
            string thumb = a.NewThumbnailFileName(thumbSize);
            // Without a cover thumbnail of the current size, a generated text thumbnail is used
            // instead.
            if (!File.Exists(thumb))
                thumb = GenerateTextThumbnail(a);
            body.AppendFormat("<div class='album' id='{0}' onclick=\"window.external.GoAlbum('{1}');\" onmouseover=\"hiliteDiv(this);window.external.setAlbum('{1}');\" onmouseout='dehiliteDiv(this);window.external.unsetAlbum();'>",
                WebUtility.HtmlEncode(a.Id), WebUtility.HtmlEncode(a.Id.Replace("\\", "\\\\").Replace("'", "\\'")));
            body.AppendFormat("<div class='albumCover'><img src='{0}' /></div>", thumb == "" ? "" : "file:///" + thumb.Replace("\\", "/").Replace(" ", "%20"));
            body.AppendFormat("<div class='albumName'>{0}</div><div class='year'>{1}</div><div class='albumArtists'>{2}</div>",
                a.Name == "" ? noalbumText : WebUtility.HtmlEncode(a.Name), a.YearDisplay, WebUtility.HtmlEncode(a.TitledArtists));
            // The score appears only when ratings are in use and the album has a score above zero.
            if (MyMusic.UseRatings && a.Rating > 0)
                body.AppendFormat("<span class='score' title='Album Score'>{0}</span>", formatScore(a.Rating));
            body.Append("</div>");
        }

        /// <summary>
        /// The albums of the group numbered grpId in the last page, filtered and sorted as the page was.
        /// </summary>
        public string ExpandGroup(GroupCollection.GroupField groupBy, int grpId, string filter)
        {
            // An unknown group number gives "" before anything is recorded as expanded.
            if (!groupKeys.ContainsKey(grpId))
                return "";
            object key = groupKeys[grpId];
            // Recorded as a string, and only once per key.
            if (!ExpandedGroupKeys.Contains(key.ToString()))
                ExpandedGroupKeys.Add(key.ToString());
            // Any groupBy not listed falls through to the artist groups.
            GroupCollection groups =
                groupBy == GroupCollection.GroupField.GroupbyGenre ? MyMusic._genreGroups :
                groupBy == GroupCollection.GroupField.GroupByComposer ? MyMusic._composerGroups :
                groupBy == GroupCollection.GroupField.GroupByConductor ? MyMusic._conductorGroups :
                groupBy == GroupCollection.GroupField.GroupByBand ? MyMusic._bandGroups :
                groupBy == GroupCollection.GroupField.GroupBySoloist ? MyMusic._soloistGroups :
                groupBy == GroupCollection.GroupField.GroupbyYear ? MyMusic._yearGroups :
                groupBy == GroupCollection.GroupField.GroupbyMonthAdded ? MyMusic._monthGroups :
                MyMusic._artistGroups;
            Group g = groups.FindGroup(key);
            if (g == null)
                return "";
            // FullOnly limits the group to its main albums; otherwise its other albums are merged
            // in.
            AlbumCollection albums = FullOnly ? g.Albums : g.Albums.Merge(g.OtherAlbums);
            AlbumCollection shown = new AlbumCollection();
            foreach (Album a in albums)
                if (AlbumFiltered(a, filter))
                    shown.Add(a);
            // Filtering comes first, so only the albums shown are sorted.
            shown.Sort(AlbumSortBy);
            StringBuilder sb = new StringBuilder();
            foreach (Album a in shown)
                addAlbumHTML(sb, a);
            return sb.ToString();
        }

        /// <summary>
        /// The artist page: every album the artist is on, with its tracks, sorted by year (0),
        /// name (1), score (2) or date added (3); ReverseArtistSort turns the order round.
        /// </summary>
        public string ArtistHTML(string artist, int sortBy)
        {
            Group g = MyMusic._artistGroups.FindGroup(MyMusic.ArtistKey(artist, true));
            AlbumCollection albums = new AlbumCollection();
            // Takes the artist's own albums, other albums and albums they also contributed to,
            // kept only if they pass ModeFiltered; an unknown artist gives a page with no albums.
            if (g != null)
                foreach (Album a in g.Albums.Merge(g.OtherAlbums).Merge(g.AlsoContributedTo))
                    if (ModeFiltered(a))
                        albums.Add(a);
            AlbumCollection.SortField[] sorts = { AlbumCollection.SortField.Year, AlbumCollection.SortField.AlbumName, AlbumCollection.SortField.AlbumScore, AlbumCollection.SortField.Added };
            // AlbumCollection.ReverseOrder is global, so it is saved, set for this one sort and
            // restored, leaving other sorts in their usual direction.
            bool reverse = AlbumCollection.ReverseOrder;
            AlbumCollection.ReverseOrder = ReverseArtistSort;
            // A sortBy outside 0 to 3 sorts by year, e.g. 7 sorts as 0, and then no sort button
            // below is marked as selected.
            albums.Sort(sorts[sortBy >= 0 && sortBy < sorts.Length ? sortBy : 0]);
            AlbumCollection.ReverseOrder = reverse;

            StringBuilder sb = new StringBuilder();
            sb.Append("<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01 Transitional//EN\">\n<html>\n<head>\n<meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\">\n");
            sb.AppendFormat("<title>{0}</title>\n", HttpUtility.HtmlEncode(artist));
            sb.Append("<link rel=\"stylesheet\" type=\"text/css\" href=\"base.css\">\n<link rel=\"stylesheet\" type=\"text/css\" href=\"album.css\">\n<link rel=\"stylesheet\" type=\"text/css\" href=\"artist.css\">\n");
            sb.Append("<script type=\"text/javascript\" src=\"generic.js\"></script>\n<script type=\"text/javascript\" src=\"mark.js\"></script>\n</head>\n");
            // The same escaping as in addAlbumHTML: the name is made safe for a single-quoted
            // script string, then HTML-encoded for the attribute.
            sb.AppendFormat("<body onload=\"window.external.GetArtistDetail('{0}');window.external.ArtistLoaded();\">\n<div id=\"scroll_area\">\n", HttpUtility.HtmlEncode(artist.Replace("\\", "\\\\").Replace("'", "\\'")));
            sb.AppendFormat("<div class='artistHeader'>{0}</div>\n", HttpUtility.HtmlEncode(artist));
            ReferenceDB.ArtistRow arow = MyMusic.FindArtist(MyMusic.ArtistKey(artist, false));
            // Notes go back through ChangedNotes as the div's innerHTML and are placed here as
            // stored; an artist with no row or no notes gets an empty box.
            sb.AppendFormat("<div id='notes' class='notes' contenteditable='true' onblur='window.external.ChangedNotes(this.innerHTML);'>{0}</div>\n", arow == null || arow.IsNotesNull() ? "" : arow.Notes);
            sb.Append("<div id='sortBar'>Sort:");
            string[] names = { "Year", "Name", "Score", "Added" };
            for (int i = 0; i < names.Length; i++)
                sb.AppendFormat(" <span class='{0}' onclick='window.external.SetArtistPageSort({1});'>{2}</span>", i == sortBy ? "radio_selected" : "radio", i, names[i]);
            sb.Append("</div>\n");
            int albumNo = 0;
            // Albums are numbered from 1 in sorted order when passed to MakeTracks.
            foreach (Album a in albums)
                sb.Append(MakeTracks(a, artist, ++albumNo));
            sb.Append("<div id='artistInfo'></div><div id='otherAlbums2'></div><div id='otherNames'></div>\n");
            sb.Append("</div>\n</body>\n</html>\n");

            // The page's non-ASCII characters become entities before the theme is embedded and the
            // page is written to artist.html in htmlFolder.
            CopyUtility.CopyStringToFolder(htmlFolder, embedTheme(HTMLEncodeSpecialChars(sb.ToString())), "artist.html", true);
            return Path.Combine(htmlFolder, "artist.html");
        }

        /// <summary>
        /// The library in figures: albums of each kind (each a link to the album list of that kind,
        /// as the NoGrouping views count them), tracks, playing time and size.
        /// </summary>
        public string StatsHTML()
        {
            // isFull counts compilations as full albums, so the "Full albums" figure includes
            // them. The three rating counts cover full albums only: none rated, some but not all
            // tracks rated, or every track rated.
            int full = 0, compilations = 0, partial = 0, nonAlbums = 0, unrated = 0, partlyRated = 0, fullyRated = 0, all = 0;
            foreach (Album a in MyMusic._allAlbums)
            {
                if (!ModeFiltered(a))
                    continue;
                all++;
                bool isFull = a._albumCategory == Album.AlbumCategory.FullAlbum || a._albumCategory == Album.AlbumCategory.Compilation;
                if (isFull) full++;
                if (a._albumCategory == Album.AlbumCategory.Compilation) compilations++;
                if (a._albumCategory == Album.AlbumCategory.NonQualifyingAlbum) partial++;
                if (a._albumCategory == Album.AlbumCategory.NonAlbum) nonAlbums++;
                if (isFull && a.TotalRating(true) == 0) unrated++;
                if (isFull && a.TotalRating(true) > 0 && a.TracksRated(true) != a.TrackCount) partlyRated++;
                if (isFull && a.TracksRated(true) == a.TrackCount) fullyRated++;
            }
            long seconds = 0;
            // Playing time adds up every track in the library, not only those on albums that
            // passed ModeFiltered above.
            foreach (Track t in MyMusic._tracks.Values)
                seconds += t.TotalTime;

            StringBuilder sb = new StringBuilder();
            sb.Append("<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01 Transitional//EN\">\n<html>\n<head>\n<meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\">\n<title>Statistics</title>\n");
            sb.Append("<link rel=\"stylesheet\" type=\"text/css\" href=\"base.css\">\n<script type=\"text/javascript\" src=\"generic.js\"></script>\n</head>\n<body>\n<div id=\"scroll_area\">\n<div id='title'>Library Statistics</div>\n<table class='stats'>\n");
            // Each row holds its label, its count and the key passed to clickStats when the label
            // is clicked.
            object[,] rows = {
                { "Full albums (incl. compilations)", full, "Full" }, { "Compilations", compilations, "Compilations" },
                { "Partial albums", partial, "PartialAlbums" }, { "Tracks not in albums", nonAlbums, "NonAlbums" },
                { "Unrated full albums", unrated, "Unrated" }, { "Partially rated full albums", partlyRated, "PartiallyRated" },
                { "Fully rated full albums", fullyRated, "FullyRated" }, { "All", all, "All" } };
            for (int r = 0; r < rows.GetLength(0); r++)
                sb.AppendFormat("<tr><td><a href='#' onclick=\"window.external.clickStats('{2}'); return false;\">{0}</a></td><td>{1:N0}</td></tr>\n", rows[r, 0], rows[r, 1], rows[r, 2]);
            sb.AppendFormat("<tr><td>Artists</td><td>{0:N0}</td></tr>\n", MyMusic._artistGroups.Count);
            sb.AppendFormat("<tr><td>Tracks</td><td>{0:N0}</td></tr>\n", MyMusic._tracks.Count);
            // Whole days, then the rest as a time: 200000 seconds shows as "2 days 7:33:20".
            sb.AppendFormat("<tr><td>Playing time</td><td>{0:N0} days {1}</td></tr>\n", seconds / 86400, display_time((int)(seconds % 86400)));
            // Bytes over 2^30 give gigabytes to one decimal.
            sb.AppendFormat("<tr><td>Size</td><td>{0:N1} GB</td></tr>\n", MyMusic._tracks.Values.Sum(t => t.Size) / 1073741824.0);
            sb.Append("</table>\n</div>\n</body>\n</html>\n");

            // Written to stats.html in htmlFolder without the entity encoding the artist page
            // gets.
            CopyUtility.CopyStringToFolder(htmlFolder, embedTheme(sb.ToString()), "stats.html", true);
            return Path.Combine(htmlFolder, "stats.html");
        }
    }
}
