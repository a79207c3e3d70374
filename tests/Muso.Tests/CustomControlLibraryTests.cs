/*
 * Tests three controls from CustomControlLibrary: DataGridViewGrouper on a bound grid,
 * CopyUtility.CopyStringToFolder with and without overwrite, and the half-star clicks of
 * RatingPanel. The grouper tests share one builder that binds twelve interleaved rows. The rating
 * test reaches the protected mouse handler through a small subclass.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CustomControlLibrary;
using Xunit;

namespace Muso.Tests
{
    public class CustomControlLibraryTests
    {
        /// <summary>
        /// A grid bound to tracks of three albums (5, 4 and 3 tracks, interleaved), grouped on
        /// AlbumKey.
        /// </summary>
        static DataGridView GroupedGrid(out DataGridViewGrouper grouper, List<GroupDisplayEventArgs> shown)
        {
            DataTable t = new DataTable("Track");
            t.Columns.Add("AlbumKey");
            t.Columns.Add("Title");
            // The keys give A five rows (0, 3, 6, 9, 11), B four (1, 4, 7, 10) and C three (2, 5,
            // 8).
            string[] keys = { "A", "B", "C", "A", "B", "C", "A", "B", "C", "A", "B", "A" };
            for (int i = 0; i < keys.Length; i++) t.Rows.Add(keys[i], "Track " + i);
            // The grid sits on a form, which gives it the BindingContext that a bound DataGridView
            // needs before it makes rows.
            Form form = new Form();
            // With adding rows turned off, the grid has no extra new row to count or group.
            DataGridView grid = new DataGridView { AllowUserToAddRows = false };
            form.Controls.Add(grid);
            grid.DataSource = t;
            grouper = new DataGridViewGrouper(grid);
            // The handler is attached before SetGroupOn so that no DisplayGroup event is missed.
            grouper.DisplayGroup += (s, e) => shown.Add(e);
            grouper.SetGroupOn("AlbumKey");
            return grid;
        }

        [Fact]
        public void GrouperGroupsRowsOnAColumnAndCountsEachGroup()
        {
            List<GroupDisplayEventArgs> shown = new List<GroupDisplayEventArgs>();
            DataGridView grid = GroupedGrid(out DataGridViewGrouper grouper, shown);

            // the headers are shown (DisplayGroup raised) as the grid paints
            grid.Size = new Size(300, 400);
            using (Bitmap bmp = new Bitmap(300, 400))
                grid.DrawToBitmap(bmp, new Rectangle(0, 0, 300, 400));

            // Distinct removes repeats, since a header may be shown more than once while the grid
            // paints.
            Assert.Equal(new[] { "A:5", "B:4", "C:3" }, shown.Select(e => e.Value + ":" + e.Group.Count).Distinct());
            // the rows now run group by group
            Assert.Equal("AAAAABBBBCCC", string.Concat(grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["AlbumKey"].Value)));
        }

        [Fact]
        public void GrouperCollapseAllLeavesOnlyEachGroupsHeaderRow()
        {
            DataGridView grid = GroupedGrid(out DataGridViewGrouper grouper, new List<GroupDisplayEventArgs>());

            grouper.CollapseAll();
            // Each group's first row is its header: A starts at 0, B at 0 + 5 = 5 and C at 5 + 4 =
            // 9.
            Assert.Equal(new[] { 0, 5, 9 }, grid.Rows.Cast<DataGridViewRow>().Where(r => r.Visible).Select(r => r.Index));

            grouper.ExpandAll();
            Assert.All(grid.Rows.Cast<DataGridViewRow>(), r => Assert.True(r.Visible));
        }

        [Fact]
        public void CopyStringToFolderKeepsOrReplacesAnExistingFileAsTheFlagSays()
        {
            // The folder is not created beforehand, so CopyStringToFolder must create it itself.
            string folder = Path.Combine(Path.GetTempPath(), "ccl_" + Guid.NewGuid().ToString("N"));
            try
            {
                CopyUtility.CopyStringToFolder(folder, "first", "page.html", false);
                CopyUtility.CopyStringToFolder(folder, "second", "page.html", false);
                Assert.Equal("first", File.ReadAllText(Path.Combine(folder, "page.html")));

                CopyUtility.CopyStringToFolder(folder, "third", "page.html", true);
                Assert.Equal("third", File.ReadAllText(Path.Combine(folder, "page.html")));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        class ClickableRating : RatingPanel
        {
            public void ClickAt(int x)
            {
                // The click lands at mid-height, so only x decides which star and which half is
                // hit.
                OnMouseClick(new MouseEventArgs(MouseButtons.Left, 1, x, Height / 2, 0));
            }
        }

        [Fact]
        public void RatingPanelClickSetsHalfStarRatingFromXAndReportsIt()
        {
            // The clicks assume stars start 2 px in and are 16 px wide, and that the rating counts
            // half stars. The third star's left half gives 5, its right half 6, and a click past
            // the end gives the maximum of 10.
            ClickableRating rp = new ClickableRating();
            List<short> reported = new List<short>();
            rp.RatingChanged += (s, e) => reported.Add(e.Rating);

            rp.ClickAt(2 + 2 * 16 + 4);     // left half of the third star
            rp.ClickAt(2 + 2 * 16 + 12);    // right half of the third star
            rp.ClickAt(2 + 2 * 16 + 12);    // again: reported, so SetRating can take half a star off
            rp.Rating = 4;                  // set by the program: not reported
            rp.ClickAt(rp.Width + 20);      // beyond the last star

            Assert.Equal(new short[] { 5, 6, 6, 10 }, reported);
            Assert.Equal(10, rp.Rating);
        }
    }
}
