using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using CatGen;
using Xunit;

namespace Muso.Tests
{
    public class CatGenTests : IDisposable
    {
        readonly string root = "MusoCatGenTest" + Guid.NewGuid().ToString("N");
        readonly string work = Path.Combine(Path.GetTempPath(), "catgen" + Guid.NewGuid().ToString("N"));

        public CatGenTests()
        {
            Directory.CreateDirectory(work);
        }

        public void Dispose()
        {
            Directory.Delete(work, true);
            Directory.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyMusic), root), true);
        }

        string Cover(GenerateCatalog cat, string name)
        {
            string file = Path.Combine(work, name);
            using (Bitmap b = new Bitmap(8, 8))
                b.Save(file, ImageFormat.Png);
            return cat.imgUrl(new Uri(file).AbsoluteUri);
        }

        [Fact]
        public void ProcessXmlListsArtistsAlbumsAndTracksInOrderWithCopiedCovers()
        {
            GenerateCatalog cat = new GenerateCatalog(root, true, true, false);
            string arrival = Cover(cat, "arrival.png"), requiem = Cover(cat, "requiem.png");
            File.WriteAllText(cat.XmlPath, "<catalog title=\"My Music\">"
                + "<artist name=\"ABBA\"><album name=\"Arrival\" year=\"1976\" cover=\"" + arrival + "\"><track number=\"1\" name=\"Dancing Queen\"/><track number=\"2\" name=\"Money, Money, Money\"/></album>"
                + "<album name=\"Voulez-Vous\"><track number=\"1\" name=\"Chiquitita\"/></album></artist>"
                + "<artist name=\"Mozart\"><album name=\"Requiem\" cover=\"" + requiem + "\"><track number=\"1\" name=\"Introitus\"/></album>"
                + "<album name=\"Symphony 40\"><track number=\"1\" name=\"Molto allegro\"/></album></artist>"
                + "<artist name=\"Nina Simone\"><album name=\"Pastel Blues\"><track number=\"1\" name=\"Sinnerman\"/></album></artist></catalog>");

            string html = File.ReadAllText(cat.ProcessXml(true, false, false, true, true, true, false, false, false, "My Music", "Default", false));

            Assert.Contains(">Composer<", html);
            int at = html.IndexOf("id=\"catalog\"");
            foreach (string s in new[] { "ABBA", "Arrival", "Dancing Queen", "Money, Money, Money", "Voulez-Vous", "Chiquitita",
                "Mozart", "Requiem", "Introitus", "Symphony 40", "Molto allegro", "Nina Simone", "Pastel Blues", "Sinnerman" })
            {
                int next = html.IndexOf(s, at);
                Assert.True(next > at, s);
                at = next;
            }
            Assert.Contains("src=\"" + arrival + "\"", html);
            Assert.True(File.Exists(Path.Combine(cat.CatalagFolder, arrival)));
            Assert.True(File.Exists(Path.Combine(cat.CatalagFolder, requiem)));
        }

        [Fact]
        public void ProcessXmlWithoutCatalogXmlThrows()
        {
            GenerateCatalog cat = new GenerateCatalog(root, false, false, false);
            Exception ex = Assert.Throws<Exception>(() => cat.ProcessXml(false, false, false, true, true, true, false, false, false, "My Music", "Default", false));
            Assert.Contains(cat.XmlPath, ex.Message);
        }
    }
}
