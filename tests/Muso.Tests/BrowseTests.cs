/*
 * Writes a fixed library of twelve albums with four tracks each to disk, imports it once through
 * the folder scanner, then drives the main BrowserForm and checks the albums.html page it writes.
 * The form's private menu items, fields and methods are reached by reflection through Call, Field
 * and Click. The static constructor writes the files, and WithLibrary points XDG_MUSIC_DIR at a
 * separate library folder while OpenLibrary imports on first use and opens the window. Title,
 * Groups and Html read the generated pages back, and External replays the window.external calls a
 * page's handler makes. Every test shares the static MyMusic state and the Imported flag, so each
 * test after the first reuses the first import.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using MP3db;
using Xunit;

namespace Muso.Tests
{
    /// <summary>
    /// Browsing the library in the main window: album pages by grouping, genre modes, the trail
    /// and bookmarks, over twelve albums (three genres, four years, two composers) imported by
    /// the form's folder import.
    /// </summary>
    [Collection("MP3db")]
    public class BrowseTests
    {
        /// <summary>
        /// Read once when the class is first used, so XDG_MUSIC_DIR must already be set. With it
        /// unset, Path.Combine throws and the type fails to initialize. WithLibrary later changes
        /// the variable, but Root keeps the folder the files were written to.
        /// </summary>
        static readonly string Root = Path.Combine(Environment.GetEnvironmentVariable("XDG_MUSIC_DIR"), "Browse");

        /// <summary>
        /// Six Rock, four Jazz and two Classical albums, spread three to each of the four years.
        /// Only the two classical rows carry a composer, which is why the composers page lists
        /// exactly those two names.
        /// </summary>
        static readonly string[,] Albums =
        {
            // artist, album, year, genre, composer
            { "Alpha Band", "First Light", "1990", "Rock", null },
            { "Alpha Band", "Second Wind", "2000", "Rock", null },
            { "Beta Boys", "Beta Max", "2000", "Rock", null },
            { "Beta Boys", "Beta Blues", "2010", "Rock", null },
            { "Gamma Girls", "Gamma Rays", "2010", "Rock", null },
            { "Gamma Girls", "Gamma Gold", "2020", "Rock", null },
            { "Delta Trio", "Delta Nights", "1990", "Jazz", null },
            { "Delta Trio", "Delta Days", "2000", "Jazz", null },
            { "Epsilon Quartet", "Epsilon Live", "2010", "Jazz", null },
            { "Epsilon Quartet", "Epsilon Studio", "2020", "Jazz", null },
            { "Zeta Orchestra", "Bach Suites", "1990", "Classical", "Johann Sebastian Bach" },
            { "Zeta Orchestra", "Mozart Symphonies", "2020", "Classical", "Wolfgang Amadeus Mozart" },
        };

        /// <summary>
        /// Writes tracks 1.mp3 to 4.mp3 into Root/artist/album for each row, titled with the album
        /// name and the track number, for example "Beta Max 3". Twelve rows times four tracks give
        /// the 48 songs the import must add.
        /// </summary>
        static BrowseTests()
        {
            for (int a = 0; a < Albums.GetLength(0); a++)
                for (uint t = 1; t <= 4; t++)
                    TestLibrary.MakeMp3(Path.Combine(Root, Albums[a, 0], Albums[a, 1]), t + ".mp3", Albums[a, 0], Albums[a, 1],
                        Albums[a, 1] + " " + t, t, 2, 0, null, uint.Parse(Albums[a, 2]), Albums[a, 3], Albums[a, 4]);
        }

        /// <summary>
        /// Set only after every assert of the import has passed, so a failed import is tried again
        /// by the next test. It is static and unguarded, so it relies on the tests of the "MP3db"
        /// collection running one at a time.
        /// </summary>
        static bool Imported;

        /// <summary>
        /// Invokes the first instance method, public or not, whose name and argument count match.
        /// Overloads with the same count are not told apart by type, so whichever one GetMethods
        /// lists first is called. Exceptions from the method arrive wrapped in
        /// TargetInvocationException, and a name with no match throws MissingMethodException.
        /// </summary>
        static object Call(BrowserForm f, string method, params object[] args)
        {
            foreach (MethodInfo m in typeof(BrowserForm).GetMethods(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance))
                if (m.Name == method && m.GetParameters().Length == args.Length)
                    return m.Invoke(f, args);
            throw new MissingMethodException(method);
        }

        /// <summary>
        /// Reads a non-public instance field. A wrong name makes GetField return null and the call
        /// fail with NullReferenceException, and T must match the field's type or the cast throws.
        /// </summary>
        static T Field<T>(BrowserForm f, string name)
        {
            return (T)typeof(BrowserForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
        }

        /// <summary>
        /// Runs the handlers of a menu item or button held in a private field, as a user's click
        /// would.
        /// </summary>
        static void Click(BrowserForm f, string item)
        {
            Field<ToolStripItem>(f, item).PerformClick();
        }

        /// <summary>
        /// Imports the test library once for the class by the folder import the form runs
        /// (MP3Scanner, saved as the form saves an import), then opens the main window over it.
        /// The scan runs before the window: a second UI thread in one process gets no completion
        /// of a worker started on it under Mono.
        /// </summary>
        static void WithLibrary(Action<BrowserForm> tryIt)
        {
            // The previous value is kept so the finally block puts it back even when the test
            // fails.
            string before = Environment.GetEnvironmentVariable("XDG_MUSIC_DIR");
            Environment.SetEnvironmentVariable("XDG_MUSIC_DIR", Path.Combine(Root, "Library"));  // a library of its own
            try { OpenLibrary(tryIt); }
            finally { Environment.SetEnvironmentVariable("XDG_MUSIC_DIR", before); }
        }

        /// <summary>
        /// The scan reads Root, not the library folder set by WithLibrary. It waits for
        /// MP3Scanner.ScanWorker to go idle before checking that all 48 files were added. The saved
        /// database is then what every test's window opens.
        /// </summary>
        static void OpenLibrary(Action<BrowserForm> tryIt)
        {
            if (!Imported)
            {
                MyMusic.InitDb(1, 0, true, false, null, null);
                if (MyMusic.Equivalences == null)
                    MyMusic.Equivalences = new Equivalences();
                // The false given to DirectoryInfo2 asks for a full scan rather than a quick
                // check, and ".mp3" limits the import to the files the static constructor wrote.
                Assert.True(MP3Scanner.ScanFolders(new List<DirectoryInfo2> { new DirectoryInfo2(new DirectoryInfo(Root), false) },
                    false, false, ".mp3", false, false, false, 0, new ImportActions()));
                TestLibrary.WaitFor(() => !MP3Scanner.ScanWorker.IsBusy, 60000);
                Assert.Equal(48, MyMusic.SongsAdded);
                MyMusic.SaveMusicDB(true);
                Imported = true;
            }
            TestLibrary.RunForm(tryIt);
        }

        /// <summary>The options that show the classical and jazz mode buttons, as the user sets them.</summary>
        static void WithModes(Action tryIt)
        {
            bool classical = Properties.Settings.Default.classicalSpecialized, jazz = Properties.Settings.Default.jazzCategory;
            Properties.Settings.Default.classicalSpecialized = true;
            Properties.Settings.Default.jazzCategory = true;
            try { tryIt(); }
            finally
            {
                Properties.Settings.Default.classicalSpecialized = classical;
                Properties.Settings.Default.jazzCategory = jazz;
            }
        }

        /// <summary>
        /// The form rewrites albums.html on each view change, so every read shows the result of the
        /// last action performed.
        /// </summary>
        static string Page()
        {
            return File.ReadAllText(Path.Combine(HTMLGenerator.htmlFolder, "albums.html"));
        }

        /// <summary>
        /// The lazy .*? stops at the first &lt;/div&gt;. When nothing matches, Groups[1].Value is
        /// an empty string, so a missing title compares as "".
        /// </summary>
        static string Title()
        {
            return Regex.Match(Page(), "<div id=\"title\">(.*?)</div>").Groups[1].Value;
        }

        /// <summary>
        /// Collects the title attributes of the group headers in page order. The regex needs id
        /// before title within one tag, both single-quoted. The header number is ignored here, and
        /// the genre test reads it itself for ExpandGroup.
        /// </summary>
        static List<string> Groups(string page)
        {
            List<string> groups = new List<string>();
            foreach (Match m in Regex.Matches(page, "id='groupHeader_(\\d+)'[^>]*title='([^']*)'"))
                groups.Add(m.Groups[2].Value);
            return groups;
        }

        /// <summary>
        /// Runs the window.external calls of a page's handler, as the page would.
        /// </summary>
        static void External(BrowserForm f, string handler)
        {
            // Each call's argument list is split into single-quoted strings, with their backslash
            // escapes undone by Regex.Unescape, and integers. For example,
            // window.external.Foo('a\'b', -3) becomes Call(f, "Foo", "a'b", -3). Any other literal
            // is dropped, which changes the argument count Call matches on.
            foreach (Match m in Regex.Matches(handler, @"window\.external\.(\w+)\(([^)]*)\)"))
                Call(f, m.Groups[1].Value, Regex.Matches(m.Groups[2].Value, @"'((?:\\.|[^'])*)'|-?\d+").Cast<Match>()
                    .Select(a => a.Groups[1].Success ? (object)Regex.Unescape(a.Groups[1].Value) : int.Parse(a.Value)).ToArray());
        }

        /// <summary>
        /// Parsed with HtmlAgilityPack so tests can query elements and attributes by XPath instead
        /// of by regex.
        /// </summary>
        static HtmlAgilityPack.HtmlDocument Html(string file)
        {
            HtmlAgilityPack.HtmlDocument doc = new HtmlAgilityPack.HtmlDocument();
            doc.Load(Path.Combine(HTMLGenerator.htmlFolder, file));
            return doc;
        }

        /// <summary>
        /// Whether the album menu opens (on the album last pointed at) and the album it names.
        /// </summary>
        static string AlbumMenu(BrowserForm f)
        {
            CancelEventArgs e = new CancelEventArgs();
            // The handler is called with a null sender and a fresh CancelEventArgs. It cancels
            // when no album is under the mouse, and that case is returned as null.
            Call(f, "albumMenu_Opening", null, e);
            return e.Cancel ? null : Field<ToolStripMenuItem>(f, "menuTitle").Text;
        }

        /// <summary>
        /// Checks three groupings in turn on one window: genres with their group contents,
        /// composers, and years.
        /// </summary>
        [Fact]
        public void Browse_by_genre_gives_a_page_of_each_genre_whose_groups_hold_its_albums()
        {
            WithLibrary(f =>
            {
                Click(f, "byGenreToolStripMenuItem");
                string page = Page();
                Assert.Equal("Genres", Title());
                // FindAll keeps only the three genre titles, so this checks their alphabetical
                // order without depending on any other header the page may carry.
                Assert.Equal(new List<string> { "Classical", "Jazz", "Rock" }, Groups(page).FindAll(g => g == "Classical" || g == "Jazz" || g == "Rock"));
                foreach (Match m in Regex.Matches(page, "id='groupHeader_(\\d+)'[^>]*title='([^']*)'"))
                {
                    // the page expands a group through the form's callback
                    string content = f.ExpandGroup(int.Parse(m.Groups[1].Value));
                    // Each album must appear in the expansion of its own genre's group only. For
                    // example, Delta Nights appears under Jazz and not under Rock or Classical.
                    for (int a = 0; a < Albums.GetLength(0); a++)
                        if (Albums[a, 3] == m.Groups[2].Value)
                            Assert.Contains(Albums[a, 1], content);
                        else
                            Assert.DoesNotContain(Albums[a, 1], content);
                }

                Click(f, "byComposerToolStripMenuItem");
                Assert.Equal("Composers", Title());
                // Only the two classical albums have a composer, so exactly two groups appear, in
                // alphabetical order.
                Assert.Equal(new List<string> { "Johann Sebastian Bach", "Wolfgang Amadeus Mozart" }, Groups(Page()));

                Click(f, "byYearToolStripMenuItem");
                // years run newest first
                Assert.Equal(new List<string> { "2020", "2010", "2000", "1990" }, Groups(Page()).FindAll(g => g.Length == 4));
            });
        }

        /// <summary>
        /// Both MyMusic switches the test changes are static, so the finally block restores them
        /// for the tests that follow.
        /// </summary>
        [Fact]
        public void Genre_modes_narrow_the_albums_alone_or_together()
        {
            bool multiple = MyMusic.AllowMultipleModes;
            try
            {
                WithModes(() => WithLibrary(f =>
                {
                    // The gallery view lists the albums on albums.html itself, so the mode filters
                    // can be checked by album name.
                    Click(f, "galleryViewToolStripMenuItem");
                    Click(f, "oClassical");
                    string page = Page();
                    Assert.Contains("Bach Suites", page);
                    Assert.Contains("Mozart Symphonies", page);
                    Assert.DoesNotContain("First Light", page);
                    Assert.DoesNotContain("Delta Nights", page);

                    // one mode at a time: jazz replaces classical
                    Click(f, "oJazz");
                    page = Page();
                    Assert.False(Field<ToolStripButton>(f, "oClassical").Checked);
                    Assert.Contains("Delta Nights", page);
                    Assert.DoesNotContain("Bach Suites", page);

                    // with several modes allowed, classical joins jazz
                    MyMusic.AllowMultipleModes = true;
                    Click(f, "oClassical");
                    page = Page();
                    Assert.Contains("Delta Nights", page);
                    Assert.Contains("Bach Suites", page);
                    Assert.DoesNotContain("First Light", page);

                    // Turning both modes off again removes all narrowing, so a rock album
                    // reappears.
                    Click(f, "oClassical");
                    Click(f, "oJazz");
                    Assert.Contains("First Light", Page());

                    // pre-filtering, one mode leaves only its own tracks to form albums
                    MyMusic.preFilterMode = true;
                    Click(f, "oClassical");
                    // With pre-filtering, only the classical tracks are collated, so _allAlbums
                    // holds just the two classical albums, and turning the mode off rebuilds all
                    // twelve.
                    Assert.Equal(new[] { "Bach Suites", "Mozart Symphonies" }, MyMusic._allAlbums.Cast<Album>().Select(a => a.Name).OrderBy(n => n));
                    Click(f, "oClassical");
                    Assert.Equal(12, MyMusic._allAlbums.Count);
                }));
            }
            finally
            {
                MyMusic.AllowMultipleModes = multiple;
                MyMusic.preFilterMode = false;
            }
        }

        /// <summary>
        /// The trail records each grouping, so Back restores both the page and the form's GroupBy
        /// field, and Forward redoes the step Back undid.
        /// </summary>
        [Fact]
        public void Back_after_three_views_returns_to_the_second_and_forward_to_the_third()
        {
            WithLibrary(f =>
            {
                Click(f, "byArtistToolStripMenuItem1");
                Click(f, "byGenreToolStripMenuItem");
                Click(f, "byYearToolStripMenuItem");
                Assert.Equal("Years", Title());

                Click(f, "backButton");
                Assert.Equal("Genres", Title());
                Assert.Equal(MP3db.GroupCollection.GroupField.Genre, Field<MP3db.GroupCollection.GroupField>(f, "GroupBy"));

                Click(f, "fwdButton");
                Assert.Equal("Years", Title());
            });
        }

        [Fact]
        public void A_bookmark_reopens_its_grouping_mode_and_filter()
        {
            WithModes(() => WithLibrary(f =>
            {
                Click(f, "byGenreToolStripMenuItem");
                Click(f, "oClassical");
                // FilterText is set directly, not through the text box, so the bookmark records it
                // without triggering a new search.
                typeof(BrowserForm).GetField("FilterText", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(f, "Bach");
                // CurrentBookMark builds a row from the form's current grouping, mode and filter.
                // The row is added and saved before the view is changed away.
                BookmarkDB.BookmarkRow mark = (BookmarkDB.BookmarkRow)Call(f, "CurrentBookMark", MyMusic.bookmarkDatabase, true);
                MyMusic.bookmarkDatabase.Bookmark.AddBookmarkRow(mark);
                MyMusic.SaveBookmarks();

                Click(f, "oClassical");
                typeof(BrowserForm).GetField("FilterText", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(f, "");
                Click(f, "byYearToolStripMenuItem");
                Assert.Equal("Years", Title());

                // GoBookmark must restore all three things: the genre page, the classical mode
                // button and MyMusic.ModeC, and the filter shown in the "filter" control. The
                // filter "Bach" together with the classical mode leaves only the Classical group.
                Call(f, "GoBookmark", mark, true, false);
                Assert.Equal("Genres", Title());
                Assert.True(Field<ToolStripButton>(f, "oClassical").Checked);
                Assert.True(MyMusic.ModeC);
                Assert.Equal("Bach", f.Controls.Find("filter", true)[0].Text);
                Assert.Equal(new List<string> { "Classical" }, Groups(Page()));
            }));
        }

        [Fact]
        public void The_view_before_any_grouping_is_chosen_lists_every_album()
        {
            WithLibrary(f =>
            {
                // GroupBy is forced to Popular, the value the test treats as "no grouping chosen
                // yet", before asking for the page.
                typeof(BrowserForm).GetField("GroupBy", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(f, MP3db.GroupCollection.GroupField.Popular);
                Call(f, "showAlbums", null, true, false);   // as a tag pinned then asks for the page
                // The albumName class marks one entry per album, and all twelve must be listed.
                Assert.Equal(12, Regex.Matches(Page(), "class='albumName'").Count);
            });
        }

        [Fact]
        public void Hierarchy_tree_of_genres_then_years_shows_the_albums_of_the_node_picked()
        {
            WithLibrary(f =>
            {
                Click(f, "byGenreToolStripMenuItem");  // the view the tree opens from
                // The levels "GENRE" then "YEAR_" build a tree whose top nodes are the genres,
                // each opening onto its years.
                Call(f, "linkBrowseHierarchical", new List<string> { "GENRE", "YEAR_" }, new List<string>(), true);
                TreeView tree = Field<TreeView>(f, "winTreeView1");
                Assert.Equal(new[] { "Classical", "Jazz", "Rock" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Name));
                // _treeNodeIndexes maps each TreeNode to the integer id that expandNode and
                // selectNode take, the ids a page passes back to the form.
                Hashtable ids = Field<Hashtable>(f, "_treeNodeIndexes");
                TreeNode rock = tree.Nodes[2];
                f.expandNode((int)ids[rock]);
                f.selectNode((int)ids[rock.Nodes.Cast<TreeNode>().Single(n => n.Name == "2010")]);
                // The 2010 node under Rock holds exactly two albums, Beta Blues and Gamma Rays,
                // and the assert also checks their order on the page.
                Assert.Equal(new List<string> { "Beta Blues", "Gamma Rays" },
                    Regex.Matches(Page(), "class='albumName'[^>]*>([^<]*)<").Cast<Match>().Select(m => m.Groups[1].Value).ToList());
            });
        }

        [Fact]
        public void A_chosen_hierarchy_comes_back_through_Back_and_its_bookmark_keeps_its_levels()
        {
            WithLibrary(f =>
            {
                Click(f, "byGenreToolStripMenuItem");
                Call(f, "linkBrowseHierarchical", new List<string> { "GENRE" }, new List<string>(), true);
                // A bookmark of a hierarchical view records its levels in hierLevels, here the
                // single level "GENRE".
                BookmarkDB.BookmarkRow mark = (BookmarkDB.BookmarkRow)Call(f, "CurrentBookMark", MyMusic.bookmarkDatabase, false);
                Assert.Equal("GENRE", mark.hierLevels);
                Click(f, "byArtistToolStripMenuItem1");
                Click(f, "backButton");
                // Back from the artist view must restore both the Hierarchical grouping and the
                // tree with its genre nodes.
                Assert.Equal(MP3db.GroupCollection.GroupField.Hierarchical, Field<MP3db.GroupCollection.GroupField>(f, "GroupBy"));
                Assert.Equal(new[] { "Classical", "Jazz", "Rock" }, Field<TreeView>(f, "winTreeView1").Nodes.Cast<TreeNode>().Select(n => n.Name));
            });
        }

        [Fact]
        public void An_album_card_gives_the_album_menu_under_the_mouse_and_opens_the_album_page_on_a_click()
        {
            WithLibrary(f =>
            {
                Click(f, "galleryViewToolStripMenuItem");
                // The first album card on the gallery page. Its HTML-decoded id is the album's key
                // in MyMusic._albums.
                HtmlAgilityPack.HtmlNode card = Html("albums.html").DocumentNode.SelectSingleNode("//div[@class='album']");
                string id = WebUtility.HtmlDecode(card.Id);
                // Before any mouseover, no album is under the mouse, so the menu is cancelled.
                Assert.Null(AlbumMenu(f));
                External(f, WebUtility.HtmlDecode(card.GetAttributeValue("onmouseover", "")));
                Assert.Equal(MyMusic._albums[id].Name, AlbumMenu(f));
                External(f, WebUtility.HtmlDecode(card.GetAttributeValue("onmouseout", "")));
                Assert.Null(AlbumMenu(f));
                External(f, WebUtility.HtmlDecode(card.GetAttributeValue("onclick", "")));
                // The card's onclick handler opens the album page, which leaves its id in the
                // form's b2_id field.
                Assert.Equal(id, Field<string>(f, "b2_id"));
            });
        }

        [Fact]
        public void The_album_and_track_pages_ask_for_their_details_on_load_and_the_cover_gives_the_album_menu()
        {
            WithLibrary(f =>
            {
                Album album = MyMusic._albums.Values.Single(a => a.Name == "First Light");
                f.GoAlbum(album.Id);
                HtmlAgilityPack.HtmlDocument page = Html("album.html");
                // The last script on album.html must call OnLoad with the album's id, so the page
                // asks for its details once it loads.
                Assert.Contains("OnLoad(\"" + album.Id + "\",", page.DocumentNode.SelectNodes("//script").Select(n => n.InnerText).Last());
                External(f, page.GetElementbyId("cover").GetAttributeValue("onmouseover", ""));
                Assert.Equal("First Light", AlbumMenu(f));

                // TrackHTML writes np.html, whose last script must pass both the album id and the
                // track's database id to OnLoad.
                Field<HTMLGenerator>(f, "hgen").TrackHTML(album.Tracks()[0], false);
                Assert.Contains("OnLoad(\"" + album.Id + "\"," + album.Tracks()[0].TrackDatabaseID, Html("np.html").DocumentNode.SelectNodes("//script").Select(n => n.InnerText).Last());
            });
        }
    }
}
