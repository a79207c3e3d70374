/*
 * Builds one shared library of thirteen albums under a temp home and checks how the browser window
 * and HTMLGenerator filter it by text, tag, minimum rating and file type. Enter points
 * XDG_MUSIC_DIR at that home and makes the library only on its first call, so every test reuses
 * the same files, ratings and tags; Leave must follow in a finally block to restore the variable.
 * The UI tests drive BrowserForm through TestLibrary.RunForm and reflection on private members.
 * They read what was shown from the written albums.html or from the grid's currentView. The last
 * two tests call the filter functions directly on the reloaded library.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using MP3db;
using Xunit;

namespace Muso.Tests
{
    /// <summary>
    /// Searching and filtering a library of thirteen albums made here: the filter box, the tag
    /// panel, the minimum rating and the file types, on the album page and in the track grid.
    /// </summary>
    [Collection("MP3db")]
    public class FilterTests
    {
        /// <summary>
        /// Made once when the class is loaded, so the library and its generated files persist
        /// across all tests of this class.
        /// </summary>
        static readonly string Home = Path.Combine(Path.GetTempPath(), "filter_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Set after the first full build; later Enter calls only switch the environment variable.
        /// </summary>
        static bool made;

        /// <summary>
        /// Each entry is artist, album and extension. With four tracks each and two for Two
        /// Sketches, that is 12 × 4 + 2 = 50 tracks, the count the cleared grid must show; the two
        /// .wav albums give eight wave tracks.
        /// </summary>
        static readonly string[][] Albums = {
            new[] { "Ada Lind", "Northern Lights", ".mp3" }, new[] { "Ada Lind", "Harbour Songs", ".mp3" },
            new[] { "Bruno Vale", "Winter Garden", ".mp3" }, new[] { "Carla Moss", "Winter Roads", ".mp3" },
            new[] { "Dario Fenn", "Copper Sky", ".mp3" }, new[] { "Elsa Brandt", "Quiet Fields", ".mp3" },
            new[] { "Felix Ortega", "Night Market", ".mp3" }, new[] { "Greta Holm", "Salt and Stone", ".mp3" },
            new[] { "Hugo Lamb", "Paper Boats", ".mp3" }, new[] { "Iris Kane", "Low Tide", ".mp3" },
            new[] { "Jonas Weir", "Glass House", ".wav" }, new[] { "Kira Dunn", "Open Country", ".wav" },
            new[] { "Luca Marr", "Two Sketches", ".mp3" } };

        /// <summary>
        /// Sorted like the output of Page and Albums_, so the arrays compare directly.
        /// </summary>
        static readonly string[] All = Albums.Select(a => a[1]).OrderBy(s => s).ToArray();

        /// <summary>
        /// A PCM wave file of a second of silence with the given tags.
        /// </summary>
        static void MakeWav(string folder, string name, string artist, string album, string title, uint track)
        {
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, name);
            // One second of 16-bit mono at 44100 Hz: 44100 samples × 2 bytes = 88200 data bytes.
            int data = 44100 * 2;
            using (BinaryWriter w = new BinaryWriter(File.Create(path)))
            {
                // The RIFF size counts everything after its own 8-byte header: 4 for "WAVE", 24
                // for the fmt chunk and 8 for the data header, hence 36 plus the data.
                w.Write("RIFF".ToCharArray()); w.Write(36 + data); w.Write("WAVEfmt ".ToCharArray());
                // The fmt chunk is 16 bytes long: format 1 (PCM), one channel, 44100 Hz, 88200
                // bytes a second, 2-byte blocks, 16 bits a sample.
                w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(44100); w.Write(44100 * 2); w.Write((short)2); w.Write((short)16);
                // All-zero samples, which is silence.
                w.Write("data".ToCharArray()); w.Write(data); w.Write(new byte[data]);
            }
            // Tags are added only once the file is complete and closed, so TagLib opens a whole
            // wave file.
            using (TagLib.File f = TagLib.File.Create(path))
            {
                f.Tag.Performers = new[] { artist };
                f.Tag.Album = album;
                f.Tag.Title = title;
                f.Tag.Track = track;
                f.Save();
            }
        }

        /// <summary>
        /// Points the music folder at this class's own and, the first time, imports thirteen albums
        /// (four tracks each, two of them wave files, one album of two tracks), rates and tags a few
        /// tracks and saves the library, so that the main window opens on it. The caller puts the
        /// folder back with Leave.
        /// </summary>
        static string Enter()
        {
            // Kept so Leave can restore whatever the variable held before, including null.
            string before = Environment.GetEnvironmentVariable("XDG_MUSIC_DIR");
            Environment.SetEnvironmentVariable("XDG_MUSIC_DIR", Path.Combine(Home, "Music"));
            MyMusic.ShowSplash = false;
            if (made)
                return before;
            string root = Path.Combine(Home, "Music", "Library");
            foreach (string[] a in Albums)
            {
                bool folk = a[1] == "Winter Garden" || a[1] == "Quiet Fields";
                // Two Sketches gets two tracks and all others four. Winter Garden and Quiet Fields
                // are the only 1987 Folk Rock albums, the rest are 2001 Pop; the preset test
                // relies on that split.
                for (uint n = 1; n <= (a[1] == "Two Sketches" ? 2 : 4); n++)
                    if (a[2] == ".mp3")
                        TestLibrary.MakeMp3(Path.Combine(root, a[0], a[1]), n + ".mp3", a[0], a[1], "Song " + n, n, 40,
                            year: folk ? 1987u : 2001u, genre: folk ? "Folk Rock" : "Pop");
                    else
                        MakeWav(Path.Combine(root, a[0], a[1]), n + ".wav", a[0], a[1], "Song " + n, n);
            }
            MyMusic.InitDb(1, 0, true, false, null, null);
            if (MyMusic.Equivalences == null)
                MyMusic.Equivalences = new Equivalences();
            // Scans the root with .mp3 and .wav enabled. ScanFolders must return true, and the
            // import runs on a background worker that is waited for next.
            Assert.True(MP3Scanner.ScanFolders(new List<DirectoryInfo2> { new DirectoryInfo2(new DirectoryInfo(root), false) },
                false, false, ".mp3 .wav", false, false, false, 0, new ImportActions()));
            TestLibrary.WaitFor(() => !MP3Scanner.ScanWorker.IsBusy);
            // Albums are collated only after the scan has finished, since the rating and tag steps
            // below look albums and tracks up by name.
            MyMusic.CollateAlbums(1, 0);
            // Ratings are chosen so that a minimum of 8 keeps Copper Sky, Winter Roads and Glass
            // House, while Low Tide (6) and Salt and Stone (all 4) drop out.
            TrackOf("Copper Sky", 1).Rating = 8;
            TrackOf("Winter Roads", 2).Rating = 10;
            TrackOf("Glass House", 3).Rating = 9;
            TrackOf("Low Tide", 3).Rating = 6;
            foreach (Track t in MyMusic._albums.Values.Single(a => a.Name == "Salt and Stone").Tracks())
                t.Rating = 4;
            // Tag 1 goes on three tracks of two albums, tag 17 on a third Night Market track and
            // tag 32 on Low Tide; the tag-group tests depend on this layout.
            TrackOf("Night Market", 1).SetTagNo(1, true);
            TrackOf("Night Market", 2).SetTagNo(1, true);
            TrackOf("Paper Boats", 4).SetTagNo(1, true);
            TrackOf("Night Market", 3).SetTagNo(17, true);
            TrackOf("Low Tide", 2).SetTagNo(32, true);
            // Saved so that the main window and later InitDb calls load these ratings and tags.
            MyMusic.SaveMusicDB(true);
            made = true;
            return before;
        }

        static void Leave(string before)
        {
            Environment.SetEnvironmentVariable("XDG_MUSIC_DIR", before);
        }

        static Track TrackOf(string album, int n)
        {
            // Single throws unless exactly one track of the album carries that title.
            return MyMusic._tracks.Values.Single(t => t.Album == album && t.Name == "Song " + n);
        }

        static T Find<T>(Control form, string name) where T : Control
        {
            // Searches all nested controls and takes the first match; a missing name throws on the
            // index.
            return (T)form.Controls.Find(name, true)[0];
        }

        static object Field(BrowserForm f, string name)
        {
            // Reads a private instance field; GetField returns null for an unknown name, so a
            // wrong name fails on GetValue.
            return typeof(BrowserForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
        }

        static void Call(object o, string method, params object[] args)
        {
            // Looks the private handler up by name alone, so exactly one method may carry that
            // name.
            o.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
        }

        /// <summary>
        /// A left click as the control's MouseClick event gives it.
        /// </summary>
        static void Click(Control c, int x = 1)
        {
            // Calls the protected OnMouseClick so the control's handlers run as for a real click;
            // x picks the spot, which matters for the star panel.
            typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(c, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, 1, 0) });
        }

        static void Search(BrowserForm f, string text)
        {
            // The text is set first, since the Search button acts on what the box holds.
            Find<ComboBox>(f, "filter").Text = text;
            Find<Button>(f, "btnSearch").PerformClick();
        }

        /// <summary>
        /// The album names of the album page last written.
        /// </summary>
        static string[] Page()
        {
            // Reads back the page the window last wrote, so it reflects only filters already
            // applied.
            string html = File.ReadAllText(Path.Combine(HTMLGenerator.htmlFolder, "albums.html"));
            // Album names sit in albumName divs; sorting lets the result compare with All whatever
            // the page order.
            return Regex.Matches(html, "<div class='albumName'>([^<]*)</div>").Cast<Match>().Select(m => m.Groups[1].Value).OrderBy(s => s).ToArray();
        }

        /// <summary>
        /// The rows of the track grid as album/title.
        /// </summary>
        static string[] Grid(BrowserForm f)
        {
            // Reads the private currentView that the grid shows, so rows filtered out of it are
            // not counted.
            return ((DataView)Field(f, "currentView")).Cast<DataRowView>().Select(r => r["Album"] + "/" + r["Title"]).OrderBy(s => s).ToArray();
        }

        static void OpenGrid(BrowserForm f)
        {
            // Runs the same handler as the window's link; the check that follows turns filtering
            // on for the grid.
            Call(f, "mdbLink_LinkClicked", f, EventArgs.Empty);
            Find<CheckBox>(f, "filtered").Checked = true;
        }

        /// <summary>
        /// Switches a type in View > File Types and applies it.
        /// </summary>
        static void ToggleFileType(BrowserForm f, string type)
        {
            ToolStripMenuItem types = (ToolStripMenuItem)Field(f, "filetypesToolStripMenuItem");
            // The drop-down is opened before its items are clicked, as a user would open it.
            types.ShowDropDown();
            types.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == type).PerformClick();
            // The change of type is applied with the Apply item, after the type itself is clicked.
            types.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == "Apply").PerformClick();
        }

        [Fact]
        public void An_artist_typed_in_the_filter_box_narrows_the_album_page_and_the_grid_and_clearing_brings_all_back()
        {
            string before = Enter();
            try
            {
                string[] page = null, cleared = null, grid = null, gridCleared = null;
                bool tracksLink = false, filterPanel = false;
                Properties.Settings.Default.GroupBy = -1;   // a first run: no grouping chosen yet
                TestLibrary.RunForm(f =>
                {
                    Find<ComboBox>(f, "filter").Text = "Ada Lind";
                    Call(f, "filter_Validating", f, new System.ComponentModel.CancelEventArgs());  // Enter in the box
                    // Only Ada Lind's two albums may appear; the two flags check that the page
                    // offers the track link and keeps the filter panel enabled while filtered.
                    page = Page();
                    tracksLink = Find<Control>(f, "browseTracks").Visible;
                    filterPanel = ((Control)Field(f, "filterlpanel")).Enabled;
                    // clearFilter is clicked on the album page and again in the grid, each time
                    // bringing back the full set.
                    Click(Find<LinkLabel>(f, "clearFilter"));
                    cleared = Page();
                    OpenGrid(f);
                    Search(f, "Ada Lind");
                    grid = Grid(f);
                    Click(Find<LinkLabel>(f, "clearFilter"));
                    gridCleared = Grid(f);
                });
                Assert.Equal(new[] { "Harbour Songs", "Northern Lights" }, page);
                Assert.True(tracksLink);
                Assert.True(filterPanel);
                Assert.Equal(All, cleared);
                // Ada Lind has two albums of four tracks each: 8 rows.
                Assert.Equal(8, grid.Length);
                Assert.All(grid, r => Assert.True(r.StartsWith("Harbour Songs/") || r.StartsWith("Northern Lights/")));
                // All 50 tracks are back once the filter is cleared.
                Assert.Equal(50, gridCleared.Length);
            }
            finally { Leave(before); }
        }

        [Fact]
        public void A_tag_a_minimum_rating_and_an_excluded_file_type_combine_on_the_album_page_the_tracks_page_and_the_grid()
        {
            string before = Enter();
            try
            {
                var seen = new Dictionary<string, string[]>();
                string tracksHeading = null;
                TestLibrary.RunForm(f =>
                {
                    PictureBox tag1 = ((PictureBox[])Field(f, "tagPics"))[0];
                    CustomControlLibrary.RatingPanel stars = (CustomControlLibrary.RatingPanel)Field(f, "rp");
                    // The same sequence runs on the album page (view 0) and then in the grid (view
                    // 1); every step is undone at the end so that view 1 starts unfiltered.
                    for (int view = 0; view < 2; view++)
                    {
                        Func<string[]> shown = view == 0 ? (Func<string[]>)Page : () => Grid(f);
                        if (view == 1)
                            OpenGrid(f);
                        // The first click sets tag 1 and the second clears it again before the
                        // rating step.
                        Click(tag1);
                        seen["tag" + view] = shown();
                        Click(tag1);
                        Click(stars, 64);   // the fourth star
                        seen["stars" + view] = shown();
                        // Removing .wav drops Glass House, the only album in wave files with a
                        // track rated 8 or more.
                        ToggleFileType(f, ".wav");
                        seen["stars, no wav" + view] = shown();
                        // Of Winter Garden and Winter Roads, only Winter Roads has a track rated 8
                        // or more.
                        Search(f, "Winter");
                        seen["Winter, stars, no wav" + view] = shown();
                        if (view == 0)
                        {
                            // The tracks page is written to album.html; its heading counts the
                            // single track that passes all three filters.
                            Click(Find<Control>(f, "browseTracks"));
                            tracksHeading = Regex.Match(File.ReadAllText(Path.Combine(HTMLGenerator.htmlFolder, "album.html")), "<span class='leftTitle'>([^<]*)</span>").Groups[1].Value;
                        }
                        // Undone in reverse: .wav is switched back on, the star panel is clicked
                        // near its left edge, then the filter is cleared.
                        ToggleFileType(f, ".wav");
                        Click(stars);
                        Click(Find<LinkLabel>(f, "clearFilter"));
                        seen["cleared" + view] = shown();
                    }
                    // tag 32 is the sign bit of Tags1
                    typeof(BrowserForm).GetField("tagsApplied", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(f, Tags(32));
                    Find<CheckBox>(f, "filtered").Checked = true;
                    Call(f, "queryDB");
                    seen["tag32"] = Grid(f);
                });
                // Tag 1 is on Night Market songs 1 and 2 and on Paper Boats song 4, so the page
                // lists those two albums and the grid those three tracks.
                Assert.Equal(new[] { "Night Market", "Paper Boats" }, seen["tag0"]);
                Assert.Equal(new[] { "Night Market/Song 1", "Night Market/Song 2", "Paper Boats/Song 4" }, seen["tag1"]);
                Assert.Equal(new[] { "Copper Sky", "Glass House", "Winter Roads" }, seen["stars0"]);
                Assert.Equal(new[] { "Copper Sky/Song 1", "Glass House/Song 3", "Winter Roads/Song 2" }, seen["stars1"]);
                Assert.Equal(new[] { "Copper Sky", "Winter Roads" }, seen["stars, no wav0"]);
                Assert.Equal(new[] { "Copper Sky/Song 1", "Winter Roads/Song 2" }, seen["stars, no wav1"]);
                Assert.Equal(new[] { "Winter Roads" }, seen["Winter, stars, no wav0"]);
                Assert.Equal(new[] { "Winter Roads/Song 2" }, seen["Winter, stars, no wav1"]);
                Assert.Equal("1 Tracks", tracksHeading);
                Assert.Equal(All, seen["cleared0"]);
                Assert.Equal(50, seen["cleared1"].Length);
                Assert.Equal(new[] { "Low Tide/Song 2" }, seen["tag32"]);
            }
            finally { Leave(before); }
        }

        [Fact]
        public void A_filter_matching_nothing_gives_the_album_page_and_the_grid_without_albums_or_tracks()
        {
            string before = Enter();
            try
            {
                string[] page = null, grid = null;
                string html = null;
                TestLibrary.RunForm(f =>
                {
                    // A text that no album contains.
                    Search(f, "zzz nothing");
                    page = Page();
                    html = File.ReadAllText(Path.Combine(HTMLGenerator.htmlFolder, "albums.html"));
                    OpenGrid(f);
                    grid = Grid(f);
                    Click(Find<LinkLabel>(f, "clearFilter"));
                });
                // No album names are listed, yet the page is still written with its heading.
                Assert.Empty(page);
                Assert.Contains("Album Browser", html);
                Assert.Empty(grid);
            }
            finally { Leave(before); }
        }

        [Fact]
        public void Presets_of_the_library_filter_the_page_and_the_grid_alike()
        {
            string before = Enter();
            try
            {
                string[] presets = null;
                var seen = new Dictionary<string, string[]>();
                TestLibrary.RunForm(f =>
                {
                    presets = Find<ComboBox>(f, "filter").Items.Cast<object>().Select(o => o.ToString()).ToArray();
                    // Each preset is searched like any typed text.
                    foreach (string p in new[] { "Genre:FolkRock", "Decade:1980's", "Year:1987" })
                    {
                        Search(f, p);
                        seen[p] = Page();
                    }
                    OpenGrid(f);
                    foreach (string p in new[] { "Genre:FolkRock", "Decade:1980's", "Year:1987" })
                    {
                        Search(f, p);
                        // Rows are reduced to distinct album names; Grid has already sorted them,
                        // so Distinct keeps the order.
                        seen[p + " grid"] = Grid(f).Select(r => r.Split('/')[0]).Distinct().ToArray();
                    }
                    Click(Find<LinkLabel>(f, "clearFilter"));
                });
                // The list starts with an empty entry, then the year and decade presets under
                // their heading, then the genres; only 1987 and 2001 appear, since Enter sets no
                // other year.
                Assert.Equal(new[] { "", "YEARS / DECADES", "Decade:1980's", "Year:1987", "Decade:2000's", "Year:2001", "GENRES" }, presets.Take(7));
                // The genre order is not fixed, so it is sorted before the check; "Folk Rock"
                // appears without its space.
                Assert.Equal(new[] { "Genre:FolkRock", "Genre:Pop" }, presets.Skip(7).OrderBy(p => p));
                foreach (string p in new[] { "Genre:FolkRock", "Decade:1980's", "Year:1987" })
                {
                    // All three presets pick out the two 1987 Folk Rock albums, both on the page
                    // and in the grid.
                    Assert.Equal(new[] { "Quiet Fields", "Winter Garden" }, seen[p]);
                    Assert.Equal(new[] { "Quiet Fields", "Winter Garden" }, seen[p + " grid"]);
                }
            }
            finally { Leave(before); }
        }

        static string[] Albums_(string filter, BitArray tags = null, int minRating = 0, bool unrated = false)
        {
            // Applies the album filter to every album of _allAlbums and returns the sorted names
            // that pass.
            return MyMusic._allAlbums.Cast<Album>().Where(a => HTMLGenerator.AlbumFiltered(a, filter, tags, minRating, unrated)).Select(a => a.Name).OrderBy(s => s).ToArray();
        }

        static string[] Tracks(string filter, BitArray tags = null, int minRating = 0, bool unrated = false)
        {
            // Does the same for tracks, each given as album/title.
            return MyMusic._tracks.Values.Where(t => HTMLGenerator.TrackFiltered(t, filter, tags, minRating, unrated)).Select(t => t.Album + "/" + t.Name).OrderBy(s => s).ToArray();
        }

        static BitArray Tags(params int[] tagNos)
        {
            // 64 bits: tag n sets bit n - 1, so tag 1 is bit 0 and tag 17 is bit 16.
            BitArray b = new BitArray(64);
            foreach (int n in tagNos)
                b[n - 1] = true;
            return b;
        }

        [Fact]
        public void Album_and_track_filters_follow_quotes_minus_or_and_tag_groups_and_the_unrated_choice()
        {
            string before = Enter();
            try
            {
                // Reloads the saved library so that _allAlbums holds the albums these filters run
                // on.
                MyMusic.InitDb(1, 0, true, false, null, null);
                // The quotes keep "Carla Moss" as one phrase and the minus excludes it, so Winter
                // Roads drops out.
                Assert.Equal(new[] { "Winter Garden" }, Albums_("Winter -\"Carla Moss\""));
                // | is either-or: Ada Lind's two albums plus both Winter albums.
                Assert.Equal(new[] { "Harbour Songs", "Northern Lights", "Winter Garden", "Winter Roads" }, Albums_("Ada|Winter"));
                // Words without | must all match one album, and no album is both Lind and Winter.
                Assert.Empty(Albums_("Lind Winter"));
                Assert.Equal(new[] { "Night Market", "Paper Boats" }, Albums_("", Tags(1)));
                // tags of one group of 16 are either-or, tags of two groups are both-and
                Assert.Equal(new[] { "Night Market", "Paper Boats" }, Albums_("", Tags(1, 2)));
                // Tags 1 and 17 are in different groups, so both must be present: Night Market has
                // tag 1 on songs 1 and 2 and tag 17 on song 3, while Paper Boats lacks 17.
                Assert.Equal(new[] { "Night Market" }, Albums_("", Tags(1, 17)));
                // With the unrated choice and no minimum, only albums holding an unrated track
                // pass; every Salt and Stone track is rated 4.
                Assert.Equal(All.Where(a => a != "Salt and Stone").ToArray(), Albums_("", null, 0, true));
                // A minimum of 8 changes nothing here: the albums with tracks rated 8 or more
                // already pass by their unrated tracks, and Salt and Stone still fails.
                Assert.Equal(All.Where(a => a != "Salt and Stone").ToArray(), Albums_("", null, 8, true));
                Assert.Equal(new[] { "Winter Roads" }, Albums_("Winter", null, 8));

                Assert.Equal(new[] { "Harbour Songs/Song 2", "Northern Lights/Song 2" }, Tracks("Lind \"Song 2\""));
                Assert.Equal(new[] { "Night Market/Song 1", "Night Market/Song 2", "Paper Boats/Song 4" }, Tracks("", Tags(1)));
                // At track level, no single track has both tag 1 and tag 17.
                Assert.Empty(Tracks("", Tags(1, 17)));
                Assert.Equal(new[] { "Copper Sky/Song 1", "Glass House/Song 3", "Winter Roads/Song 2" }, Tracks("", null, 8));
                // With the unrated choice, unrated tracks pass and a rated one passes only by
                // reaching the minimum: Low Tide Song 3, rated 6, is in at 6 and out at 0.
                Assert.Equal(new[] { "Low Tide/Song 1", "Low Tide/Song 2", "Low Tide/Song 3", "Low Tide/Song 4" }, Tracks("Low Tide", null, 6, true));
                Assert.Equal(new[] { "Low Tide/Song 1", "Low Tide/Song 2", "Low Tide/Song 4" }, Tracks("Low Tide", null, 0, true));
            }
            finally { Leave(before); }
        }

        [Fact]
        public void The_short_album_filter_keeps_the_last_tags_and_rating_until_the_filter_is_reset()
        {
            string before = Enter();
            try
            {
                MyMusic.InitDb(1, 0, true, false, null, null);
                Album garden = MyMusic._allAlbums.Cast<Album>().Single(a => a.Name == "Winter Garden");
                // The full call records the tags and a minimum rating of 8; the two-argument form
                // below reuses them.
                HTMLGenerator.AlbumFiltered(garden, "", null, 8, false);
                // Winter Garden has no rated track, so the remembered minimum of 8 still rejects
                // it.
                Assert.False(HTMLGenerator.AlbumFiltered(garden, "Winter"));
                // A new HTMLGenerator's ResetFilter clears the remembered settings, so they are
                // not held per instance.
                new HTMLGenerator("Light").ResetFilter();
                Assert.True(HTMLGenerator.AlbumFiltered(garden, "Winter"));
            }
            finally { Leave(before); }
        }
    }
}
