/*
 * Groups the tracks that share one album key and works out every album figure from them on demand:
 * counts, times, ratings, years, artist and genre summaries, and the files beside the tracks. Only
 * the sorted track order and the thumbnail image are cached. AddTrack drops the sort, and Decache
 * drops both and passes on to each track. Multi-valued text fields are split with MyMusic.AllItems
 * and merged by the private Distinct, which ignores case and empty values. Cover and thumbnail
 * paths are built from the AlbumDataManager folders and the key, and the visibility flags are set
 * from outside for the cover wall filters.
 */
using System;
using System.IO;
using System.Drawing;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using CustomFunctions;
using CustomControlLibrary;

namespace MP3db
{
    /// <summary>
    /// The tracks of one album key; every figure of the album is worked out from its tracks.
    /// </summary>
    public class Album
    {
        public enum AlbumCategory
        {
            // Callers name a qualifying full album Album, Full and FullAlbum: one category.
            Audiobook, Compilation, Composition, ConcertProgram, Consolidated, FeaturedArtists, FullAlbum, Album = FullAlbum, Full = FullAlbum,
            InWork, MixedAlbum, NonAlbum, NonQualifyingAlbum, Original, Review, SingleArtist, StudioAlbum
        }
        public enum AttributeType { Secondary, Band, Conductor }
        public enum PlaylistClass { Album, Artist }
        public enum AlbumCategoryFor { TitledArtist, SupportingArtist }

        #region Data

        /// <summary>
        /// Public and writable by callers; an album stays NonAlbum until one of them assigns a
        /// category.
        /// </summary>
        public AlbumCategory _albumCategory = AlbumCategory.NonAlbum;
        private string _id;
        private string _name;
        private PlaylistClass _playlistClass = PlaylistClass.Album;
        private List<Track> _tracks = new List<Track>();
        /// <summary>
        /// Cached result of Tracks(); null means it must be rebuilt on the next call.
        /// </summary>
        private Track[] _sortedTracks;
        /// <summary>
        /// Loaded lazily by Thumb and disposed by ClearArt.
        /// </summary>
        private Image _thumb;
        /// <summary>
        /// One flag per cover wall filter. The empty default makes VisibleForAll true, because All
        /// over no items is true.
        /// </summary>
        private bool[] _visibility = new bool[0];
        private int _ranking;
        private string _rankingMode = "";

        /// <summary>
        /// Id and Name are both the given name and the album starts with no tracks, so every figure
        /// below takes its empty-album value.
        /// </summary>
        public Album(string name)
        {
            _id = name;
            _name = name;
        }

        public Album(string key, string name, PlaylistClass playlistClass, Track first)
        {
            _id = key;
            _name = name;
            _playlistClass = playlistClass;
            AddTrack(first);
        }

        public void AddTrack(Track t)
        {
            _tracks.Add(t);
            // Dropping the cached order makes the next Tracks() call sort the new track into
            // place.
            _sortedTracks = null;
        }

        /// <summary>
        /// Drops the cached sort and images of the album and of each track, so they are read again.
        /// </summary>
        public void Decache()
        {
            _sortedTracks = null;
            ClearArt();
            foreach (Track t in _tracks)
                t.Decache();
        }

        public void ClearArt()
        {
            // Disposing frees the image's resources; setting the field to null lets Thumb load the
            // file again.
            if (_thumb != null)
                _thumb.Dispose();
            _thumb = null;
        }
        #endregion

        #region Identity
        public string Id
        {
            get { return _id; }
        }
        public string AlbumKey
        {
            get { return _id; }
        }
        public string Name
        {
            // Never returns null, so callers can compare or sort Name directly.
            get { return _name ?? ""; }
        }
        public int Ranking
        {
            get { return _ranking; }
            set { _ranking = value; }
        }
        public string RankingMode
        {
            get { return _rankingMode; }
            set { _rankingMode = value; }
        }
        #endregion

        #region Tracks
        public Track[] UnsortedTracks
        {
            // A new array in insertion order each call; changing it does not change the album.
            get { return _tracks.ToArray(); }
        }

        /// <summary>
        /// Tracks in disc, then track number, then path order.
        /// </summary>
        public Track[] Tracks()
        {
            // The cached array itself is returned, so every caller shares one instance until
            // AddTrack or Decache clears it. The path tie-break keeps the order the same from call
            // to call when disc and track numbers match.
            if (_sortedTracks == null)
                _sortedTracks = _tracks.OrderBy(t => t.DiscNumber).ThenBy(t => t.TrackNumber).ThenBy(t => t.FullPath).ToArray();
            return _sortedTracks;
        }

