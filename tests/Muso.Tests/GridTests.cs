/*
 * Checks editing the library in the main window's grid: saving edits, column layout, rating by
 * click, search and replace on selected rows, rollback to a savepoint and the search for files
 * that are gone. Each test builds a fresh six-track library with MakeLibrary, opens BrowserForm
 * through TestLibrary.RunForm and calls its private handlers by reflection. Settle must run before
 * the grid opens so the window's own work is done, and Leave or Cancel closes the grid so that
 * closing asks nothing. Answering closes the message boxes an action raises. Results are read from
 * MyMusic.MusicDatabase or, after reloading with InitDb, from the saved file.
 */
using System;
using System.Collections.Generic;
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
    /// The library edited in the main window's grid (Library / Edit Database): save, search and
    /// replace, savepoints and the search for missing files.
    /// </summary>
    [Collection("MP3db")]
    public class GridTests
    {
        /// <summary>
        /// A saved library of three albums (Live at Home, Studio, Live Again) of two tracks each.
        /// </summary>
        internal static string MakeLibrary()
        {
            // A unique folder for each call, so each test scans only its own six files.
            string root = Path.Combine(Path.GetTempPath(), "grid_" + Guid.NewGuid().ToString("N"));
            TestLibrary.MakeMp3(Path.Combine(root, "Eta", "Live at Home"), "1.mp3", "Eta", "Live at Home", "Opening", 1, 2, year: 1990);
            // The upper-case "LIVE" in this title gives the case-sensitive replace test a title
            // that it must leave alone.
            TestLibrary.MakeMp3(Path.Combine(root, "Eta", "Live at Home"), "2.mp3", "Eta", "Live at Home", "LIVE Closing", 2, 2, year: 1990);
            TestLibrary.MakeMp3(Path.Combine(root, "Eta", "Studio"), "1.mp3", "Eta", "Studio", "Live Wire", 1, 2, year: 1991);
            TestLibrary.MakeMp3(Path.Combine(root, "Eta", "Studio"), "2.mp3", "Eta", "Studio", "Quiet", 2, 2, year: 1991);
            TestLibrary.MakeMp3(Path.Combine(root, "Theta", "Live Again"), "1.mp3", "Theta", "Live Again", "First", 1, 2, year: 1992);
            TestLibrary.MakeMp3(Path.Combine(root, "Theta", "Live Again"), "2.mp3", "Theta", "Live Again", "Second", 2, 2, year: 1992);
            MyMusic.ShowSplash = false;
            MyMusic.InitDb(1, 0, true, false, null, null);
            // Clears what earlier tests left in the shared database, so only these six tracks
            // remain.
            MyMusic.ClearDatabase();
            Assert.True(MP3Scanner.ScanFolders(new List<DirectoryInfo2> { new DirectoryInfo2(new DirectoryInfo(root), false) },
                false, false, ".mp3", false, false, false, 0, new ImportActions()));
            // The scan runs on a background worker, and saving before it finished would miss
            // tracks.
            TestLibrary.WaitFor(() => !MP3Scanner.ScanWorker.IsBusy);
            MyMusic.SaveMusicDB(true);
            return root;
        }

        internal static object Call(BrowserForm f, string method, params object[] args)
        {
            // Matches by name and argument count, public or not, so overloads with different
            // counts can be told apart; Single throws if none or several match.
            MethodInfo m = typeof(BrowserForm).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .Single(x => x.Name == method && x.GetParameters().Length == args.Length);
            return m.Invoke(f, args);
        }

        internal static T Get<T>(BrowserForm f, string field)
        {
            return (T)typeof(BrowserForm).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f);
        }

        internal static DataGridView Grid(BrowserForm f)
        {
            return Get<DataGridView>(f, "mdbView");
        }

        /// <summary>
        /// Opens the grid as Library / Edit Database does and selects the rows whose title is given.
        /// </summary>
        internal static List<MusicDB.TrackRow> OpenAndSelect(BrowserForm f, params string[] titles)
        {
            Settle(f);
            Call(f, "goDB");
            DataGridView grid = Grid(f);
            // Clears the grid's own default selection so that only the named rows end up selected.
            grid.ClearSelection();
            List<MusicDB.TrackRow> rows = new List<MusicDB.TrackRow>();
            foreach (DataGridViewRow gr in grid.Rows)
            {
                // Each grid row is bound to a DataRowView over a typed TrackRow.
                MusicDB.TrackRow r = (MusicDB.TrackRow)((DataRowView)gr.DataBoundItem).Row;
                if (titles.Contains(r.Title))
                {
                    gr.Selected = true;
                    rows.Add(r);
                }
            }
            // Fails if a title is missing from the grid or shown more than once.
            Assert.Equal(titles.Length, rows.Count);
            return rows;
        }

        /// <summary>
        /// Lets the work the window starts on its own (artwork search, reloads) finish first.
        /// </summary>
        internal static void Settle(BrowserForm f)
        {
            // Polls for at most 20 seconds while processPanel is visible, pumping messages so the
            // window's work can progress; a last DoEvents handles anything queued when it
            // finishes.
            DateTime end = DateTime.Now.AddSeconds(20);
            do
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(50);
            }
            while (Get<Control>(f, "processPanel").Visible && DateTime.Now < end);
            Application.DoEvents();
        }

        /// <summary>
        /// Leaves the grid with Cancel, as the window would otherwise ask on closing.
        /// </summary>
        internal static void Leave(BrowserForm f)
        {
            // Acts only while the grid panel is open; the question that Cancel raises is answered
            // No.
            if (Get<Control>(f, "dbPanel").Visible)
                Answering(DialogResult.No, () => Call(f, "lnkCancel_LinkClicked", null, null));
        }

        static MusicDB.TrackRow ByTitle(string title)
        {
            // Deleted rows are skipped, since reading a field of a deleted DataRow throws.
            return MyMusic.MusicDatabase.Track.Cast<MusicDB.TrackRow>().Single(r => r.RowState != DataRowState.Deleted && r.Title == title);
        }

        /// <summary>
        /// Answers the message boxes the window shows while the action runs, with the answer
        /// given, and returns their captions.
        /// </summary>
        internal static List<string> Answering(DialogResult answer, Action action)
        {
            List<string> captions = new List<string>();
            // A Windows Forms timer ticks on the UI thread while a modal box runs its message
            // loop; each tick closes every open MessageBoxForm with the chosen result and notes
            // its caption.
            Timer t = new Timer { Interval = 100 };
            t.Tick += (s, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(x => x.GetType().Name == "MessageBoxForm").ToList())
                {
                    captions.Add(box.Text);
                    box.DialogResult = answer;
                    box.Close();
                }
            };
            t.Start();
            // The timer is stopped and disposed even if the action throws, so no box is answered
            // later.
            try { action(); }
            finally { t.Stop(); t.Dispose(); }
            return captions;
        }

        [Fact]
        public void A_title_and_year_edited_in_the_grid_and_saved_reach_the_library_file()
        {
            MakeLibrary();
            TestLibrary.RunForm(f =>
            {
                MusicDB.TrackRow r = OpenAndSelect(f, "Quiet")[0];
                r.Title = "Very Quiet";
                r.Year = 2001;
                Call(f, "lnkSave_LinkClicked", Get<LinkLabel>(f, "lnkSave"), null);
                // accepted now; the file is written by the next full save (here on closing)
                Assert.Null(MyMusic.MusicDatabase.GetChanges());
                Assert.False(Get<Control>(f, "dbPanel").Visible);
            });

            // Reloads from the file written on closing, so the edit is checked as stored and not
            // in memory.
            MyMusic.InitDb(1, 0, true, false, null, null);
            MusicDB.TrackRow saved = ByTitle("Very Quiet");
            Assert.Equal(2001, saved.Year);
            Assert.Equal("Studio", saved.Album);
            // A row that was not edited keeps its year.
            Assert.Equal(1991, ByTitle("Live Wire").Year);
        }

        [Fact]
        public void The_default_layout_shows_its_columns_in_its_order_and_the_grid_keeps_its_own_columns_hidden()
        {
            MakeLibrary();
            TestLibrary.RunForm(f =>
            {
                Settle(f);
                Call(f, "goDB");
                Call(f, "RestoreDBViewState", true);        // Columns, Restore Default Layout
                DataGridView grid = Grid(f);
                // Only the visible columns, in display order; any other column the grid holds must
                // be hidden.
                Assert.Equal(new[] { "TrackNumber", "Title", "Album", "AlbumArtist", "Artist", "Composer", "Rating", "Genre", "Year", "Duration", "DateAdded", "Tags1" },
                    grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).Select(c => c.Name));
                // The Tags1 column is headed "Tags".
                Assert.Equal("Tags", grid.Columns["Tags1"].HeaderText);
                Leave(f);
            });
        }

        [Fact]
        public void A_click_on_the_fourth_star_rates_the_track_and_a_click_on_its_year_changes_nothing()
        {
            MakeLibrary();
            TestLibrary.RunForm(f =>
            {
                Settle(f);
                Call(f, "goDB");
                DataGridView grid = Grid(f);
                // The grid row index of "Quiet", found through its bound title.
                int row = grid.Rows.Cast<DataGridViewRow>().Single(r => ((DataRowView)r.DataBoundItem)["Title"].ToString() == "Quiet").Index;
                MouseEventArgs m = new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0);
                // The arguments are column, row and the click's x and y inside the cell: x = 50 in
                // Rating lands on the fourth star, which stores 8.
                Call(f, "trackView_CellMouseClick", grid, new DataGridViewCellMouseEventArgs(grid.Columns["Rating"].Index, row, 50, 5, m));
                // A click on a Year cell must not edit it.
                Call(f, "trackView_CellMouseClick", grid, new DataGridViewCellMouseEventArgs(grid.Columns["Year"].Index, row, 10, 5, m));
                Assert.Equal(8, ByTitle("Quiet").Rating);
                Assert.Equal(1991, ByTitle("Quiet").Year);
                Leave(f);
            });
        }

        [Fact]
        public void Replace_changes_only_the_selected_rows_and_only_where_the_case_matches()
        {
            MakeLibrary();
            TestLibrary.RunForm(f =>
            {
                // Opening and LIVE Closing (album Live at Home) and Live Wire (album Studio) are
                // selected; First, Second and Quiet are not.
                OpenAndSelect(f, "Opening", "LIVE Closing", "Live Wire");
                Get<TextBox>(f, "searchText").Text = "Live";
                Get<TextBox>(f, "replaceText").Text = "Concert";
                // The checks below show both title and album of the selected rows being changed,
                // before any save.
                Call(f, "doReplace_LinkClicked", null, null);

                Assert.Equal("Concert at Home", ByTitle("Opening").Album);
                // "LIVE" matches the search but Replace is case-sensitive: the title stays
                Assert.Equal("LIVE Closing", ByTitle("LIVE Closing").Title);
                Assert.Equal("Concert at Home", ByTitle("LIVE Closing").Album);
                // Looked up by its new title, since ByTitle reads the current value.
                Assert.Equal("Concert Wire", ByTitle("Concert Wire").Title);
                Assert.Equal("Studio", ByTitle("Concert Wire").Album);
                // rows not selected are left as they were
                Assert.Equal("Live Again", ByTitle("First").Album);
                // The edits are pending, so writeApply is offered.
                Assert.True(Get<LinkLabel>(f, "writeApply").Visible);

                // Cancel discards the edits, so the old album and title are back.
                Call(f, "lnkCancel_LinkClicked", null, null);
                Assert.Equal("Live at Home", ByTitle("Opening").Album);
                Assert.Equal("Live Wire", ByTitle("Live Wire").Title);
            });
        }

        [Fact]
        public void Rolling_back_to_a_savepoint_brings_back_a_deleted_track()
        {
            MakeLibrary();
            TestLibrary.RunForm(f =>
            {
                Settle(f);
                // Savepoints left by earlier tests would change the menu's item count.
                foreach (string old in Directory.GetFiles(MyMusic.dataFolder, "Music Library.savepoint*"))
                    File.Delete(old);
                ToolStripMenuItem menu = Get<ToolStripMenuItem>(f, "rollbackToSavepointToolStripMenuItem");
                // The menu is filled as it opens, and its first item makes a savepoint.
                Call(f, "rollbackToSavepointToolStripMenuItem_DropDownOpening", menu, EventArgs.Empty);
                menu.DropDownItems[0].PerformClick();               // Make new savepoint
                // a savepoint of yesterday as well, as a day earlier would have left it
                DateTime made = (DateTime)MyMusic.SortedSavepoints().GetByIndex(0);
                string older = MyMusic.SavepointFile(made.AddDays(-1));
                File.Copy(MyMusic.SavepointFile(made), older, true);

                // deleted as Delete does when asked whether the files go too and told No
                OpenAndSelect(f, "Second")[0].Delete();
                // Saving the delete leaves five of the six tracks.
                Call(f, "btnSave_Click", null, EventArgs.Empty);
                Leave(f);
                Assert.Equal(5, MyMusic.MusicDatabase.Track.Count);

                Call(f, "rollbackToSavepointToolStripMenuItem_DropDownOpening", menu, EventArgs.Empty);
                // One item to make a savepoint, plus one for each of the two savepoints.
                Assert.Equal(3, menu.DropDownItems.Count);
                Assert.StartsWith("Today", menu.DropDownItems[1].Text);     // newest first
                Assert.StartsWith("Yesterday", menu.DropDownItems[2].Text);
                // Rolling back to today's savepoint, which still had Second, warns once; answered
                // Yes, it restores all six tracks.
                List<string> asked = Answering(DialogResult.Yes, () => menu.DropDownItems[1].PerformClick());
                Assert.Equal(new[] { "WARNING" }, asked);
                Assert.Equal(6, MyMusic.MusicDatabase.Track.Count);
                // The copied savepoint is removed from the data folder once the menu has been
                // checked.
                File.Delete(older);

                // the grid shows the savepoint's rows, and an edit there is saved
                OpenAndSelect(f, "Second")[0].Year = 1999;
                Call(f, "btnSave_Click", null, EventArgs.Empty);
                Leave(f);
            });

            MyMusic.InitDb(1, 0, true, false, null, null);
            // After reloading, the restored track keeps its album and the year edited after the
            // rollback.
            Assert.Equal("Live Again", ByTitle("Second").Album);
            Assert.Equal(1999, ByTitle("Second").Year);
        }

        [Fact]
        public void Find_missing_file_stops_at_the_track_whose_file_is_gone()
        {
            string root = MakeLibrary();
            // Live Wire's file is removed before the window opens.
            File.Delete(Path.Combine(root, "Eta", "Studio", "1.mp3"));
            TestLibrary.RunForm(f =>
            {
                Settle(f);
                try {
                Call(f, "goDB");
                BindingManagerBase cm = f.BindingContext[Get<DataView>(f, "currentView")];
                // The search starts at the first row; the check ties the binding's count to the
                // rows the grid shows.
                cm.Position = 0;
                Assert.Equal(Grid(f).Rows.Count.ToString() + "/0", cm.Count.ToString() + "/" + cm.Position);
                // Answering would catch any message box, and none is expected.
                List<string> asked = Answering(DialogResult.No, () => Call(f, "findDead_Click", null, EventArgs.Empty));
                Assert.Empty(asked);

                // Only the row of the missing file is flagged with an error.
                MusicDB.TrackRow dead = MyMusic.MusicDatabase.Track.Single(r => r.HasErrors);
                Assert.Equal("Live Wire", dead.Title);
                Assert.Equal("File not accessible", dead.RowError);
                Assert.StartsWith("  ", dead.FullPath);     // marked in the path as well
                // The current position has moved to that row.
                Assert.Same(dead, ((DataRowView)cm.Current).Row);
                } finally { Leave(f); }
            });
        }
    }
}
