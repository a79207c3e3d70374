/*
 * Drives SlimServerAPI against an in-process LmsServer.Program that simulates a server with two
 * players. The value returned by Start(0) becomes the client's port. One test goes through the
 * command-line interface for the player list, playlist, seeking, mixer and rating, and checks each
 * result on the client or on the simulator's state.
 */
using System.Linq;
using SlimServer;
using Xunit;

namespace Muso.Tests
{
    public class SlimServerTests
    {
        [Fact]
        public void PlayersPlaylistSeekVolumeAndRatingGoThroughTheCli()
        {
            LmsServer.Program lms = new LmsServer.Program("Den's Boom", "Kitchen");
            SlimServerAPI ss = new SlimServerAPI("127.0.0.1", lms.Start(0));
            Assert.True(ss.Connect("admin", "secret"));

            string[][] players = ss.getPlayers();
            Assert.Equal(new[] { "Den's Boom", "Kitchen" }, players.Select(p => p[1]));
            // Selects the second player, so later commands go only to it; the first player's
            // playlist stays empty.
            ss.selectPlayer(players[1][0]);

            ss.PlaySongNow(@"C:\Music\First Song.mp3");
            ss.EnqueueSong(@"C:\Music\Second.mp3");
            ss.EnqueueSong(@"C:\Music\Third.flac");
            // Titles come back as file names without folder or extension.
            Assert.Equal(new[] { "First Song", "Second", "Third" }, ss.getPlaylist("[t]"));
            Assert.Equal(@"C:\Music\Third.flac", ss.getSongInfoFromPlaylist("[p]", 2));
            Assert.Equal(1, ss.playlistIndex());
            Assert.Empty(lms.Players[0].Playlist);

            ss.jump(30);
            ss.jumpTo(40);
            // The range allows for playback moving on by up to one second after the jump to 40.
            Assert.InRange(ss.getTime(), 40, 41);
            Assert.InRange(ss.SongTime(), 40, 41);   // the server gives the time with a fraction

            ss.setMixerValue(SlimServerAPI.CHAN_VOLUME, 35);
            Assert.Equal(35, ss.getMixerValue(SlimServerAPI.CHAN_VOLUME));
            ss.setMixerValue(SlimServerAPI.CHAN_BASE, 30);
            Assert.Equal(30, ss.getMixerValue(SlimServerAPI.CHAN_BASE));

            Assert.True(ss.UpdateRating(-1, @"C:\Music\Second.mp3", 80));
            // The simulator records the rating under the full file path.
            Assert.Equal(80, lms.Ratings[@"C:\Music\Second.mp3"]);
        }
    }
}