        public int TrackCount
        {
            get { return _tracks.Count; }
        }

        /// <summary>
        /// The number of tracks the tags say the album has, summed over its discs.
        /// </summary>
        public int MaxTracks
        {
            // Takes the largest tagged count on each disc and adds the discs up. Disc 1 tracks
            // tagged 10 and 12 and disc 2 tracks tagged 8 give 12 + 8 = 20.
            get { return _tracks.GroupBy(t => t.DiscNumber).Sum(d => (int)d.Max(t => t.TrackCount)); }
        }

        public int DiskCount
        {
            // The larger of the highest DiscCount tag and the number of distinct disc numbers
            // seen. Tags saying 1 disc on tracks numbered disc 1 and disc 2 give 2.
            get { return _tracks.Count == 0 ? 0 : Math.Max(_tracks.Max(t => (int)t.DiscCount), _tracks.Select(t => t.DiscNumber).Distinct().Count()); }
        }

        /// <summary>
        /// Seconds.
        /// </summary>
        public int TotalTime
        {
            get
            {
                int total = 0;
                foreach (Track t in _tracks)
                    total += t.TotalTime;
                return total;
            }
        }

        public long TotalSize
        {
            get { return _tracks.Sum(t => t.Size); }
        }

        public double AlbumPlayCount
        {
            // Average plays per track, so play counts 3, 1 and 2 give 2.0; an empty album gives 0.
            get { return _tracks.Count == 0 ? 0 : _tracks.Average(t => (double)t.PlayCount); }
        }

        public DateTime Added
        {
            // The earliest add date; DateTime.MinValue when there are no tracks, because Min on an
            // empty list would throw.
            get { return _tracks.Count == 0 ? DateTime.MinValue : _tracks.Min(t => t.DateAdded); }
        }

        public DateTime Updated
        {
            get { return _tracks.Count == 0 ? DateTime.MinValue : _tracks.Max(t => t.Updated); }
        }

        public bool AllCompilationFlagsSet
        {
            // The count check is needed because All is true for an empty list.
            get { return _tracks.Count > 0 && _tracks.All(t => t.Compilation); }
        }

        public BitArray GetTags()
        {
            // A bit is set when any track sets it. BitArray.Or needs each track's array to have
            // the same 64 bits or it throws.
            BitArray tags = new BitArray(64);
            foreach (Track t in _tracks)
                tags.Or(t.GetTags());
            return tags;
        }
        #endregion

        #region Ratings
        public int TracksRated(bool includeBonus)
        {
            // Only tracks rated above 0 count, so unrated tracks do not drag down the mean in
            // Rating.
            return _tracks.Count(t => t.Rating > 0 && (includeBonus || !t.BonusTrack));
        }

        public int TotalRating(bool includeBonus)
        {
            return _tracks.Where(t => includeBonus || !t.BonusTrack).Sum(t => (int)t.Rating);
        }

        /// <summary>
        /// Album score: the mean rating (0-10) of its rated tracks, bonus tracks left out.
        /// </summary>
        public double Rating
        {
            get
            {
                int rated = TracksRated(false);
                // Ratings 8, 6 and unrated 0 plus a bonus track at 10 give 14 / 2 = 7.0. With no
                // rated tracks the result is 0 rather than a division by zero.
                return rated == 0 ? 0 : (double)TotalRating(false) / rated;
            }
        }

        public int MaxRating
        {
            get { return _tracks.Count == 0 ? 0 : _tracks.Max(t => (int)t.Rating); }
        }

        public int MinRating
        {
            // Unrated tracks count here, so one unrated track makes MinRating 0.
            get { return _tracks.Count == 0 ? 0 : _tracks.Min(t => (int)t.Rating); }
        }

        /// <summary>
        /// The rating every track shares, -1 when they differ; setting it rates every track.
        /// </summary>
        public short TracksRating
        {
            get
            {
                if (_tracks.Count == 0)
                    return -1;
                short r = _tracks[0].Rating;
                // Tracks all at 7 give 7, tracks at 7 and 8 give -1, and an empty album gives -1.
                // The setter does nothing on an empty album.
                return _tracks.All(t => t.Rating == r) ? r : (short)-1;
            }
            set
            {
                foreach (Track t in _tracks)
                    t.Rating = value;
            }
        }
        #endregion

