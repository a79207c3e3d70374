/*
 * Drives the Options dialog and a few smaller dialogs the way a user would, by setting controls
 * found by name and calling private handlers through reflection. It then checks the saved
 * settings, the database tables and the dialog results. The static constructor points HOME and
 * XDG_MUSIC_DIR at a new temporary folder, resets both equivalence tables and runs InitDb once, so
 * all tests here share one library. Because of this, each test clears the shared data it depends
 * on. Values written to Properties.Settings.Default also carry over from test to test.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MP3db;
using Xunit;

namespace Muso.Tests
{
    /// <summary>
    /// The Options dialog and the small dialogs of 006, over the library of 005 under a fresh HOME.
    /// </summary>
    [Collection("MP3db")]
    public class OptionsTests
    {
        /// <summary>
        /// Unique per run, so data from another run is never read.
        /// </summary>
        static readonly string Home = Path.Combine(Path.GetTempPath(), "options_" + Guid.NewGuid().ToString("N"));

        static OptionsTests()
        {
            Directory.CreateDirectory(Home);
            Environment.SetEnvironmentVariable("HOME", Home);
            Environment.SetEnvironmentVariable("XDG_MUSIC_DIR", Path.Combine(Home, "Music"));
            MyMusic.ShowSplash = false;
            MyMusic.Equivalences = new Equivalences();
            MyMusic.HQEquivalences = new Equivalences();
            // Runs after both variables are set, so the library is created in the new music
            // folder.
            MyMusic.InitDb(2, 1, true, false, null, null);
            Directory.CreateDirectory(HTMLGenerator.themesFolder);
        }

        static T Find<T>(Control form, string name) where T : Control
        {
            // Searches nested controls too; if no control has the name, the [0] throws
            // IndexOutOfRangeException, and a control of another type throws InvalidCastException.
            return (T)form.Controls.Find(name, true)[0];
        }

        static void Call(object o, string method, params object[] args)
        {
            // Finds private instance methods only; an unknown name makes GetMethod return null, so
            // Invoke throws NullReferenceException, and an exception thrown inside the handler
            // arrives wrapped in TargetInvocationException.
            o.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
        }

        [Fact]
        public void Preferences_saved_by_the_dialog_are_shown_by_the_next_one()
        {
            Options o = new Options("");
            Find<TextBox>(o, "SSHost").Text = "musicserver";
            Find<NumericUpDown>(o, "SSPort").Value = 9191;
            Find<RadioButton>(o, "base10").Checked = true;
            Find<RadioButton>(o, "ra3").Checked = true;
            Find<TextBox>(o, "feedSortTag3").Text = "Year";
            // doClose is what writes the control values into the settings checked below.
            Call(o, "doClose");

            Assert.Equal("musicserver", Properties.Settings.Default.ssHost);
            Assert.Equal(10, Properties.Settings.Default.scoreBase);
            // Five sort-tag slots joined by '|', with only the third filled.
            Assert.Equal("||Year|||", Properties.Settings.Default.feedSortTags);

            // A second dialog must load the saved values back into its controls.
            Options o2 = new Options("");
            Assert.Equal(9191, Find<NumericUpDown>(o2, "SSPort").Value);
            Assert.True(Find<RadioButton>(o2, "base10").Checked);
            Assert.True(Find<RadioButton>(o2, "ra3").Checked);
            Assert.Equal("Year", Find<TextBox>(o2, "feedSortTag3").Text);
        }

        [Fact]
        public void Closing_asks_for_a_rescan_after_an_album_rule_changed_and_a_redraw_after_a_layout_change()
        {
            MyMusic.SaveReferenceDB();
            Options o = new Options("");
            // Both values are read from the current settings each time, so +1 is always a change,
            // whatever earlier tests left.
            Find<NumericUpDown>(o, "albumsInSet").Value = Properties.Settings.Default.AlbumsInSet + 1;
            Call(o, "doClose");
            Assert.Equal(DialogResult.Retry, o.DialogResult);

            Options o2 = new Options("");
            Find<NumericUpDown>(o2, "albumsInSet").Value = Properties.Settings.Default.AlbumsInSet + 1;
            Find<NumericUpDown>(o2, "AlbumMinTracks").Value = Properties.Settings.Default.AlbumQualification + 1;
            Call(o2, "doClose");
            // When an album rule also changes, the result is Yes rather than the Retry given for a
            // layout change alone.
            Assert.Equal(DialogResult.Yes, o2.DialogResult);
        }

        [Fact]
        public void A_mapping_to_a_missing_folder_is_marked_and_an_existing_one_is_not()
        {
            // Cleared first because every test in the class shares this table.
            MyMusic.Equivalences.Equivalence.Clear();
            // Row 0 points at a folder that does not exist, row 1 at Home, which does.
            MyMusic.Equivalences.Equivalence.AddEquivalenceRow("/music", Path.Combine(Home, "no such folder"));
            MyMusic.Equivalences.Equivalence.AddEquivalenceRow("/music2", Home);
            Options o = new Options("");
            DataGridView eqGrid = Find<DataGridView>(o, "eqGrid");

            // Only row 0's edit is signalled, yet row 1 must also end with empty error text.
            Call(o, "eqGrid_CellEndEdit", eqGrid, new DataGridViewCellEventArgs(1, 0));

            // Any non-empty error text passes here; the wording is checked only in the status
            // label.
            Assert.NotEqual("", eqGrid.Rows[0].Cells["musoPrefix"].ErrorText);
            Assert.Equal("", eqGrid.Rows[1].Cells["musoPrefix"].ErrorText);
            Assert.Contains("not a valid folder", Find<Label>(o, "status").Text);
        }

        [Fact]
        public void Custom_tag_rows_are_written_from_the_dialog()
        {
            Options o = new Options("");
            Find<TextBox>(o, "FormatValue2").Text = "@Artist (@Year)";
            Find<TextBox>(o, "customTagHeading2").Text = "Who";
            // SelectedItem takes effect only if the value is an item in the combo's list;
            // otherwise the selection stays as it was.
            Find<ComboBox>(o, "customTagCol2").SelectedItem = "Custom1";
            Call(o, "doClose");

            // Row 2 of the shared table must now hold all three values from the dialog.
            MusicDB.CustomTagsRow row = MyMusic.MusicDatabase.CustomTags.FindByCustomTagNo(2);
            Assert.Equal("@Artist (@Year)", row.FormatValue);
            Assert.Equal("Who", row.CustomTagHeader);
            Assert.Equal("Custom1", row.CustomTagField);
            // The table keeps its 15 rows, so writing row 2 adds no new row.
            Assert.Equal(15, MyMusic.MusicDatabase.CustomTags.Count);
        }

        [Fact]
        public void EditTracks_sets_a_field_on_every_selected_track_only()
        {
            // A separate database rather than the shared library, so only these three rows exist.
            MusicDB db = new MusicDB();
            for (int i = 0; i < 3; i++)
            {
                MusicDB.TrackRow r = db.Track.NewTrackRow();
                r.LastFolder = "album";
                r.FileName = "t" + i + ".mp3";
                r.FullPath = "/music/album/t" + i + ".mp3";
                r.Genre = "Rock";
                db.Track.AddTrackRow(r);
            }
            // The grid gets a parent form, whose BindingContext lets the DataSource fill its rows.
            Form host = new Form();
            DataGridView grid = new DataGridView();
            grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // With no blank new-row line, grid rows match the three table rows one for one.
            grid.AllowUserToAddRows = false;
            host.Controls.Add(grid);
            grid.DataSource = new DataView(db.Track);
            // Rows 0 and 2 are selected and row 1 is not.
            grid.Rows[0].Selected = true;
            grid.Rows[2].Selected = true;

            EditTracks e = new EditTracks(grid, 2);
            Find<TextBox>(e, "tbGenre").Text = "Jazz";
            Call(e, "btnOK_Click", null, EventArgs.Empty);

            Assert.Equal(DialogResult.OK, e.DialogResult);
            // In table order, rows 0 and 2 change to Jazz and row 1 stays Rock.
            Assert.Equal(new[] { "Jazz", "Rock", "Jazz" }, db.Track.Select(r => r.Genre).ToArray());
        }

        [Fact]
        public void ManageBookmarks_renames_reorders_and_deletes_then_saves()
        {
            // The shared bookmark table is emptied so only this test's three rows exist.
            BookmarkDB.BookmarkDataTable bt = MyMusic.bookmarkDatabase.Bookmark;
            bt.Clear();
            foreach (string d in new[] { "A", "B", "C" })
            {
                BookmarkDB.BookmarkRow r = bt.NewBookmarkRow();
                r.Description = d;
                r.PageType = 3;     // web bookmarks, as AddWebBookmark makes them
                r.p3Url = "http://127.0.0.1/" + d;
                // orderNo is the count before each add: 0, 1 and 2.
                r.orderNo = bt.Count;
                bt.AddBookmarkRow(r);
            }
            // Saved before the dialog opens, so the dialog starts from these rows.
            MyMusic.SaveBookmarks();

            ManageBookmarks m = new ManageBookmarks();
            ListBox list = Find<ListBox>(m, "bookmarkList");
            // B is selected, renamed to B2 and moved up, so the list reads B2, A, C; index 2 is
            // then C, which is deleted.
            list.SelectedIndex = 1;
            Find<TextBox>(m, "nameText").Text = "B2";
            Call(m, "btnRename_Click", null, EventArgs.Empty);
            Call(m, "btnUp_Click", null, EventArgs.Empty);
            list.SelectedIndex = 2;
            Call(m, "btnDelete_Click", null, EventArgs.Empty);
            Call(m, "btnOK_Click", null, EventArgs.Empty);

            // Sorted by orderNo, the rows left are B2 and then A.
            Assert.Equal(new[] { "B2", "A" }, bt.OrderBy(r => r.orderNo).Select(r => r.Description).ToArray());
            BookmarkDB saved = new BookmarkDB();
            // The saved file may be anywhere under Home; Single also fails if more than one
            // exists.
            saved.ReadXml(Directory.GetFiles(Home, "Bookmarks.xml", SearchOption.AllDirectories).Single());
            // The file on disk holds two rows, so the delete was saved too.
            Assert.Equal(2, saved.Bookmark.Count);
        }
    }
}
