/*
 * Wraps one row of the track table and exposes its columns as properties, turning DBNull into
 * empty strings, zeros or fixed defaults. Genre-based category flags, the primary attribute, the
 * composer and the image list are worked out on first read and cached in fields; Decache clears
 * several of those caches so they are rebuilt on the next read. WriteTags opens the file at
 * musoPath(FullPath) through TagWrapper, compares each tag with the row, sets only the ones that
 * differ, saves, and can put the file's previous modified time back. NeedsWriteStaticTags makes a
 * similar comparison without writing anything. Other properties build classical period and country
 * lists from the reference database, visible custom field values, and a quality summary string
 * that sorts by number.
 */
using System;
using System.IO;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using CustomFunctions;
using TagLibWrapper;

namespace MP3db
{
    /// <summary>
    /// This object represents a music file
    /// </summary>
    /// <remarks>
    /// <para>This class is intended to be an essential unit of data (and some function) for a music database.</para>
    /// </remarks>
    public class Track
    {
        #region Data

        /// <summary>
        /// Position of this track as handed in by the caller, returned unchanged by
        /// TrackDatabaseID.
        /// </summary>
        private int _id;
        /// <summary>
        /// The backing data row; almost every property reads from or writes to it directly, so
        /// changes made through setters land in the DataSet rather than in the file until WriteTags
        /// is called.
        /// </summary>
        private MusicDB.TrackRow _trackRow;
        /// <summary>
        /// Null means the genre test has not run yet; once set, the value is reused. Decache resets
        /// this flag but leaves the jazz, audiobook and rock/pop flags as they are.
        /// </summary>
        private bool? _isClassicalTrack;
        private bool? _isJazzTrack;
        private bool? _isAudiobookTrack;
        private bool? _isRockPopTrack;
        /// <summary>
        /// "£" marks "not computed yet", because an empty string is a legitimate computed result
        /// for a track with no artist or composer.
        /// </summary>
        private string _primaryAttribute = "£";
        private string _composer = "£";

        /// <summary>
        /// Null until Images is first read; after that it holds the found paths, possibly as an
        /// empty array.
        /// </summary>
        private string[] _images;
        private bool? _isClassicalAlbum;
        #endregion

        #region Constructors ///////////////////////////////////////

        /// <summary>
        /// Initializes a new instance of the <see cref="Track"/> object.
        /// </summary>
        /// <param name="id">Array id of the track.</param>
        /// <param name="trackRow">Datatable row for track - contents of database.</param>
        public Track(int id, MusicDB.TrackRow trackRow)
        {
            // Only stores the id and the row; nothing is read from the row until a property asks
            // for it.
            iTrack(id, trackRow);
        }

        /// <summary>
        /// Call after the row's artist, composer or genre change, or after classical settings
        /// change, so IsClassicalAlbum, IsClassicalTrack, PrimaryAttribute, Composer and Images
        /// recompute on their next read.
        /// </summary>
        public void Decache() 
        {
            _isClassicalAlbum = null;
            _isClassicalTrack = null;
            _primaryAttribute = "£";
            _composer = "£";
            _images = null;
        }

        private void iTrack(int id, MusicDB.TrackRow trackRow)
        {
            _id = id;
            _trackRow = trackRow;
        }
        #endregion /////////////////////////////////////////////////

        #region Properties /////////////////////////////////////////

        public int TrackDatabaseID
        {
            get { return _id; }
        }
        public string Comment
        {
            get
            {
                if (!_trackRow.IsCommentNull())
                    return _trackRow.Comment;
                else
                    return "";
            }
        }
        public string Lyrics
        {
            get
            {
                if (!_trackRow.IsLyricsNull())
                    return _trackRow.Lyrics;
                else
                    return "";
            }
            set
            {
                _trackRow.Lyrics = value;
            }
        }
        public short Rating
        {
            get
            {
                try
                {
                    // The catch turns any exception thrown while reading the rating into 0, the
                    // same value a null rating gives.
                    return _trackRow.IsRatingNull() ? (short)0 : _trackRow.Rating;
                }
                catch
                {
                    return 0;
                }
            }
            set
            {
                _trackRow.Rating = value;
            }
        }
        public bool IsLossless
        {
            get
            {
                // Case-insensitive extension test on the stored path, so "Song.FLAC" counts as
                // lossless; any extension not in this list returns false.
                return (FullPath.ToLower().EndsWith(".flac")
                    || FullPath.ToLower().EndsWith(".wv")
                    || FullPath.ToLower().EndsWith(".wav")
                    || FullPath.ToLower().EndsWith(".ape")
                    || FullPath.ToLower().EndsWith(".dsf"));
            }
        }

        public bool IsClassicalAlbum
        {
            get
            {
                // With the classical feature switched off, nothing is ever treated as classical,
                // and no cached value is consulted.
                if (!MyMusic.ClassicalSpecialized) return false;
                else
                {
                    if (_isClassicalAlbum.HasValue) return _isClassicalAlbum.Value;
                    else if (_trackRow != null)
                    {
                        // Looks up the album this row belongs to in the shared album dictionary;
                        // the album's own classical flag wins over the track's genre when the
                        // album is found.
                        string key = MyMusic.NewAlbumKey(_trackRow);
                        if (MyMusic._albums.ContainsKey(key))
                        {
                            Album album = MyMusic._albums[key];
                            if (album != null)
                            {
                                // Only the album-derived answer is cached here; when no album is
                                // found, the genre fallback is recomputed through
                                // IsClassicalTrack, which caches it there instead.
                                _isClassicalAlbum = album.IsClassical;
                                return _isClassicalAlbum.Value;
                            }
                        }
                        return IsClassicalTrack;
                    }
                    else
                        return IsClassicalTrack;
                }
            }
        }

