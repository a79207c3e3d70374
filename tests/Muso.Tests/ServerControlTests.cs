/*
 * Runs the remote control HTTP server in-process on a free loopback port and drives it with
 * WebClient as a browser would. It checks both the pages served and what they do to the embedded
 * player and the library. Start passes a player to MusoServer.InitServer and returns the base URL.
 * Every test closes the server in finally, so a later test begins with it stopped and its port
 * refusing requests. The last test reaches the same server through the main form's toolbar button,
 * reading private fields by reflection.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using AxWMPLib;
using MP3db;
using MusoServer = ServerControl.MusoServer;
using Xunit;

namespace Muso.Tests
{
    /// <summary>
    /// The remote control server started with MusoServer.InitServer on a free port and driven
    /// over HTTP on 127.0.0.1, with the embedded player playing a library made here.
    /// </summary>
    [Collection("MP3db")]
    public class ServerControlTests
    {
        /// <summary>
        /// A temporary home of its own, separate from the PlayerTests folder; albums are still
        /// imported with PlayerTests.ImportAlbum.
        /// </summary>
        static readonly string Home = Path.Combine(Path.GetTempPath(), "remote_" + Guid.NewGuid().ToString("N"));

        static ServerControlTests()
        {
            Directory.CreateDirectory(Home);
            Environment.SetEnvironmentVariable("HOME", Home);
            MyMusic.ShowSplash = false;
            Player.ListenInterval = 100;
        }

        /// <summary>
        /// Binding to port 0 makes the OS pick an unused port, read back from LocalEndpoint; the
        /// listener is stopped again so the server can bind that number.
        /// </summary>
        static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        static string Start(Player player)
        {
            int port = FreePort();
            // A second FreePort value goes into a later argument; the player list given holds one
            // entry named Den, which GetPlayers then reports.
            MusoServer.InitServer(player, "Embedded", port, 0, 5, 0, 5, 0, 5, "127.0.0.1", FreePort(), "", "", 'M', new[] { new[] { "00%3A04", "Den" } }, "");
            return "http://127.0.0.1:" + port + "/";
        }

        /// <summary>
        /// Commands such as NextTrack and Pause go as empty text/plain POST bodies; callers ignore
        /// the returned text.
        /// </summary>
        static string Post(string url)
        {
            using (WebClient wc = new WebClient())
            {
                wc.Headers[HttpRequestHeader.ContentType] = "text/plain";
                return wc.UploadString(url, "POST", "");
            }
        }

        [Fact]
        public void A_browser_browses_an_album_plays_it_and_moves_the_player_on()
        {
            string folder = Path.Combine(Home, "Music", "Kappa", "Remote Album");
            // Tracks 1 to 3 make tracks[0..2] the tunes in album order.
            for (uint n = 1; n <= 3; n++)
                TestLibrary.MakeMp3(folder, n + ".mp3", "Kappa", "Remote Album", "Tune " + n, n, 400);
            Album album = PlayerTests.ImportAlbum(folder, "Remote Album");
            Track[] tracks = album.Tracks();

            AxWindowsMediaPlayer control = new AxWindowsMediaPlayer();
            EmbeddedPlayer player = new EmbeddedPlayer();
            player.Connect(control);
            player.StartTrackChangeListener();
            string b = Start(player);
            try
            {
                using (WebClient wc = new WebClient())
                {
                    Assert.Contains("<script>", wc.DownloadString(b));
                    Assert.Contains("\"Name\":\"Den\"", wc.DownloadString(b + "GetPlayers"));
                    Assert.Contains("\"Name\":\"Remote Album\"", wc.DownloadString(b + "BrowseAlbums"));
                    // The album id is escaped so characters such as spaces survive in the query
                    // string.
                    string albumPage = wc.DownloadString(b + "GetAlbumHTML?aid=" + Uri.EscapeDataString(album.Id));
                    // Every one of the three track names must appear somewhere in the album page.
                    Assert.Equal(3, tracks.Count(t => albumPage.Contains(t.Name)));

                    // ConfirmAdd carries no album id and acts on the album picked by ClickedAlbum,
                    // so the two requests must come in this order.
                    wc.DownloadString(b + "ClickedAlbum?aid=" + Uri.EscapeDataString(album.Id));
                    Assert.Equal("Playing Remote Album", wc.DownloadString(b + "ConfirmAdd?btn=play"));
                    // The control's URL and MusoServer.currentTrack are each waited for, as the
                    // play request returns before either is set.
                    TestLibrary.WaitFor(() => control.URL == HTMLGenerator.musoPath(tracks[0].FullPath));
                    TestLibrary.WaitFor(() => MusoServer.currentTrack == tracks[0]);

                    Post(b + "NextTrack");
                    TestLibrary.WaitFor(() => control.URL == HTMLGenerator.musoPath(tracks[1].FullPath));
                    // The now-playing page is fetched repeatedly until it names Tune 2.
                    TestLibrary.WaitFor(() => wc.DownloadString(b + "GetNPHTML").Contains("Tune 2"));
                    Assert.Same(album, MusoServer.currentAlbum);

                    wc.DownloadString(b + "SetRating?rtype=0&star=4");
                    // Four stars are stored as a Rating of 8 on tracks[1], the track playing at
                    // that moment.
                    Assert.Equal(8, tracks[1].Rating);
                    Post(b + "Pause");
                    TestLibrary.WaitFor(() => player.PlayStatus() == PlayerState.PlayerState_Paused);
                }
            }
            finally
            {
                // Closed in finally so the port is released even when an assertion failed; the
                // request after the block must then fail.
                MusoServer.Close();
                control.Dispose();
            }
            // After Close the same URL refuses connections, which WebClient reports as a
            // WebException.
            Assert.Throws<WebException>(() => new WebClient().DownloadString(b + "GetPlayers"));
        }

        [Fact]
        public void An_unknown_album_id_gets_a_404_answer()
        {
            MyMusic.InitDb(1, 0, true, false, null, null);
            // No player is given, as only the album page is requested.
            string b = Start(null);
            try
            {
                WebException e = Assert.Throws<WebException>(() => new WebClient().DownloadString(b + "GetAlbumHTML?aid=NO%20SUCH%20ALBUM"));
                // WebClient throws on a 404, so status and body are read from the exception's
                // response; the %20 in the id comes back as spaces in the message.
                HttpWebResponse r = (HttpWebResponse)e.Response;
                Assert.Equal(HttpStatusCode.NotFound, r.StatusCode);
                Assert.Equal("Album not found: NO SUCH ALBUM", new StreamReader(r.GetResponseStream()).ReadToEnd());
            }
            finally
            {
                MusoServer.Close();
            }
        }

        [Fact]
        public void The_remote_button_starts_the_server_at_the_address_shown_and_stops_it_again()
        {
            int port = FreePort();
            // The button takes its port from the saved settings, so remotePort is set before the
            // form starts.
            Muso.Properties.Settings.Default.remotePort = port;
            string b = "http://127.0.0.1:" + port + "/";

            TestLibrary.RunForm(f =>
            {
                // Reads a private BrowserForm field by name; renaming serverStatus or rcAddress
                // breaks this test only at run time.
                FieldInfo field(string name) => typeof(BrowserForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
                ToolStripButton button = (ToolStripButton)field("serverStatus").GetValue(f);
                ToolStripMenuItem address = (ToolStripMenuItem)field("rcAddress").GetValue(f);

                button.PerformClick();
                Assert.True(button.Checked);
                // The menu shows the address under the machine's .local name, while the test
                // itself connects through 127.0.0.1.
                Assert.Equal("http://" + Environment.MachineName + ".local:" + port + "/", address.Text);
                using (WebClient wc = new WebClient())
                    Assert.Contains("<script>", wc.DownloadString(b));

                // A second click stops the server, unchecks the button and clears the address.
                button.PerformClick();
                Assert.False(button.Checked);
                Assert.Equal("", address.Text);
                Assert.Throws<WebException>(() => new WebClient().DownloadString(b + "GetPlayers"));
            });
        }
    }
}