        #region Years
        public int[] Years
        {
            // Drops years of 0 or less, removes duplicates and sorts ascending.
            get { return _tracks.Where(t => t.Year > 0).Select(t => (int)t.Year).Distinct().OrderBy(y => y).ToArray(); }
        }

        /// <summary>
        /// The earliest year of the tracks, 0 when none has one.
        /// </summary>
        public int Year
        {
            get
            {
                int[] years = Years;
                return years.Length == 0 ? 0 : years[0];
            }
        }

        public string YearDisplay
        {
            get
            {
                int[] years = Years;
                if (years.Length == 0)
                    return "";
                if (years.Length == 1)
                    return years[0].ToString();
                // Shows only the span, so years 1998, 2001 and 2003 read "1998-2003".
                return years[0].ToString() + "-" + years[years.Length - 1].ToString();
            }
        }
        #endregion

        #region Artists
        /// <summary>
        /// Keeps the first spelling of each value in order, skips null and empty values, and
        /// compares without regard to case, so "ABC", "abc", "" and "Def" give "ABC" and "Def".
        /// Each value is checked against the whole list, so the work grows with the square of the
        /// count.
        /// </summary>
        private static string[] Distinct(IEnumerable<string> values)
        {
            List<string> list = new List<string>();
            foreach (string v in values)
                if (!string.IsNullOrEmpty(v) && !list.Exists(x => string.Compare(x, v, true) == 0))
                    list.Add(v);
            return list.ToArray();
        }

        public string OnlyAlbumArtists
        {
            // Empty when no track has an album artist, which is what OnlyArtists tests for.
            get { return string.Join(MyMusic.DelimiterString, Distinct(_tracks.Select(t => t.AlbumArtist))); }
        }

        /// <summary>
        /// The album artists, or else the artists every track names.
        /// </summary>
        public string OnlyArtists
        {
            get
            {
                string albumArtists = OnlyAlbumArtists;
                if (albumArtists != "")
                    return albumArtists;
                // The fallback is only the names found on every track, so a various-artists album
                // with no album artist gives "".
                return string.Join(MyMusic.DelimiterString, CommonNames(t => t.ArtistForCollation));
            }
        }

        /// <summary>
        /// The artists the album goes under: its performing artists, or for classical albums
        /// the composer every track shares.
        /// </summary>
        public string TitledArtists
        {
            get
            {
                string artists = OnlyArtists;
                // The composer is used only when no artist is found and most tracks are classical.
                if (artists == "" && IsClassical)
                    artists = string.Join(MyMusic.DelimiterString, CommonNames(t => t.Composer));
                return artists;
            }
        }

        public string ArtistSortKey
        {
            get
            {
                string titled = TitledArtists;
                // Albums with no titled artist, or with the no-artist group name, are keyed by
                // their own name behind "zzz", so they group apart from the named artists.
                if (titled == "" || titled == MyMusic.NoArtistGroupName)
                    return "zzz" + AlbumCollection.getNameSort(Name);
                return AlbumCollection.getNameSort(titled, IsClassical);
            }
        }

        /// <summary>
        /// Intersects the split names of every track, ignoring case. If one track names A and B and
        /// the next names B and C, only B is left. ToList fixes the result at each step, so each
        /// filter runs once against that track's names. No tracks gives an empty array.
        /// </summary>
        private string[] CommonNames(Func<Track, string> field)
        {
            if (_tracks.Count == 0)
                return new string[0];
            IEnumerable<string> common = MyMusic.AllItems(field(_tracks[0]));
            foreach (Track t in _tracks.Skip(1))
            {
                string[] names = MyMusic.AllItems(field(t));
                common = common.Where(c => names.Any(n => string.Compare(n, c, true) == 0)).ToList();
            }
            return Distinct(common);
        }

        /// <summary>
        /// Secondary, and any other value, fall to the default branch.
        /// </summary>
        public List<string> CommonAttributes(AttributeType type)
        {
            switch (type)
            {
                case AttributeType.Band:
                    return CommonNames(t => t.Band).ToList();
                case AttributeType.Conductor:
                    return CommonNames(t => t.Conductor).ToList();
                default:
                    return CommonNames(t => t.SecondaryAttribute).ToList();
            }
        }