        public bool IsClassicalTrack
        {
            get
            {
                if (!MyMusic.ClassicalSpecialized) return false;
                else
                {
                    // A blank or whitespace-only genre is cached as not classical without asking
                    // MyMusic, so IsClassicalGenre only ever sees a non-blank genre.
                    if (_isClassicalTrack.HasValue)
                        return _isClassicalTrack.Value;
                    else if (string.IsNullOrEmpty(Genre.Trim()))
                        _isClassicalTrack = false;
                    else
                        _isClassicalTrack = MyMusic.IsClassicalGenre(Genre);
                    return _isClassicalTrack.Value;
                }
            }
        }
        public bool IsJazzTrack
        {
            get
            {
                // Same pattern as IsClassicalTrack: disabled category gives false, blank genre
                // gives false, otherwise MyMusic decides and the answer is cached.
                if (!MyMusic.JazzCategory) return false;
                else
                {
                    if (_isJazzTrack.HasValue)
                        return _isJazzTrack.Value;
                    else if (string.IsNullOrEmpty(Genre.Trim()))
                        _isJazzTrack = false;
                    else
                        _isJazzTrack = MyMusic.IsJazzGenre(Genre);
                    return _isJazzTrack.Value;
                }
            }
        }
        public bool IsAudiobookTrack
        {
            get
            {
                if (!MyMusic.AudiobookCategory) return false;
                else
                {
                    if (_isAudiobookTrack.HasValue)
                        return _isAudiobookTrack.Value;
                    else if (string.IsNullOrEmpty(Genre.Trim()))
                        _isAudiobookTrack = false;
                    else
                        _isAudiobookTrack = MyMusic.IsAudiobookGenre(Genre);
                    return _isAudiobookTrack.Value;
                }
            }
        }
        public bool IsRockPopTrack
        {
            get
            {
                // Unlike the other categories there is no on/off switch, and a blank genre counts
                // as rock/pop, so a track with no genre falls into this category by default.
                if (_isRockPopTrack.HasValue)
                    return _isRockPopTrack.Value;
                else if (string.IsNullOrEmpty(Genre.Trim()))
                    _isRockPopTrack = true;
                else
                    _isRockPopTrack = MyMusic.IsRockPopGenre(Genre);
                return _isRockPopTrack.Value;
            }
        }

        public string Genre
        {
            get
            {
                if (!_trackRow.IsGenreNull())
                    return _trackRow.Genre;
                else
                    return "";
            }
        }


        public string SecondaryAttribute
        {
            get
            {
                // The role swaps for classical tracks: the artist becomes secondary and the
                // composer primary, mirroring PrimaryAttribute.
                if (IsClassicalTrack)
                {
                    if (!_trackRow.IsArtistNull())
                        return _trackRow.Artist;
                    else
                        return "";
                }
                else
                {
                    if (!_trackRow.IsComposerNull())
                        return _trackRow.Composer;
                    else
                        return "";
                }
            }
        }


        public string Conductor
        {
            get
            {
                if (!_trackRow.IsConductorNull())
                    return _trackRow.Conductor;
                else
                    return "";
            }
        }
        public string Band
        {
            get
            {
                if (!_trackRow.IsBandNull())
                    return _trackRow.Band;
                else
                    return "";
            }
        }
        public string Soloist
        {
            get
            {
                if (!_trackRow.IsSoloistNull())
                    return _trackRow.Soloist;
                else
                    return "";
            }
        }

        public string Label
        {
            get
            {
                if (!_trackRow.IsLabelNull())
                    return _trackRow.Label;
                else
                    return "";
            }
        }
        public string GroupHeader
        {
            get
            {
                if (!_trackRow.IsGroupHeaderNull())
                    return _trackRow.GroupHeader;
                else
                    return "";
            }
        }
        public string Album
        {
            get
            {
                if (!_trackRow.IsAlbumNull())
                    return _trackRow.Album;
                else
                    return "";
            }
        }
        public MusicDB.TrackRow TrackRow
        {
            get { return _trackRow; }
        }

        public short CollateType
        {
            get
            {
                // A deleted row cannot be read, so deleted or unset rows report collate type 1;
                // DiscImagePath only searches for disc images when this is 2.
                if (_trackRow.RowState == DataRowState.Deleted || _trackRow.IsCollateTypeNull())
                    return 1;
                else
                    return _trackRow.CollateType;
            }
            set { _trackRow.CollateType = value; }
        }
        public string AlbumKey
        {
            get
            {
                // The key comes from MyMusic.NewAlbumKey applied to this track, the same function
                // IsClassicalAlbum applies to the raw row when looking up _albums.
                return MyMusic.NewAlbumKey(this);
            }
        }
        public int TotalTime
        {
            get
            {
                // Fractional seconds are dropped by the int cast, so 215.9 seconds reports 215.
                if (!_trackRow.IsDurationNull())
                    return (int)(_trackRow.Duration.TotalSeconds);
                else
                    return 0;
            }
            set
            {
                // Stores whole seconds only; for example 3725 becomes 1 hour, 2 minutes, 5
                // seconds.
                _trackRow.Duration = new TimeSpan(0, 0, value);
            }
        }
        public bool Compilation
        {
            get
            {
                return (!_trackRow.IsCompilationNull() && _trackRow.Compilation);
            }
        }
        public string Name
        {
            get
            {
                if (!_trackRow.IsTitleNull())
                    return _trackRow.Title;
                else
                    return "";
            }
        }
        public string ArtistForCollation
        {
            get
            {
                if (!_trackRow.IsArtistNull())
                    return _trackRow.Artist;
                else
                    return "";
            }
        }
        public string PrimaryAttribute
        {
            get
            {
                // Classical tracks take the composer, normalised through ComposerName; others take
                // the artist. The result stays cached until Decache resets the marker.
                if (_primaryAttribute == "£")
                {
                    if (IsClassicalTrack)
                        _primaryAttribute = _trackRow.IsComposerNull() ? "" : MyMusic.ComposerName(_trackRow.Composer);
                    else
                        _primaryAttribute = _trackRow.IsArtistNull() ? "" : _trackRow.Artist;
                }
                return _primaryAttribute;
            }
        }
        public string Composer
        {
            get
            {
                // Only classical tracks pass the composer through ComposerName; other tracks keep
                // the raw column text.
                if (_composer == "£")
                {
                    if (IsClassicalTrack)
                        _composer = _trackRow.IsComposerNull() ? "" : MyMusic.ComposerName(_trackRow.Composer);
                    else
                        _composer = _trackRow.IsComposerNull() ? "" : _trackRow.Composer;
                }
                return _composer;
            }
        }

