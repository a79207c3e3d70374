/*
 * Drives the main window's imports as a user would and checks what they leave behind: the status
 * line, the track and album tables, the grid, and the files or playlists they export. Each test
 * opens a window with TestLibrary.RunForm and points worker completions at that window's thread.
 * It starts an import by calling a private handler through Call, pumps messages in WaitImport
 * until the form's importing flag clears, and then reads private state through Field. The workers
 * and Properties.Settings.Default are static and shared, so every window takes its handlers off on
 * close through Detach, and the quick-scan test puts back the watch folders and tagMaster it
 * changed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using MP3db;
using Xunit;

namespace Muso.Tests
{
    /// <summary>
    /// Imports started from the main window as its buttons and a dropped folder start them, with
    /// the status line, the library and the grid they leave.
    /// </summary>
    [Collection("MP3db")]
    public class ImportFormTests
    {
        /// <summary>
        /// Each run gets its own folder under the temp path, so files made by earlier runs are
        /// never scanned.
        /// </summary>
        static readonly string Home = Path.Combine(Path.GetTempPath(), "importform_" + Guid.NewGuid().ToString("N"));

        static ImportFormTests()
        {
            // as Program does before the main window: the settings are set up (and, under Mono, kept)
            MusoSettings.Setup();
        }

        static object Call(BrowserForm f, string method, params object[] args)
        {
            // Picks the overload from the runtime types of the arguments, so no argument may be
            // null. A lone array has to be cast to object by the caller, or params would spread it
            // into separate arguments. With no arguments the parameterless overload is chosen.
            return typeof(BrowserForm).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null,
                args.Select(a => a.GetType()).ToArray(), null).Invoke(f, args);
        }

        static T Field<T>(BrowserForm f, string name)
        {
            // Reads a private instance field of the form. The cast throws if the field holds
            // another type.
            return (T)typeof(BrowserForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
        }

        /// <summary>
        /// Mono posts every worker's completion to one control made by the first UI thread of the
        /// process; each test's window has a thread of its own, so that control is made anew on it.
        /// </summary>
        static void PostsToThisThread()
        {
            // The control gets its handle on the calling thread, which is the current window's
            // thread, so work posted through it runs where WaitImport pumps messages.
            Control c = new Control();
            c.CreateControl();
            typeof(WindowsFormsSynchronizationContext).GetField("invoke_control", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, c);
        }

        /// <summary>
        /// The workers are static and the program has one window: a test's window leaves them
        /// without its handlers, as if it had never been, for the next test's window.
        /// </summary>
        static void Detach(BrowserForm f)
        {
            // A worker not yet made by its importer is null and is skipped.
            foreach (BackgroundWorker w in new[] { MP3Scanner.ScanWorker, iTunes.ScanWorker, SqueezeCenterSQLite.ScanWorker })
            {
                if (w == null)
                    continue;
                // CreateDelegate builds a delegate with the same target and method as the one the
                // form subscribed, so -= finds and removes it. Removing a handler that was never
                // added does nothing, which is why all three completion handlers are tried on
                // every worker.
                w.ProgressChanged -= (ProgressChangedEventHandler)Delegate.CreateDelegate(typeof(ProgressChangedEventHandler), f, "ScanWorker_ProgressChanged");
                foreach (string h in new[] { "FileScanWorker_RunWorkerCompleted", "iTunesScanWorker_RunWorkerCompleted", "ScanWorker_RunWorkerCompleted" })
                    w.RunWorkerCompleted -= (RunWorkerCompletedEventHandler)Delegate.CreateDelegate(typeof(RunWorkerCompletedEventHandler), f, h);
            }
        }

        /// <summary>
        /// Lets the form run (progress, completion handler, reload) until the import is over.
        /// </summary>
        static void WaitImport(BrowserForm f)
        {
            // Allows 30 seconds; after that the assertion below fails the test instead of letting
            // it hang.
            DateTime end = DateTime.Now.AddSeconds(30);
            while (Field<bool>(f, "importing") && DateTime.Now < end)
            {
                // The worker's progress and completion are posted to this thread and run only
                // while messages are pumped, so importing clears only inside this loop.
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            Assert.False(Field<bool>(f, "importing"), "the import did not end");
        }

        /// <summary>
        /// The status line's text when the import ended (later reloads write their own).
        /// </summary>
        static string ImportStatus(BrowserForm f, string start)
        {
            // Last throws if no entry starts with the prefix, which also fails the test when the
            // import never wrote its summary.
            return ((IEnumerable<StatusHistory>)Field<List<StatusHistory>>(f, "statusHistory")).Last(h => h.text.StartsWith(start)).text;
        }

        static MusicDB.TrackRow Row(string path)
        {
            // The track is looked up by its last folder and file name, the two keys taken from the
            // path; a path never imported gives null.
            string[] keys = CustomFunctions.Pathing.GetKeysFromPath(path);
            return MyMusic.MusicDatabase.Track.FindByLastFolderFileName(keys[0], keys[1]);
        }

        /// <summary>
        /// A server library database with the tables the importer reads: one album, its tracks by
        /// URL, and their TrackStat rating and play count.
        /// </summary>
        static void MakeLmsDb(string db, string[] files, string[] titles, int[] ratings, int[] plays, long lastPlayed)
        {
            // Removes any database left from an earlier call, so a second call builds the tables
            // afresh with the new values.
            Directory.CreateDirectory(Path.GetDirectoryName(db));
            File.Delete(db);
            using (SqliteConnection c = new SqliteConnection("Data Source=" + db + ";Version=3"))
            {
                c.Open();
                using (SqliteCommand cmd = c.CreateCommand())
                {
                    cmd.CommandText =
                        ImportTests.LmsTables +
                        "INSERT INTO albums VALUES (1, 'Served', 0, 1);" +
                        "INSERT INTO contributors VALUES (1, 'Upsilon');" +
                        "INSERT INTO genres VALUES (1, 'Zydeco');";
                    cmd.ExecuteNonQuery();
                    for (int i = 0; i < files.Length; i++)
                    {
                        // The values fill the tracks columns of LmsTables in order: the track
                        // number repeats the id, then disc 1, 60 seconds, year 2001, size,
                        // bitrate, sample rate and size, three zero times, album 1 and audio 1.
                        // Statistics are keyed by the same file URL.
                        cmd.CommandText = "INSERT INTO tracks VALUES (@id, @url, @title, @id, 1, 60, 2001, 1000, 320000, 44100, 16, 0, 0, 0, 1, 1);" +
                            "INSERT INTO contributor_track VALUES (1, 1, @id); INSERT INTO genre_track VALUES (1, @id);" +
                            "INSERT INTO track_statistics VALUES (@url, @rating, @plays, @played);";
                        cmd.Parameters.Clear();
                        cmd.Parameters.AddWithValue("@id", i + 1);
                        // The URL is the file's own absolute file URI, so the importer can match
                        // the server's row to the file on disk.
                        cmd.Parameters.AddWithValue("@url", new Uri(files[i]).AbsoluteUri);
                        cmd.Parameters.AddWithValue("@title", titles[i]);
                        cmd.Parameters.AddWithValue("@rating", ratings[i]);
                        cmd.Parameters.AddWithValue("@plays", plays[i]);
                        cmd.Parameters.AddWithValue("@played", lastPlayed);
                        cmd.ExecuteNonQuery();
                    }
                }
            }
        }

        [Fact]
        public void A_folder_dropped_on_the_window_is_imported_into_albums_and_the_grid()
        {
            string root = Path.Combine(Home, "Dropped");
            TestLibrary.MakeMp3(Path.Combine(root, "Rho", "Upper"), "1.mp3", "Rho", "Upper", "U1", 1, 2);
            TestLibrary.MakeMp3(Path.Combine(root, "Rho", "Upper"), "2.mp3", "Rho", "Upper", "U2", 2, 2);
            TestLibrary.MakeMp3(Path.Combine(root, "Sigma", "Lower"), "1.mp3", "Sigma", "Lower", "L1", 1, 2);
            TestLibrary.MakeMp3(Path.Combine(root, "Loose"), "1.mp3", "Tau", null, "No Album", 1, 2);
            // A .mid file in a music folder, which the status below expects to be neither parsed
            // nor counted as an error.
            File.WriteAllText(Path.Combine(root, "Loose", "notes.mid"), "not a type the setting allows");

            string status = null;
            List<string> gridTitles = null;
            TestLibrary.RunForm(f =>
            {
                PostsToThisThread();
                f.FormClosed += (o, e) => Detach(f);
                // DropFolders takes a string array, so it is cast to object to pass it as one
                // argument.
                Call(f, "DropFolders", (object)new[] { root });
                WaitImport(f);
                status = ImportStatus(f, "Completed Folder Scan");
                // The grid has been reloaded once the import ends, so it already shows the new
                // titles.
                gridTitles = Field<DataGridView>(f, "mdbView").Rows.Cast<DataGridViewRow>().Select(r => r.Cells["Title"].Value.ToString()).ToList();
            });

            // Four songs: two in Upper, one in Lower and one without an album; notes.mid counts
            // nowhere.
            Assert.Equal("Completed Folder Scan: 4 songs parsed, 4 new songs added, 0 songs updated, 0 errors, 0 albums marked as compilations", status);
            Assert.Subset(new HashSet<string>(gridTitles), new HashSet<string> { "U1", "U2", "L1", "No Album" });
            // The albums are built from the library after the import, so the album without a name
            // adds nothing to these two counts.
            Assert.Equal(2, MyMusic._albums.Values.Single(a => a.Name == "Upper").TrackCount);
            Assert.Equal(1, MyMusic._albums.Values.Single(a => a.Name == "Lower").TrackCount);
        }
    
        [Fact]
        public void Quick_scan_takes_the_quick_check_watch_folders_and_skips_unchanged_files()
        {
            string quick = Path.Combine(Home, "Watched", "Quick");
            string deep = Path.Combine(Home, "Watched", "DeepOnly");
            string one = TestLibrary.MakeMp3(quick, "1.mp3", "Phi", "Watched", "W1", 1, 2);
            TestLibrary.MakeMp3(quick, "2.mp3", "Phi", "Watched", "W2", 2, 2);
            TestLibrary.MakeMp3(deep, "1.mp3", "Chi", "Deep", "D1", 1, 2);
            // The two rows differ only in the last flag, and the assertions below expect the
            // folder whose flag is false to be left out of the quick import.
            Watches.WatchFoldersDataTable watched = MP3Scanner.MusicFolders.WatchFolders;
            watched.AddWatchFoldersRow(quick, true, true);
            watched.AddWatchFoldersRow(deep, true, false);

            Properties.Settings.Default.tagMaster = true;   // the file's tags win over the library's
            List<string> statuses = new List<string>();
            try
            {
                TestLibrary.RunForm(f =>
                {
                    PostsToThisThread();
                    f.FormClosed += (o, e) => Detach(f);
                f.FormClosed += (o, e) => Detach(f);
                    // Three runs: a first import, an unchanged rerun, and a rerun after one file's
                    // tag has changed.
                    for (int i = 0; i < 3; i++)
                    {
                        if (i == 2)
                        {
                            // a changed tag is read again
                            TagLibWrapper.TagWrapper w = new TagLibWrapper.TagWrapper(one);
                            w.Title = "W1 again";
                            w.Save();
                            // The write time is moved a minute ahead so the quick check sees the
                            // file as written since its import, even when the save lands in the
                            // same timestamp tick.
                            File.SetLastWriteTime(one, DateTime.Now.AddMinutes(1));
                        }
                        Call(f, "importQFb_Click", f, EventArgs.Empty);
                        WaitImport(f);
                        statuses.Add(ImportStatus(f, "Completed Folder Scan"));
                    }
                });
            }
            finally
            {
                // The watch folders and tagMaster are shared by all tests and are put back even
                // when an assertion inside the window fails.
                watched.Clear();
                Properties.Settings.Default.tagMaster = false;
            }

            Assert.Equal("Completed Folder Scan: 2 songs parsed, 2 new songs added, 0 songs updated, 0 errors, 0 albums marked as compilations", statuses[0]);
            // On the second run both files are still counted as parsed, but nothing is added or
            // updated.
            Assert.Equal("Completed Folder Scan: 2 songs parsed, 0 new songs added, 0 songs updated, 0 errors, 0 albums marked as compilations", statuses[1]);
            // Only the retagged file is updated; with tagMaster on, its new title replaces the one
            // in the library.
            Assert.Equal("Completed Folder Scan: 2 songs parsed, 0 new songs added, 1 songs updated, 0 errors, 0 albums marked as compilations", statuses[2]);
            // The folder whose quick-check flag is false never reaches the library.
            Assert.Null(Row(Path.Combine(deep, "1.mp3")));
            Assert.Equal("W1 again", Row(one).Title);
        }

        [Fact]
        public void An_LMS_library_is_imported_its_TrackStat_read_again_and_playlists_exported_to_the_server()
        {
            string folder = Path.Combine(Home, "Served", "Upsilon");
            string[] files = { TestLibrary.MakeMp3(folder, "1.mp3", "x", "x", "x", 1, 2), TestLibrary.MakeMp3(folder, "2.mp3", "x", "x", "x", 2, 2) };
            string db = Path.Combine(Home, "lms-127.0.0.1", "library.db");
            MakeLmsDb(db, files, new[] { "Top", "Low" }, new[] { 100, 40 }, new[] { 7, 1 }, 0);
            LmsServer.Program lms = new LmsServer.Program();
            Properties.Settings.Default.ssHost = "127.0.0.1";
            // The test server is started and its returned port becomes the port the import
            // connects to.
            Properties.Settings.Default.ssPort = lms.Start(0);
            Properties.Settings.Default.DbPath = Path.Combine(Home, "lms-<host>", "library.db");
            Properties.Settings.Default.playlistsFolder = Path.Combine(Home, "playlists-<host>");
            // With ratings on a ten-point scale, 9 matches the 4.5 stars that the playlist comment
            // below requires.
            Properties.Settings.Default.remoteGenreStars = 9;

            string imported = null, trackStat = null;
            string top = null, low = null;
            TestLibrary.RunForm(f =>
            {
                PostsToThisThread();
                f.FormClosed += (o, e) => Detach(f);
                Call(f, "importSSb_Click", f, EventArgs.Empty);
                WaitImport(f);
                imported = ImportStatus(f, "Completed LMS Scan");
                // The tags of the files themselves are all "x", so every value checked here has to
                // come from the server database.
                top = Row(files[0]).Title + " " + Row(files[0]).Artist + " " + Row(files[0]).Album + " " + Row(files[0]).Genre + " " + Row(files[0]).Rating + " " + Row(files[0]).PlayCount;

                // the server's titles change and its ratings move, played there since: TrackStat
                // takes only the ratings and play counts
                MakeLmsDb(db, files, new[] { "Top renamed", "Low renamed" }, new[] { 40, 100 }, new[] { 8, 2 },
                    (long)(DateTime.UtcNow.AddHours(1) - new DateTime(1970, 1, 1)).TotalSeconds);
                // At the second import the server's statistics are an hour ahead of now, so they
                // count as newer than the library's.
                Call(f, "quickImportTrackstat_Click", f, EventArgs.Empty);
                WaitImport(f);
                trackStat = ImportStatus(f, "Completed LMS Scan");
                // Only the title is kept from the first import; the rating and play count come
                // from the new statistics.
                low = Row(files[1]).Title + " " + Row(files[1]).Rating + " " + Row(files[1]).PlayCount;

                // Exports after the TrackStat import, so the new ratings decide which files go
                // into the playlist.
                Call(f, "exportLMSPlaylists");
            });

            Assert.Equal("Completed LMS Scan: 2 songs parsed, 2 new songs added, 0 songs updated", imported);
            // The server rating of 100 is stored as 10, a tenth of it, beside the play count of 7.
            Assert.Equal("Top Upsilon Served Zydeco 10 7", top);
            Assert.Equal("Completed LMS Scan: 2 songs parsed, 0 new songs added, 2 songs updated", trackStat);
            // The second file's rating went from 40 to 100, which is stored as 10, with 2 plays;
            // the renamed title is ignored.
            Assert.Equal("Low 10 2", low);
            // genre lists of fewer than 15 tracks go into $OTHERS; only tracks of 4.5 stars and up
            string[] m3u = File.ReadAllLines(Path.Combine(Home, "playlists-127.0.0.1", "$OTHERS.m3u"));
            // After TrackStat the second file is rated 10 and meets the 9 of remoteGenreStars,
            // while the first is rated 4 and does not.
            Assert.Contains(files[1], m3u);
            Assert.DoesNotContain(files[0], m3u);
            // The export has to ask the server to rescan its playlists.
            Assert.Contains("rescan playlists", lms.Rescans);
        }

        [Fact]
        public void An_iTunes_library_file_is_imported_and_its_star_playlists_exported_to_iTunes()
        {
            string folder = Path.Combine(Home, "iTunes", "Omega");
            string[] files = { TestLibrary.MakeMp3(folder, "1.mp3", "x", "x", "x", 1, 2), TestLibrary.MakeMp3(folder, "2.mp3", "x", "x", "x", 2, 2) };
            Func<int, string> entry = i => "<key>" + i + "</key><dict><key>Name</key><string>Song " + i + "</string><key>Artist</key><string>Omega</string>" +
                "<key>Album</key><string>Plist</string><key>Rating</key><integer>" + (i == 0 ? 100 : 40) + "</integer><key>Play Count</key><integer>" + (i + 5) +
                "</integer><key>Location</key><string>" + new Uri(files[i]).AbsoluteUri.Replace("file:///", "file://localhost/") + "</string></dict>";
            Properties.Settings.Default.xmlPath = Path.Combine(Home, "iTunes", "iTunes Music Library.xml");
            File.WriteAllText(Properties.Settings.Default.xmlPath, "<?xml version=\"1.0\" encoding=\"UTF-8\"?><plist version=\"1.0\"><dict><key>Tracks</key><dict>" +
                entry(0) + entry(1) + "</dict><key>Playlists</key><array/></dict></plist>");

            string status = null, row = null;
            TestLibrary.RunForm(f =>
            {
                PostsToThisThread();
                f.FormClosed += (o, e) => Detach(f);
                Call(f, "importITb_Click", f, EventArgs.Empty);
                WaitImport(f);
                status = ImportStatus(f, "Completed iTunes Scan");
                row = Row(files[0]).Title + " " + Row(files[0]).Album + " " + Row(files[0]).Rating + " " + Row(files[0]).PlayCount;
                // Exports the star playlists to iTunes after the import, while the ratings it set
                // are in the library.
                Call(f, "allToolStripMenuItem_Click", f, EventArgs.Empty);
            });

            Assert.Equal("Completed iTunes Scan: 2 songs parsed, 2 new songs added, 0 songs updated, 0 errors", status);
            // Song 0 was rated 100, which is stored as 10, and has 0 + 5 plays.
            Assert.Equal("Song 0 Plist 10 5", row);
            iTunesLib.IITTrackCollection list = new iTunesLib.iTunesApp().LibrarySource.Playlists.get_ItemByName("muso 5 stars").Tracks;
            // The iTunes track collection is indexed from 1, so the range runs from 1 to Count.
            List<string> exported = Enumerable.Range(1, list.Count).Select(i => list[i].Location).ToList();
            // Paths are compared in the form musoPath gives, the same form the export writes.
            Assert.Contains(HTMLGenerator.musoPath(files[0]), exported);
            Assert.DoesNotContain(HTMLGenerator.musoPath(files[1]), exported);
        }

        [Fact]
        public void Imports_that_end_at_once_are_told_in_the_status_line_and_leave_no_progress_panel()
        {
            // Every source is made unusable: the library file does not exist, the LMS host is
            // empty, and the dropped folder holds nothing.
            Properties.Settings.Default.xmlPath = Path.Combine(Home, "nowhere", "iTunes Music Library.xml");
            Properties.Settings.Default.ssHost = "";
            Properties.Settings.Default.DbPath = Path.Combine(Home, "nowhere", "library.db");
            Properties.Settings.Default.tagMaster = false;
            string itunes = null, lms = null, empty = null;
            List<bool> panel = new List<bool>();
            TestLibrary.RunForm(f =>
            {
                PostsToThisThread();
                f.FormClosed += (o, e) => Detach(f);
                Call(f, "importITb_Click", f, EventArgs.Empty);
                WaitImport(f);
                // A failed import leaves its message in the status label itself, so it is read
                // there rather than from the history.
                itunes = Field<ToolStripStatusLabel>(f, "StatusLabel").Text;
                panel.Add(Field<Control>(f, "processPanel").Visible);
                Call(f, "importSSb_Click", f, EventArgs.Empty);
                WaitImport(f);
                lms = Field<ToolStripStatusLabel>(f, "StatusLabel").Text;
                panel.Add(Field<Control>(f, "processPanel").Visible);
                // a folder holding no music
                Call(f, "DropFolders", (object)new[] { Directory.CreateDirectory(Path.Combine(Home, "Empty")).FullName });
                WaitImport(f);
                empty = ImportStatus(f, "Completed Folder Scan");
                panel.Add(Field<Control>(f, "processPanel").Visible);
            });
            // After each of the three imports, whether it failed or found nothing, the progress
            // panel is hidden again.
            Assert.Equal(new[] { false, false, false }, panel);
            Assert.StartsWith("Completed Folder Scan: 0 songs parsed", empty);
            Assert.StartsWith("iTunes import failed: ", itunes);
            // The iTunes failure message names the missing library file.
            Assert.Contains("iTunes Music Library.xml", itunes);
            Assert.StartsWith("LMS import failed: ", lms);
        }
    }
}