        public string[] Composers
        {
            // Whole field values are merged here without splitting, unlike Performers and
            // AllArtists, which split each field with AllItems.
            get { return Distinct(_tracks.Select(t => t.Composer)); }
        }
        public string[] Conductors
        {
            get { return Distinct(_tracks.Select(t => t.Conductor)); }
        }
        public string[] Bands
        {
            get { return Distinct(_tracks.Select(t => t.Band)); }
        }
        public string[] Soloists
        {
            get { return Distinct(_tracks.Select(t => t.Soloist)); }
        }

        public List<string> Performers()
        {
            return Distinct(_tracks.SelectMany(t => MyMusic.AllItems(t.Soloist))).ToList();
        }

        /// <summary>
        /// Every name on the album in any role; composers only when asked for.
        /// </summary>
        public List<string> AllArtists(bool includeComposers)
        {
            // Gathers each role of every track, and then splits and merges the names once, so a
            // name found in two roles is listed once.
            List<string> fields = new List<string>();
            foreach (Track t in _tracks)
            {
                fields.Add(t.AlbumArtist);
                fields.Add(t.ArtistForCollation);
                if (includeComposers)
                    fields.Add(t.Composer);
                fields.Add(t.Conductor);
                fields.Add(t.Band);
                fields.Add(t.Soloist);
            }
            return Distinct(fields.SelectMany(f => MyMusic.AllItems(f))).ToList();
        }

        /// <summary>
        /// Performing names that the titled artists leave out; a new list on every call.
        /// </summary>
        public List<string> OtherContributors
        {
            get
            {
                string titled = TitledArtists;
                // Composers are left out, and each remaining name is tested against the joined
                // titled artists with MyMusic.ArtistMatch.
                return AllArtists(false).Where(s => !MyMusic.ArtistMatch(titled, s, true, true)).ToList();
            }
        }

        public AlbumCategoryFor CategoryFor(string artist)
        {
            if (MyMusic.ArtistMatch(TitledArtists, artist, true, true))
                return AlbumCategoryFor.TitledArtist;
            return AlbumCategoryFor.SupportingArtist;
        }
        #endregion

        #region Genres and kinds
        public List<string> GenresList
        {
            get { return Distinct(_tracks.Select(t => t.Genre)).ToList(); }
        }

        public string Genres
        {
            // The outer bars let a search for "|name|" match whole entries only; with no genres
            // the result is "||".
            get { return "|" + string.Join("|", GenresList) + "|"; }
        }

        /// <summary>
        /// The genre most tracks carry.
        /// </summary>
        public string MainGenre
        {
            get
            {
                // Groups genres without regard to case and takes the largest group.
                // OrderByDescending is stable, so on a tie the genre met first in track order
                // wins. "Jazz", "jazz" and "Blues" give "Jazz", the spelling of the first track in
                // the winning group.
                var top = _tracks.Where(t => !string.IsNullOrEmpty(t.Genre)).GroupBy(t => t.Genre.ToUpper()).OrderByDescending(g => g.Count()).FirstOrDefault();
                return top == null ? "" : top.First().Genre;
            }
        }

        private bool Mostly(Func<Track, bool> kind)
        {
            // At least half the tracks must qualify: 5 of 10 gives true, and 4 of 9 gives 8 >= 9,
            // false. An empty album is never of any kind.
            return _tracks.Count > 0 && _tracks.Count(kind) * 2 >= _tracks.Count;
        }
        public bool IsClassical
        {
            get { return Mostly(t => t.IsClassicalTrack); }
        }
        public bool IsJazz
        {
            get { return Mostly(t => t.IsJazzTrack); }
        }
        public bool IsAudiobook
        {
            get { return Mostly(t => t.IsAudiobookTrack); }
        }
        public bool IsRockPop
        {
            get { return Mostly(t => t.IsRockPopTrack); }
        }

        public string Label
        {
            // The label of the first track that has one, in insertion order; "" when none has one.
            get { return _tracks.Select(t => t.Label).FirstOrDefault(l => !string.IsNullOrEmpty(l)) ?? ""; }
        }

        public string SubHeader
        {
            get
            {
                // The null test comes first because a typed DataSet row throws when a null column
                // is read through its property.
                foreach (Track t in _tracks)
                    if (!t.TrackRow.IsAlbumSubheaderNull() && t.TrackRow.AlbumSubheader != "")
                        return t.TrackRow.AlbumSubheader;
                return "";
            }
        }

