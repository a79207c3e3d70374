using PivotViewer;
using Xunit;

namespace Muso.Tests
{
    // The pivot window itself is WPF and does not run under Mono; these are the rules its
    // letter facet and artist labels rest on.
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
    }
}
