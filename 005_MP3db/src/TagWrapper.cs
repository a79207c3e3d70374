/*
 * Wraps one TagLib# file and exposes its tags as plain strings and numbers, whatever tag format
 * the file carries. Standard fields go through the combined _file.Tag. Other fields go through
 * ExtendedTagHolder, which picks the native tag type for each file class, and through
 * GetExtendedTag and PutExtendedTag, which know how each type stores a named text field. Setters
 * compare with the current value and set _isChanged only when something really changes, so a
 * caller can test IsChanged and skip Save for untouched files. Save writes every change at once
 * and clears the flag.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;

namespace TagLibWrapper
{
    /// <summary>
    /// The tags of one music file, read and written through TagLib#. Multi-valued tags read as one
    /// "; "-joined string and are written back as the one string given. Fields with no standard
    /// frame (band, soloist, last played, the CUSTOMn and header tags) are extended tags: TXXX
    /// frames in ID3v2, fields in Xiph comments, items in APE tags, "----" boxes in MP4.
    /// Rating (0-100) and play count go in the ID3v2 popularimeter, else in RATING and PLAYCOUNT.
    /// </summary>
    public class TagWrapper
    {
        /// <summary>
        /// Only popularimeter frames with this owner are read or written; frames from other owners
        /// are ignored.
        /// </summary>
        private const string PopmUser = "muso";
        /// <summary>
        /// The "mean" under which MP4 extended fields are stored.
        /// </summary>
        private const string AppleMean = "com.apple.iTunes";

        private TagLib.File _file;
        /// <summary>
        /// Set by the setters and by PutExtendedTag, and cleared only by Save.
        /// </summary>
        private bool _isChanged = false;

        public TagWrapper(string path)
        {
            // Exceptions from TagLib for unreadable or unsupported files reach the caller.
            _file = TagLib.File.Create(path);
        }

        public bool IsChanged
        {
            get { return _isChanged; }
        }

        public void Save()
        {
            _file.Save();
            // If Save throws, this line is skipped and the flag stays set.
            _isChanged = false;
        }

        #region extended tags
        private TagLib.Id3v2.Tag Id3v2(bool create)
        {
            // With create true, an ID3v2 tag is added when the file has none; with false, the
            // result may be null.
            return (TagLib.Id3v2.Tag)_file.GetTag(TagLib.TagTypes.Id3v2, create);
        }

        /// <summary>
        /// The tag that holds the extended fields of this kind of file.
        /// </summary>
        private TagLib.Tag ExtendedTagHolder(bool create)
        {
            // FLAC and Ogg use Xiph comments, MP4 uses the Apple tag, and APE, WavPack and
            // MusePack use APE tags. Every other file, e.g. MP3, uses ID3v2. With create false, a
            // missing tag returns null, and the callers' type tests then match nothing.
            if (_file is TagLib.Flac.File || _file is TagLib.Ogg.File)
                return _file.GetTag(TagLib.TagTypes.Xiph, create);
            if (_file is TagLib.Mpeg4.File)
                return _file.GetTag(TagLib.TagTypes.Apple, create);
            if (_file is TagLib.Ape.File || _file is TagLib.WavPack.File || _file is TagLib.MusePack.File)
                return _file.GetTag(TagLib.TagTypes.Ape, create);
            return Id3v2(create);
        }

        public string GetExtendedTag(string key)
        {
            TagLib.Tag tag = ExtendedTagHolder(false);
            string value = null;
            if (tag is TagLib.Id3v2.Tag)
            {
                TagLib.Id3v2.UserTextInformationFrame frame = TagLib.Id3v2.UserTextInformationFrame.Get((TagLib.Id3v2.Tag)tag, key, false);
                // Several TXXX values are joined with "; ".
                value = frame == null ? null : string.Join("; ", frame.Text);
            }
            else if (tag is TagLib.Ogg.XiphComment)
                value = ((TagLib.Ogg.XiphComment)tag).GetFirstField(key);
            else if (tag is TagLib.Mpeg4.AppleTag)
                value = ((TagLib.Mpeg4.AppleTag)tag).GetDashBox(AppleMean, key);
            else if (tag is TagLib.Ape.Tag)
            {
                TagLib.Ape.Item item = ((TagLib.Ape.Tag)tag).GetItem(key);
                value = item == null ? null : item.ToString();
            }
            // A missing field or a missing tag both read as "".
            return value ?? "";
        }

        /// <summary>
        /// Writes the field when its value differs, telling the change in changes; "" removes it.
        /// </summary>
        public void SetExtendedTag(string key, string value, ref string changes)
        {
            string old = GetExtendedTag(key);
            // Because a missing field reads as "", setting "" on a missing field does nothing.
            if (old == value)
                return;
            // Appends a line such as ". BAND Old -> New" to changes.
            changes += string.Format(". {0} {1} -> {2}\n", key, old, value);
            PutExtendedTag(key, value);
        }

        private void PutExtendedTag(string key, string value)
        {
            TagLib.Tag tag = ExtendedTagHolder(true);
            if (tag is TagLib.Id3v2.Tag)
            {
                TagLib.Id3v2.Tag id3 = (TagLib.Id3v2.Tag)tag;
                // A frame is created only for a non-empty value, so removing a field that is not
                // there adds nothing.
                TagLib.Id3v2.UserTextInformationFrame frame = TagLib.Id3v2.UserTextInformationFrame.Get(id3, key, value != "");
                if (value == "")
                {
                    if (frame != null)
                        id3.RemoveFrame(frame);
                }
                else
                    frame.Text = new string[] { value };
            }
            else if (tag is TagLib.Ogg.XiphComment)
            {
                if (value == "")
                    ((TagLib.Ogg.XiphComment)tag).RemoveField(key);
                else
                    ((TagLib.Ogg.XiphComment)tag).SetField(key, value);
            }
            else if (tag is TagLib.Mpeg4.AppleTag)
                ((TagLib.Mpeg4.AppleTag)tag).SetDashBox(AppleMean, key, value == "" ? null : value);
            else if (tag is TagLib.Ape.Tag)
            {
                if (value == "")
                    ((TagLib.Ape.Tag)tag).RemoveItem(key);
                else
                    ((TagLib.Ape.Tag)tag).SetValue(key, value);
            }
            // The flag is set even when no branch matched the tag type.
            _isChanged = true;
        }

        private string Extended(string key)
        {
            return GetExtendedTag(key);
        }

        private void SetExtended(string key, string value)
        {
            // Unlike SetExtendedTag, this records nothing in a changes text.
            if (GetExtendedTag(key) != value)
                PutExtendedTag(key, value);
        }
        #endregion

        #region text tags
        private static string Joined(string[] values)
        {
            // A null array reads as "".
            return values == null ? "" : string.Join("; ", values);
        }

        private static string[] Single(string value)
        {
            // A null or empty value clears the field. Any other string is stored as a single value
            // and is not split on "; ".
            return string.IsNullOrEmpty(value) ? new string[0] : new string[] { value };
        }

        private void Changed<T>(T old, T value)
        {
            // The getters return "" for missing values, so setting null on an empty field still
            // counts as a change.
            if (!object.Equals(old, value))
                _isChanged = true;
        }

        public string Title
        {
            get { return _file.Tag.Title ?? ""; }
            // Each setter reads the old value through its getter before writing.
            set { Changed(Title, value); _file.Tag.Title = value; }
        }
        public string Album
        {
            get { return _file.Tag.Album ?? ""; }
            set { Changed(Album, value); _file.Tag.Album = value; }
        }
        public string Artists
        {
            get { return Joined(_file.Tag.Performers); }
            set { Changed(Artists, value); _file.Tag.Performers = Single(value); }
        }
        public string AlbumArtists
        {
            get { return Joined(_file.Tag.AlbumArtists); }
            set { Changed(AlbumArtists, value); _file.Tag.AlbumArtists = Single(value); }
        }
        public string Composers
        {
            get { return Joined(_file.Tag.Composers); }
            set { Changed(Composers, value); _file.Tag.Composers = Single(value); }
        }
        public string Genres
        {
            get { return Joined(_file.Tag.Genres); }
            set { Changed(Genres, value); _file.Tag.Genres = Single(value); }
        }
        public string Comments
        {
            get { return _file.Tag.Comment ?? ""; }
            set { Changed(Comments, value); _file.Tag.Comment = value; }
        }
        public string Conductor
        {
            get { return _file.Tag.Conductor ?? ""; }
            set { Changed(Conductor, value); _file.Tag.Conductor = value; }
        }
        public string Label
        {
            // The label is stored in TagLib's Publisher field.
            get { return _file.Tag.Publisher ?? ""; }
            set { Changed(Label, value); _file.Tag.Publisher = value; }
        }
        public string Lyrics
        {
            get { return _file.Tag.Lyrics ?? ""; }
            set { Changed(Lyrics, value); _file.Tag.Lyrics = value; }
        }
        public string Band
        {
            get { return Extended("BAND"); }
            // Null is stored as "", which removes the field.
            set { SetExtended("BAND", value ?? ""); }
        }
        /// <summary>
        /// The soloists.
        /// </summary>
        public string Performers
        {
            get { return Extended("SOLOIST"); }
            set { SetExtended("SOLOIST", value ?? ""); }
        }
        #endregion

        #region numbers
        public short Year
        {
            // TagLib stores numbers as uint and uses 0 for none; the casts to and from short do
            // not check the range.
            get { return (short)_file.Tag.Year; }
            set { Changed(Year, value); _file.Tag.Year = (uint)value; }
        }
        public short TrackNumber
        {
            get { return (short)_file.Tag.Track; }
            set { Changed(TrackNumber, value); _file.Tag.Track = (uint)value; }
        }
        public short TrackCount
        {
            get { return (short)_file.Tag.TrackCount; }
            set { Changed(TrackCount, value); _file.Tag.TrackCount = (uint)value; }
        }
        public short DiscNumber
        {
            get { return (short)_file.Tag.Disc; }
            set { Changed(DiscNumber, value); _file.Tag.Disc = (uint)value; }
        }
        public short DiscCount
        {
            get { return (short)_file.Tag.DiscCount; }
            set { Changed(DiscCount, value); _file.Tag.DiscCount = (uint)value; }
        }

        public bool Compilation
        {
            get
            {
                // ID3v2, Xiph and MP4 have a native compilation flag. APE stores a COMPILATION
                // field of "1", and a missing tag reads as false.
                TagLib.Tag tag = ExtendedTagHolder(false);
                if (tag is TagLib.Id3v2.Tag)
                    return ((TagLib.Id3v2.Tag)tag).IsCompilation;
                if (tag is TagLib.Ogg.XiphComment)
                    return ((TagLib.Ogg.XiphComment)tag).IsCompilation;
                if (tag is TagLib.Mpeg4.AppleTag)
                    return ((TagLib.Mpeg4.AppleTag)tag).IsCompilation;
                return Extended("COMPILATION") == "1";
            }
            set
            {
                // The early return keeps an unchanged value from setting _isChanged.
                if (Compilation == value)
                    return;
                TagLib.Tag tag = ExtendedTagHolder(true);
                if (tag is TagLib.Id3v2.Tag)
                    ((TagLib.Id3v2.Tag)tag).IsCompilation = value;
                else if (tag is TagLib.Ogg.XiphComment)
                    ((TagLib.Ogg.XiphComment)tag).IsCompilation = value;
                else if (tag is TagLib.Mpeg4.AppleTag)
                    ((TagLib.Mpeg4.AppleTag)tag).IsCompilation = value;
                else
                    PutExtendedTag("COMPILATION", value ? "1" : "");
                _isChanged = true;
            }
        }

        /// <summary>
        /// 0-100; the popularimeter's 0-255 scaled.
        /// </summary>
        public short RatingBase100
        {
            get
            {
                if (ExtendedTagHolder(false) is TagLib.Id3v2.Tag)
                {
                    TagLib.Id3v2.PopularimeterFrame popm = TagLib.Id3v2.PopularimeterFrame.Get(Id3v2(false), PopmUser, false);
                    // Scales 0-255 to 0-100 and rounds, e.g. 128 reads as 50 and 255 as 100.
                    return popm == null ? (short)0 : (short)Math.Round(popm.Rating * 100 / 255.0);
                }
                short r;
                // Non-ID3v2 files store the number as text; an empty or unreadable value reads as
                // 0.
                return short.TryParse(Extended("RATING"), out r) ? r : (short)0;
            }
            set
            {
                if (RatingBase100 == value)
                    return;
                if (ExtendedTagHolder(true) is TagLib.Id3v2.Tag)
                {
                    // Scales to 0-255 with banker's rounding, e.g. 50 gives round(127.5) = 128,
                    // which reads back as 50.
                    TagLib.Id3v2.PopularimeterFrame.Get(Id3v2(true), PopmUser, true).Rating = (byte)Math.Round(value * 255 / 100.0);
                    // The frame is written directly, not through PutExtendedTag, so the flag is
                    // set here.
                    _isChanged = true;
                }
                else
                    PutExtendedTag("RATING", value.ToString());
            }
        }

        public int PlayCount
        {
            get
            {
                if (ExtendedTagHolder(false) is TagLib.Id3v2.Tag)
                {
                    TagLib.Id3v2.PopularimeterFrame popm = TagLib.Id3v2.PopularimeterFrame.Get(Id3v2(false), PopmUser, false);
                    // The frame's ulong count is cast to int.
                    return popm == null ? 0 : (int)popm.PlayCount;
                }
                int n;
                return int.TryParse(Extended("PLAYCOUNT"), out n) ? n : 0;
            }
            set
            {
                if (PlayCount == value)
                    return;
                if (ExtendedTagHolder(true) is TagLib.Id3v2.Tag)
                {
                    TagLib.Id3v2.PopularimeterFrame.Get(Id3v2(true), PopmUser, true).PlayCount = (ulong)value;
                    _isChanged = true;
                }
                else
                    PutExtendedTag("PLAYCOUNT", value.ToString());
            }
        }

        /// <summary>
        /// DateTime.MinValue when the file holds none.
        /// </summary>
        public DateTime LastPlayed
        {
            get
            {
                DateTime d;
                // RoundtripKind returns the date kind written by the setter's "o" format. An empty
                // or unreadable field gives MinValue.
                return DateTime.TryParse(Extended("LASTPLAYED"), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out d) ? d : DateTime.MinValue;
            }
            // The "o" text is never empty, so this setter never removes the field, not even for
            // MinValue.
            set { SetExtended("LASTPLAYED", value.ToString("o", CultureInfo.InvariantCulture)); }
        }
        #endregion

        /// <summary>
        /// The front cover picture, else the first picture, else null.
        /// </summary>
        public Image FrontCover
        {
            get
            {
                TagLib.IPicture[] pictures = _file.Tag.Pictures;
                if (pictures == null || pictures.Length == 0)
                    return null;
                // A front cover is preferred; otherwise the first picture is used.
                TagLib.IPicture pic = pictures.FirstOrDefault(p => p.Type == TagLib.PictureType.FrontCover) ?? pictures[0];
                // The picture's bytes are decoded by System.Drawing, and decoding errors reach the
                // caller.
                return Image.FromStream(new MemoryStream(pic.Data.Data));
            }
        }
    }
}