        public string AlbumArtist
        {
            get
            {
                if (!_trackRow.IsAlbumArtistNull())
                    return _trackRow.AlbumArtist;
                else
                    return "";
            }
        }
        public string FullPath
        {
            get { return _trackRow.FullPath; }
            set { _trackRow.FullPath = value; }
        }
        public DateTime DateAdded
        {
            get
            {

                if (!_trackRow.IsDateAddedNull())
                    return _trackRow.DateAdded;
                else
                    return DateTime.MinValue;
            }
        }
        public DateTime Updated
        {
            get
            {
                if (!_trackRow.IsUpdatedNull())
                    return _trackRow.Updated;
                else
                    return DateTime.MinValue;
            }
        }
        public short TrackNumber
        {
            get
            {
                if (!_trackRow.IsTrackNumberNull())
                    return _trackRow.TrackNumber;
                else
                    return 0;
            }
        }
        public short TrackCount
        {
            get
            {
                if (!_trackRow.IsTotalTracksNull())
                    return _trackRow.TotalTracks;
                else
                    return 0;
            }
        }
        public int PlayCount
        {
            get
            {
                if (!_trackRow.IsPlayCountNull())
                    return _trackRow.PlayCount;
                else
                    return 0;
            }
            // Every play count change also stamps Updated with the local time, so the row records
            // when it was last touched.
            set
            {
                _trackRow.PlayCount = value;
                _trackRow.Updated = DateTime.Now;
            }
        }

        public DateTime? LastPlayed
        {
            get
            {
                if (!_trackRow.IsLastPlayedNull())
                    return _trackRow.LastPlayed;
                else
                    return null;
            }
            set
            {
                // Assigning null clears the column to DBNull rather than storing a sentinel date.
                if (value.HasValue)
                    _trackRow.LastPlayed = value.Value;
                else
                    _trackRow.SetLastPlayedNull();
            }
        }

        public short DiscNumber
        {
            get
            {
                // A missing disc number or disc count reads as 1, so single-disc albums need no
                // value in the row.
                if (!_trackRow.IsDiskNumberNull())
                    return _trackRow.DiskNumber;
                else
                    return 1;
            }
        }
        public short DiscCount
        {
            get
            {
                if (!_trackRow.IsTotalDisksNull())
                    return _trackRow.TotalDisks;
                else
                    return 1;
            }
        }
        public short Year
        {
            get
            {
                if (!_trackRow.IsYearNull())
                    return _trackRow.Year;
                else
                    return 0;
            }
        }

        /// <summary>
        /// Tags are a 64-bit set packed into two Int32 columns, numbered from 1: tag 1 is bit 0 of
        /// Tags1, tag 33 is bit 0 of Tags2. A tag number of 0 or above 64 makes the BitArray
        /// indexer throw.
        /// </summary>
        public void SetTagNo(short tagno, bool set)
        {
            BitArray tags;
            // Only Tags1 is checked for null; if it is set, Tags2 is read as well, so both columns
            // are expected to be set together.
            if (_trackRow.IsTags1Null())
                tags = new BitArray(new Int32[2]);
            else
                tags = new BitArray(new Int32[] { _trackRow.Tags1, _trackRow.Tags2 });
            tags[tagno - 1] = set;
            Int32[] intarray = new Int32[2];
            // Copying the bits back into two ints and writing both columns keeps the pair
            // consistent, even when the bit that changed sits in only one of them.
            tags.CopyTo(intarray, 0);
            _trackRow.Tags1 = intarray[0];
            _trackRow.Tags2 = intarray[1];
        }

        /// <summary>
        /// Returns a fresh 64-bit set on every call; changing it does not touch the row, so use
        /// SetTagNo to store changes.
        /// </summary>
        public BitArray GetTags()
        {
            BitArray tags;
            if (_trackRow.IsTags1Null())
                tags = new BitArray(new Int32[2]);
            else
                tags = new BitArray(new Int32[] { _trackRow.Tags1, _trackRow.Tags2 });
            return tags;
        }

        public string[] Images
        {
            get
            {
                if (_images != null)
                    return _images;
                // Scans the folder of the music file and all its subfolders. Files matching
                // HTMLGenerator.fileSpec go in first under a "!"-prefixed key, then jpg, png and
                // gif files. ContainsValue stops a path found by an earlier pattern from being
                // added twice.
                var musicFile = HTMLGenerator.musoPath(FullPath);
                SortedList list = new SortedList();
                // When the file is not found, the list stays empty and an empty array is cached,
                // so the disk is not searched again until Decache.
                if (System.IO.File.Exists(musicFile))
                {
                    DirectoryInfo folder = new System.IO.FileInfo(musicFile).Directory;
                    foreach (string spec in HTMLGenerator.fileSpec.Split(' '))
                    {
                        foreach (FileInfo file in folder.GetFiles(spec, SearchOption.AllDirectories))
                            if (!list.ContainsValue(file.FullName))
                                list.Add("!" + GenericFunctions.AlphaNumericSortKey(file.FullName), file.FullName);
                    }
                    // JPEG files named musoCover.jpg are left out of this pass, though a fileSpec
                    // pattern above may already have added them.
                    foreach (FileInfo file in folder.GetFiles("*.jpg", SearchOption.AllDirectories))
                        if (!list.ContainsValue(file.FullName) && !file.FullName.Contains("musoCover.jpg"))
                            list.Add(GenericFunctions.AlphaNumericSortKey(file.FullName), file.FullName);
                    foreach (FileInfo file in folder.GetFiles("*.png", SearchOption.AllDirectories))
                        if (!list.ContainsValue(file.FullName))
                            list.Add(GenericFunctions.AlphaNumericSortKey(file.FullName), file.FullName);
                    foreach (FileInfo file in folder.GetFiles("*.gif", SearchOption.AllDirectories))
                        if (!list.ContainsValue(file.FullName))
                            list.Add(GenericFunctions.AlphaNumericSortKey(file.FullName), file.FullName);
                }
                // SortedList values come out in key order, so the returned paths follow the
                // alphanumeric sort keys rather than the order the directories were walked.
                _images = new string[list.Count];
                list.Values.CopyTo(_images, 0);
                return _images;
            }
        }
        #endregion /////////////////////////////////////////////////

        #region Their Functions /////////////////////////////////////

        /// <summary>
        /// Write the contents of this item to disc.
        /// </summary>
        public void WriteTags(
            bool staticTags,               // Album, Artist, Title etc
            bool dynamicTags)             // Rating etc
        {
            // Passes false for updateTimestamp, so the file's modified time is restored after
            // saving.
            WriteTags(
                staticTags,               // Album, Artist, Title
                dynamicTags,              // Rating etc
                false);
        }

