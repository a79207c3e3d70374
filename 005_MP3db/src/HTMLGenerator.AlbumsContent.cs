/*
 * Builds the HTML body for the album browser in one of two shapes: a flat, filtered, sorted and
 * paged album list, or a list of collapsible group headers taken from a prebuilt group collection.
 * Both paths decide which albums match through AlbumFiltered, which combines the listening-mode
 * check in ModeFiltered, a text query prepared by processFilter, four 16-bit tag blocks and a
 * rating rule. AlbumFiltered also stores its last tags and rating settings in static fields, and
 * the two-argument overload reuses them. GenerateContent rebuilds body, groupKeys, albumNo and
 * numClouds on every call. A SetNo of 1 marks a new search and, when AlbumsInSet is 0, restarts
 * the buffered pseudo-set paging. groupKeys records each rendered group's key against its HTML
 * number, so a later expansion can find the group again.
 */
using System;
using System.Text;
using System.Collections;
using System.Linq;
using System.Web;
using CustomFunctions;

namespace MP3db {
    public partial class HTMLGenerator {
        /// <summary>
        /// Returns the generated HTML. In the flat path, count is the number of albums that pass
        /// every filter, including the index filter, not just the ones rendered. In the grouped
        /// path, count is the number of groups kept. returnIndex maps each index key to the text
        /// the index bar shows. returnIndex2 collects second-level keys, and only while exactly one
        /// first-level index is applied.
        /// </summary>
        public string GenerateContent(int SetNo, string filter, BitArray tags, int minRating, bool unrated, ArrayList indexesToApply, ArrayList indexesToApply2, short hiliteTag, bool fullOnly, Group hierarchyGroup, bool hierFullOnly, out int count, out SortedList returnIndex, out SortedList returnIndex2) {

            LogDebug.WriteLine("GenerateContent");

            // numClouds counts the group headers emitted in this call, so it starts at zero each
            // time.
            this.numClouds = 0;
            this.HiliteTag = hiliteTag;

            // SetNo 1 is a new search. Later set numbers page through the same result without
            // resetting the filter.
            if (SetNo == 1) // new search
            {
                _queuedRandomTracks = null;

                ResetFilter();

                // With AlbumsInSet 0, albums are buffered and rendered in pseudo-sets of 100. A
                // new search therefore empties the buffer and returns to the first pseudo-set.
                if (AlbumsInSet == 0) {
                    PseudoSetNo = 1;
                    bufferedAlbums.Clear();
                }
            }

            // Fresh output, group key map, album counter and index lists for every call, so
            // nothing from a previous call leaks into this result.
            body = new StringBuilder();
            groupKeys = new Hashtable();

            albumNo = 0;
            returnIndex = new SortedList();
            returnIndex2 = new SortedList();

            // NoGrouping variants, Hierarchical and Popular (the view before any grouping is
            // chosen) list albums directly; every other GroupBy value renders collapsible group
            // headers instead.
            if (this.GroupBy == GroupCollection.GroupField.NoGrouping || this.GroupBy == GroupCollection.GroupField.Hierarchical || this.GroupBy == GroupCollection.GroupField.Popular || this.GroupBy.ToString().StartsWith("NoGrouping")) {
                // The flat path renders no groups, so any group track lists from an earlier
                // grouped call are dropped.
                _groupTracks = null;
                _queuedGroupTracks = null;

                AlbumCollection albums1;
                // Hierarchical mode lists the selected group's full albums, merged with its other
                // albums unless hierFullOnly is set. With no group selected, the list is empty.
                if (GroupBy == GroupCollection.GroupField.Hierarchical) {
                    if (hierarchyGroup != null) {
                        albums1 = hierarchyGroup.Albums;
                        if (!hierFullOnly)
                            albums1 = albums1.Merge(hierarchyGroup.OtherAlbums);
                    }
                    else
                        albums1 = new AlbumCollection();
                }
                else
                    albums1 = MyMusic._allAlbums;

                AlbumCollection filteredAlbums = new AlbumCollection();

                LogDebug.WriteLine("Grouping {1}, scan {0} albums", albums1.Count, this.GroupBy);

                // Because && binds tighter than ||, NoGroupingAll always skips filtering. Plain
                // NoGrouping skips it only when mode M or pre-filter mode is on, fullOnly is off,
                // and the text, rating, unrated, index and tag inputs are all empty or off.
                // filteredAlbums then refers to the source collection itself rather than a copy.
                if (GroupBy == GroupCollection.GroupField.NoGrouping && (MyMusic.ModeM || MyMusic.preFilterMode) && !fullOnly && string.IsNullOrEmpty(filter) && minRating == 0 && !unrated && indexesToApply.Count == 0 && TagsAreAllOff(tags) || GroupBy == GroupCollection.GroupField.NoGroupingAll) {
                    LogDebug.WriteLine("No filtering");
                    filteredAlbums = albums1;
                }
                else {
                    // The NoGrouping variants select albums only by category, rating coverage and
                    // ModeFiltered, and ignore the text, tag and rating inputs. The final branch
                    // covers NoGrouping, Hierarchical and Popular: it drops non-albums and
                    // non-qualifying albums when fullOnly is set, then applies AlbumFiltered.
                    foreach (Album a in albums1) {
                        bool addIt = false;
                        if (GroupBy == GroupCollection.GroupField.NoGroupingAll)
                            addIt = ModeFiltered(a);
                        else if (GroupBy == GroupCollection.GroupField.NoGroupingCompilations)
                            addIt = a._albumCategory == Album.AlbumCategory.Compilation && ModeFiltered(a);
                        else if (GroupBy == GroupCollection.GroupField.NoGroupingFull)
                            addIt = (a._albumCategory == Album.AlbumCategory.FullAlbum || a._albumCategory == Album.AlbumCategory.Compilation) && ModeFiltered(a);
                        else if (GroupBy == GroupCollection.GroupField.NoGroupingFullyRated)
                            addIt = (a._albumCategory == Album.AlbumCategory.FullAlbum || a._albumCategory == Album.AlbumCategory.Compilation) && a.TracksRated(true) == a.TrackCount && ModeFiltered(a);
                        else if (GroupBy == GroupCollection.GroupField.NoGroupingNonAlbums)
                            addIt = a._albumCategory == Album.AlbumCategory.NonAlbum && ModeFiltered(a);
                        else if (GroupBy == GroupCollection.GroupField.NoGroupingPartialAlbums)
                            addIt = a._albumCategory == Album.AlbumCategory.NonQualifyingAlbum && ModeFiltered(a);
                        else if (GroupBy == GroupCollection.GroupField.NoGroupingPartiallyRated)
                            addIt = (a._albumCategory == Album.AlbumCategory.FullAlbum || a._albumCategory == Album.AlbumCategory.Compilation) && a.TotalRating(true) > 0 && a.TracksRated(true) != a.TrackCount && ModeFiltered(a);
                        else if (GroupBy == GroupCollection.GroupField.NoGroupingUnrated)
                            addIt = (a._albumCategory == Album.AlbumCategory.FullAlbum || a._albumCategory == Album.AlbumCategory.Compilation) && a.TotalRating(true) == 0 && ModeFiltered(a);
                        else if (!fullOnly || a._albumCategory != Album.AlbumCategory.NonAlbum && a._albumCategory != Album.AlbumCategory.NonQualifyingAlbum) {
                            // AlbumFiltered also runs ModeFiltered first, so this branch keeps the
                            // mode restriction as well as the text, tag and rating filters.
                            if (AlbumFiltered(a, filter, tags, minRating, unrated))
                                addIt = true;
                        }

                        if (addIt)
                            filteredAlbums.Add(a);
                    }
                    LogDebug.WriteLine("Filtered {0} albums, sort these", filteredAlbums.Count);
                }

                LogDebug.WriteLine("Sort {0} albums {1}", filteredAlbums.Count, this.AlbumSortBy);
                // Sorting happens before ranking and index assignment. Ranks and the albumNo
                // paging windows both follow this sorted order.
                filteredAlbums.Sort(this.AlbumSortBy);
                LogDebug.WriteLine("Sorted");

                // Assign Rankings
                int ranking = 0;

                // Ranks are assigned only when several conditions all hold: the sort is by rating,
                // MyMusic.BralenixOnly is set, more than 500 albums remain, and the view is either
                // unfiltered NoGrouping or NoGroupingAll.
                bool RankingRequired = AlbumSortBy == AlbumCollection.SortField.SortbyRating && MyMusic.BralenixOnly && filteredAlbums.Count > 500 && ((GroupBy == GroupCollection.GroupField.NoGrouping && string.IsNullOrEmpty(filter) && minRating == 0 && !unrated && TagsAreAllOff(tags)) || (GroupBy == GroupCollection.GroupField.NoGroupingAll));

                // With multiple modes allowed the ranking mode is empty. Otherwise the first
                // enabled mode in the order A, C, J, M, R gives the letter, and ModeR yields "N".
                string RankingMode = MyMusic.AllowMultipleModes ? "" : MyMusic.ModeA ? "A" : MyMusic.ModeC ? "C" : MyMusic.ModeJ ? "J" : MyMusic.ModeM ? "M" : MyMusic.ModeR ? "N" : "";

                foreach (Album album in filteredAlbums) {
                    if (RankingRequired)
                        if (ranking < 100 && (album._albumCategory == Album.AlbumCategory.FullAlbum)) {
                            album.Ranking = ++ranking;
                            album.RankingMode = RankingMode;

                            // The same rank is written to the album held in MyMusic._albums under
                            // this album's key. A missing entry is skipped.
                            Album originalAlbum = MyMusic._albums[album.AlbumKey];
                            if (originalAlbum != null) {
                                originalAlbum.Ranking = ranking;
                                originalAlbum.RankingMode = RankingMode;
                            }
                        }
                        else {
                            album.Ranking = 0;
                            Album originalAlbum = MyMusic._albums[album.AlbumKey];
                            if (originalAlbum != null) {
                                originalAlbum.Ranking = 0;
                            }
                        }

                    // With no index selected every album passes. Otherwise an album passes only if
                    // its first-level key is selected and, when second-level keys are selected,
                    // its second-level key is too.
                    bool prefixOk = false;
                    if (indexesToApply.Count == 0) prefixOk = true;
                    // An exception in here, for example from Substring on a string shorter than
                    // requested, is logged and leaves prefixOk as set above. With an active index
                    // selection the album is then skipped.
                    try {
                        string indexprefix = "";
                        string indexprefix2 = "";
                        string indexstring = "";
                        // By name the key is the first letter of the sort name. The second level
                        // is the first two letters, with a space written as "_". A name starting
                        // before "A", such as "1999", files under "#" with second-level key "1".
                        // An empty album name gets no key and passes only when no index is
                        // selected.
                        if (AlbumSortBy == AlbumCollection.SortField.SortbyAlbumName) {
                            if (!string.IsNullOrEmpty(album.Name)) {
                                string nameSort = AlbumCollection.getNameSort(album.Name);
                                indexprefix = nameSort == "" ? "_" : nameSort.Substring(0, 1).ToUpper();
                                if (nameSort.Length > 1) indexprefix2 = nameSort.Substring(0, 2).ToUpper().Replace(" ", "_");
                                if (indexprefix.CompareTo("A") < 0) {
                                    indexprefix2 = indexprefix;
                                    indexprefix = "#";
                                    indexstring = indexprefix;
                                }
                            }
                            // For name sorting the displayed index text always equals the
                            // first-level key.
                            indexstring = indexprefix;
                        }
                        else if (AlbumSortBy == AlbumCollection.SortField.SortbyArtist) {
                            // if sorting by album artist sort, hence by any artist, or any non-blanked out artists in albums where artists are blanked out on the full track list in iTunes (Conductor albums)
                            string artist = album.ArtistSortKey;
                            // Artist sort keys beginning "zzz" are filed under key "ZZZ", shown as
                            // "*". Their second level is the album name's first letter rather than
                            // the artist's.
                            if (artist.StartsWith("zzz")) {
                                indexprefix = "ZZZ";
                                indexstring = "*";
                                indexprefix2 = album.Name == "" ? "_" : album.Name.Substring(0, 1).ToUpper().Replace(" ", "_");
                            }
                            else if (artist.CompareTo("A") < 0) {
                                // Artists sorting before "A" go under "#", with their first
                                // character as the second-level key, mirroring the name case.
                                indexprefix2 = artist.Substring(0, 1).ToUpper();
                                indexprefix = "#";
                                indexstring = indexprefix;
                            }
                            else if (!string.IsNullOrEmpty(artist)) {
                                indexprefix = artist.Substring(0, 1).ToUpper();
                                indexstring = indexprefix;
                                if (artist.Length > 1) indexprefix2 = artist.Substring(0, 2).ToUpper().Replace(" ", "_");
                            }
                        }
                        else if (AlbumSortBy == AlbumCollection.SortField.SortbyYear || AlbumSortBy == AlbumCollection.SortField.Free) {
                            // Key prefixes a, b, c, d make the SortedList order run newest first,
                            // then decades, then pre-1920, then unknown. From 1990, each year has
                            // its own key: 2005 gives "a" + (2999 - 2005) = "a0994", shown as
                            // "2005". From 1920 to 1989, years share a decade key: 1975 gives
                            // (2999 - 1975) / 10 = 102, so "b0102", shown as "70's" from the
                            // year's third digit. Years below 1920 share "c9999", shown as "<".
                            // Years outside 1000 to 2999 share "d", shown as "-".
                            if (album.Year > 999 && album.Year < 3000) {
                                if (album.Year < 1920) {
                                    indexprefix = "c9999";
                                    indexstring = "<";
                                }
                                else {
                                    if (album.Year >= 1990) {
                                        indexstring = album.Year.ToString();
                                        int y = 2999 - album.Year;
                                        indexprefix = "a" + y.ToString("0000");
                                    }
                                    else {
                                        indexstring = album.Year.ToString().Substring(2, 1) + "0's";
                                        int y = ((2999 - album.Year) / 10);
                                        indexprefix = "b" + y.ToString("0000");
                                    }
                                }
                            }
                            else {
                                indexprefix = "d";
                                indexstring = "-";
                            }
                        }
                        // returnIndex is filled from every album in the result, whether or not it
                        // passes the index selection, so the index bar always offers every
                        // available key.
                        if (indexprefix != "") {
                            if (!returnIndex.Contains(indexprefix))
                                returnIndex.Add(indexprefix, indexstring);

                            if (indexesToApply.Contains(indexprefix)) {
                                // An empty second-level selection accepts any second-level key
                                // under a selected first-level key.
                                prefixOk = indexesToApply2.Count == 0 || indexesToApply2.Contains(indexprefix2);
                                // Second-level keys are offered only when a single first-level key
                                // is applied, and only from albums under that key. With two
                                // letters selected no sub-index is built.
                                if (indexesToApply.Count == 1 && indexprefix2 != "" && !returnIndex2.ContainsKey(indexprefix2)) {
                                    returnIndex2.Add(indexprefix2, indexprefix2);
                                }
                            }
                        }
                        else prefixOk = indexesToApply.Count == 0;
                    }
                    catch (Exception ex) {
                        LogDebug.WriteLine("Exception adding index: " + ex.Message);
                    }
                    // With AlbumsInSet 0, every passing album is buffered but HTML is written only
                    // for the current pseudo-set of 100. For example, PseudoSetNo 2 renders
                    // albumNo 100 to 199. Otherwise SetNo 0 renders everything, and SetNo n
                    // renders the window AlbumsInSet*(n-1) up to AlbumsInSet*n - 1; with
                    // AlbumsInSet 50 and SetNo 3 that is albumNo 100 to 149.
                    if (prefixOk) {
                        if (AlbumsInSet == 0) {
                            bufferedAlbums.Add(album);
                            if (albumNo >= 100 * (PseudoSetNo - 1) && albumNo < 100 * PseudoSetNo)
                                addAlbumHTML(body, album);
                        }
                        else if (SetNo == 0 || (albumNo >= AlbumsInSet * (SetNo - 1)) && (albumNo < AlbumsInSet * SetNo)) // for regular retrieval of sets (used only to construct list on server
                            addAlbumHTML(body, album);
                        // albumNo is incremented for every passing album, rendered or not, so the
                        // paging windows and the returned count use positions in the full result.
                        albumNo++;
                    }
                }

                count = albumNo;

                LogDebug.WriteLine("Iterated albums");
            }
            else {
                // In the grouped path each group is emitted as a header with a content div. The
                // content is filled here only for groups already marked as expanded.
                LogDebug.WriteLine("Grouped: {0}", this.GroupBy);

                // sort groups
                GroupCollection groups;
                // Each grouping field sorts its shared MyMusic group collection in place.
                // Date-added and rating sorts pass true, volume sort passes fullOnly, and any
                // other sort falls back to ordering by GroupBy, which is by name. Any GroupBy
                // value not listed here uses the year groups.
                if (this.GroupBy == GroupCollection.GroupField.GroupbyArtist) {
                    if (this.GroupSortBy == AlbumCollection.SortField.SortbyDateAdded)
                        MyMusic._artistGroups.Sort(AlbumCollection.SortField.SortbyDateAdded, true);
                    else if (this.GroupSortBy == AlbumCollection.SortField.SortbyRating)
                        MyMusic._artistGroups.Sort(AlbumCollection.SortField.SortbyRating, true);
                    else if (this.GroupSortBy == AlbumCollection.SortField.SortbyVolume)
                        MyMusic._artistGroups.Sort(AlbumCollection.SortField.SortbyVolume, fullOnly);
                    else
                        MyMusic._artistGroups.Sort(this.GroupBy); // sort by name == default sort for groups
                    groups = MyMusic._artistGroups;
                }
                else if (this.GroupBy == GroupCollection.GroupField.GroupbyGenre) {
                    if (this.GroupSortBy == AlbumCollection.SortField.SortbyDateAdded)
                        MyMusic._genreGroups.Sort(AlbumCollection.SortField.SortbyDateAdded, true);
                    else if (this.GroupSortBy == AlbumCollection.SortField.SortbyRating)
                        MyMusic._genreGroups.Sort(AlbumCollection.SortField.SortbyRating, true);
                    else if (this.GroupSortBy == AlbumCollection.SortField.SortbyVolume)
                        MyMusic._genreGroups.Sort(AlbumCollection.SortField.SortbyVolume, fullOnly);
                    else
                        MyMusic._genreGroups.Sort(this.GroupBy); // sort by name == default sort for groups
                    groups = MyMusic._genreGroups;
                }
                else if (this.GroupBy == GroupCollection.GroupField.GroupByComposer) {
                    if (this.GroupSortBy == AlbumCollection.SortField.SortbyDateAdded)
                        MyMusic._composerGroups.Sort(AlbumCollection.SortField.SortbyDateAdded, true);
                    else if (this.GroupSortBy == AlbumCollection.SortField.SortbyVolume)
                        MyMusic._composerGroups.Sort(AlbumCollection.SortField.SortbyVolume, fullOnly);
                    else if (this.GroupSortBy == AlbumCollection.SortField.SortbyRating)
                        MyMusic._composerGroups.Sort(AlbumCollection.SortField.SortbyRating, true);
                    else
                        MyMusic._composerGroups.Sort(this.GroupBy); // sort by name == default sort for groups
                    groups = MyMusic._composerGroups;
                }
                else if (this.GroupBy == GroupCollection.GroupField.GroupByConductor) {
                    if (this.GroupSortBy == AlbumCollection.SortField.SortbyDateAdded)
                        MyMusic._conductorGroups.Sort(AlbumCollection.SortField.SortbyDateAdded, true);
                    else if (this.GroupSortBy == AlbumCollection.SortField.SortbyVolume)
                        MyMusic._conductorGroups.Sort(AlbumCollection.SortField.SortbyVolume, fullOnly);
                    else if (this.GroupSortBy == AlbumCollection.SortField.SortbyRating)
                        MyMusic._conductorGroups.Sort(AlbumCollection.SortField.SortbyRating, true);
                    else
                        MyMusic._conductorGroups.Sort(this.GroupBy); // sort by name == default sort for groups
                    groups = MyMusic._conductorGroups;
                }
                else if (this.GroupBy == GroupCollection.GroupField.GroupByBand) {
                    if (this.GroupSortBy == AlbumCollection.SortField.SortbyDateAdded)
                        MyMusic._bandGroups.Sort(AlbumCollection.SortField.SortbyDateAdded, true);
                    else if (this.GroupSortBy == AlbumCollection.SortField.SortbyVolume)
                        MyMusic._bandGroups.Sort(AlbumCollection.SortField.SortbyVolume, fullOnly);
                    else if (this.GroupSortBy == AlbumCollection.SortField.SortbyRating)
                        MyMusic._bandGroups.Sort(AlbumCollection.SortField.SortbyRating, true);
                    else
                        MyMusic._bandGroups.Sort(this.GroupBy); // sort by name == default sort for groups
                    groups = MyMusic._bandGroups;
                }
                else if (this.GroupBy == GroupCollection.GroupField.GroupBySoloist) {
                    if (this.GroupSortBy == AlbumCollection.SortField.SortbyDateAdded)
                        MyMusic._soloistGroups.Sort(AlbumCollection.SortField.SortbyDateAdded, true);
                    else if (this.GroupSortBy == AlbumCollection.SortField.SortbyVolume)
                        MyMusic._soloistGroups.Sort(AlbumCollection.SortField.SortbyVolume, fullOnly);
                    else if (this.GroupSortBy == AlbumCollection.SortField.SortbyRating)
                        MyMusic._soloistGroups.Sort(AlbumCollection.SortField.SortbyRating, true);
                    else
                        MyMusic._soloistGroups.Sort(this.GroupBy); // sort by name == default sort for groups
                    groups = MyMusic._soloistGroups;
                }
                else if (this.GroupBy == GroupCollection.GroupField.GroupbyMonthAdded) {
                    if (this.GroupSortBy == AlbumCollection.SortField.SortbyDateAdded)
                        MyMusic._monthGroups.Sort(AlbumCollection.SortField.SortbyDateAdded, true);
                    else if (this.GroupSortBy == AlbumCollection.SortField.SortbyVolume)
                        MyMusic._monthGroups.Sort(AlbumCollection.SortField.SortbyVolume, fullOnly);
                    else if (this.GroupSortBy == AlbumCollection.SortField.SortbyRating)
                        MyMusic._monthGroups.Sort(AlbumCollection.SortField.SortbyRating, true);
                    else
                        MyMusic._monthGroups.Sort(this.GroupBy); // sort by name == default sort for groups
                    groups = MyMusic._monthGroups;
                }
                else {
                    if (this.GroupSortBy == AlbumCollection.SortField.SortbyDateAdded)
                        MyMusic._yearGroups.Sort(AlbumCollection.SortField.SortbyDateAdded, true);
                    else if (this.GroupSortBy == AlbumCollection.SortField.SortbyVolume)
                        MyMusic._yearGroups.Sort(AlbumCollection.SortField.SortbyVolume, fullOnly);
                    else if (this.GroupSortBy == AlbumCollection.SortField.SortbyRating)
                        MyMusic._yearGroups.Sort(AlbumCollection.SortField.SortbyRating, true);
                    else
                        MyMusic._yearGroups.Sort(this.GroupBy); // sort by name == default sort for groups
                    groups = MyMusic._yearGroups;
                }

                // skip all groups without matching albums
                int gb = 0;
                // Groups that pass are numbered from 1 in sorted order by gb. That number becomes
                // the HTML id suffix and the key in groupKeys.
                foreach (Group g in groups) {
                    bool keep = false;
                    int albumCount = 0;
                    // Without any active filter, a group is kept only if it has at least one full
                    // album, even when fullOnly is off. Its count adds the other albums unless
                    // fullOnly is set.
                    if (string.IsNullOrEmpty(filter) && TagsAreAllOff(tags) && minRating == 0 && !unrated && (MyMusic.ModeM || MyMusic.preFilterMode)) { // presumed no filtering in this block
                        keep = g.Albums.Count > 0;
                        albumCount = g.Albums.Count + (fullOnly ? 0 : g.OtherAlbums.Count);
                    }
                    else {
                        // With a filter active, the albums are checked one by one, with the other
                        // albums merged in unless fullOnly is set.
                        AlbumCollection albums2 = g.Albums;
                        if (!fullOnly)
                            albums2 = albums2.Merge(g.OtherAlbums);
                        foreach (Album a in albums2) {
                            if (AlbumFiltered(a, filter, tags, minRating, unrated)) {
                                // For person-based groupings, an album counts only if one of its
                                // tracks credits the group title in a checked field and also
                                // passes TrackFiltered. The primary and secondary attributes are
                                // always checked; band, soloist or conductor is checked only in
                                // the matching grouping. The break stops the track scan, so each
                                // album is counted at most once.
                                if (this.GroupBy == GroupCollection.GroupField.GroupbyArtist || this.GroupBy == GroupCollection.GroupField.GroupByComposer || this.GroupBy == GroupCollection.GroupField.GroupByBand || this.GroupBy == GroupCollection.GroupField.GroupBySoloist || this.GroupBy == GroupCollection.GroupField.GroupByConductor) {
                                    foreach (Track t in a.Tracks()) {
                                        if ((MyMusic.ArtistMatch(t.PrimaryAttribute, g.GroupTitle, true, true) || MyMusic.ArtistMatch(t.SecondaryAttribute, g.GroupTitle, true, true) || (this.GroupBy == GroupCollection.GroupField.GroupByBand && MyMusic.ArtistMatch(t.Band, g.GroupTitle, true, true)) || (this.GroupBy == GroupCollection.GroupField.GroupBySoloist && MyMusic.ArtistMatch(t.Soloist, g.GroupTitle, true, true)) || (this.GroupBy == GroupCollection.GroupField.GroupByConductor && MyMusic.ArtistMatch(t.Conductor, g.GroupTitle, true, true))) && TrackFiltered(t, filter, tags, minRating, unrated)) {
                                            keep = true;
                                            albumCount++;
                                            break;
                                        }
                                    }
                                }
                                else {
                                    // Genre, month and year groups count every album that passes
                                    // AlbumFiltered, without checking individual tracks.
                                    keep = true;
                                    albumCount++;
                                }
                            }
                        }
                    }
                    if (keep) {
                        gb++;
                        string style = "";
                        string divclass = "";
                        numClouds++;
                        // For artist groups, and for composer groups in mode C, full albums whose
                        // titled artists do not match the group title are subtracted. The header's
                        // font then grows mainly with albums credited to the group title itself.
                        int size = albumCount;
                        if (GroupBy == GroupCollection.GroupField.GroupByComposer && MyMusic.ModeC || GroupBy == GroupCollection.GroupField.GroupbyArtist) {
                            foreach (Album a in g.Albums) {
                                if (!MyMusic.ArtistMatch(a.TitledArtists, g.GroupTitle, true, false)) --size;
                            }
                        }
                        // Font size is 100% plus 10 points per album above the size threshold,
                        // capped at 300%: size 8 gives 180%, size 25 would give 350% and is held
                        // at 300%. Groups of three or fewer, and the group whose key equals the
                        // blank-artist key, keep the default size.
                        if (size > 3 && g.Key.ToString() != MyMusic.ArtistKey("", false)) {
                            int fSize = 100 + size * 10;
                            if (fSize > 300)
                                fSize = 300;
                            style += "font-size:" + fSize.ToString() + "%;";
                        }

                        // Apply rating based Styling to group div

                        if (MyMusic.UseRatings) {
                            // Artist groups need an average rating of 6.0 for the top style and
                            // 5.0 for the mid style. Every other grouping uses the lower
                            // thresholds 5.3 and 4.8.
                            double avgrating = g.AvgeRating;

                            double Mid = 5.0;
                            double Top = 6.0;
                            if (GroupBy != GroupCollection.GroupField.GroupbyArtist) {
                                Mid = 4.8;
                                Top = 5.3;
                            }
                            if (avgrating >= Top)
                                divclass += " topRatedGroup";
                            else if (avgrating >= Mid)
                                divclass += " midRatedGroup";
                        }

                        if (this.GroupBy == GroupCollection.GroupField.GroupbyArtist || this.GroupBy == GroupCollection.GroupField.GroupByComposer || this.GroupBy == GroupCollection.GroupField.GroupByConductor || this.GroupBy == GroupCollection.GroupField.GroupByBand || this.GroupBy == GroupCollection.GroupField.GroupBySoloist) {
                            divclass += " GroupArtist";
                        }

                        // gb rises with each kept group, so Hashtable.Add never sees a duplicate
                        // key here.
                        groupKeys.Add(gb, g.Key); // record key in the ordered order, so later expansion function can generate HTML content for the expanded part
                        {
                            // Expanded groups are rendered open with their content inline.
                            // Prefixing divclass with "Displayed" turns the header class
                            // "groupHeader topRatedGroup GroupArtist" into "groupHeaderDisplayed
                            // topRatedGroup GroupArtist".
                            bool expand = ExpandedGroupKeys.Contains(g.Key.ToString());
                            body.Append(string.Format("<div id='group_{0}' class='{1}'>", gb, expand ? "groupDisplayed" : "group"));

                            // The visible title is HTML-encoded on both paths; composer titles go
                            // through MakeForenamesSmaller. The tooltip is encoded again with
                            // single quotes turned into &#39;, because the title attribute is
                            // delimited by single quotes.
                            string title1 = g.GroupTitle;
                            if (GroupBy == GroupCollection.GroupField.GroupByComposer) {
                                title1 = MakeForenamesSmaller(title1);
                            }
                            else {
                                title1 = HttpUtility.HtmlEncode(title1);
                            }
                            string span2 = "<span class=\"aCount\">(" + albumCount.ToString() + ")</span>";
                            if (expand) divclass = "Displayed" + divclass;
                            body.Append(string.Format("<span id='groupHeader_{0}' style=\"{1}\" title='{5}' onclick='toggleGroup(this,0);' onmouseover='hiliteDiv(this);' onmouseout='dehiliteDiv(this);' class='groupHeader{4}'><span>{2}</span>{3}</span>", gb, style, title1, span2, divclass, HttpUtility.HtmlEncode(g.GroupTitle).Replace("'", "&#39;")));

                            // Collapsed groups get an empty content div that a later expansion
                            // fills, using the key stored under the same number in groupKeys.
                            body.Append(string.Format("<div id='groupContent_{0}' class='groupContent' {1}>", gb, expand ? "style='display: block;'" : ""));
                            if (expand) {
                                body.Append(ExpandGroup(GroupBy, gb, filter));
                            }
                            body.Append("</div>");
                            body.Append("</div>");
                        }
                    }
                }
                // count covers only the main groups. The other-artist entries below carry on gb
                // numbering but are not counted.
                count = gb;

                // add the hidden section listing other artists (with no full albums)
                StringBuilder otherArtists = new StringBuilder();
                int numOtherGroups = 0;
                // The hidden other-artists section is built only for artist grouping. It lists
                // artists with no full albums when the FullOnly property is set, or with no albums
                // at all when it is not. Note that this uses the FullOnly property, not the
                // fullOnly argument.
                if (GroupBy == GroupCollection.GroupField.GroupbyArtist) {
                    otherArtists.Append("<div id='otherArtists'>");
                    otherArtists.Append("<div id='otherArtistsInner' style=\"display:none;\">");
                    otherArtists.Append("<div id='subtitle'>Other Artists (with no full albums) <a href='#' onclick='ToggleOther();'>hide</a></div>");
                    foreach (Group g in groups) {
                        if (g.Albums.Count == 0 && FullOnly || g.Albums.Count == 0 && g.OtherAlbums.Count == 0 && !FullOnly) {
                            bool keep1 = false;
                            // This shortcut needs both mode M and pre-filter mode, whereas the
                            // main group loop accepts either one.
                            if (string.IsNullOrEmpty(filter) && TagsAreAllOff(tags) && MyMusic.ModeM && MyMusic.preFilterMode) { // presumed no filtering in this block
                                keep1 = true;
                            }
                            else {
                                // For compilations, the artist must be the primary attribute of a
                                // track that passes TrackFiltered. Other albums just need to pass
                                // AlbumFiltered. The scan does not stop at the first match.
                                foreach (Album a in g.OtherAlbums.Merge(g.AlsoContributedTo)) {
                                    if (a._albumCategory == Album.AlbumCategory.Compilation) {
                                        foreach (Track t in a.Tracks()) {
                                            if (MyMusic.ArtistMatch(t.PrimaryAttribute, g.GroupTitle, true, false) && TrackFiltered(t, filter, tags, minRating, unrated)) {
                                                keep1 = true;
                                            }
                                        }
                                    }
                                    else {
                                        if (AlbumFiltered(a, filter, tags, minRating, unrated)) {
                                            keep1 = true;
                                        }
                                    }
                                }
                            }
                            if (keep1) {
                                // Other-artist entries continue the gb numbering, so their element
                                // ids never collide with main groups. They are not recorded in
                                // groupKeys.
                                gb++;
                                otherArtists.Append(string.Format("<div id='group_{0}' class='group'>", gb));
                                otherArtists.Append(MakeArtist("groupHeader", g.GroupTitle, ", "));
                                otherArtists.Append("</div>");
                                numOtherGroups++;
                            }
                        }
                    }
                    otherArtists.Append("</div>");
                    otherArtists.Append("<a id='otherArtistsInnerLink' href='#' onclick='ToggleOther();'>Show Other Artists</a>");
                    otherArtists.Append("</div>");
                    // The section, including its show link, is appended only if at least one
                    // artist qualified.
                    if (numOtherGroups > 0) body.Append(otherArtists);
                }
            }

            return body.ToString();
        }

