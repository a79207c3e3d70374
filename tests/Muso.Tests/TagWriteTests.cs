/*
 * Checks that edits made in the main window's grid reach the audio files. Each test builds a
 * library with GridTests.MakeLibrary and runs BrowserForm on its own UI thread through
 * TestLibrary.RunForm. It edits rows chosen with GridTests.OpenAndSelect, calls a save or write
 * handler by name, then reads the files back with TagWrapper or TagLib. GridTests.Answering
 * answers the dialogs with Yes and returns their captions for checking.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using MP3db;
using TagLibWrapper;
using Xunit;

namespace Muso.Tests
{
    /// <summary>
    /// Library values written back into the files from the grid: Save &amp; Write Tags and the
    /// Library menu's Write Tags items.
    /// </summary>
    [Collection("MP3db")]
    public class TagWriteTests
    {
        [Fact]
        public void Save_and_write_tags_puts_the_edited_values_into_the_files()
        {
            string root = GridTests.MakeLibrary();
            TestLibrary.RunForm(f =>
            {
                int n = 0;
                // Only the rows that are not "First" are counted. The second counted row, Live at
                // Home/2.mp3, gets "Song 2", year 2002 and "mood2", and the third gets "Song 3".
                foreach (MusicDB.TrackRow r in GridTests.OpenAndSelect(f, "Opening", "LIVE Closing", "Quiet", "First"))
                {
                    if (r.Title == "First")
                    {
                        r.Album = "Live Once More";   // the album alone
                        continue;
                    }
                    n++;
                    r.Title = "Song " + n;
                    r.Year = (short)(2000 + n);
                    r.Rating = 8;
                    r.Custom1 = "mood" + n;
                }
                // Calling the link handler with the writeApply link as sender saves the library
                // and writes the tags.
                GridTests.Call(f, "lnkSave_LinkClicked", GridTests.Get<LinkLabel>(f, "writeApply"), null);
            });

            TagWrapper w = new TagWrapper(Path.Combine(root, "Eta", "Live at Home", "2.mp3"));
            Assert.Equal("Song 2", w.Title);
            Assert.Equal(2002, w.Year);
            // A grid rating of 8 becomes 80 out of 100 in the file.
            Assert.Equal(80, w.RatingBase100);
            Assert.Equal("mood2", w.GetExtendedTag("CUSTOM1"));
            // Fields that were not edited keep their earlier values.
            Assert.Equal("Eta", w.Artists);
            Assert.Equal("Live at Home", w.Album);
            Assert.Equal("Live Once More", new TagWrapper(Path.Combine(root, "Theta", "Live Again", "1.mp3")).Album);
            using (TagLib.File file = TagLib.File.Create(Path.Combine(root, "Eta", "Studio", "2.mp3")))
                Assert.Equal("Song 3", file.Tag.Title);
            using (TagLib.File file = TagLib.File.Create(Path.Combine(root, "Eta", "Studio", "1.mp3")))
                Assert.Equal("Live Wire", file.Tag.Title);      // not edited, not written
        }

        [Fact]
        public void Writing_dynamic_tags_only_keeps_the_file_date_and_writing_static_tags_does_not()
        {
            string root = GridTests.MakeLibrary();
            string first = Path.Combine(root, "Eta", "Studio", "1.mp3");
            string second = Path.Combine(root, "Eta", "Studio", "2.mp3");
            // Both files get a known earlier time, so any write that changes the modification time
            // shows up.
            DateTime old = new DateTime(2001, 2, 3, 4, 5, 6);
            File.SetLastWriteTime(first, old);
            File.SetLastWriteTime(second, old);
            TestLibrary.RunForm(f =>
            {
                // A rating is a dynamic tag and a title is a static one; each edit is written with
                // its own menu item and then the grid is left.
                GridTests.OpenAndSelect(f, "Live Wire")[0].Rating = 6;
                GridTests.Answering(DialogResult.Yes, () => GridTests.Call(f, "dynamicTagsOnlyToolStripMenuItem_Click", null, EventArgs.Empty));
                GridTests.Leave(f);
                GridTests.OpenAndSelect(f, "Quiet")[0].Title = "Loud";
                GridTests.Answering(DialogResult.Yes, () => GridTests.Call(f, "staticTagsOnlyToolStripMenuItem_Click", null, EventArgs.Empty));
                GridTests.Leave(f);
            });

            Assert.Equal(60, new TagWrapper(first).RatingBase100);
            Assert.Equal(old, File.GetLastWriteTime(first));
            Assert.Equal("Loud", new TagWrapper(second).Title);
            Assert.True(File.GetLastWriteTime(second) > old);
        }

        [Fact]
        public void A_file_that_cannot_be_written_is_reported_and_the_others_are_still_written()
        {
            string root = GridTests.MakeLibrary();
            // This file is one of the three edited below, so exactly one write fails.
            string locked = Path.Combine(root, "Theta", "Live Again", "1.mp3");
            ReadOnly(locked, true);
            try
            {
                List<string> asked = null;
                TestLibrary.RunForm(f =>
                {
                    foreach (MusicDB.TrackRow r in GridTests.OpenAndSelect(f, "Opening", "First", "Second"))
                        r.Comment = "new comment";
                    // The captured captions show a confirmation, the results and an error count of
                    // one.
                    asked = GridTests.Answering(DialogResult.Yes, () => GridTests.Call(f, "staticDynamicTagsToolStripMenuItem_Click", null, EventArgs.Empty));
                    GridTests.Leave(f);
                });
                Assert.Equal(new[] { "Write Tags Confirmation", "Write Tag Results", "1 Write Tag Errors:" }, asked);
            }
            finally
            {
                // Runs even when the test fails, so the file can be changed and deleted again
                // afterwards.
                ReadOnly(locked, false);
            }
            Assert.Equal("new comment", new TagWrapper(Path.Combine(root, "Eta", "Live at Home", "1.mp3")).Comments);
            Assert.Equal("new comment", new TagWrapper(Path.Combine(root, "Theta", "Live Again", "2.mp3")).Comments);
            // The locked file keeps its empty comment while the other two files get the new one.
            Assert.Equal("", new TagWrapper(locked).Comments);
        }

        /// <summary>
        /// Marks a file read-only; where that does not stop writing (as root), makes it immutable.
        /// </summary>
        static void ReadOnly(string path, bool on)
        {
            // An immutable file's attributes cannot be changed, so the flag is cleared before the
            // attributes are reset.
            if (!on)
                Process.Start("chattr", "-i \"" + path + "\"")?.WaitForExit();
            File.SetAttributes(path, on ? FileAttributes.ReadOnly : FileAttributes.Normal);
            if (on)
            {
                try
                {
                    // If the file can still be opened for writing despite being read-only, as it
                    // can for root, chattr makes it immutable; an UnauthorizedAccessException
                    // means read-only is enough.
                    using (new FileStream(path, FileMode.Open, FileAccess.ReadWrite)) { }
                    Process.Start("chattr", "+i \"" + path + "\"").WaitForExit();
                }
                catch (UnauthorizedAccessException) { }
            }
        }
    }
}
