/*
 * Plays generated MP3s through the main window's embedded player and waits on the window's thread
 * until the queue, the now-playing label or a play count reaches the expected state. Private
 * fields and handlers of BrowserForm are reached by reflection through Field and Call. The static
 * constructor sets HOME once and sets Player.ListenInterval to 100 for every test. Player settings
 * carry over between tests, so tests that switch away from the embedded player restore it in a
 * finally block. Albums are imported with PlayerTests.ImportAlbum and saved before RunForm, so the
 * window that opens loads them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MP3db;
using Xunit;

namespace Muso.Tests
{
    /// <summary>
    /// Playing from the main window through the embedded player stand-in: the queue panel, the
    /// now-playing line, playlists kept as .m3u files and the play count of a finished track; the
    /// tag playlists menu, and the rescan a tag write asks of a Squeezebox (the LMS stand-in).
    /// </summary>
    [Collection("MP3db")]
    public class PlayTests
    {
        /// <summary>
        /// Unique per run; the album folders are created under Home/Music.
        /// </summary>
        static readonly string Home = Path.Combine(Path.GetTempPath(), "play_" + Guid.NewGuid().ToString("N"));

        static PlayTests()
        {
            Directory.CreateDirectory(Home);
            Environment.SetEnvironmentVariable("HOME", Home);
            MyMusic.ShowSplash = false;
            Player.ListenInterval = 100;
        }

        static T Field<T>(BrowserForm f, string name)
        {
            return (T)typeof(BrowserForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
        }

        /// <summary>
        /// Waits on the window's own thread, letting it run what the player posts to it.
        /// </summary>
        static void Pump(Func<bool> done)
        {
            // Each check first handles pending window messages, so work the player posts to the
            // window gets done while the test waits.
            TestLibrary.WaitFor(() => { Application.DoEvents(); return done(); });
        }

        static string[] Queue(BrowserForm f)
        {
            // The names of the Track objects kept in each item's Tag, in display order.
            return Field<ListView>(f, "queue").Items.Cast<ListViewItem>().Select(i => ((Track)i.Tag).Name).ToArray();
        }

        static void Call(BrowserForm f, string method)
        {
            // For private handlers that take a sender and EventArgs; they get a null sender and
            // empty arguments.
            typeof(BrowserForm).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { null, EventArgs.Empty });
        }

        static Album PlayAlbumFolder(string name, int tracks, int frames)
        {
            // Creates files n.mp3 titled "Song n" under Kappa/name; at 192 frames per 5 seconds,
            // 400 frames is about 10 seconds and 2 is a fraction of one.
            string folder = Path.Combine(Home, "Music", "Kappa", name);
            for (uint n = 1; n <= tracks; n++)
                TestLibrary.MakeMp3(folder, n + ".mp3", "Kappa", name, "Song " + n, n, frames);
            Album album = PlayerTests.ImportAlbum(folder, name);
            // Saved so the window opened next loads the album.
            MyMusic.SaveMusicDB(true);
            // Selects the embedded player; settings carry over, so tests run later start with it
            // too.
            Properties.Settings.Default.currentPlayer = "EMBEDDEDPLAYER";
            Properties.Settings.Default.currentPlayerName = "Embedded Player";
            return album;
        }

        [Fact]
        public void A_queue_saved_as_m3u_and_cleared_comes_back_in_the_same_order_when_loaded()
        {
            // Three tracks of about 10 seconds each.
            PlayAlbumFolder("List Album", 3, 400);
            string m3u = Path.Combine(Home, "queue.m3u");
            TestLibrary.RunForm(f =>
            {
                f.PlayAlbum(MyMusic._albums.Values.Single(a => a.Name == "List Album").Id, 0);
                // The queue fills only after work posted to the window has run, hence the wait.
                Pump(() => Queue(f).Length == 3);
                // what the Save and Load buttons do once their file dialog is answered
                PlaylistManager pman = Field<PlaylistManager>(f, "pman");
                // The private playlistTracks returns the queued tracks, which WritePlaylist saves
                // to the .m3u file.
                pman.WritePlaylist((List<Track>)typeof(BrowserForm).GetMethod("playlistTracks", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, null), m3u);
                Call(f, "qClear");
                Assert.Empty(Queue(f));
                Call(f, "pPlay_Click");     // nothing queued: nothing plays
                // With the queue cleared, Play leaves the media player stopped.
                Assert.Equal(WMPLib.WMPPlayState.wmppsStopped, Field<AxWMPLib.AxWindowsMediaPlayer>(f, "axWindowsMediaPlayer1").playState);
                // Tracks read back from the file are queued one by one by database id, in file
                // order.
                foreach (Track t in pman.ReadPlaylist(m3u))
                    f.PlayTrack(t.TrackDatabaseID, true);
                Pump(() => Queue(f).Length == 3);
                // Same order as before the queue was cleared.
                Assert.Equal(new[] { "Song 1", "Song 2", "Song 3" }, Queue(f));
            });
        }

        [Fact]
        public void Playing_before_any_player_is_chosen_says_that_no_player_is_connected()
        {
            PlayAlbumFolder("Unplayed Album", 1, 2);
            // With no player chosen; the finally block restores the embedded player so later tests
            // can still play.
            Properties.Settings.Default.currentPlayer = "";
            Properties.Settings.Default.currentPlayerName = "";
            try
            {
                TestLibrary.RunForm(f =>
                {
                    f.PlayAlbum(MyMusic._albums.Values.Single(a => a.Name == "Unplayed Album").Id, 0);
                    // Checked straight after the call, with no wait, so the message must be set
                    // before PlayAlbum returns.
                    Assert.Equal("Cannot queue album : no player connected", Field<ToolStripStatusLabel>(f, "StatusLabel").Text);
                });
            }
            finally
            {
                Properties.Settings.Default.currentPlayer = "EMBEDDEDPLAYER";
                Properties.Settings.Default.currentPlayerName = "Embedded Player";
            }
        }

        [Fact]
        public void A_track_played_to_its_end_counts_a_play_and_one_skipped_early_does_not()
        {
            string folder = Path.Combine(Home, "Music", "Kappa", "Count Album");
            // 20 frames is about half a second, so track 1 ends on its own; 800 frames, about 21
            // seconds, keep tracks 2 and 3 playing while the test runs.
            TestLibrary.MakeMp3(folder, "1.mp3", "Kappa", "Count Album", "Short", 1, 20);
            TestLibrary.MakeMp3(folder, "2.mp3", "Kappa", "Count Album", "Long", 2, 800);
            TestLibrary.MakeMp3(folder, "3.mp3", "Kappa", "Count Album", "Last", 3, 800);
            PlayerTests.ImportAlbum(folder, "Count Album");
            MyMusic.SaveMusicDB(true);
            Properties.Settings.Default.currentPlayer = "EMBEDDEDPLAYER";
            Properties.Settings.Default.currentPlayerName = "Embedded Player";
            TestLibrary.RunForm(f =>
            {
                Track[] tracks = MyMusic._albums.Values.Single(a => a.Name == "Count Album").Tracks();
                // The first track's AlbumKey identifies the album to play.
                f.PlayAlbum(tracks[0].AlbumKey, 0);
                // the short first track ends by itself and the player goes on to the second
                Pump(() => Field<Label>(f, "npTrack").Text == "Kappa - Long");
                // By the time the second track is shown, the first already has its play count and
                // last-played time.
                Assert.Equal(1, tracks[0].PlayCount);
                Assert.NotNull(tracks[0].LastPlayed);
                // Skipping forward while Long has only just started.
                Call(f, "pFwd_Click");
                Pump(() => Field<Label>(f, "npTrack").Text == "Kappa - Last");
                // The skipped track's play count stays 0.
                Assert.Equal(0, tracks[1].PlayCount);
            });
        }

        [Fact]
        public void A_queue_only_enqueued_to_starts_on_Play_and_a_rated_track_keeps_its_rating_when_it_starts()
        {
            string folder = Path.Combine(Home, "Music", "Kappa", "Rated Album");
            TestLibrary.MakeMp3(folder, "1.mp3", "Kappa", "Rated Album", "Unrated", 1, 20);
            TestLibrary.MakeMp3(folder, "2.mp3", "Kappa", "Rated Album", "Four Stars", 2, 400);
            // The second track gets rating 8 in memory, before the save, so the saved library
            // holds it.
            PlayerTests.ImportAlbum(folder, "Rated Album").Tracks()[1].Rating = 8;
            MyMusic.SaveMusicDB(true);
            Properties.Settings.Default.currentPlayer = "EMBEDDEDPLAYER";
            Properties.Settings.Default.currentPlayerName = "Embedded Player";
            TestLibrary.RunForm(f =>
            {
                Track[] tracks = MyMusic._albums.Values.Single(a => a.Name == "Rated Album").Tracks();
                // as Load Playlist queues the tracks of a file
                foreach (Track t in tracks)
                    f.PlayTrack(t.TrackDatabaseID, true);
                Pump(() => Queue(f).Length == 2);
                Call(f, "pPlay_Click");
                // the first ends by itself; the rating panel then goes from its 0 to the second's 8
                Pump(() => Field<Label>(f, "npTrack").Text == "Kappa - Four Stars");
                // The rating is still 8 after the track started.
                Assert.Equal(8, tracks[1].Rating);
            });
        }

        [Fact]
        public void The_tag_playlists_menu_lists_the_tags_in_use()
        {
            // This test imports nothing, so "#Party" must come from the library the window loads.
            TestLibrary.RunForm(f =>
            {
                ToolStripMenuItem m = Field<ToolStripMenuItem>(f, "tagbasedPlaylistsToolStripMenuItem");
                // The submenu is filled by its DropDownOpening handler, called here directly with
                // the menu item as sender.
                typeof(BrowserForm).GetMethod("tagbasedPlaylistsToolStripMenuItem_DropDownOpening", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { m, EventArgs.Empty });
                Assert.Contains("#Party", m.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
            });
        }

        [Fact]
        public void Tags_written_for_an_album_on_the_Squeezebox_ask_the_server_to_rescan_its_folder()
        {
            PlayAlbumFolder("Rescan Album", 1, 2);
            // A local LMS server with a player named "Den"; port 0 lets the system choose a free
            // port, and Start returns it for the settings.
            LmsServer.Program lms = new LmsServer.Program("Den");
            Properties.Settings.Default.ssHost = "127.0.0.1";
            Properties.Settings.Default.ssPort = lms.Start(0);
            Properties.Settings.Default.currentPlayer = "SQUEEZEBOX";
            // The current player name matches the server's player, "Den".
            Properties.Settings.Default.currentPlayerName = "Den";
            try
            {
                TestLibrary.RunForm(f =>
                {
                    // what the write leaves for its completion: the album and one file changed
                    typeof(BrowserForm).GetField("tagsAlbum", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(f, MyMusic._albums.Values.Single(a => a.Name == "Rescan Album"));
                    // tagsAlbum and changedCount are set to what a finished write leaves, then the
                    // completion handler is called directly with no result, no error and no
                    // cancellation.
                    typeof(BrowserForm).GetField("changedCount", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(f, 1);
                    typeof(BrowserForm).GetMethod("ew_RunWorkerCompleted2", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { null, new System.ComponentModel.RunWorkerCompletedEventArgs(null, null, false) });
                });
            }
            finally
            {
                // Only currentPlayer is restored; host, port and player name stay as set above.
                Properties.Settings.Default.currentPlayer = "EMBEDDEDPLAYER";
            }
            // Exactly one rescan reached the server, for the album's folder path.
            Assert.Equal(new[] { Path.Combine(Home, "Music", "Kappa", "Rescan Album") }, lms.Rescans);
        }

        [Fact]
        public void Playing_an_album_from_its_page_queues_its_tracks_in_order_and_names_the_first_as_playing()
        {
            string folder = Path.Combine(Home, "Music", "Kappa", "Queue Album");
            // Three tracks of 200 frames, about 5 seconds each.
            for (uint n = 1; n <= 3; n++)
                TestLibrary.MakeMp3(folder, n + ".mp3", "Kappa", "Queue Album", "Song " + n, n, 200);
            Album album = PlayerTests.ImportAlbum(folder, "Queue Album");
            MyMusic.SaveMusicDB(true);
            Properties.Settings.Default.currentPlayer = "EMBEDDEDPLAYER";
            Properties.Settings.Default.currentPlayerName = "Embedded Player";

            TestLibrary.RunForm(f =>
            {
                f.PlayAlbum(MyMusic._albums.Values.Single(a => a.Name == "Queue Album").Id, 0);
                Pump(() => Queue(f).Length == 3);
                Assert.Equal(new[] { "Song 1", "Song 2", "Song 3" }, Queue(f));
                // The now-playing label is filled after the queue, so it gets a wait of its own.
                Pump(() => Field<Label>(f, "npTrack").Text != "");
                // Shows the first track as "artist - title".
                Assert.Equal("Kappa - Song 1", Field<Label>(f, "npTrack").Text);
            });
        }
    }
}
