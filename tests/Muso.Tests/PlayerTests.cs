/*
 * Builds small albums from generated MP3 files under a temporary home, imports them into the
 * shared MP3db library, and checks the players that play them. The static constructor runs before
 * any test here. It points HOME at the temporary folder and sets the players' listen interval.
 * ImportAlbum is shared with the server control tests. Each test writes its files and imports
 * them, then hands the album id to a player or to the Player track-selection helpers. It waits on
 * queued events instead of fixed sleeps.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using AxWMPLib;
using MP3db;
using Xunit;

namespace Muso.Tests
{
    /// <summary>
    /// Players playing albums of a library imported from files made here: the Squeezebox player
    /// against the LMS stand-in, the embedded player with the media player stand-in, and which
    /// tracks a disc or a track group stands for.
    /// </summary>
    [Collection("MP3db")]
    public class PlayerTests
    {
        /// <summary>
        /// A new folder name for every run keeps files from earlier runs out of the import; the
        /// other class in this collection uses its own prefix.
        /// </summary>
        static readonly string Home = Path.Combine(Path.GetTempPath(), "player_" + Guid.NewGuid().ToString("N"));

        static PlayerTests()
        {
            Directory.CreateDirectory(Home);
            // HOME is a process-wide variable, so whichever test class's static constructor runs
            // last decides where code reading it resolves.
            Environment.SetEnvironmentVariable("HOME", Home);
            // Keeps the splash screen from being shown while tests run.
            MyMusic.ShowSplash = false;
            // A static setting, so every player created afterwards uses this listen interval.
            Player.ListenInterval = 100;
        }

        /// <summary>
        /// Imports the folder with the folder scanner, collates, and gives the album of that name.
        /// </summary>
        internal static Album ImportAlbum(string folder, string albumName)
        {
            // InitDb runs before every import, so the scan and collation always work on a library
            // opened with the same arguments.
            MyMusic.InitDb(1, 0, true, false, null, null);
            // Equivalences is created only when absent, so one set up by an earlier test is kept.
            if (MyMusic.Equivalences == null)
                MyMusic.Equivalences = new Equivalences();
            // A true result from ScanFolders only means the scan started; the tracks are read on
            // ScanWorker, so the next line waits until it is no longer busy.
            Assert.True(MP3Scanner.ScanFolders(new List<DirectoryInfo2> { new DirectoryInfo2(new DirectoryInfo(folder), false) },
                false, false, ".mp3", false, false, false, 0, new ImportActions()));
            TestLibrary.WaitFor(() => !MP3Scanner.ScanWorker.IsBusy);
            // Collation has to come after the finished scan, since the album is looked up in
            // _albums only afterwards.
            MyMusic.CollateAlbums(1, 0);
            // Single fails the test if no album or more than one album has this name, so each test
            // uses an album name of its own.
            return MyMusic._albums.Values.Single(a => a.Name == albumName);
        }

        [Fact]
        public void Squeezebox_player_plays_an_album_in_order_and_reports_the_track_playing()
        {
            string folder = Path.Combine(Home, "Music", "Eta", "Squeeze Album");
            // Track numbers 1 to 3 match the file names, so album order can be checked against
            // 1.mp3, 2.mp3, 3.mp3.
            for (uint n = 1; n <= 3; n++)
                TestLibrary.MakeMp3(folder, n + ".mp3", "Eta", "Squeeze Album", "Song " + n, n, 4);
            Album album = ImportAlbum(folder, "Squeeze Album");
            Track[] tracks = album.Tracks();

            LmsServer.Program lms = new LmsServer.Program("Den");
            // Start(0) returns the port actually in use, which every client call below connects
            // to.
            int port = lms.Start(0);
            string[][] sp;
            // IsAvailable fills sp with one row per player, and column 1 holds the player name.
            Assert.True(SlimServerPlayer.IsAvailable("127.0.0.1", port, "", "", out sp));
            Assert.Equal("Den", sp[0][1]);

            SlimServerPlayer player = new SlimServerPlayer();
            player.Connect("127.0.0.1", port, "", "", "Den", out sp);
            Assert.True(player.IsConnected());
            ConcurrentQueue<string> playing = new ConcurrentQueue<string>();
            ConcurrentQueue<string> played = new ConcurrentQueue<string>();
            ConcurrentQueue<string> added = new ConcurrentQueue<string>();
            // Timeline entries are dropped so the queue holds only track paths; concurrent queues
            // are used because the handlers may run off the test thread.
            player.TrackPlaying += (s, e) => { if (e.Path != "<timeline>") playing.Enqueue(e.Path); };
            player.TrackPlayed += (s, e) => played.Enqueue(e.Path);
            // Each addition is recorded as status plus track name, which gives the "Playing …" and
            // "Queued …" strings checked below.
            player.PlaylistTrackAdded += (s, e) => added.Enqueue(e.Status + " " + e.Track.Name);
            player.StartTrackChangeListener();
            try
            {
                player.PlayAlbum(album.Id, false, false, false);
                // The additions arrive asynchronously, so the comparison waits until all three are
                // in.
                TestLibrary.WaitFor(() => added.Count == 3);
                Assert.Equal(new[] { "Playing Song 1", "Queued Song 2", "Queued Song 3" }, added.ToArray());
                LmsServer.Player den = lms.Players[0];
                // Playlist entries are compared by what follows their last '/', e.g. ".../Squeeze
                // Album/2.mp3" gives "2.mp3"; this also checks they follow track order.
                Assert.Equal(new[] { "1.mp3", "2.mp3", "3.mp3" }, den.Playlist.Select(u => u.Substring(u.LastIndexOf('/') + 1)).ToArray());
                Assert.Equal("play", den.Mode);

                // Paths are compared in musoPath form, the form TrackPlaying reports.
                TestLibrary.WaitFor(() => playing.Contains(HTMLGenerator.musoPath(tracks[0].FullPath)));
                player.Forward();
                TestLibrary.WaitFor(() => playing.Contains(HTMLGenerator.musoPath(tracks[1].FullPath)));
                // Once Forward has moved play to track 2, track 1 must already have been reported
                // as played.
                Assert.Contains(HTMLGenerator.musoPath(tracks[0].FullPath), played);
                // GetTrackFromPath maps the last reported path back to the same Track object the
                // album returned.
                Assert.Same(tracks[1], Helper.GetTrackFromPath(playing.Last()));
            }
            finally
            {
                // Disposed in finally so a failing assertion still releases the player.
                player.Dispose();
            }
        }

        [Fact]
        public void Embedded_player_plays_the_album_on_to_the_next_track_at_the_end_of_one()
        {
            string folder = Path.Combine(Home, "Music", "Theta", "Embedded Album");
            TestLibrary.MakeMp3(folder, "1.mp3", "Theta", "Embedded Album", "First", 1, 20);
            TestLibrary.MakeMp3(folder, "2.mp3", "Theta", "Embedded Album", "Second", 2, 200);
            Album album = ImportAlbum(folder, "Embedded Album");
            Track[] tracks = album.Tracks();

            // The player's output goes to this control, and the test reads its URL to see which
            // file was opened.
            AxWindowsMediaPlayer control = new AxWindowsMediaPlayer();
            EmbeddedPlayer player = new EmbeddedPlayer();
            player.Connect(control);
            ConcurrentQueue<string> playing = new ConcurrentQueue<string>();
            player.TrackPlaying += (s, e) => { if (e.Path != "<timeline>") playing.Enqueue(e.Path); };
            player.StartTrackChangeListener();
            try
            {
                player.PlayAlbum(album.Id, false, false, false);
                TestLibrary.WaitFor(() => playing.Contains(HTMLGenerator.musoPath(tracks[0].FullPath)));
                // Checked right after the first track is reported, while it is still playing.
                Assert.Equal(PlayerState.PlayerState_PlayingEnabled, player.PlayStatus());
                // the first track lasts about half a second; the control then ends it and the
                // player opens the second
                TestLibrary.WaitFor(() => playing.Contains(HTMLGenerator.musoPath(tracks[1].FullPath)));
                // The control's URL now holds the second track's musoPath, so the player advanced
                // it without any call from the test.
                Assert.Equal(HTMLGenerator.musoPath(tracks[1].FullPath), control.URL);

                player.Pause();
                Assert.Equal(PlayerState.PlayerState_Paused, player.PlayStatus());
            }
            finally
            {
                // The player is disposed before the control it was connected to.
                player.Dispose();
                control.Dispose();
            }
        }

        [Fact]
        public void A_disc_or_a_track_group_plays_its_own_tracks_in_album_order()
        {
            string folder = Path.Combine(Home, "Music", "Iota", "Grouped Album");
            TestLibrary.MakeMp3(folder, "a.mp3", "Iota", "Grouped Album", "Allegro", 1, 2, 1, "Suite::Allegro");
            TestLibrary.MakeMp3(folder, "b.mp3", "Iota", "Grouped Album", "Adagio", 2, 2, 1, "Suite::Adagio");
            TestLibrary.MakeMp3(folder, "c.mp3", "Iota", "Grouped Album", "Encore", 3, 2, 1, "Encore");
            TestLibrary.MakeMp3(folder, "d.mp3", "Iota", "Grouped Album", "Finale", 2, 2, 2, "=Hidden \"Part\"");
            // Files d and e are written with the higher track number first, so getting Opening
            // before Finale shows the tracks are ordered by track number, not by file or write
            // order.
            TestLibrary.MakeMp3(folder, "e.mp3", "Iota", "Grouped Album", "Opening", 1, 2, 2, "=Hidden \"Part\"");
            Album album = ImportAlbum(folder, "Grouped Album");

            Assert.Equal(new[] { "Opening", "Finale" }, Player.DiskTracks(album.Id, 2).Select(t => t.Name));
            // "Suite" matches the two "Suite::" groups, but not Encore, whose group has no such
            // prefix.
            Assert.Equal(new[] { "Allegro", "Adagio" }, Player.TrackGroupTracks(album.Id, "Suite").Select(t => t.Name));
            // the id as the album page writes it: quotes and the leading "=" left out
            Assert.Equal(new[] { "Opening", "Finale" }, Player.TrackGroupTracks(album.Id, "Hidden Part").Select(t => t.Name));
            // An empty group id matches no track, even though every file was given a group.
            Assert.Empty(Player.TrackGroupTracks(album.Id, ""));
            // The numbers between the '|' signs are positions in album order counted from 0: with
            // the order Allegro, Adagio, Encore, Opening, Finale, positions 1 and 3 give Adagio
            // and Opening.
            Assert.Equal(new[] { "Adagio", "Opening" }, Player.ListedTracks("|1|3|", album.Id).Select(t => t.Name));
        }
    }
}
