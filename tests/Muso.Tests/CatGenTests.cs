/*
 * Tests the catalog generator (GenerateCatalog) and its options dialog (CatalogOptions). Each test
 * instance gets a unique catalog name and its own temp folder. Dispose removes that folder, plus
 * any folder of the catalog's name under the user's My Music folder. Two tests write the catalog
 * XML by hand and call ProcessXml directly. The third imports two MP3s and presses the dialog's
 * Generate button through reflection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using CatGen;
using MP3db;
using Xunit;

namespace Muso.Tests
{
    [Collection("MP3db")]
    public class CatGenTests : IDisposable
    {
        /// <summary>
        /// A GUID in "N" format is 32 hex digits with no hyphens. Runs therefore never share a
        /// catalog name or a leftover folder.
        /// </summary>
        readonly string root = "MusoCatGenTest" + Guid.NewGuid().ToString("N");
        readonly string work = Path.Combine(Path.GetTempPath(), "catgen" + Guid.NewGuid().ToString("N"));

        public CatGenTests()
        {
            Directory.CreateDirectory(work);
        }

        public void Dispose()
        {
            Directory.Delete(work, true);
            if (Directory.Exists(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyMusic), root)))
                Directory.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyMusic), root), true);
        }

        /// <summary>
        /// Writes an 8×8 PNG and passes its file URI through imgUrl. The tests use the returned
        /// value both as the cover attribute and as a path under CatalagFolder, where the copied
        /// file must exist.
        /// </summary>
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

            // ProcessXml returns the path of the generated HTML file, which is read back whole.
            string html = File.ReadAllText(cat.ProcessXml(true, false, false, true, true, true, false, false, false, "My Music", "Default", false));

            Assert.Contains(">Composer<", html);
            // The search starts at the catalog element and each name must lie strictly after the
            // one before it. The page must therefore list artists, then albums, then tracks in the
            // XML's order; "Money, Money, Money", for example, must follow "Dancing Queen".
            // IndexOf gives -1 for a missing name, which also fails the assert.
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
            // Assert.Throws requires the exact Exception type, not a subclass. Its message must
            // name the missing XML path.
            Exception ex = Assert.Throws<Exception>(() => cat.ProcessXml(false, false, false, true, true, true, false, false, false, "My Music", "Default", false));
            Assert.Contains(cat.XmlPath, ex.Message);
        }
    
        [Fact]
        public void CatalogOptionsMakesTheCatalogOfTheAlbumsTheFilterLetsThrough()
        {
            string music = Path.Combine(work, "music");
            TestLibrary.MakeMp3(Path.Combine(music, "ABBA", "Arrival"), "1.mp3", "ABBA", "Arrival", "Dancing Queen", 1, 2);
            TestLibrary.MakeMp3(Path.Combine(music, "Nina Simone", "Pastel Blues"), "1.mp3", "Nina Simone", "Pastel Blues", "Sinnerman", 1, 2);
            MyMusic.ShowSplash = false;
            MyMusic.InitDb(1, 0, true, false, null, null);
            if (MyMusic.Equivalences == null)
                MyMusic.Equivalences = new Equivalences();
            Assert.True(MP3Scanner.ScanFolders(new List<DirectoryInfo2> { new DirectoryInfo2(new DirectoryInfo(music), false) },
                false, false, ".mp3", false, false, false, 0, new ImportActions()));
            TestLibrary.WaitFor(() => !MP3Scanner.ScanWorker.IsBusy);
            // Albums are collated after the scan finishes so that the dialog has albums to filter.
            MyMusic.CollateAlbums(1, 0);

            // "Open the catalog when done" as it comes: the catalog goes to the default program
            CatalogOptions options = new CatalogOptions(new HTMLGenerator("Light"), "Nina", null, 0);
            // The private click handler is called with a null sender, as the button would call it.
            typeof(CatalogOptions).GetMethod("btnGenerate_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(options, new object[] { null, EventArgs.Empty });

            // After generating, the status control's text holds the path of the catalog file.
            string html = File.ReadAllText(options.Controls.Find("status", true)[0].Text);
            Assert.Contains("Pastel Blues", html);
            Assert.Contains("Sinnerman", html);
            Assert.DoesNotContain("Arrival", html);
        }
    }
}
