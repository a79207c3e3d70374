/*
 * Runs the three importers on small inputs written under a fresh temporary HOME: MP3Scanner over
 * music folders, iTunes.MergeItunesIntoDB over a plist library file, and
 * SqueezeCenterSQLite.ScanDatabase over a SQLite file built from LmsTables. Each test calls Init,
 * starts an import and waits for that importer's ScanWorker to go idle. It then checks the
 * counters in MyMusic and the importer and the track rows found by file path. The counters are
 * only read after the worker is idle, because the import runs in the background.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Mono.Data.Sqlite;
using MP3db;
using Xunit;

namespace Muso.Tests
{
    /// <summary>
    /// The three importers on small inputs made here: music folders, an iTunes library file and
    /// an LMS library database.
    /// </summary>
    [Collection("MP3db")]
    public class ImportTests
    {
        /// <summary>The tables and columns of the server's library database that the importer reads.</summary>
        internal const string LmsTables =
            "CREATE TABLE tracks (id INTEGER, url TEXT, title TEXT, tracknum INTEGER, disc INTEGER, secs REAL, year INTEGER, filesize INTEGER, bitrate INTEGER, samplerate INTEGER, samplesize INTEGER, timestamp INTEGER, added_time INTEGER, updated_time INTEGER, album INTEGER, audio INTEGER);" +
            "CREATE TABLE albums (id INTEGER, title TEXT, compilation INTEGER, discc INTEGER);" +
            "CREATE TABLE contributors (id INTEGER, name TEXT);" +
            "CREATE TABLE contributor_track (role INTEGER, contributor INTEGER, track INTEGER);" +
            "CREATE TABLE genres (id INTEGER, name TEXT);" +
            "CREATE TABLE genre_track (genre INTEGER, track INTEGER);" +
            "CREATE TABLE comments (track INTEGER, value TEXT);" +
            "CREATE TABLE track_statistics (url TEXT, rating INTEGER, playcount INTEGER, lastplayed INTEGER);";

        /// <summary>
        /// A GUID in "N" format, 32 hex digits with no hyphens, makes the folder unique to each
        /// run, so runs never share files.
        /// </summary>
        static readonly string Home = Path.Combine(Path.GetTempPath(), "import_" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// HOME is pointed at the new folder before any test runs, so paths the program builds from
        /// HOME fall inside it. The splash screen is turned off for the tests.
        /// </summary>
        static ImportTests()
        {
            Directory.CreateDirectory(Home);
            Environment.SetEnvironmentVariable("HOME", Home);
            MyMusic.ShowSplash = false;
        }

        /// <summary>
        /// Equivalences is created only when it is still null, so an existing one is kept across
        /// tests.
        /// </summary>
        static void Init()
        {
            MyMusic.InitDb(1, 0, true, false, null, null);
            if (MyMusic.Equivalences == null)
                MyMusic.Equivalences = new Equivalences();
        }

        /// <summary>
        /// The extension list is space-separated, here allowing .mp3 and .ogg. quickCheck is passed
        /// into DirectoryInfo2 and decides whether unchanged files are skipped.
        /// </summary>
        static void Scan(string folder, bool quickCheck)
        {
            Assert.True(MP3Scanner.ScanFolders(new List<DirectoryInfo2> { new DirectoryInfo2(new DirectoryInfo(folder), quickCheck) },
                false, false, ".mp3 .ogg", false, false, false, 0, new ImportActions()));
            TestLibrary.WaitFor(() => !MP3Scanner.ScanWorker.IsBusy);
        }

        /// <summary>
        /// Looks a track up by the two keys GetKeysFromPath yields for the path. It returns null
        /// for a file that was never imported.
        /// </summary>
        static MusicDB.TrackRow Row(string path)
        {
            string[] keys = CustomFunctions.Pathing.GetKeysFromPath(path);
            return MyMusic.MusicDatabase.Track.FindByLastFolderFileName(keys[0], keys[1]);
        }

        [Fact]
        public void Folder_import_adds_the_allowed_files_and_forms_their_albums()
        {
            Init();
            string root = Path.Combine(Home, "Music", "Scan");
            TestLibrary.MakeMp3(Path.Combine(root, "Kappa", "North"), "1.mp3", "Kappa", "North", "N1", 1, 2);
            TestLibrary.MakeMp3(Path.Combine(root, "Kappa", "North"), "2.mp3", "Kappa", "North", "N2", 2, 2);
            TestLibrary.MakeMp3(Path.Combine(root, "Kappa", "South"), "1.mp3", "Kappa", "South", "S1", 1, 2);
            TestLibrary.MakeMp3(Path.Combine(root, "Mixed"), "1.mp3", "Lambda", "Party Mix", "P1", 1, 2);
            TestLibrary.MakeMp3(Path.Combine(root, "Mixed"), "2.mp3", "Mu", "Party Mix", "P2", 2, 2);
            // a type not allowed is left out (and not even read)
            File.WriteAllText(Path.Combine(root, "Kappa", "North", "3.flac"), "not read");

            // Five MP3 files are read and added, and the .flac file is neither counted nor stored.
            Scan(root, false);

            Assert.Equal(5, MP3Scanner.TotalScanned);
            Assert.Equal(5, MyMusic.SongsAdded);
            Assert.Equal(0, MyMusic.ScanErrors);
            Assert.Null(Row(Path.Combine(root, "Kappa", "North", "3.flac")));
            // the album of two artists without an album artist is a compilation
            Assert.Equal(1, MP3Scanner.CompilationFlagsSet);
            Assert.True(Row(Path.Combine(root, "Mixed", "1.mp3")).Compilation);
            Assert.False(Row(Path.Combine(root, "Kappa", "North", "1.mp3")).Compilation);

            // Once albums are collated, the compilation forms one album of two tracks despite its
            // two artists, beside North with two tracks and South with one.
            MyMusic.CollateAlbums(1, 0);
            Assert.Equal(2, MyMusic._albums.Values.Single(a => a.Name == "North").TrackCount);
            Assert.Equal(1, MyMusic._albums.Values.Single(a => a.Name == "South").TrackCount);
            Assert.Equal(2, MyMusic._albums.Values.Single(a => a.Name == "Party Mix").TrackCount);
        }

        [Fact]
        public void Quick_scan_reads_only_files_written_since_their_import()
        {
            Init();
            string folder = Path.Combine(Home, "Music", "Quick", "Nu", "Q");
            // The path of the first file is kept so it can be retagged later and found again with
            // Row.
            string one = TestLibrary.MakeMp3(folder, "1.mp3", "Nu", "Q", "Old", 1, 2);
            TestLibrary.MakeMp3(folder, "2.mp3", "Nu", "Q", "Two", 2, 2);
            Scan(folder, true);
            Assert.Equal(2, MyMusic.SongsAdded);
            MyMusic.MusicDatabase.AcceptChanges();   // as saving the import does

            Scan(folder, true);
            // The second quick scan still counts both files but reads neither, since neither was
            // written after its import.
            Assert.Equal(2, MP3Scanner.TotalScanned);
            Assert.Equal(0, MyMusic.SongsScanned);

            TagLibWrapper.TagWrapper w = new TagLibWrapper.TagWrapper(one);
            w.Title = "New";
            w.Save();
            // The write time is moved a minute ahead so the file is surely newer than its import.
            // Otherwise the quick scan could skip it.
            File.SetLastWriteTime(one, DateTime.Now.AddMinutes(1));
            Assert.True(MP3Scanner.ScanFolders(new List<DirectoryInfo2> { new DirectoryInfo2(new DirectoryInfo(folder), true) },
                false, false, ".mp3", false, true, true, 0, new ImportActions()));
            TestLibrary.WaitFor(() => !MP3Scanner.ScanWorker.IsBusy);
            Assert.Equal(1, MyMusic.SongsScanned);
            Assert.Equal(1, MyMusic.SongsUpdated);
            // Only the retagged file is read and updated, and its row takes the new title from the
            // tag.
            Assert.Equal("New", Row(one).Title);
            Assert.Equal(File.GetLastWriteTime(one), Row(one).DateAdded);   // the file's date kept as the date added
        }

        [Fact]
        public void Folder_scan_shows_the_count_of_files_read_in_its_progress()
        {
            Init();
            string folder = Path.Combine(Home, "Music", "Counted", "Xi", "C");
            TestLibrary.MakeMp3(folder, "1.mp3", "Xi", "C", "C1", 1, 2);
            TestLibrary.MakeMp3(folder, "2.mp3", "Xi", "C", "C2", 2, 2);
            // A first full scan imports the two files, so the quick scan that follows has nothing
            // to read.
            Scan(folder, false);
            // ProgressChanged may fire on another thread than the test's, hence the concurrent
            // bag.
            var shown = new System.Collections.Concurrent.ConcurrentBag<object>();
            System.ComponentModel.ProgressChangedEventHandler h = (o, e) => shown.Add(e.UserState);
            MP3Scanner.ScanWorker.ProgressChanged += h;
            // a quick scan that skips both files still counts them
            Scan(folder, true);
            TestLibrary.WaitFor(() => shown.Contains("2 files"));
            // The handler is removed so it cannot collect progress from later scans of the shared
            // worker.
            MP3Scanner.ScanWorker.ProgressChanged -= h;
        }

        [Fact]
        public void iTunes_import_reads_the_library_file()
        {
            Init();
            string folder = Path.Combine(Home, "Music", "iTunes", "Xi", "Plist");
            // The file's own title tag is "From iTunes". The row must end up with the library
            // file's name, "Plist Song", so the values come from the library rather than the tag.
            string mp3 = TestLibrary.MakeMp3(folder, "1.mp3", "Xi", "Plist", "From iTunes", 1, 2);
            string xml = Path.Combine(Home, "iTunes Music Library.xml");
            // Track 7 points at the MP3 by its file URI. Track 8 points at a .m4a that is never
            // written and whose type is not in the allowed ".mp3" list.
            File.WriteAllText(xml,
                "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<plist version=\"1.0\"><dict><key>Tracks</key><dict>" +
                "<key>7</key><dict><key>Track ID</key><integer>7</integer><key>Name</key><string>Plist Song</string>" +
                "<key>Artist</key><string>Xi</string><key>Album</key><string>Plist</string><key>Genre</key><string>Jazz</string>" +
                "<key>Total Time</key><integer>185000</integer><key>Track Number</key><integer>1</integer><key>Year</key><integer>2003</integer>" +
                "<key>Date Added</key><date>2010-05-06T07:08:09Z</date><key>Play Count</key><integer>3</integer><key>Rating</key><integer>80</integer>" +
                "<key>Compilation</key><true/><key>Location</key><string>" + new Uri(mp3).AbsoluteUri + "</string></dict>" +
                "<key>8</key><dict><key>Track ID</key><integer>8</integer><key>Name</key><string>Not allowed</string>" +
                "<key>Location</key><string>" + new Uri(Path.Combine(folder, "2.m4a")).AbsoluteUri + "</string></dict>" +
                "</dict><key>Playlists</key><array/></dict></plist>");

            Assert.True(iTunes.MergeItunesIntoDB(xml, false, false, ".mp3", true));
            TestLibrary.WaitFor(() => !iTunes.ScanWorker.IsBusy);

            // Only track 7 is added.
            Assert.Equal(1, MyMusic.SongsAdded);
            MusicDB.TrackRow row = Row(mp3);
            Assert.Equal("Plist Song", row.Title);
            Assert.Equal("Jazz", row.Genre);
            // A library rating of 80 becomes 8 in the row.
            Assert.Equal(8, row.Rating);
            Assert.Equal(3, row.PlayCount);
            Assert.True(row.Compilation);
            // Total Time 185000 becomes a duration of 185 seconds.
            Assert.Equal(TimeSpan.FromSeconds(185), row.Duration);
            // The UTC Date Added is stored in local time.
            Assert.Equal(new DateTime(2010, 5, 6, 7, 8, 9, DateTimeKind.Utc).ToLocalTime(), row.DateAdded);
        }

        [Fact]
        public void LMS_import_reads_the_server_library_and_its_ratings()
        {
            Init();
            string folder = Path.Combine(Home, "Music", "LMS", "Omicron", "Server");
            // Every tag of the file is "x", so each value asserted below must come from the server
            // database.
            string mp3 = TestLibrary.MakeMp3(folder, "1.mp3", "x", "x", "x", 1, 2);
            string url = new Uri(mp3).AbsoluteUri;
            string db = Path.Combine(Home, "library.db");
            using (SqliteConnection c = new SqliteConnection("Data Source=" + db + ";Version=3"))
            {
                c.Open();
                using (SqliteCommand cmd = c.CreateCommand())
                {
                    // Track 10 has the MP3's URL. Track 11 is a .flac at a path that does not
                    // exist, so the ".mp3" filter leaves it out. Contributor role 1 links Omicron
                    // and role 2 links Pi to track 10.
                    cmd.CommandText =
                        LmsTables +
                        "INSERT INTO albums VALUES (1, 'Server Album', 0, 1);" +
                        "INSERT INTO contributors VALUES (1, 'Omicron'), (2, 'Pi');" +
                        "INSERT INTO contributor_track VALUES (1, 1, 10), (2, 2, 10);" +
                        "INSERT INTO genres VALUES (1, 'Blues');" +
                        "INSERT INTO genre_track VALUES (1, 10);" +
                        "INSERT INTO comments VALUES (10, 'from the server');" +
                        "INSERT INTO tracks VALUES (10, @url, 'Server Song', 4, 1, 201.5, 1998, 1000, 320000, 48000, 24, 0, 1262304000, 0, 1, 1);" +
                        "INSERT INTO tracks VALUES (11, 'file:///nowhere/a.flac', 'Other Type', 1, 1, 100, 1998, 1000, 0, 0, 0, 0, 0, 0, 1, 1);" +
                        "INSERT INTO track_statistics VALUES (@url, 60, 5, 1262390400);";
                    // The same @url parameter fills both the track's URL and its statistics row,
                    // which ties the rating and play count to the track.
                    cmd.Parameters.AddWithValue("@url", url);
                    cmd.ExecuteNonQuery();
                }
            }

            Assert.True(SqueezeCenterSQLite.ScanDatabase("", 0, "", "", db, false, ".mp3", true, 0, null, new ImportActions(), false, false, false));
            TestLibrary.WaitFor(() => !SqueezeCenterSQLite.ScanWorker.IsBusy);

            // Only track 10 is counted and added.
            Assert.Equal(1, SqueezeCenterSQLite.TotalScanned);
            Assert.Equal(1, MyMusic.SongsAdded);
            MusicDB.TrackRow row = Row(mp3);
            Assert.Equal("Server Song", row.Title);
            Assert.Equal("Omicron", row.Artist);
            Assert.Equal("Pi", row.Composer);
            Assert.Equal("Server Album", row.Album);
            Assert.Equal("Blues", row.Genre);
            Assert.Equal("from the server", row.Comment);
            // A server rating of 60 becomes 6 in the row, and the play count of 5 is kept.
            Assert.Equal(6, row.Rating);
            Assert.Equal(5, row.PlayCount);
            // The server's own track id, 10, is kept as external_trackid.
            Assert.Equal(10, row.external_trackid);
            Assert.Equal(48000, row.Samplerate);
            // added_time 1262304000 counts seconds since the Unix epoch in UTC. It is the instant
            // expected here, stored in local time.
            Assert.Equal(new DateTime(2010, 1, 1, 0, 0, 0, DateTimeKind.Utc).ToLocalTime(), row.DateAdded);
        }
    }
}