        /// <summary>
        /// Returns the HTML-encoded name and changes nothing else.
        /// </summary>
        private string MakeForenamesSmaller(string artist) {
            return HttpUtility.HtmlEncode(artist);

        }
        /// <summary>
        /// Pre-filter mode and mode M accept every album. Otherwise an album passes if any enabled
        /// mode of C, J, A or R matches its type, and with none enabled nothing passes.
        /// </summary>
        public static bool ModeFiltered(Album a) {
            if (MyMusic.preFilterMode) return true;
            if (MyMusic.ModeM) return true;
            if (MyMusic.ModeC && a.IsClassical) return true;
            if (MyMusic.ModeJ && a.IsJazz) return true;
            if (MyMusic.ModeA && a.IsAudiobook) return true;
            return MyMusic.ModeR && a.IsRockPop;
        }
        /// <summary>
        /// Reuses the tags, minimum rating and unrated flag from the most recent call of the
        /// five-argument overload, so its result depends on which filter ran last.
        /// </summary>
        public static bool AlbumFiltered(Album a, string filter) {
            return AlbumFiltered(a, filter, tagsLastFiltered, ratingLastFiltered, unratedLastFiltered);
        }
        public static bool AlbumFiltered(Album a, string filter, BitArray tags, int minRating, bool unrated) {

            // These static fields are overwritten on every call, including calls for individual
            // groups and albums, so the two-argument overload sees whichever settings ran last.
            tagsLastFiltered = tags;
            ratingLastFiltered = minRating;
            unratedLastFiltered = unrated;

            bool addIt = false;
            // The mode check comes first, so an album outside the enabled modes fails regardless
            // of the text, tags or rating.
            if (!ModeFiltered(a)) {
                return false;
            }
            if (string.IsNullOrEmpty(filter))
                addIt = true;
            else {
                // Clauses separated by "|" are alternatives, and the parts of a clause split on
                // space or "+" must all match. For example, the filter "pink floyd" -live|jazz
                // (with the first two words in quotes) becomes pink~floyd -live|jazz. Its first
                // clause then requires "pink floyd" to match and "live" not to match. Either that
                // clause or "jazz" is enough for the album to pass.
                string[] filterClauses = processFilter(filter).Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                bool allfilter = false;
                foreach (string filterClause in filterClauses) {
                    bool filterok = false;
                    string[] filterParts = filterClause.Split(new[] { ' ', '+' }, StringSplitOptions.RemoveEmptyEntries);
                    bool andfilter = true;
                    foreach (string filterPart in filterParts) {
                        // The leading "-" is stripped and "~" is turned back into a space, so
                        // quoted phrases are matched whole.
                        string test = filterPart.TrimStart('-').Replace('~', ' ');
                        // Most fields use a case-insensitive substring match. Year: and Decade:
                        // must match exactly, so 1975 matches "Decade:1970's". Genre: is matched
                        // against the pipe-delimited genre list with spaces removed, and custom
                        // fields must match a whole value between pipes.
                        bool minusfilter = a.TitledArtists.ContainsIgnoreCase(test)
                            || a.Name.ContainsIgnoreCase(test)
                            || a.Genres.ContainsIgnoreCase(test)
                            || string.Compare("Year:" + a.Year.ToString(), test, true) == 0
                            || a.Genres.Replace(" ", "").ContainsIgnoreCase("|" + test.Replace("Genre:", "") + "|")
                            || a.Label.ContainsIgnoreCase(test)
                            || a.Notes.ContainsIgnoreCase(test)
                            || string.Join("|", a.Composers).ContainsIgnoreCase(test)
                            || string.Join("|", a.Conductors).ContainsIgnoreCase(test)
                            || string.Join("|", a.Bands).ContainsIgnoreCase(test)
                            || string.Join("|", a.Soloists).ContainsIgnoreCase(test)
                            || a.CustomFields.ContainsIgnoreCase("|" + test + "|")
                            || a.SubHeader.ContainsIgnoreCase(test)
                            || string.Compare("Decade:" + (a.Year - a.Year % 10).ToString() + "'s", test, true) == 0;
                        // Period: and Country: use the raw part, so "~" is not turned back into a
                        // space. They are tried only when nothing above matched. Country compares
                        // the album's whole country list, with delimiters removed, for equality.
                        if (!minusfilter && filterPart.StartsWith("Period:") && a.ClassicalPeriods.ContainsIgnoreCase(MyMusic.Delimiters[0] + filterPart.Replace("Period:", "") + MyMusic.Delimiters[0]))
                            minusfilter = true;
                        if (!minusfilter && filterPart.StartsWith("Country:") && string.Compare(a.ClassicalCountries.Replace(MyMusic.Delimiters[0], ""), filterPart.Replace("Country:", ""), true) == 0)
                            minusfilter = true;
                        // Negation is applied after all field checks, so "-live" passes only for
                        // albums where no field matched "live".
                        if (filterPart.StartsWith("-")) {
                            minusfilter = !minusfilter;
                        }
                        andfilter &= minusfilter;
                    }
                    filterok = andfilter;
                    // A clause that fails the field checks gets a second chance through
                    // DeepSearch. DeepSearch receives the raw parts, which may still carry a
                    // leading "-" and "~".
                    if (!filterok) {
                        filterok = a.DeepSearch(filterParts);
                    }
                    // The first clause that passes accepts the album, and the remaining
                    // alternatives are not checked.
                    if (filterok) {
                        allfilter = true;
                        break;
                    }
                }
                addIt = allfilter;
            }
            // filter by mood indicators
            if (addIt && tags != null && !TagsAreAllOff(tags)) {

                // Tags form four blocks of 16 bits each. Within a block, the album needs at least
                // one of the selected tags; every block that has a selection must be satisfied.
                // For example, if bits 2 and 5 are selected in the first block and bit 20 in the
                // second, an album with bit 5 but not bit 20 fails. Both the album's tags and the
                // filter tags must hold at least 64 bits.
                BitArray atags = a.GetTags();
                BitArray atags1 = new BitArray(16);
                BitArray atags2 = new BitArray(16);
                BitArray atags3 = new BitArray(16);
                BitArray atags4 = new BitArray(16);
                for (int i = 0; i < 16; i++)
                    atags1[i] = atags[i];
                for (int i = 0; i < 16; i++)
                    atags2[i] = atags[i + 16];
                for (int i = 0; i < 16; i++)
                    atags3[i] = atags[i + 32];
                for (int i = 0; i < 16; i++)
                    atags4[i] = atags[i + 48];

                BitArray ftags1 = new BitArray(16);
                BitArray ftags2 = new BitArray(16);
                BitArray ftags3 = new BitArray(16);
                BitArray ftags4 = new BitArray(16);
                for (int i = 0; i < 16; i++)
                    ftags1[i] = tags[i];
                for (int i = 0; i < 16; i++)
                    ftags2[i] = tags[i + 16];
                for (int i = 0; i < 16; i++)
                    ftags3[i] = tags[i + 32];
                for (int i = 0; i < 16; i++)
                    ftags4[i] = tags[i + 48];

                // BitArray.And changes atags1 in place and returns it, which is harmless because
                // atags1 is a local copy of the album's bits.
                if (!TagsAreAllOff(ftags1) && TagsAreAllOff(atags1.And(ftags1)))
                    addIt = false;
                if (addIt && !TagsAreAllOff(ftags2) && TagsAreAllOff(atags2.And(ftags2)))
                    addIt = false;
                if (addIt && !TagsAreAllOff(ftags3) && TagsAreAllOff(atags3.And(ftags3)))
                    addIt = false;
                if (addIt && !TagsAreAllOff(ftags4) && TagsAreAllOff(atags4.And(ftags4)))
                    addIt = false;
            }

            // apply rating filter

            if (addIt && minRating > 0 && !unrated) {
                // A minimum rating on its own requires the album's best track rating to reach it.
                if (a.MaxRating < minRating) addIt = false;
            }
            else if (addIt && minRating > 0 && unrated) {
                // With unrated also set, an album passes if it reaches the minimum or has at least
                // one unrated track, meaning its MinRating is 0.
                if (a.MaxRating < minRating && a.MinRating > 0) addIt = false;
            }
            else if (addIt && minRating == 0 && unrated) {
                // Unrated on its own keeps only albums with at least one unrated track.
                if (a.MinRating > 0) addIt = false;
            }
            return addIt;
        }

        /// <summary>
        /// Removes the double-quote characters and replaces spaces inside quotes with "~", so a
        /// quoted phrase survives the later split on spaces as one part. For example, a "b c" d
        /// becomes a b~c d. A quote that is never closed protects every space up to the end.
        /// </summary>
        public static string processFilter(string filter) {
            string output = "";

            bool inquote = false;
            foreach (char c in filter) {
                if (c == '\"') inquote = !inquote;
                else if (inquote && c == ' ')
                    output += "~";
                else
                    output += c;
            }
            return output;
        }
    }
}
