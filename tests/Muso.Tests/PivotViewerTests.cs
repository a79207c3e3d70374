using System;
using System.IO;
using System.Linq;
using MP3db;
using PivotViewer;
using Xunit;

namespace Muso.Tests
{
    // The pivot window itself is WPF and does not run under Mono; these are the rules its
    // letter facet and artist labels rest on.
    [Collection("MP3db")]
    public class PivotViewerTests
    {
        [Fact]
        public void Letter_facet_skips_prefixes_and_accents_and_groups_the_rest_under_hash()
        {
            Assert.Equal("B", "The Beatles".FirstLetter());
            Assert.Equal("E", "Élan".FirstLetter());
            Assert.Equal("#", "1984".FirstLetter());
            Assert.Equal("", "  ".FirstLetter());
        }

        [Fact]
        public void Titled_artists_are_joined_with_plus_and_empty_reads_as_compilations()
        {
            Assert.Equal("Ann + Bob", "Ann; Bob".OutputTitledArtists());
            Assert.Equal("(compilations)", "".OutputTitledArtists());
        }

        [Fact]
        public void A_group_header_clicked_in_the_detail_pane_queues_the_tracks_of_its_group()
        {
            // The pane shows the whole header ("prefix :: suffix"); the album page passes the prefix.
            string folder = Path.Combine(Path.GetTempPath(), "pivot_" + Guid.NewGuid().ToString("N"), "Opera");
            TestLibrary.MakeMp3(folder, "1.mp3", "Xi", "Opera", "Overture", 1, 4, groupHeader: "Act 1 :: Anna");
            TestLibrary.MakeMp3(folder, "2.mp3", "Xi", "Opera", "Aria", 2, 4, groupHeader: "Act 1 :: Anna");
            TestLibrary.MakeMp3(folder, "3.mp3", "Xi", "Opera", "Finale", 3, 4, groupHeader: "Act 2 :: Bob");
            Album album = PlayerTests.ImportAlbum(folder, "Opera");

            Track[] pane = Player.TrackGroupTracks(album.Id, album.Tracks()[0].GroupHeader.Trim('='));
            Assert.Equal(new[] { "Overture", "Aria" }, pane.Select(t => t.Name));
            Assert.Equal(pane, Player.TrackGroupTracks(album.Id, "Act 1"));
        }
    }
}
