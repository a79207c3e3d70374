/*
 * Builds the album browser page and supplies random tracks for play queues. GenerateHTML stores
 * the grouping, sort, page size and expansion settings on the instance. It fills an HTML
 * skeleton's placeholders with generated content, index bars, a title, a subtitle and a page
 * selector, then writes albums.html and albums.js into the html folder. The three random pickers
 * each cache a candidate list plus the IDs already handed out, so no track repeats until ResetWiz
 * clears the caches. GetNextSet re-renders a further block of 100 albums from bufferedAlbums.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Globalization;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Net;
using CustomFunctions;

namespace MP3db
{
    public partial class HTMLGenerator
    {
        /// <summary>
        /// Maps the grouping to the page heading. Any grouping not listed here yields an empty
        /// string.
        /// </summary>
        public string GetTitle(GroupCollection.GroupField groupBy)
        {
            // Assigns the instance field title rather than a local, so the last heading computed
            // stays on the object.
            title = "";
            if (groupBy == GroupCollection.GroupField.Hierarchical) title = "Hierarchy";
            else if (groupBy == GroupCollection.GroupField.NoGroupingAlbums) title = "Albums";
            else if (groupBy == GroupCollection.GroupField.GroupbyArtist) title = "Artists";
            else if (groupBy == GroupCollection.GroupField.GroupbyGenre) title = "Genres";
            else if (groupBy == GroupCollection.GroupField.GroupbyMonthAdded) title = "Months Added";
            else if (groupBy == GroupCollection.GroupField.GroupByComposer) title = "Composers";
            else if (groupBy == GroupCollection.GroupField.GroupByConductor) title = "Conductors";
            else if (groupBy == GroupCollection.GroupField.GroupByBand) title = "Bands/Ensembles";
            else if (groupBy == GroupCollection.GroupField.GroupBySoloist) title = "Performers";
            else if (groupBy == GroupCollection.GroupField.GroupbyYear) title = "Years";
            else if (groupBy == GroupCollection.GroupField.NoGroupingAll) title = "All Track Collections";
            else if (groupBy == GroupCollection.GroupField.NoGroupingCompilations) title = "All Compilations";
            else if (groupBy == GroupCollection.GroupField.NoGroupingFull) title = "All Full Albums";
            else if (groupBy == GroupCollection.GroupField.NoGroupingFullyRated) title = "All Fully Rated Albums";
            else if (groupBy == GroupCollection.GroupField.NoGroupingNonAlbums) title = "All Non-Albums";
            else if (groupBy == GroupCollection.GroupField.NoGroupingPartialAlbums) title = "All Partial Albums";
            else if (groupBy == GroupCollection.GroupField.NoGroupingPartiallyRated) title = "All Partially Rated Albums";
            else if (groupBy == GroupCollection.GroupField.NoGroupingUnrated) title = "All Unrated Albums";
            return title;
        }

        /// <summary>
        /// Builds the subtitle in a fixed order: grouping description, album sort phrase, prefix
        /// selection, then (for grouped views) the group sort phrase prepended, then filter text.
        /// Example: GroupbyArtist, group sort SortbyRating, album sort SortbyYear, indexes ["B"]
        /// gives " with albums sorted by Year (prefix 'B')", then " sorted by average rating, with
        /// albums sorted by Year (prefix 'B')", followed by any filter text. Hierarchical views
        /// always get an empty subtitle.
        /// </summary>
        public string GetSubTitle(GroupCollection.GroupField groupBy, 
            AlbumCollection.SortField groupSortBy, 
            AlbumCollection.SortField albumSortBy,
            string filter,
            BitArray tags, int minRating, bool unrated,
            ArrayList indexes, ArrayList indexes2, bool fullOnly)
        {
            subtitle = "";
            if (groupBy == GroupCollection.GroupField.Hierarchical) return "";

            if (groupBy == GroupCollection.GroupField.NoGroupingAll) subtitle = " (including non-albums and partial albums)";
            else if (groupBy == GroupCollection.GroupField.NoGroupingCompilations) subtitle = " full albums that do not have one common (album) artist";
            else if (groupBy == GroupCollection.GroupField.NoGroupingFull) subtitle = " (those matching the qualifying criteria for full albums)";
            else if (groupBy == GroupCollection.GroupField.NoGroupingFullyRated) subtitle = " (full albums fully-rated)";
            else if (groupBy == GroupCollection.GroupField.NoGroupingNonAlbums) subtitle = " (tracks not identfied as being from an album, grouped by artist)";
            else if (groupBy == GroupCollection.GroupField.NoGroupingPartialAlbums) subtitle = " (albums which do not meet the qualification criteria for a full album)";
            else if (groupBy == GroupCollection.GroupField.NoGroupingPartiallyRated) subtitle = " (full albums partially-rated)";
            else if (groupBy == GroupCollection.GroupField.NoGroupingUnrated) subtitle = " (full albums completely unrated)";

            if (albumSortBy == AlbumCollection.SortField.SortbyAlbumName) subtitle = subtitle + " with albums sorted by Name";
            else if (albumSortBy == AlbumCollection.SortField.SortbyArtist) subtitle = subtitle + " with albums sorted by Artist";
            else if (albumSortBy == AlbumCollection.SortField.SortbyDateAdded) subtitle = subtitle + " with albums sorted by Date Added";
            else if (albumSortBy == AlbumCollection.SortField.SortbyPlays) subtitle = subtitle + " with albums sorted by Track Play Count";
            else if (albumSortBy == AlbumCollection.SortField.SortbyRating) subtitle = subtitle + " with albums sorted by Rating";
            else if (albumSortBy == AlbumCollection.SortField.SortbyYear) subtitle = subtitle + " with albums sorted by Year";
            else if (albumSortBy == AlbumCollection.SortField.SortbySize) subtitle = subtitle + " with albums sorted by Size (on disk)";

            // A selection in the second index bar takes precedence over the first, and only its
            // first key is described. The key "ZZZ" stands for compilations in both bars.
            if (indexes2.Count>0)
            {
                if (indexes2[0].ToString() == "ZZZ") subtitle += " (compilations '" + indexes2[0] + "')";
                else subtitle += " (prefix '" + indexes2[0] + "')";
            }
            else if (indexes.Count > 1) 
                subtitle = subtitle + " (prefixes '" + String.Join("+", indexes.ToArray()) + "')";
            else if (indexes.Count == 1) 
            {
                if (indexes[0].ToString() == "ZZZ") subtitle += " (compilations)";
                else if (indexes[0].ToString() == "#") subtitle += " (numeric prefix)";
                else subtitle += " (prefix '" + indexes[0] + "')";
            }
            // Ungrouped views have no group level, so " with albums" is dropped. For example, "
            // with albums sorted by Name" becomes " sorted by Name".
            if (groupBy == GroupCollection.GroupField.NoGroupingAlbums || groupBy.ToString().StartsWith("NoGrouping"))            
                subtitle = subtitle.Replace(" with albums", "");
            else 
            {
                // key is empty here, so each group sort phrase is followed directly by a comma and
                // the existing subtitle. Group sort fields not listed add nothing.
                string key = "";
                if (groupSortBy == AlbumCollection.SortField.SortbyDateAdded) subtitle = " sorted by last added" + key + "," + subtitle;
                else if (groupSortBy == AlbumCollection.SortField.SortbyRating) subtitle = " sorted by average rating" + key + "," + subtitle;
                else if (groupSortBy == AlbumCollection.SortField.SortbyVolume) subtitle = " sorted by number of albums" + key + "," + subtitle;
                else if (groupSortBy == AlbumCollection.SortField.SortbySize) subtitle = " sorted by size on disk" + key + "," + subtitle;
                else if (groupSortBy == AlbumCollection.SortField.SortbyPlays) subtitle = " sorted by track play count" + key + "," + subtitle;
            }

            // Ungrouped views other than NoGroupingAlbums return here, without filter text and
            // without the "full albums" substitution.
            if (groupBy.ToString().StartsWith("NoGrouping") && groupBy != GroupCollection.GroupField.NoGroupingAlbums) return subtitle;
            subtitle += filterSubTitle(filter, tags, minRating, unrated);
            // Replaces every occurrence of "albums", e.g. "with albums sorted by Year" becomes
            // "with full albums sorted by Year".
            if (fullOnly) subtitle = subtitle.Replace("albums", "full albums");
                
            return subtitle;
        }

        /// <summary>
        /// A text filter takes precedence: tags are then only mentioned as " and Tags", and they
        /// are listed in full only when there is no text filter. minRating counts half-stars. A
        /// minRating of 0 with unrated false adds nothing.
        /// </summary>
        public string filterSubTitle(string filter, BitArray tags, int minRating, bool unrated)
        {
            string subtitle = "";
            if (filter != null && filter!="")
            {
                subtitle += ", filtered by \"" + filter + "\"";
                if (!TagsAreAllOff(tags)) subtitle += " and Tags";
            }
            else if (!TagsAreAllOff(tags)) subtitle += ", filtered by Tags (" + TagDescriptions(tags) + ")";
            // Half-star units are halved as a float, so minRating 7 shows as "3.5 stars".
            if (minRating > 0 && !unrated) subtitle = subtitle + " (" + ((float)minRating / 2).ToString() + " stars)";
            else if (minRating > 0 & unrated) subtitle = subtitle + " (unrated or " + ((float)minRating / 2).ToString() + " stars)";
            else if (minRating == 0 & unrated) subtitle += " (unrated)";
                
            return subtitle;
        }

        /// <summary>
        /// Turns a hierarchy score node into a readable range. The value is either a single score
        /// or pipe-separated integer scores. The first part is taken as the minimum and the last as
        /// the maximum, so parts are expected in ascending order. Any parse failure falls back to
        /// showing the raw text unchanged.
        /// </summary>
        public static string formatScoreHierarchical(string groupTitle)
        {
            string text;
            try
            {
                if (groupTitle.Contains("|"))
                {
                    string[] scores = groupTitle.Split(new char[] { '|' });
                    text = "Album Score: ";
                    int minScore = -1;
                    int maxScore = -1;
                    foreach (string s in scores)
                    {
                        int n = int.Parse(s);
                        if (minScore == -1) minScore = n;
                        maxScore = n;
                    }
                    // The range is contiguous only when the span equals the part count minus one.
                    // Example: "6|7|8" gives 8-6 == 3-1, so a range is shown; "6|8" gives 2 != 1,
                    // so "(mixed)" is shown.
                    if (maxScore - minScore == scores.Length - 1)
                    {
                        // The upper bound adds just under one so the range covers the whole top
                        // bucket. With ScoreBase 10, max 8 shows "8.99". With base 5 it shows
                        // (8+0.98)/2 = "4.49". With any other base it shows round(8.9*10) = "89%".
                        // A minimum of 0 reads "Unrated".
                        text += (minScore == 0 ? "Unrated" : formatScore(minScore)) + " to "
                            + formatScore(maxScore + (MyMusic.ScoreBase == 5 ? 0.98 : MyMusic.ScoreBase == 10 ? 0.99 : 0.9));
                    }
                    else text += "(mixed)";
                }
                else
                {
                    // Invariant culture makes a stored value such as "7.5" parse the same on any
                    // system locale.
                    double db = double.Parse(groupTitle, CultureInfo.InvariantCulture);
                    text = "Album Score: " + (db == 0 ? "Unrated" : (formatScore(db) + " to "
                        + formatScore(db + (MyMusic.ScoreBase == 5 ? 0.98 : MyMusic.ScoreBase == 10 ? 0.99 : 0.9))));
                }
            }
            catch { text = groupTitle; }
            return text;
        }

        /// <summary>
        /// Formats a score for the configured ScoreBase. Base 5 halves it (8 gives "4.00"). Base 10
        /// shows it with two decimals. Any other base multiplies by ten and rounds to a percentage
        /// (7.26 gives "73%"). The N2 and N0 formats follow the current culture's separators.
        /// </summary>
        public static string formatScore(double albumScore)
        {
            try
            {
                if (MyMusic.ScoreBase == 5) return (albumScore / 2).ToString("N2");
                else if (MyMusic.ScoreBase == 10) return albumScore.ToString("N2");
                else return Math.Round(albumScore * 10, 0).ToString("N0") + "%";
            }
            catch { return albumScore.ToString(); }
        }

        /// <summary>
        /// Renders the whole albums page. GenerateContent produces the body and also reports the
        /// album count and both index key lists. The skeleton placeholders [CONTENT], OnLoad(),
        /// [INDEX], [INDEX2], [HEADER], [TITLE], [SUBTITLE] and [FOOTER] are then replaced in turn.
        /// The theme is embedded last, the file is written, and its full path is returned.
        /// </summary>
        public string GenerateHTML(int initSize, string filter, GroupCollection.GroupField groupBy,
            AlbumCollection.SortField groupSortBy,
            AlbumCollection.SortField albumSortBy,			
            ArrayList expandedGroupKeys, int pageNo, int maxAlbums,
            BitArray tagsApplied, int ratingApplied, bool ratingZero,
            ArrayList indexes, ArrayList indexes2, short hiliteTag, bool fullOnly,
            List<string> hierLevels, List<string> hierValues,
            Group hierarchyGroup, bool hierFullOnly)
        {
            LogDebug.WriteLine("GenerateHTML start");
            GroupBy = groupBy;
            AlbumSortBy  = albumSortBy;
            GroupSortBy = groupSortBy;
            ExpandedGroupKeys = expandedGroupKeys;
            AlbumsInSet = maxAlbums;
            FullOnly = fullOnly;
            // Restarts the block counter so the first GetNextSet call renders the second block of
            // 100 albums.
            PseudoSetNo = 1;

            CustomControlLibrary.CopyUtility.CopyStringToFolder(htmlFolder, embedTheme(Properties.Resources.albums_js), "albums.js", true);
            
            int iGroupBy = (int)groupBy;
            int iSortBy = (int)groupSortBy;
            int iAlbumSortBy = (int)albumSortBy;

            string content = Properties.Resources.skel_html;
            // The size sort button's label is filled in only when size data is present; otherwise
            // the button text stays empty.
            if (MyMusic._size > 0)
                content = content.Replace("onclick=\"PickSort(8);\"><", "onclick=\"PickSort(8);\">Size<");

            string s = GenerateContent(pageNo, filter, tagsApplied, ratingApplied, ratingZero, indexes, indexes2, hiliteTag, fullOnly,
                hierarchyGroup, hierFullOnly, 
                out int albumsFound, out SortedList index1Keys, out SortedList index2Keys);
            LogDebug.WriteLine("Generated content");
            // Keeps the primary index keys on the instance after this call returns.
            indexKeys = index1Keys;
            content = content.Replace("[CONTENT]", s);
            // Passes twelve start-up values to the page script, in a fixed order that the script's
            // OnLoad must match. Booleans are sent as 0/1, the theme is quoted as a script string
            // literal, and the page size comes last.
            content = content.Replace("OnLoad()", string.Format("OnLoad({0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11})", 
                initSize, iGroupBy, iSortBy, iAlbumSortBy, 
                string.IsNullOrEmpty(filter) ? "0" : "1", 
                MyMusic.CloudExpand ? "1" : "0", 
                MyMusic.AnimationEffects ? "1" : "0", 
                GroupCollection.ReverseOrder ? "1" : "0", 
                AlbumCollection.ReverseOrder ? "1" : "0", 
                "'"+theme+"'", "1",
                AlbumsInSet));

            if (index1Keys.Count > 0)
            {
                StringBuilder indexSb = new StringBuilder();
                string indexString = "";
                // SortedList yields entries in ascending key order. In reverse order each entry is
                // prepended instead of appended, so the bar reads descending.
                foreach (System.Collections.DictionaryEntry de in index1Keys)
                {
                    string s2 = "entry";
                    if (indexes.Contains(de.Key)) s2 += " selected";
                    string toolTip = "";
                    // The tooltip depends on what the keys mean for the album sort. Name and
                    // artist sorts use prefixes. Year sorts use decade labels, e.g. value "60's"
                    // becomes "Decade 1960s". Other sorts get no tooltip.
                    if (albumSortBy == AlbumCollection.SortField.SortbyAlbumName || albumSortBy == AlbumCollection.SortField.SortbyArtist)
                    {
                        if (de.Key.ToString() == "ZZZ") toolTip = "Compilations";
                        else if (de.Key.ToString() == "#") toolTip = "Numeric prefixes";
                        else toolTip = "Prefix " + de.Key;
                    }
                    else if (albumSortBy == AlbumCollection.SortField.SortbyYear || albumSortBy == AlbumCollection.SortField.Free)
                    {
                        if (de.Value.ToString().EndsWith("'s")) toolTip = "Decade 19" + de.Value.ToString().Replace("'", "");
                        else if (de.Value.ToString() == "<") toolTip = "Older";
                        else if (de.Value.ToString() == "-") toolTip = "Unspecified Year";
                        else toolTip = "Year " + de.Value;
                    }
                    // The key is escaped for a script string inside the single-quoted onClick
                    // attribute, which calls into the host object exposed as window.external.
                    // Display text, id and tooltip are HTML-encoded.
                    string x = string.Format("<div class='{2}' id='index_{1}' onClick='window.external.doIndex(\"{4}\");' title='{3}'>{0}</div>",
                        WebUtility.HtmlEncode(de.Value.ToString()), WebUtility.HtmlEncode(de.Key.ToString()), s2,
                        WebUtility.HtmlEncode(toolTip), EncodeIndexKeyForScript(de.Key));
                    if (AlbumCollection.ReverseOrder) indexString = x + indexString;
                    else indexSb.Append(x);
                }
                if (AlbumCollection.ReverseOrder) content = content.Replace("[INDEX]", indexString);
                else content = content.Replace("[INDEX]", indexSb.ToString());
                LogDebug.WriteLine("Generated index");
            }
            else content = content.Replace("[INDEX]", "");

            // Builds the second index bar the same way as the first, without tooltips, calling
            // doIndex2 with its key.
            if (index2Keys.Count > 0)
            {
                StringBuilder index2Sb = new StringBuilder();
                string index2sString = "";
                foreach (System.Collections.DictionaryEntry de in index2Keys)
                {
                    string s2 = "entry";
                    if (indexes2.Contains(de.Key)) s2 += " selected";
                    string x = string.Format("<div class='{2}' id='index2_{1}' onClick='window.external.doIndex2(\"{3}\");'>{0}</div>", 
                        WebUtility.HtmlEncode(de.Value.ToString()), WebUtility.HtmlEncode(de.Key.ToString()), s2,
                        EncodeIndexKeyForScript(de.Key));
                    if (AlbumCollection.ReverseOrder) index2sString = x + index2sString;
                    else index2Sb.Append(x);
                }
                if (AlbumCollection.ReverseOrder) content = content.Replace("[INDEX2]", index2sString);
                else content = content.Replace("[INDEX2]", index2Sb.ToString());
                content = content.Replace("[INDEX2]", "");
                LogDebug.WriteLine("Generated index2");
            }
            else content = content.Replace("[INDEX2]", "");

            string title = "", subtitle = "";
            // Builds the header from the chosen hierarchy values, pairing each with the level
            // label at the same position. "ALL" entries are skipped, but h still advances so
            // labels stay aligned. Example: levels ["Genre","Artist"] and values ["Jazz","Miles"]
            // give "Genre: Jazz  |  Artist: Miles", with title "Miles".
            if (groupBy == GroupCollection.GroupField.Hierarchical)
            {
                string header = "";
                int h = 0;
                string lastLevel = "";
                foreach (string txt in hierValues)
                {
                    if (txt != "ALL")
                    {
                        if (h > 0) header += "&nbsp;&nbsp;|&nbsp;&nbsp;";
                        string txt2 = hierValues[h];
                        // Score nodes are reformatted as ranges, e.g. "Album Score: 8" with
                        // ScoreBase 10 becomes "8.00 to 8.99" after the prefix is stripped. A
                        // prefix is only kept when no level label is available.
                        if (hierValues[h].StartsWith("Album Score:"))
                            txt2 = formatScoreHierarchical(hierValues[h].Replace("Album Score: ", ""));
                        // Pieces are HTML-encoded one at a time because the separators are raw
                        // &nbsp; markup that must not be encoded.
                        if (h < hierLevels.Count) header = header + WebUtility.HtmlEncode(hierLevels[h]) + ": "
                            + WebUtility.HtmlEncode(txt2.Replace("Album Score: ", ""));
                        else header += WebUtility.HtmlEncode(txt2);
                        lastLevel = txt2;
                    }
                    h++;
                }
                content = content.Replace("[HEADER]", header);
                // A "[blank]" node gives an empty title. The prompt subtitle appears only when no
                // hierarchy value is selected at all.
                title = lastLevel == "[blank]" ? "" : lastLevel;
                subtitle = hierValues.Count > 0 ? "" : "Select a node on the hierarchy tree.";
            }
            else
            {
                content = content.Replace("[HEADER]", "Album Browser");
                title = GetTitle(groupBy);
                subtitle = GetSubTitle(groupBy, groupSortBy, albumSortBy, filter, tagsApplied, ratingApplied, ratingZero,
                    indexes, indexes2, fullOnly);
            }
            content = content.Replace("[TITLE]", WebUtility.HtmlEncode(title));
            content = content.Replace("[SUBTITLE]", WebUtility.HtmlEncode(subtitle));            
            
            LogDebug.WriteLine("Generate pages");
            StringBuilder footer = new StringBuilder();
            // The paging footer appears only when a page size is set, a specific page is shown
            // (pageNo 0 means all on one page), the view is ungrouped or hierarchical, and more
            // albums exist than fit one page.
            if (AlbumsInSet > 0 && pageNo > 0)
                if (GroupBy == GroupCollection.GroupField.NoGroupingAlbums
                    || GroupBy == GroupCollection.GroupField.Hierarchical
                    || GroupBy.ToString().StartsWith("NoGrouping"))
                {
                    if (albumsFound > AlbumsInSet)
                    {
                        footer.Append("Page:&nbsp;&nbsp;");
                        // Example: 250 albums at 100 per page gives 3 pages; page 3's tooltip
                        // reads "albums 201 to 250".
                        int pageCnt = (int)Math.Ceiling((double)albumsFound / AlbumsInSet);
                        bool hasCompressedPages = false;
                        int displayInterval = pageCnt >= 150 ? 25 : 10;
                        for (int p = 1; p <= pageCnt; p++)
                        {
                            string pageTitle = String.Format(@"Page {0} (albums {1} to {2})",
                                p, ((p - 1) * AlbumsInSet + 1), p * AlbumsInSet > albumsFound ? albumsFound : p * AlbumsInSet);
                            // With more than 25 pages, links are shown only for the first five,
                            // the last five, pages within two of the current one, and every tenth
                            // page (every 25th from 150 pages). Each run of hidden pages becomes
                            // one " ... ". Example: 40 pages, current 20: 1–5 ... 10 ... 18–22 ...
                            // 30 ... 36–40.
                            if (pageCnt > 25)
                            {
                                if (p > 5 && p < (pageCnt - 4)
                                    && Math.Abs(pageNo - p) > 2
                                    && p % displayInterval != 0)
                                {
                                    if (!hasCompressedPages)
                                    {
                                        hasCompressedPages = true;
                                        footer.Append(" ... ");
                                    }
                                }
                                else
                                {
                                    // Clearing the flag lets the next hidden run add its own
                                    // ellipsis.
                                    hasCompressedPages = false;
                                    if (pageNo == p)
                                    {
                                        footer.AppendFormat("<span class='radio_selected' title='{1}'>{0}</span>",
                                            p, pageTitle);
                                    }
                                    else footer.AppendFormat("<span class='radio' title='{1}' onclick='ShowSet({0})'>{0}</span>",
                                        p, pageTitle);
                                }
                            }
                            else
                            {
                                if (pageNo == p)
                                {
                                    footer.AppendFormat("<span class='radio_selected' title='{1}'>{0}</span>",
                                        p, pageTitle);
                                }
                                else footer.AppendFormat("<span class='radio' title='{1}' onclick='ShowSet({0})'>{0}</span>",
                                    p, pageTitle);
                            }
                            
                        }
                        footer.Append("&nbsp;&nbsp;");
                        if (pageNo > 1) footer.Append("<span class='radio' onclick='ShowSet(" + (pageNo - 1).ToString() + ")' title='Previous Page'>&lt;</span>");
                        // The next arrow appears only while albums remain beyond the current page.
                        // "All" calls ShowSet(0), the single scrolling page.
                        if (pageNo * AlbumsInSet < albumsFound) footer.Append("<span class='radio' onclick='ShowSet(" + (pageNo + 1).ToString() + ")' title='Next Page'>&gt;</span>");
                        footer.AppendFormat("<span class='radio' onclick='ShowSet(0)' title='Show All {0} Albums on one scrolling Page'>All</span>", albumsFound);
                        content = content.Replace("[FOOTER]", footer.ToString());
                        LogDebug.WriteLine("Generated pages");
                    }
                    else content = content.Replace("[FOOTER]", "");
                }
                else content = content.Replace("[FOOTER]", "");
            else content = content.Replace("[FOOTER]", "");
            
            // The Page-Enter transition meta tag is inserted only when PageEnterEffects is on.
            if (PageEnterEffects) content = content.Replace("<!--PAGE-ENTER-->", "<meta http-equiv=\"Page-Enter\" content=\"blendtrans(duration=0.5)\">");
            // The theme is embedded after all placeholders are filled, so generated fragments are
            // themed too.
            content = embedTheme(content);

            CustomControlLibrary.CopyUtility.CopyStringToFolder(htmlFolder, content, "albums.html", true);

            LogDebug.WriteLine("GenerateHTML end");
            return Path.Combine(htmlFolder, "albums.html");
        }

        /// <summary>
        /// Makes an index key usable inside a double-quoted script string that itself sits in an
        /// HTML attribute. Backslashes are doubled before quotes are escaped, so the backslashes
        /// added for quotes are not doubled again. The result is then HTML-encoded. Example: A"B
        /// becomes A\"B, then A\&amp;quot;B. A null key gives "".
        /// </summary>
        private static string EncodeIndexKeyForScript(object key)
        {
            string k = key == null ? "" : key.ToString();
            return WebUtility.HtmlEncode(k.Replace("\\", "\\\\").Replace("\"", "\\\""));
        }

        public void ChangeSortBy(AlbumCollection.SortField sortBy)
        {
            AlbumSortBy = sortBy;
        }

        /// <summary>
        /// Returns a random matching track not yet returned, or null once every candidate has been
        /// handed out. The candidate list is built only when the cache is null. Later calls reuse
        /// it regardless of their arguments until ResetWiz clears it.
        /// </summary>
        public Track RandomFilteredTrack(string filterText, BitArray tags, int rating, bool unrated, bool exactRating)
        {
            if (_filteredTracks == null)
            {
                _queuedRandomTracks = new ArrayList();
                _filteredTracks = new ArrayList();
                foreach (Track t in MyMusic._tracks.Values)
                {
                    // Pre-filter mode or ModeM admits every track. Otherwise a track must belong
                    // to one of the enabled genre modes.
                    if (MyMusic.preFilterMode || MyMusic.ModeM ||
                        (MyMusic.ModeC && t.IsClassicalTrack)
                        || (MyMusic.ModeJ && t.IsJazzTrack)
                        || (MyMusic.ModeA && t.IsAudiobookTrack)
                        || (MyMusic.ModeR && t.IsRockPopTrack))
                    {
                        if (TrackFiltered(t, filterText, tags, rating, unrated))
                        {
                            // With exactRating set, a track must also have exactly the given
                            // rating, on top of passing the filter.
                            if (!exactRating || t.Rating == rating)
                                _filteredTracks.Add(t);
                        }
                    }
                }
            }
            Track trk = null;
            // Draws random indexes until it finds a track whose ID is not yet queued. The draw
            // count tends to grow as fewer unqueued candidates remain.
            if (_filteredTracks.Count > _queuedRandomTracks.Count)
            {
                bool found = false;
                while (!found)
                {
                    int i = rng.Next(_filteredTracks.Count);
                    trk = (Track)_filteredTracks[i];
                    if (!_queuedRandomTracks.Contains(trk.TrackDatabaseID))
                    {
                        _queuedRandomTracks.Add(trk.TrackDatabaseID);
                        found = true;
                    }
                }
            }
            return trk;
        }

        /// <summary>
        /// Same picking scheme as RandomFilteredTrack, over the filtered tracks of the given
        /// group's albums. The group is read only when the cache is empty, so a different group has
        /// no effect until ResetWiz. A null group returns null.
        /// </summary>
        public Track RandomHierGroupTrack(Group g, string filterText, BitArray tags, int rating, bool unrated)            
        {
            if (g == null) return null;
            if (_groupTracks == null)
            {
                _queuedGroupTracks = new ArrayList();
                _groupTracks = new ArrayList();
                foreach (Album a in g.Albums)
                {
                    foreach (Track t in a.UnsortedTracks)
                    {
                        if (TrackFiltered(t, filterText, tags, rating, unrated))
                            _groupTracks.Add(t);
                    }
                }
            }
            Track trk = null;
            if (_groupTracks.Count > _queuedGroupTracks.Count)
            {
                bool found = false;
                while (!found)
                {
                    int i = rng.Next(_groupTracks.Count);
                    trk = (Track)_groupTracks[i];
                    if (!_queuedGroupTracks.Contains(trk.TrackDatabaseID))
                    {
                        _queuedGroupTracks.Add(trk.TrackDatabaseID);
                        found = true;
                    }
                }
            }
            return trk;
        }

        /// <summary>
        /// Drops every random-pick cache, so each picker rebuilds its candidates and starts with no
        /// queued IDs on its next call.
        /// </summary>
        public void ResetWiz()
        {
            _queuedRandomArtistTracks = null;
            _artistTracks = null;
            _queuedRandomSimilarArtistTracks = null;
            _similarArtistTracks = null;
            _groupTracks = null;
            _queuedGroupTracks = null;
            _queuedRandomTracks = null;
            _filteredTracks = null;
        }

        /// <summary>
        /// Picks a random unrepeated track by the given artists. Separate caches are kept for
        /// direct and similar-artist requests, each tied to its artists string, and both tied to
        /// the shared lastRating. Changing the artists or the minimum rating starts fresh lists for
        /// that mode. Returns null when no unqueued candidate remains.
        /// </summary>
        public Track RandomArtistTrack(string artists, bool similarArtists, int minRating)
        {
            ArrayList _queuedRandomArtistTracks2;
            ArrayList _artistTracks2;
            
            if (similarArtists)
            {
                if (artists != lastSimilarArtists || minRating != lastRating)
                {
                    _queuedRandomArtistTracks2 = new ArrayList();
                    _artistTracks2 = new ArrayList();
                }
                else
                {
                    _queuedRandomArtistTracks2 = _queuedRandomSimilarArtistTracks;
                    _artistTracks2 = _similarArtistTracks;
                }
            }
            else
            {
                if (artists != lastArtists || minRating != lastRating)
                {
                    _queuedRandomArtistTracks2 = new ArrayList();
                    _artistTracks2 = new ArrayList();
                }
                else
                {
                    _queuedRandomArtistTracks2 = _queuedRandomArtistTracks;
                    _artistTracks2 = _artistTracks;
                }
            }
            // A list may still be null after ResetWiz, so it is created before use.
            if (_queuedRandomArtistTracks2 == null) _queuedRandomArtistTracks2 = new ArrayList();
            // An empty cached list is rebuilt too, so an artist set that previously yielded
            // nothing is searched again on every call.
            if (_artistTracks2 == null || _artistTracks2.Count == 0)
            {
                _queuedRandomArtistTracks2 = new ArrayList();
                _artistTracks2 = new ArrayList();
                foreach (string artist in MyMusic.AllItems(artists, false))
                {
                    string artistKey = MyMusic.ArtistKey(artist, false);
                    if (MyMusic._artistAlbumKeys.ContainsKey(artistKey))
                    {
                        AlbumCollection ac = new AlbumCollection();
                        foreach (string s in MyMusic._artistAlbumKeys[artistKey])
                        {
                            if (MyMusic._albums.TryGetValue(s, out Album a))
                            {
                                foreach (Track t in a.UnsortedTracks)
                                {
                                    // Ratings 1 to 4 are always excluded. With minRating 6, an
                                    // unrated track fails the second test and a rating of 5 fails
                                    // too, while a rating of 8 passes.
                                    if ((t.Rating == 0 || t.Rating > 4) && 
                                        (minRating == 0 || t.Rating >= minRating))
                                        if (artistKey == MyMusic.ArtistKey(t.PrimaryAttribute, false)
                                            || MyMusic.ItemInItems(artist, t.PrimaryAttribute)
                                            || artistKey == MyMusic.ArtistKey(t.SecondaryAttribute, false)
                                            || MyMusic.ItemInItems(artist, t.SecondaryAttribute)
                                            || artistKey == MyMusic.ArtistKey(t.AlbumArtist, false)
                                            || MyMusic.ItemInItems(artist, t.AlbumArtist)
                                            || artistKey == MyMusic.ArtistKey(t.Band, false)
                                            || MyMusic.ItemInItems(artist, t.Band)
                                            || artistKey == MyMusic.ArtistKey(t.Soloist, false)
                                            || MyMusic.ItemInItems(artist, t.Soloist))
                                            if (!_artistTracks2.Contains(t))
                                                _artistTracks2.Add(t);
                                }
                            }
                        }
                    }
                }
            }
            Track trk = null;
            if (_artistTracks2.Count > _queuedRandomArtistTracks2.Count)
            {
                bool found = false;
                while (!found)
                {
                    int i = rng2.Next(_artistTracks2.Count);
                    trk = (Track)_artistTracks2[i];
                    if (!_queuedRandomArtistTracks2.Contains(trk.TrackDatabaseID))
                    {
                        _queuedRandomArtistTracks2.Add(trk.TrackDatabaseID);
                        found = true;
                    }
                }
            }
            // Saves the working lists back, so the next call with the same artists and rating
            // continues without repeats.
            if (similarArtists)
            {
                _queuedRandomSimilarArtistTracks = _queuedRandomArtistTracks2;
                _similarArtistTracks = _artistTracks2;
                lastSimilarArtists = artists;
            } 
            else
            {
                _queuedRandomArtistTracks = _queuedRandomArtistTracks2;
                _artistTracks = _artistTracks2;
                lastArtists = artists;
            }
            lastRating = minRating;
            return trk;
        }

        /// <summary>
        /// Renders the next fixed block of 100 albums from bufferedAlbums, independent of
        /// AlbumsInSet. After GenerateHTML, the first call moves to set 2 and renders zero-based
        /// albums 100 to 199.
        /// </summary>
        public string GetNextSet()
        {
            PseudoSetNo++;
            // Clears the shared body builder so only this block's HTML is returned.
            body.Clear();
            albumNo = 0;
            foreach (Album a in bufferedAlbums)
            {
                if (albumNo >= (100 * (PseudoSetNo - 1)) && albumNo < (100 * PseudoSetNo))
                {
                    addAlbumHTML(body, a);
                }
                albumNo++;
            }
            return embedTheme(body.ToString());
        }

    }
}