        public string Notes
        {
            get
            {
                ReferenceDB.AlbumRow row = MyMusic.GetAlbumRow(Id);
                // Notes come from the reference database row for this album, not from the tracks;
                // a missing row or null notes give "".
                return (row == null || row.IsNotesNull()) ? "" : row.Notes;
            }
        }

        public string ClassicalPeriods
        {
            get
            {
                string[] periods = Distinct(_tracks.SelectMany(t => MyMusic.AllItems(t.ClassicalPeriods)));
                // Wraps the list in the first delimiter on both ends for whole-item matching. When
                // there are no periods the result is "" rather than a bare delimiter.
                return periods.Length == 0 ? "" : MyMusic.Delimiters[0] + string.Join(MyMusic.Delimiters[0], periods) + MyMusic.Delimiters[0];
            }
        }

        public string ClassicalCountries
        {
            get
            {
                string[] countries = Distinct(_tracks.SelectMany(t => MyMusic.AllItems(t.ClassicalCountries)));
                return countries.Length == 0 ? "" : MyMusic.Delimiters[0] + string.Join(MyMusic.Delimiters[0], countries) + MyMusic.Delimiters[0];
            }
        }

        /// <summary>
        /// Custom field header and value pairs of the tracks; the first track to give a header wins.
        /// </summary>
        public Hashtable CustomFieldValues
        {
            get
            {
                Hashtable fields = new Hashtable();
                foreach (Track t in _tracks)
                    foreach (DictionaryEntry de in t.CustomFieldValues)
                        if (!fields.ContainsKey(de.Key))
                            fields.Add(de.Key, de.Value);
                return fields;
            }
        }

        public string CustomFields
        {
            get
            {
                List<string> values = new List<string>();
                foreach (Track t in _tracks)
                    for (int cc = 1; cc <= 10; cc++)
                        values.AddRange(MyMusic.AllItems(t.Custom("Custom" + cc.ToString())));
                return "|" + string.Join("|", Distinct(values)) + "|";
            }
        }

        /// <summary>
        /// Tries each filter term (a leading "-" negates it) on the tracks' own fields; true when
        /// one track passes them all.
        /// </summary>
        public bool DeepSearch(string[] filterParts)
        {
            foreach (Track t in _tracks)
            {
                // Each track is tested on its own, so all terms must match within one track. The
                // fields are joined with "|" into one text.
                string text = string.Join("|", t.Name, t.ArtistForCollation, t.AlbumArtist, t.Composer, t.Conductor, t.Band, t.Soloist, t.Comment, t.GroupHeader);
                bool all = true;
                foreach (string part in filterParts)
                {
                    // "~" stands for a space inside a term. A term of "-live" becomes "live" and
                    // must be absent. Terms ["love", "-live"] pass a track whose text contains
                    // love but not live.
                    bool match = text.IndexOf(part.TrimStart('-').Replace('~', ' '), StringComparison.OrdinalIgnoreCase) >= 0;
                    all &= part.StartsWith("-") ? !match : match;
                }
                if (all)
                    return true;
            }
            // No tracks gives false; an empty term list passes the first track.
            return false;
        }
        #endregion

        #region Files
        /// <summary>
        /// The folder of the first track.
        /// </summary>
        public string SongFolder()
        {
            // Uses the first track in insertion order, not the sorted order.
            return _tracks.Count == 0 ? "" : _tracks[0].FullPath.GetDirectoryName();
        }