        /// <summary>
        /// Write the contents of this item to disc.
        /// </summary>
        public void WriteTags(
            bool staticTags,               // Album, Artist, Title etc
            bool dynamicTags,              // Rating etc
            bool updateTimestamp)          // Leave changes stamp unchanged?
        {
            // Both out values are thrown away, so callers of this overload cannot tell whether the
            // write succeeded.
            string changes;
            string error;
            WriteTags(
                staticTags,                // Album, Artist, Title
                dynamicTags,               // Rating etc
                updateTimestamp,
                out changes,
                out error);
        }

        /// <summary>
        /// Spaces are removed before comparing, so "AC DC" and "ACDC" count as equal and no write
        /// is triggered for spacing alone.
        /// </summary>
        private bool different(string val1, string val2)
        {
            return (val1.Replace(" ", "") != val2.Replace(" ", ""));
        }

        /// <summary>
        /// Write the contents of this item to disc.
        /// </summary>
        public void WriteTags(
            bool staticTags,               // Album, Artist, Title etc
            bool dynamicTags,              // Rating etc
            bool updateTimestamp,          // Leave changes stamp unchanged?
            out string changes,            // returns a summary of the changes that have been made
            out string error)              // returns the error if an error occurred
        {
            // Both outputs start empty, so a run with nothing to change returns "" for each.
            changes = "";
            error = "";
            try
            {
                LogDebug.WriteLine("FILE: [{0}]=[{1}]", _trackRow.FullPath, HTMLGenerator.musoPath(_trackRow.FullPath));
                FileInfo fi;
                fi = new FileInfo(HTMLGenerator.musoPath(_trackRow.FullPath));
                // The modified time is captured before any tag is touched, so it can be written
                // back after Save when updateTimestamp is false.
                DateTime orig = fi.LastWriteTime;
                LogDebug.WriteLine(". timestamp={0} utc={1}", fi.LastWriteTime.ToString("yyMMdd_HHmmss"), fi.LastWriteTimeUtc.ToString("yyMMdd_HHmmss"));

                TagWrapper tw = new TagWrapper(HTMLGenerator.musoPath(_trackRow.FullPath));
                // First, NUMERICS - don't overwrite existing unless they have changed
                // NB only write out meaningful values - don't write 0s
                if (dynamicTags)
                {
                    // Zero or null counts and ratings are skipped, so an unset database value
                    // never overwrites a value already in the file.
                    if (!_trackRow.IsPlayCountNull() && _trackRow.PlayCount > 0 && tw.PlayCount != _trackRow.PlayCount)
                    {
                        changes += string.Format(". Play Count {0} -> {1}\n", tw.PlayCount, _trackRow.PlayCount);
                        tw.PlayCount = _trackRow.PlayCount;
                    }
                    // Row ratings are scaled by ten for the file's 0-100 scale: a row rating of 8
                    // is compared with, and written as, 80.
                    if (!_trackRow.IsRatingNull() && _trackRow.Rating > 0 && tw.RatingBase100 != _trackRow.Rating * 10)
                    {
                        changes += string.Format(". Rating {0} -> {1}\n", tw.RatingBase100, _trackRow.Rating * 10);
                        tw.RatingBase100 = (short)(_trackRow.Rating * 10);
                    }
                    if (!_trackRow.IsLastPlayedNull() && tw.LastPlayed != _trackRow.LastPlayed)
                    {
                        changes += string.Format(". Last Played {0} -> {1}\n", tw.LastPlayed, _trackRow.LastPlayed);
                        tw.LastPlayed = _trackRow.LastPlayed;
                    }
                    // Lyrics are written trimmed, but compared with different(), which ignores
                    // only spaces; so lyrics that differ only in leading or trailing spaces are
                    // not rewritten.
                    if (!_trackRow.IsLyricsNull() && different(tw.Lyrics, _trackRow.Lyrics))
                    {
                        changes += string.Format(". Lyrics {0} -> {1}\n", tw.Lyrics, _trackRow.Lyrics.Trim());
                        tw.Lyrics = _trackRow.Lyrics.Trim();
                    }
                }

                // Text tags compare with different(), so spacing-only differences are ignored;
                // each written value is trimmed first.
                if (staticTags)
                {
                    // now STATIC TEXT

                    if (!_trackRow.IsAlbumNull() && !string.IsNullOrEmpty(_trackRow.Album) && different(tw.Album, _trackRow.Album))
                    {
                        changes += string.Format(". Album {0} -> {1}\n", tw.Album, _trackRow.Album.Trim());
                        tw.Album = _trackRow.Album.Trim();
                    }
                    // With BralenixOnly set, a classical track with a blank artist gets the
                    // composer's name, through ComposerName, as its artist tag.
                    if (MyMusic.BralenixOnly && IsClassicalTrack)
                    {
                        if (_trackRow.IsArtistNull() || _trackRow.Artist.Trim() == "")
                        {
                            if (different(tw.Artists, _trackRow.IsComposerNull() ? "" : MyMusic.ComposerName(_trackRow.Composer)))
                            {
                                changes += string.Format(". (Classical) Artists {0} -> {1}\n", tw.Artists, _trackRow.IsComposerNull() ? "" : MyMusic.ComposerName(_trackRow.Composer.Trim()));
                                tw.Artists = _trackRow.IsComposerNull() ? "" : MyMusic.ComposerName(_trackRow.Composer.Trim());
                            }
                        }
                        else
                        {
                            if (different(tw.Artists, _trackRow.IsArtistNull() ? "" : _trackRow.Artist))
                            {
                                changes += string.Format(". Artists {0} -> {1}\n", tw.Artists, _trackRow.IsArtistNull() ? "" : _trackRow.Artist.Trim());
                                tw.Artists = _trackRow.IsArtistNull() ? "" : _trackRow.Artist.Trim();
                            }
                        }
                    }
                    else
                    {
                        if (different(tw.Artists, _trackRow.IsArtistNull() ? "" : _trackRow.Artist))
                        {
                            changes += string.Format(". Artists {0} -> {1}\n", tw.Artists, _trackRow.IsArtistNull() ? "" : _trackRow.Artist.Trim());
                            tw.Artists = _trackRow.IsArtistNull() ? "" : _trackRow.Artist.Trim();
                        }
                    }


                    if (different(tw.AlbumArtists, _trackRow.IsAlbumArtistNull() ? "" : _trackRow.AlbumArtist))
                    {
                        changes += string.Format(". Album Artists {0} -> {1}\n", tw.AlbumArtists, _trackRow.IsAlbumArtistNull() ? "" : _trackRow.AlbumArtist.Trim());
                        tw.AlbumArtists = _trackRow.IsAlbumArtistNull() ? "" : _trackRow.AlbumArtist.Trim();
                    }
                    if (different(tw.Composers, _trackRow.IsComposerNull() ? "" : MyMusic.ComposerName(_trackRow.Composer)))
                    {
                        changes += string.Format(". Composers {0} -> {1}\n", tw.Composers, _trackRow.IsComposerNull() ? "" : MyMusic.ComposerName(_trackRow.Composer.Trim()));
                        tw.Composers = _trackRow.IsComposerNull() ? "" : MyMusic.ComposerName(_trackRow.Composer.Trim());
                    }
                    if (different(tw.Genres, _trackRow.IsGenreNull() ? "" : _trackRow.Genre))
                    {
                        changes += string.Format(". Genres {0} -> {1}\n", tw.Genres, _trackRow.IsGenreNull() ? "" : _trackRow.Genre.Trim());
                        tw.Genres = _trackRow.IsGenreNull() ? "" : _trackRow.Genre.Trim();
                    }
                    if (!_trackRow.IsTitleNull())
                    {
                        // With GroupHeaderNP on and a group header that is non-empty and does not
                        // start with "=", the title is prefixed with the header. Any copy of the
                        // prefix already in the title is removed first, so header "Suite" and
                        // title "Suite: Prelude" give "Suite: Prelude", not "Suite: Suite:
                        // Prelude".
                        string title = !MyMusic.GroupHeaderNP ||
                            _trackRow.GroupHeader == "" ||
                            _trackRow.GroupHeader.StartsWith("=")
                                    ? _trackRow.Title
                                    : _trackRow.GroupHeader + ": " + _trackRow.Title.Replace(_trackRow.GroupHeader + ": ", "").Trim();
                        if (different(tw.Title, title))
                        {
                            changes += string.Format(". Title {0} -> {1}\n", tw.Title, title.Trim());
                            tw.Title = title.Trim();
                        }
                    }
                    if (different(tw.Band, _trackRow.IsBandNull() ? "" : _trackRow.Band))
                    {
                        changes += string.Format(". Band {0} -> {1}\n", tw.Band, _trackRow.IsBandNull() ? "" : _trackRow.Band.Trim());
                        tw.Band = _trackRow.IsBandNull() ? "" : _trackRow.Band.Trim();
                    }
                    if (different(tw.Comments, _trackRow.IsCommentNull() ? "" : _trackRow.Comment))
                    {
                        changes += string.Format(". Comments {0} -> {1}\n", tw.Comments, _trackRow.IsCommentNull() ? "" : _trackRow.Comment.Trim());
                        tw.Comments = _trackRow.IsCommentNull() ? "" : _trackRow.Comment.Trim();
                    }
                    // Null compilation counts as false, matching the Compilation property.
                    if (tw.Compilation != (!_trackRow.IsCompilationNull() && _trackRow.Compilation))
                    {
                        changes += string.Format(". Compilation {0} -> {1}\n", tw.Compilation, (!_trackRow.IsCompilationNull() && _trackRow.Compilation));
                        tw.Compilation = (!_trackRow.IsCompilationNull() && _trackRow.Compilation);
                    }
                    if (different(tw.Conductor, _trackRow.IsConductorNull() ? "" : _trackRow.Conductor))
                    {
                        changes += string.Format(". Conductor {0} -> {1}\n", tw.Conductor, _trackRow.IsConductorNull() ? "" : _trackRow.Conductor.Trim());
                        tw.Conductor = _trackRow.IsConductorNull() ? "" : _trackRow.Conductor.Trim();
                    }
                    // Null disc and track counts and numbers are written as 0 here, while the
                    // DiscNumber and DiscCount properties read a null as 1.
                    if (tw.DiscCount != (_trackRow.IsTotalDisksNull() ? 0 : _trackRow.TotalDisks))
                    {
                        changes += string.Format(". Disc Count {0} -> {1}\n", tw.DiscCount, _trackRow.IsTotalDisksNull() ? 0 : _trackRow.TotalDisks);
                        tw.DiscCount = _trackRow.IsTotalDisksNull() ? (short)0 : _trackRow.TotalDisks;
                    }
                    if (tw.DiscNumber != (_trackRow.IsDiskNumberNull() ? 0 : _trackRow.DiskNumber))
                    {
                        changes += string.Format(". Disc Number {0} -> {1}\n", tw.DiscNumber, _trackRow.IsDiskNumberNull() ? 0 : _trackRow.DiskNumber);
                        tw.DiscNumber = _trackRow.IsDiskNumberNull() ? (short)0 : _trackRow.DiskNumber;
                    }
                    if (different(tw.Label, _trackRow.IsLabelNull() ? "" : _trackRow.Label))
                    {
                        changes += string.Format(". Label {0} -> {1}\n", tw.Label, _trackRow.IsLabelNull() ? "" : _trackRow.Label.Trim());
                        tw.Label = _trackRow.IsLabelNull() ? "" : _trackRow.Label.Trim();
                    }
                    if (different(tw.Performers, _trackRow.IsSoloistNull() ? "" : _trackRow.Soloist))
                    {
                        changes += string.Format(". Performers (Soloist) {0} -> {1}\n", tw.Performers, _trackRow.IsSoloistNull() ? "" : _trackRow.Soloist.Trim());
                        tw.Performers = _trackRow.IsSoloistNull() ? "" : _trackRow.Soloist.Trim();
                    }
                    if (tw.TrackCount != (_trackRow.IsTotalTracksNull() ? 0 : _trackRow.TotalTracks))
                    {
                        changes += string.Format(". Track Count {0} -> {1}\n", tw.TrackCount, _trackRow.IsTotalTracksNull() ? 0 : _trackRow.TotalTracks);
                        tw.TrackCount = _trackRow.IsTotalTracksNull() ? (short)0 : _trackRow.TotalTracks;
                    }
                    if (tw.TrackNumber != (_trackRow.IsTrackNumberNull() ? 0 : _trackRow.TrackNumber))
                    {
                        changes += string.Format(". Track Number {0} -> {1}\n", tw.TrackNumber, _trackRow.IsTrackNumberNull() ? 0 : _trackRow.TrackNumber);
                        tw.TrackNumber = _trackRow.IsTrackNumberNull() ? (short)0 : _trackRow.TrackNumber;
                    }
                    if (tw.Year != (_trackRow.IsYearNull() ? 0 : _trackRow.Year))
                    {
                        changes += string.Format(". Year {0} -> {1}\n", tw.Year, _trackRow.IsYearNull() ? 0 : _trackRow.Year);
                        tw.Year = _trackRow.IsYearNull() ? (short)0 : _trackRow.Year;
                    }

                    // Custom Fields
                    if (!_trackRow.IsCustom1Null() && _trackRow.Custom1.Trim() != "") tw.SetExtendedTag("CUSTOM1", _trackRow.Custom1.Trim(), ref changes);
                    if (!_trackRow.IsCustom2Null() && _trackRow.Custom2.Trim() != "") tw.SetExtendedTag("CUSTOM2", _trackRow.Custom2.Trim(), ref changes);
                    if (!_trackRow.IsCustom3Null() && _trackRow.Custom3.Trim() != "") tw.SetExtendedTag("CUSTOM3", _trackRow.Custom3.Trim(), ref changes);
                    if (!_trackRow.IsCustom4Null() && _trackRow.Custom4.Trim() != "") tw.SetExtendedTag("CUSTOM4", _trackRow.Custom4.Trim(), ref changes);
                    if (!_trackRow.IsCustom5Null() && _trackRow.Custom5.Trim() != "") tw.SetExtendedTag("CUSTOM5", _trackRow.Custom5.Trim(), ref changes);
                    if (!_trackRow.IsCustom6Null() && _trackRow.Custom6.Trim() != "") tw.SetExtendedTag("CUSTOM6", _trackRow.Custom6.Trim(), ref changes);
                    if (!_trackRow.IsCustom7Null() && _trackRow.Custom7.Trim() != "") tw.SetExtendedTag("CUSTOM7", _trackRow.Custom7.Trim(), ref changes);
                    if (!_trackRow.IsCustom8Null() && _trackRow.Custom8.Trim() != "") tw.SetExtendedTag("CUSTOM8", _trackRow.Custom8.Trim(), ref changes);
                    if (!_trackRow.IsCustom9Null() && _trackRow.Custom9.Trim() != "") tw.SetExtendedTag("CUSTOM9", _trackRow.Custom9.Trim(), ref changes);
                    if (!_trackRow.IsCustom10Null() && _trackRow.Custom10.Trim() != "") tw.SetExtendedTag("CUSTOM10", _trackRow.Custom10.Trim(), ref changes);

                    // Special Fields
                    if (!_trackRow.IsBonusNull())
                        if (_trackRow.Bonus || tw.GetExtendedTag("BONUS") == "1")
                            tw.SetExtendedTag("BONUS", _trackRow.Bonus ? "1" : "0", ref changes);
                    // These three extended tags are passed on every static write, with "" when the
                    // row column is null.
                    tw.SetExtendedTag("GROUPHEADING", _trackRow.IsGroupHeaderNull() ? "" : _trackRow.GroupHeader.Trim(), ref changes);
                    tw.SetExtendedTag("ALBUMSUBHEADER", _trackRow.IsAlbumSubheaderNull() ? "" : _trackRow.AlbumSubheader.Trim(), ref changes);
                    tw.SetExtendedTag("DISCSUBHEADER", _trackRow.IsDiskSubheaderNull() ? "" : _trackRow.DiskSubheader.Trim(), ref changes);
                }

                // IsChanged is checked before saving, so the file is only opened for writing when
                // some tag actually differed.
                if (tw.IsChanged)
                {
                    LogDebug.WriteLine(". save tags");
                    tw.Save();
                    LogDebug.WriteLine(". saved");
                    // Restoring the captured time makes the tag rewrite invisible to anything that
                    // judges the file by its modified date.
                    if (!updateTimestamp)
                    {
                        fi.LastWriteTime = orig;
                        LogDebug.WriteLine(". set lastwritetime back");
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, from opening the file through saving, is caught here; the caller
                // gets the message in error and an empty change list, and nothing is rethrown. If
                // the failure came after Save, the modified time may not have been restored.
                LogDebug.WriteLine(". EXCEPTION: {0}", ex.Message);
                error = ex.Message;
                changes = "";
            }
        }

        /// <summary>
        /// Returns true as soon as one static field differs from the file. Each later check is
        /// guarded by !result, so comparison stops at the first difference. These are exact string
        /// comparisons, so a difference in spacing alone counts, unlike different() in WriteTags.
        /// </summary>
        public bool NeedsWriteStaticTags()
        {
            var result = false;
            try
            {
                LogDebug.WriteLine("NeedsWriteStaticTags FILE: [{0}]=[{1}]", _trackRow.FullPath, HTMLGenerator.musoPath(_trackRow.FullPath));
                TagWrapper tw = new TagWrapper(HTMLGenerator.musoPath(_trackRow.FullPath));

                if (!_trackRow.IsAlbumNull() && !string.IsNullOrEmpty(_trackRow.Album) && tw.Album != _trackRow.Album) result = true;
                if (IsClassicalTrack)
                {
                    if (_trackRow.IsArtistNull() || _trackRow.Artist.Trim() == "")
                    {
                        if (!result)
                        {
                            if (tw.Artists != (_trackRow.IsComposerNull() ? "" : MyMusic.ComposerName(_trackRow.Composer))) result = true;
                        }
                    }
                    else
                    {
                        if (!result)
                        {
                            if (tw.Artists != (_trackRow.IsArtistNull() ? "" : _trackRow.Artist)) result = true;
                        }
                    }
                }
                else
                {
                    if (!result)
                    {
                        if (tw.Artists != (_trackRow.IsArtistNull() ? "" : _trackRow.Artist)) result = true;
                    }
                }


                if (!result)
                {
                    if (tw.AlbumArtists != (_trackRow.IsAlbumArtistNull() ? "" : _trackRow.AlbumArtist)) result = true;
                }
                if (!result)
                {
                    if (tw.Composers != (_trackRow.IsComposerNull() ? "" : MyMusic.ComposerName(_trackRow.Composer))) result = true;
                }
                if (!result)
                {
                    if (tw.Genres != (_trackRow.IsGenreNull() ? "" : MyMusic.ComposerName(_trackRow.Genre))) result = true;
                }
                if (!_trackRow.IsTitleNull())
                {
                    string title = !MyMusic.GroupHeaderNP ||
                        _trackRow.GroupHeader == "" ||
                        _trackRow.GroupHeader.StartsWith("=")
                        ? _trackRow.Title
                        : _trackRow.GroupHeader + ": " + _trackRow.Title;
                    if (!result && tw.Title != title) result = true;
                }
                if (!result)
                {
                    if (tw.Band != (_trackRow.IsBandNull() ? "" : _trackRow.Band)) result = true;
                }
                if (!result)
                {
                    if (tw.Comments != (_trackRow.IsCommentNull() ? "" : _trackRow.Comment)) result = true;
                }
                if (!result)
                {
                    if (tw.Compilation != (!_trackRow.IsCompilationNull() && _trackRow.Compilation)) result = true;
                }
                if (!result)
                {
                    if (tw.Conductor != (_trackRow.IsConductorNull() ? "" : _trackRow.Conductor)) result = true;
                }
                if (!result)
                {
                    if (tw.DiscCount != (_trackRow.IsTotalDisksNull() ? 0 : _trackRow.TotalDisks)) result = true;
                }
                if (!result)
                {
                    if (tw.DiscNumber != (_trackRow.IsDiskNumberNull() ? 0 : _trackRow.DiskNumber)) result = true;
                }
                if (!result)
                {
                    if (tw.Label != (_trackRow.IsLabelNull() ? "" : _trackRow.Label)) result = true;
                }
                if (!result)
                {
                    if (tw.Lyrics != (_trackRow.IsLyricsNull() ? "" : _trackRow.Lyrics)) result = true;
                }
                if (!result)
                {
                    if (tw.Performers != (_trackRow.IsSoloistNull() ? "" : _trackRow.Soloist)) result = true;
                }
                if (!result)
                {
                    if (tw.TrackCount != (_trackRow.IsTotalTracksNull() ? 0 : _trackRow.TotalTracks)) result = true;
                }
                if (!result)
                {
                    if (tw.TrackNumber != (_trackRow.IsTrackNumberNull() ? 0 : _trackRow.TrackNumber)) result = true;
                }
                if (!result)
                {
                    if (tw.Year != (_trackRow.IsYearNull() ? 0 : _trackRow.Year)) result = true;
                }
            }
            catch (Exception ex)
            {
                LogDebug.WriteLine(". EXCEPTION: {0}", ex.Message);
            }
            LogDebug.WriteLine(". {0}", result);
            return result;
        }
        #endregion

        #region My Functions

        #region Properties ///////////////////////////////////////

        public long Size
        {
            get
            {
                long result = 0;
                // Reading a column of a deleted DataRow throws, so deleted rows report size 0
                // without touching the column.
                if (_trackRow.RowState != DataRowState.Deleted)
                {
                    if (!_trackRow.IsSizeNull())
                        result = _trackRow.Size;
                }
                return result;
            }
        }


        #endregion ///////////////////////////////////////////////

        #region Classical Functions ////////////////////////////////

        /// <summary>
        /// Return '/'-delimited string containing classical periods
        /// based on the known life dates of the composer.
        /// </summary>
        public string ClassicalPeriods
        {
            get
            {
                // Returns "" when the album is not classical, the composer is blank, the composer
                // is not found in the reference data, or the composer has no birth year.
                if (!IsClassicalAlbum || String.IsNullOrEmpty(Composer))
                    return "";
                ReferenceDB.ComposerRow row = MyMusic.FindComposer(RoleAttributes.Strip(this.Composer));
                if (row == null || row.IsBirthNull())
                    return "";
                var result = MyMusic.Delimiters[0];
                foreach (ReferenceDB.ClassicalPeriodRow period in MyMusic.ReferenceDatabase.ClassicalPeriod.Rows)
                {
                    // A missing death year is treated as 9999, and a missing period start or end
                    // as 0 or 9999, so open-ended ranges always overlap on that side.
                    Int16 composerBirth = row.Birth;
                    Int16 composerDeath = row.IsDeathNull() ? (Int16)9999 : row.Death;
                    Int16 periodStart = period.IsStart_DateNull() ? (Int16)0 : period.Start_Date;
                    Int16 periodEnd = period.IsEnd_DateNull() ? (Int16)9999 : period.End_Date;
                    // The composer counts for a period when birth plus 30 falls before the
                    // period's end and death minus 5 falls after its start. For example, born 1685
                    // and died 1750, against a period from 1600 to 1750: 1715 < 1750 and 1745 >
                    // 1600, so the period is included.
                    if ((composerBirth + 30 < periodEnd) && (composerDeath - 5 > periodStart))
                        result += period.Name + MyMusic.DelimiterString[0];
                }
                // The leading Delimiters[0] and trailing DelimiterString[0] characters are trimmed
                // away, leaving names separated by a single delimiter with none at either end.
                return result.TrimEnd(MyMusic.DelimiterString[0]).TrimStart(MyMusic.DelimiterString[0]);
            }
        }

        public string ClassicalCountries
        {
            // format is ...Delim|country code-delim|country code|Delim..
            get
            {
                if (!IsClassicalAlbum || String.IsNullOrEmpty(Composer))
                    return "";
                // Unlike ClassicalPeriods, the result keeps its delimiters at both ends. Each
                // composer from AllItems adds its country code, or "[none]" when it is unknown,
                // followed by a delimiter; two composers give D + code + D + "[none]" + D.
                var result = MyMusic.Delimiters[0];
                foreach (var item in MyMusic.AllItems(this.Composer, false))
                {
                    // RoleAttributes.Strip is applied before the lookup, as in ClassicalPeriods,
                    // so the plain composer name is what FindComposer receives.
                    ReferenceDB.ComposerRow row = MyMusic.FindComposer(RoleAttributes.Strip(item));
                    if (row == null || row.IsCountryCodeNull())
                        result += "[none]" + MyMusic.Delimiters[0];
                    else
                        result += row.CountryCode + MyMusic.Delimiters[0];
                }
                return result;
            }
        }
        #endregion

        #region MetaData inferred from tag columns
        /// <summary>
        /// Reads any row column by name. DataRow.IsNull throws ArgumentException for a name that is
        /// not a column of the table.
        /// </summary>
        public string Custom(string col)
        {
            if (!_trackRow.IsNull(col))
                return _trackRow[col].ToString();
            else
                return "";
        }

        public Hashtable CustomFieldValues
        {
            get
            {
                Hashtable fields = new Hashtable();

                // Scans the ten columns Custom1 to Custom10. A column is shown only when it is
                // non-empty and exactly one CustomTags row defines it, that row has a header, and
                // Hide is null or false.
                for (int cc = 1; cc <= 10; cc++)
                {
                    string cct = "Custom" + cc.ToString();
                    if (TrackRow[cct].ToString() != "")
                    {
                        // The filter string is built from the fixed column name, so the Select
                        // expression only ever contains Custom1 to Custom10.
                        MusicDB.CustomTagsRow[] tagsRow = (MusicDB.CustomTagsRow[])MyMusic.MusicDatabase.CustomTags.Select("CustomTagField = '" + cct + "'"); ;
                        // Hashtable.Add throws when a key already exists, so two visible custom
                        // fields with the same header cannot both be added.
                        if (tagsRow.Length == 1 && !tagsRow[0].IsCustomTagHeaderNull())
                            if (tagsRow[0].IsHideNull() || !tagsRow[0].Hide)
                                fields.Add(tagsRow[0].CustomTagHeader,
                                    String.Join(", ", MyMusic.AllItems(TrackRow[cct].ToString(), false)));
                    }
                }
                return fields;
            }
        }


        public bool BonusTrack
        {
            get
            {
                try
                {
                    // Any exception while reading the column, such as on a deleted row, is turned
                    // into false.
                    return !TrackRow.IsBonusNull() && TrackRow.Bonus;
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Returns a string to use in the header for an album
        /// </summary>
        public string FileTypeSummary
        {
            get
            {
                // The extension is taken from the name returned by CuedFile for the stored path,
                // upper-cased: "x.flac" gives "FLAC".
                string fileName = SlimServer.SlimServerAPI.CuedFile(FullPath);
                var result = fileName.Substring(fileName.LastIndexOf('.') + 1).Trim().ToUpper();
                int quality = 0;
                // Bitrate buckets apply only to lossy types: below 128k gives 1 and "(low)"; the
                // buckets 128-159k, 160-255k and 256-319k give 128, 160 and 256; exactly 320k
                // gives 320. A rate above 320k leaves quality at 0 and falls through to the
                // per-type default below. For example, 192000 bps gives k = 192, quality 160 and "
                // 160".
                if (!TrackRow.IsBitrateNull() && result != "WV" && result != "FLAC")
                {
                    int k = TrackRow.Bitrate / 1000;
                    if (k < 128) quality = 1;
                    else if (k < 160) quality = 128;
                    else if (k < 256) quality = 160;
                    else if (k < 320) quality = 256;
                    else if (k == 320) quality = 320;
                    if (quality == 1) result += string.Format(" (low)", quality);
                    else if (quality > 0) result += string.Format(" {0}", quality);
                }
                // When no bitrate bucket applied, each known file type gets a fixed rank; unknown
                // types stay at 0.
                if (quality == 0)
                {
                    if (result == "MP3") quality = 128;
                    else if (result == "FLAC") quality = 1000;
                    else if (result == "M4A") quality = 321;
                    else if (result == "APE") quality = 399;
                    else if (result == "WAV") quality = 1001;
                    else if (result == "WV") quality = 222;
                }
                // The sample rate is shown and added to the rank when it is not 44100, or when the
                // sample size is known and not 16. A 24-bit, 48000 Hz FLAC adds " 48KHz" and 48,
                // then " 24bit" and 24, giving rank 1072.
                if (!TrackRow.IsSamplerateNull())
                    if (TrackRow.Samplerate != 44100 || (!TrackRow.IsSamplesizeNull() && TrackRow.Samplesize != 16))
                    {
                        result += string.Format(" {0}KHz", TrackRow.Samplerate / 1000);
                        quality += (TrackRow.Samplerate / 1000);
                    }
                if (!TrackRow.IsSamplesizeNull() && TrackRow.Samplesize != 16)
                {
                    result += string.Format(" {0}bit", TrackRow.Samplesize);
                    quality += TrackRow.Samplesize;
                }

                // Zero-padding the rank to eight digits makes a plain string sort order these
                // summaries by rank; for example, 160 becomes "00000160 MP3 160".
                return quality.ToString("00000000") + " " + result;
            }
        }

        public string DiscImagePath
        {
            get
            {
                string result = "";
                // The disc-specific pattern list is used when set, otherwise the general one; with
                // both empty, or a collate type other than 2, the result is "".
                string spec = HTMLGenerator.fileSpecDisk;
                if (spec == "") spec = HTMLGenerator.fileSpec;
                if (CollateType == 2 && spec != "")
                {
                    DirectoryInfo folder = new System.IO.FileInfo(HTMLGenerator.musoPath(FullPath)).Directory;
                    // The folder is probed through DirectoryExistsTimeout before listing, so no
                    // listing runs when that check fails.
                    if (GenericFunctions.DirectoryExistsTimeout(folder.FullName, 4000))
                    {
                        LogDebug.WriteLine(". scan folder {0} for disc images filespec {1}", folder.FullName, spec);
                        // Patterns are tried in order, and the first file in the top folder that
                        // is not a musoCover file wins. The inner break leaves the file loop, and
                        // the check after it ends the pattern loop as well.
                        foreach (string singlespec in spec.Split(' '))
                        {
                            foreach (FileInfo file in folder.GetFiles(singlespec, SearchOption.TopDirectoryOnly))
                            {
                                if (!file.FullName.Contains("musoCover"))
                                {
                                    result = file.FullName;
                                    break;
                                }
                            }
                            if (result != "") break;
                        }
                    }
                }
                return result;
            }
        }
        #endregion
        #endregion
    }
}
