/*
 * Builds tagged MP3 files, imports each through the same AddUpdateTrack call the importers make,
 * collates albums, then checks album figures, a save and reload, the HTML pages, the fall-back to
 * a backup and tag writing. The static constructor runs once for the class: it points HOME at a
 * temporary folder and sets the program-wide switches. Each instance then points XDG_MUSIC_DIR at
 * a new folder, so every test starts with an empty library, and Dispose restores the earlier
 * value. Every test calls InitDb before anything else, and that call creates the database in the
 * current music folder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MP3db;
using TagLibWrapper;
using Xunit;

namespace Muso.Tests
{
    /// <summary>
    /// The library of 005 under a fresh HOME: files made with TagLibSharp, imported through
    /// MyMusic.AddUpdateTrack, collated, saved, read back and shown.
    /// </summary>
    [Collection("MP3db")]
    public class MP3dbTests : IDisposable
    {
        /// <summary>
        /// Static and shared by every instance; each test makes its own Root beneath it.
        /// </summary>
        static readonly string Home = Path.Combine(Path.GetTempPath(), "mp3db_" + Guid.NewGuid().ToString("N"));
        readonly string Root;
        readonly string Music;
        /// <summary>
        /// Field initializers run before the constructor body, so this holds the value from before
        /// this test changed it, and Dispose puts that value back.
        /// </summary>
        readonly string oldMusicDir = Environment.GetEnvironmentVariable("XDG_MUSIC_DIR");

        static MP3dbTests()
        {
            Directory.CreateDirectory(Home);
            Environment.SetEnvironmentVariable("HOME", Home);
            // Kept false so that InitDb runs without the splash screen; the first test turns it on
            // only for its last InitDb and resets it in a finally block.
            MyMusic.ShowSplash = false;
            MyMusic.Equivalences = new Equivalences();  // as the program sets it before any page or tag write
        }

        /// <summary>
        /// Each test gets an empty library: Mono reads HOME once at start, but the music folder
        /// (where the private database lives) each time from XDG_MUSIC_DIR.
        /// </summary>
        public MP3dbTests()
        {
            // Music holds the generated source files and is separate from the "Music" folder the
            // database goes into; DataFile searches all of Root, so it finds files in either.
            Root = Path.Combine(Home, Guid.NewGuid().ToString("N"));
            Music = Path.Combine(Root, "tracks");
            Environment.SetEnvironmentVariable("XDG_MUSIC_DIR", Path.Combine(Root, "Music"));
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_MUSIC_DIR", oldMusicDir);
        }

        /// <summary>
        /// The importers' step for one file: its tags read through TagWrapper into AddUpdateTrack.
        /// </summary>
        static MusicDB.TrackRow Import(string path, short? rating = null, TimeSpan? duration = null)
        {
            // The first two keys taken from the path become AddUpdateTrack's key arguments. A
            // missing duration becomes 200 seconds, and a null rating leaves the track unrated.
            // The stored row comes back through the out parameter.
            TagWrapper w = new TagWrapper(path);
            MusicDB.TrackRow row;
            string[] keys = CustomFunctions.Pathing.GetKeysFromPath(path);
            MyMusic.AddUpdateTrack(path, keys[0], keys[1], w.Artists, w.AlbumArtists, w.Album, w.Title, w.Genres, w.Comments,
                w.DiscNumber, w.DiscCount, w.TrackNumber, w.TrackCount, w.Year, duration ?? TimeSpan.FromSeconds(200), w.Compilation, rating,
                DateTime.Now, true, 0, null, true, w.Composers, w.Conductor, w.Band, w.Performers, w.Label, "", "", "",
                new string[10], w.Lyrics, "", "", "", "", new FileInfo(path).Length, 128, 44100, 16, false, 0,
                1, null, true, false, null, null, out row);
            return row;
        }

        /// <summary>
        /// Returns the first file under this test's Root whose name ends with the given text, or
        /// null when there is none.
        /// </summary>
        string DataFile(string name)
        {
            return Directory.GetFiles(Root, "*", SearchOption.AllDirectories).FirstOrDefault(f => f.EndsWith(name));
        }

        [Fact]
        public void Library_is_created_imported_collated_saved_and_read_back()
        {
            // On an empty music folder this creates both files checked below.
            MyMusic.InitDb(2, 1, true, false, null, null);
            Assert.NotNull(DataFile("Music Library.db"));
            Assert.NotNull(DataFile("Reference.xml"));

            // Three albums of 2, 3 and 4 tracks, nine files in all; each file has three silent
            // frames and its track number as both file name and tag.
            var albums = new[] {
                new { Artist = "Alpha Band", Album = "First Light", Year = (short)1999, Tracks = 2 },
                new { Artist = "Beta Singer", Album = "Second Wind", Year = (short)2005, Tracks = 3 },
                new { Artist = "Gamma Trio", Album = "Third Time", Year = (short)2012, Tracks = 4 } };
            foreach (var a in albums)
                for (short n = 1; n <= a.Tracks; n++)
                    Import(TestLibrary.MakeMp3(Path.Combine(Music, a.Artist, a.Album), n + ".mp3", a.Artist, a.Album, "Song " + n, (uint)n, 3, year: (uint)a.Year));
            // Album objects exist only after collation, so every album check below comes after
            // this call.
            MyMusic.CollateAlbums(2, 1);

            // The first pass checks the collated albums in memory. The second pass checks them
            // after SaveMusicDB and a fresh InitDb, so the same assertions prove that the saved
            // file reads back unchanged.
            foreach (var check in new[] { true, false })
            {
                foreach (var a in albums)
                {
                    Album alb = MyMusic._albums.Values.Single(x => x.Name == a.Album);
                    Assert.Equal(a.Tracks, alb.TrackCount);
                    Assert.Equal(a.Artist, alb.TitledArtists);
                    Assert.Equal(a.Year, alb.Year);
                    Assert.Equal(Album.AlbumCategory.FullAlbum, alb._albumCategory);
                }
                Assert.Equal(3, MyMusic._allAlbums.Count);
                if (check)
                {
                    MyMusic.SaveMusicDB(true, true, false, false, false);
                    MyMusic.InitDb(2, 1, true, false, null, null);
                }
            }

            HTMLGenerator hgen = new HTMLGenerator("Light");
            // GenerateHTML returns the path of the page it wrote; with an empty filter and
            // NoGroupingAll that page lists every album.
            string whole = File.ReadAllText(hgen.GenerateHTML(100, "", GroupCollection.GroupField.NoGroupingAll, AlbumCollection.SortField.SortbyArtist,
                AlbumCollection.SortField.SortbyArtist, new ArrayList(), 0, 100, new BitArray(64), 0, false,
                new ArrayList(), new ArrayList(), -1, false, new List<string>(), new List<string>(), null, false));
            foreach (var a in albums)
            {
                Assert.Contains(a.Album, whole);
                Assert.Contains(a.Artist, whole);
            }

            // the albums page of a filtered set names the albums that pass, and only those
            string page = hgen.GenerateHTML(100, "Beta", GroupCollection.GroupField.NoGrouping, AlbumCollection.SortField.SortbyArtist,
                AlbumCollection.SortField.SortbyArtist, new ArrayList(), 0, 100, new BitArray(64), 0, false,
                new ArrayList(), new ArrayList(), -1, false, new List<string>(), new List<string>(), null, false);
            string html = File.ReadAllText(page);
            Assert.Contains("Second Wind", html);
            Assert.Contains("Beta Singer", html);
            Assert.DoesNotContain("First Light", html);

            // a .db that cannot be read, with no .xml beside it, gives way to the last backup
            File.WriteAllText(DataFile("Music Library.db"), "not a database");
            File.Delete(DataFile("Music Library.xml"));
            // All three albums come back, so InitDb has read a backup file in place of the
            // unreadable database.
            MyMusic.InitDb(2, 1, true, false, null, null);
            Assert.Equal(3, MyMusic._allAlbums.Count);
            // with no backup either, the load fails, on the splash screen's worker as well
            File.WriteAllText(DataFile("Music Library.db"), "not a database");
            // DataFile must find both backups here; if it returned null, File.Delete would throw
            // before the assertion.
            File.Delete(DataFile("Music Library.bck1"));
            File.Delete(DataFile("Music Library.bck2"));
            MyMusic.ShowSplash = true;
            try { Assert.ThrowsAny<Exception>(() => MyMusic.InitDb(2, 1, true, false, null, null)); }
            finally { MyMusic.ShowSplash = false; }
        }

        [Fact]
        public void Album_figures_come_from_its_tracks()
        {
            MyMusic.InitDb(2, 1, true, false, null, null);
            string folder = Path.Combine(Music, "Delta", "Mixed Years");
            // Ratings 6, 9 and unrated, with durations of 100, 150 and 70 seconds and years 2001,
            // 1999 and 2001.
            Import(TestLibrary.MakeMp3(folder, "1.mp3", "Delta", "Mixed Years", "A", 1, 2, year: 2001), 6, TimeSpan.FromSeconds(100));
            Import(TestLibrary.MakeMp3(folder, "2.mp3", "Delta", "Mixed Years", "B", 2, 2, year: 1999), 9, TimeSpan.FromSeconds(150));
            Import(TestLibrary.MakeMp3(folder, "3.mp3", "Delta", "Mixed Years", "C", 3, 2, year: 2001), null, TimeSpan.FromSeconds(70));
            MyMusic.CollateAlbums(2, 1);

            Album a = MyMusic._albums.Values.Single(x => x.Name == "Mixed Years");
            Assert.Equal(7.5, a.Rating);        // unrated track left out
            // 100 + 150 + 70 = 320 seconds, the durations passed to Import rather than the length
            // of the frames.
            Assert.Equal(320, a.TotalTime);
            // The two distinct years are sorted, YearDisplay spans them, and Year is the earliest.
            Assert.Equal(new[] { 1999, 2001 }, a.Years);
            Assert.Equal("1999-2001", a.YearDisplay);
            Assert.Equal(1999, a.Year);
            // The unrated track is left out of the average but counts as 0 for MinRating.
            Assert.Equal(9, a.MaxRating);
            Assert.Equal(0, a.MinRating);
        }

        [Fact]
        public void Track_tags_written_with_WriteTags_are_read_back_from_the_file()
        {
            MyMusic.InitDb(2, 1, true, false, null, null);
            string path = TestLibrary.MakeMp3(Path.Combine(Music, "Epsilon", "Tagged"), "1.mp3", "Epsilon", "Tagged", "Old", 1, 2, year: 2000);
            MusicDB.TrackRow row = Import(path);
            row.Title = "New Title";
            row.Rating = 7;
            row.Band = "The Band";
            row.GroupHeader = "Part One";
            row.AlbumSubheader = "Live";
            row.DiskSubheader = "Disc A";
            row.Custom3 = "green";
            row.Bonus = true;
            string changes, error;
            // Passing true three times writes to the file; an empty error string means the write
            // succeeded.
            new Track(row.TrackID, row).WriteTags(true, true, true, out changes, out error);
            Assert.Equal("", error);

            TagWrapper w = new TagWrapper(path);
            Assert.Equal("Part One: New Title", w.Title);   // a group header heads the title in the file
            // The rating of 7 on a 0 to 10 scale is written as 70 out of 100.
            Assert.Equal(70, w.RatingBase100);
            Assert.Equal("The Band", w.Band);
            Assert.Equal("Part One", w.GetExtendedTag("GROUPHEADING"));
            Assert.Equal("Live", w.GetExtendedTag("ALBUMSUBHEADER"));
            Assert.Equal("Disc A", w.GetExtendedTag("DISCSUBHEADER"));
            Assert.Equal("green", w.GetExtendedTag("CUSTOM3"));
            Assert.Equal("1", w.GetExtendedTag("BONUS"));
            Assert.False(w.IsChanged);
        }
    }
}