        /// <summary>
        /// The deepest folder holding every track (the album folder above any disc folders).
        /// </summary>
        public string RootFolder()
        {
            string root = null;
            foreach (Track t in _tracks)
            {
                string folder = t.FullPath.GetDirectoryName();
                if (root == null)
                    root = folder;
                // Climbs from the first folder until every later folder starts with it. Folders
                // X\Album\CD1 and X\Album\CD2 give X\Album. The ?? "" ends the climb when the path
                // has no parent.
                while (root != "" && !folder.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                    root = root.GetDirectoryName() ?? "";
            }
            return root ?? "";
        }

        public string NewCoverFileName()
        {
            // The folder is joined directly to the name, so coverFolder must end with a path
            // separator.
            return string.Format(@"{0}{1}.jpg", AlbumDataManager.coverFolder, AlbumDataManager.tofilename(Id));
        }

        /// <summary>
        /// Size 120 keeps the plain name; other sizes add "x" and the size, e.g. "KEYx200.png".
        /// </summary>
        public string NewThumbnailFileName(int size)
        {
            if (size == 120)
                return string.Format(@"{0}{1}.png", AlbumDataManager.thumbnailFolder, AlbumDataManager.tofilename(Id));
            return string.Format(@"{0}{1}x{2}.png", AlbumDataManager.thumbnailFolder, AlbumDataManager.tofilename(Id), size);
        }

        /// <summary>
        /// A thumbnail of this album of whatever size is on disk, or "".
        /// </summary>
        public string AnyLocalThumbFile()
        {
            // Tries the exact thumbnail size first, then any file whose name starts with the key,
            // such as the plain 120 name or another size.
            string thumb = NewThumbnailFileName(HTMLGenerator.thumbSize);
            if (File.Exists(thumb))
                return thumb;
            if (!Directory.Exists(AlbumDataManager.thumbnailFolder))
                return "";
            string found = Directory.GetFiles(AlbumDataManager.thumbnailFolder, AlbumDataManager.tofilename(Id) + "*.png").FirstOrDefault();
            return found ?? "";
        }

        /// <summary>
        /// The cached cover file, else the cover URL found on the web, else the blank CD.
        /// </summary>
        public string CoverFile
        {
            get
            {
                string cover = NewCoverFileName();
                if (File.Exists(cover))
                    return cover;
                ReferenceDB.AlbumRow row = MyMusic.GetAlbumRow(Id);
                if (row != null && !row.IslargeImageUrlNull() && row.largeImageUrl != "")
                    return row.largeImageUrl;
                return HTMLGenerator.GenericThumbnail();
            }
        }

        public Image Thumb
        {
            get
            {
                // If the file is missing, _thumb stays null and the file is looked for again on
                // every read.
                if (_thumb == null)
                {
                    string thumb = NewThumbnailFileName(HTMLGenerator.thumbSize);
                    if (File.Exists(thumb))
                        _thumb = Imaging.FromFile(thumb);
                }
                return _thumb;
            }
        }

        private string[] FolderFiles(params string[] patterns)
        {
            SortedList list = new SortedList();
            // Searches each distinct track folder, mapped through musoPath, and all folders below
            // it. When tracks sit in Album and Album\CD1, the CD1 files are reached twice, so
            // ContainsValue keeps one copy. The running count is added to each sort key because
            // SortedList rejects duplicate keys. musoCover.jpg is always left out.
            foreach (string folder in _tracks.Select(t => HTMLGenerator.musoPath(t.FullPath).GetDirectoryName()).Distinct())
            {
                if (!Directory.Exists(folder))
                    continue;
                foreach (string pattern in patterns)
                    foreach (FileInfo file in new DirectoryInfo(folder).GetFiles(pattern, SearchOption.AllDirectories))
                        if (!list.ContainsValue(file.FullName) && !file.Name.Equals("musoCover.jpg", StringComparison.OrdinalIgnoreCase))
                            list.Add(GenericFunctions.AlphaNumericSortKey(file.FullName) + list.Count.ToString("00000"), file.FullName);
            }
            string[] files = new string[list.Count];
            list.Values.CopyTo(files, 0);
            return files;
        }

        public string[] Images
        {
            get { return FolderFiles("*.jpg", "*.png", "*.gif"); }
        }
        public string[] InfoFiles
        {
            get { return FolderFiles("*.txt", "*.htm", "*.html"); }
        }
        public string[] Pdfs
        {
            get { return FolderFiles("*.pdf"); }
        }
        #endregion

        #region Visibility (cover wall filters)
        public void SetVisibilityMatrix(bool[] matrix)
        {
            // Stores the caller's array itself; the album keeps no copy.
            _visibility = matrix;
        }
        public bool VisibleForAll()
        {
            return _visibility.All(v => v);
        }
        public bool VisibleForAllExcept(int matrixNumber)
        {
            // True when every filter but the given one passes. An index outside the array leaves
            // all filters in play.
            for (int i = 0; i < _visibility.Length; i++)
                if (i != matrixNumber && !_visibility[i])
                    return false;
            return true;
        }
        #endregion
    }
}
