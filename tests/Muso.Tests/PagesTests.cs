/*
 * Builds a small library of generated MP3s, scans it with MP3Scanner, saves and collates it, and
 * then opens the main window. The tests check the album and artist pages written to
 * HTMLGenerator.htmlFolder, the album detail the window sends, where a cover is taken from, and
 * notes kept after the window closes. WithLibrary gives each test its own music folder under Root
 * and restores the previous XDG_MUSIC_DIR even when the test fails. AlbumDetail listens to the
 * generator's DivContentFetched event and pumps window messages until a part tagged DONE arrives
 * or 20 seconds pass.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using MP3db;
using Xunit;

namespace Muso.Tests
{
    /// <summary>
    /// Album, artist and track pages, covers and notes, over a library of tagged files in a music
    /// folder of their own (the other tests keep theirs).
    /// </summary>
    [Collection("MP3db")]
    public class PagesTests
    {
        /// <summary>
        /// One folder per run; each test uses a subfolder with its own name.
        /// </summary>
        static readonly string Root = Path.Combine(Path.GetTempPath(), "pages_" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Scans the folder into a library of its own music folder and saves it, so that the main
        /// window opens on it; the music folder the other tests use is put back afterwards.
        /// </summary>
        static void WithLibrary(string name, Action<string> build, Action tryIt)
        {
            // Saved first so the finally block can restore it.
            string music = Environment.GetEnvironmentVariable("XDG_MUSIC_DIR");
            string folder = Path.Combine(Root, name);
            Environment.SetEnvironmentVariable("XDG_MUSIC_DIR", Path.Combine(folder, "Music"));
            try
            {
                // The tagged files are written under Library, apart from the Music folder where
                // InitDb keeps its database.
                build(Path.Combine(folder, "Library"));
                MyMusic.ShowSplash = false;
                MyMusic.InitDb(1, 0, true, false, null, null);
                // An earlier class may already have set this; a new one is made only if it is
                // still null.
                if (MyMusic.Equivalences == null)
                    MyMusic.Equivalences = new Equivalences();
                // ScanFolders must return true; the scan itself runs on ScanWorker, so the wait
                // below must finish before the save.
                Assert.True(MP3Scanner.ScanFolders(new List<DirectoryInfo2> { new DirectoryInfo2(new DirectoryInfo(Path.Combine(folder, "Library")), false) },
                    false, false, ".mp3", false, false, false, 0, new ImportActions()));
                TestLibrary.WaitFor(() => !MP3Scanner.ScanWorker.IsBusy);
                MyMusic.SaveMusicDB(true);
                MyMusic.CollateAlbums(1, 0);
                tryIt();
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_MUSIC_DIR", music);
            }
        }

        /// <summary>
        /// Writes a 64×64 JPEG filled with one colour, creating its folder first; the cover test
        /// tells the two sources apart by the colour of the centre pixel.
        /// </summary>
        static string Jpeg(string path, Color c)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (Bitmap b = new Bitmap(64, 64))
            {
                using (Graphics g = Graphics.FromImage(b))
                    g.Clear(c);
                b.Save(path, ImageFormat.Jpeg);
            }
            return path;
        }

        /// <summary>
        /// What the page's OnLoad asks for: the details the form's generator hands back, until the
        /// last one.
        /// </summary>
        static List<DivContentEventArgs> AlbumDetail(BrowserForm f, string albumId)
        {
            // The form's private generator, read by reflection; it raises one event for each part
            // of the detail.
            HTMLGenerator hgen = (HTMLGenerator)typeof(BrowserForm).GetField("hgen", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
            List<DivContentEventArgs> parts = new List<DivContentEventArgs>();
            // Events can arrive on another thread, so every read and write of the list happens
            // under its lock.
            DivContentHandler h = (s, e) => { lock (parts) parts.Add(e); };
            hgen.DivContentFetched += h;
            // Mono's WinForms posts a worker's progress to the first UI thread of the process,
            // which an earlier test's window may have been: here it goes to the pool instead
            SynchronizationContext ui = SynchronizationContext.Current;
            // The plain context is set only while GetAlbumDetail starts its work, and the earlier
            // one is restored right after.
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            f.GetAlbumDetail(albumId, -1, 1);
            SynchronizationContext.SetSynchronizationContext(ui);
            // After 20 seconds the wait ends and whatever has arrived is returned, with or without
            // DONE.
            DateTime end = DateTime.Now.AddSeconds(20);
            while (DateTime.Now < end)
            {
                lock (parts)
                    if (parts.Any(p => p.htmlTag == "DONE"))
                        break;
                // Keeps the window's messages moving while the test waits.
                Application.DoEvents();
                Thread.Sleep(20);
            }
            // The handler is removed, so later calls on the same form do not add to this list.
            hgen.DivContentFetched -= h;
            // Returns a copy made under the lock.
            lock (parts)
                return parts.ToList();
        }

        [Fact]
        public void Album_page_of_a_two_disc_album_lists_discs_and_tracks_in_order_with_durations()
        {
            WithLibrary("twodisc", lib =>
            {
                string folder = Path.Combine(lib, "Delta", "Twin");
                // written out of order: 192 frames are 5 seconds, 384 are 10
                TestLibrary.MakeMp3(folder, "a.mp3", "Delta", "Twin", "Second Disc Opener", 1, 192, 2, null, 1999, "Rock");
                // Disc 1 holds track 2 (10 s) and track 1 (5 s), and disc 2 holds track 1 (5 s),
                // so the page must sort them by disc and then by track.
                TestLibrary.MakeMp3(folder, "b.mp3", "Delta", "Twin", "First Disc Closer", 2, 384, 1, null, 1999, "Rock");
                TestLibrary.MakeMp3(folder, "c.mp3", "Delta", "Twin", "First Disc Opener", 1, 192, 1, null, 1999, "Rock");
            }, () =>
            {
                string page = null, tracks = null;
                TestLibrary.RunForm(f =>
                {
                    string id = MyMusic._albums.Values.Single(a => a.Name == "Twin").Id;
                    // GoAlbum writes album.html, which is read straight after.
                    f.GoAlbum(id);
                    page = File.ReadAllText(Path.Combine(HTMLGenerator.htmlFolder, "album.html"));
                    List<DivContentEventArgs> parts = AlbumDetail(f, id);
                    // Only the part tagged "tracks" is used; if it is missing, the failure message
                    // lists every part that arrived.
                    tracks = parts.FirstOrDefault(p => p.htmlTag == "tracks")?.htmContent;
                    Assert.True(tracks != null, string.Join(" | ", parts.Select(p => p.htmlTag + ": " + p.htmContent)));
                });

                Assert.Contains("Twin", page);
                Assert.Contains("1999", page);
                Assert.Contains("Rock", page);
                Assert.Contains("Delta", page);
                int d1 = tracks.IndexOf("Disc 1"), t11 = tracks.IndexOf("First Disc Opener"), t12 = tracks.IndexOf("First Disc Closer");
                int d2 = tracks.IndexOf("Disc 2"), t21 = tracks.IndexOf("Second Disc Opener");
                // Each position must exist and come after the one before: disc 1 heading, its
                // opener, its closer, then disc 2 heading and its opener.
                Assert.True(d1 >= 0 && d1 < t11 && t11 < t12 && t12 < d2 && d2 < t21, tracks);
                // each disc's total, then each track's time
                Assert.Contains("[0:15]", tracks.Substring(d1, t11 - d1));
                // Disc 2's total is its single 5-second track; disc 1's, checked above, is 5 + 10
                // = 15 seconds.
                Assert.Contains("[0:05]", tracks.Substring(d2, t21 - d2));
                // The 200 characters after the closer's title are searched for its 10-second time.
                Assert.Contains("0:10", tracks.Substring(t11, t12 - t11 + 200));
            });
        }

        [Fact]
        public void Cover_is_taken_from_the_album_folder_before_the_tags_and_from_the_tags_when_the_folder_has_none()
        {
            WithLibrary("cover", lib =>
            {
                string folder = Path.Combine(lib, "Epsilon", "Both");
                // The green picture is kept outside the album folder, so it reaches the album only
                // through the file's tags.
                string pic = Jpeg(Path.Combine(Root, "green.jpg"), Color.Lime);
                TestLibrary.MakeMp3(folder, "1.mp3", "Epsilon", "Both", "One", 1, 2);
                using (TagLib.File t = TagLib.File.Create(Path.Combine(folder, "1.mp3")))
                {
                    t.Tag.Pictures = new TagLib.IPicture[] { new TagLib.Picture(pic) { Type = TagLib.PictureType.FrontCover } };
                    t.Save();
                }
                // A red cover.jpg is added to the folder, so the album has both a folder cover and
                // a tag cover.
                Jpeg(Path.Combine(folder, "cover.jpg"), Color.Red);
            }, () =>
            {
                AlbumDataManager.InitAlbumDataManager(AlbumDataManager.AmazonServer, true);
                Album a = MyMusic._albums.Values.Single(x => x.Name == "Both");

                // The spec "folder.* cover.*" matches cover.jpg, so the red folder file is used
                // instead of the tagged picture: high red and low green at the centre pixel.
                Bitmap fromFolder = (Bitmap)AlbumDataManager.GetCover(a, true, false, true, "folder.* cover.*", false);
                Assert.True(fromFolder.GetPixel(32, 32).R > 200 && fromFolder.GetPixel(32, 32).G < 60);
                // Getting the cover also caches it and writes its thumbnail file.
                Assert.Equal(1, AlbumDataManager.CoverCached(a));
                Assert.True(File.Exists(a.NewThumbnailFileName(HTMLGenerator.thumbSize)));

                // once cleared, a file spec the folder does not match leaves the picture in the tags
                AlbumDataManager.ClearArtwork(a.Id);
                Assert.Equal(0, AlbumDataManager.CoverCached(a));
                // "folder.*" no longer matches cover.jpg, so the green picture from the tags is
                // used.
                Bitmap fromTags = (Bitmap)AlbumDataManager.GetCover(a, true, false, true, "folder.*", false);
                Assert.True(fromTags.GetPixel(32, 32).G > 200 && fromTags.GetPixel(32, 32).R < 60);
            });
        }

        [Fact]
        public void Notes_typed_on_the_album_and_artist_pages_are_shown_on_those_pages_after_a_restart()
        {
            WithLibrary("notes", lib =>
            {
                // A single album, so a note can only belong to it.
                TestLibrary.MakeMp3(Path.Combine(lib, "Zeta", "Noted"), "1.mp3", "Zeta", "Noted", "One", 1, 2);
            }, () =>
            {
                // The first window records the notes; the second, opened after the first has
                // closed, must still show them.
                TestLibrary.RunForm(f =>
                {
                    f.GoAlbum(MyMusic._albums.Values.Single(a => a.Name == "Noted").Id);
                    // Markup in a note must appear on the page exactly as typed.
                    f.ChangedNotes("Bought at the <b>fair</b>");
                    f.GoArtist("Zeta");
                    f.ChangedNotes("Saw them live");
                });
                string album = null, artist = null;
                TestLibrary.RunForm(f =>
                {
                    f.GoAlbum(MyMusic._albums.Values.Single(a => a.Name == "Noted").Id);
                    album = File.ReadAllText(Path.Combine(HTMLGenerator.htmlFolder, "album.html"));
                    f.GoArtist("Zeta");
                    artist = File.ReadAllText(Path.Combine(HTMLGenerator.htmlFolder, "artist.html"));
                });
                Assert.Contains("Bought at the <b>fair</b>", album);
                Assert.Contains("Saw them live", artist);
                // Each note belongs to its own page, so the artist note must not appear on the
                // album page.
                Assert.DoesNotContain("Saw them live", album);
            });
        }
    }
}
