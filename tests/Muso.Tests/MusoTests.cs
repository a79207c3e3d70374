/*
 * Opens the main window through TestLibrary.RunForm and checks what it shows and does when the
 * library is empty. Checks that need the window open run inside the action, and the others run
 * after RunForm returns.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using MP3db;
using Xunit;

namespace Muso.Tests
{
    /// <summary>
    /// The main window of 006 over an empty library in a fresh music folder (run under Xvfb).
    /// </summary>
    [Collection("MP3db")]
    public class MusoTests
    {
        [Fact]
        public void An_empty_library_opens_on_the_welcome_page_and_is_saved_on_close()
        {
            // Both start opposite to what is expected, so the test fails if the action never ran.
            bool welcome = false, browser = true;
            TestLibrary.RunForm(f =>
            {
                welcome = f.Controls.Find("welcomePanel", true)[0].Visible;
                browser = f.Controls.Find("mainBrowserPanel", true)[0].Visible;
            });
            Assert.True(welcome);
            Assert.False(browser);
            // This is checked after RunForm has returned and the window has closed, so the
            // database file must exist by then.
            Assert.True(File.Exists(MyMusic.dbLocation));
        }

        [Fact]
        public void Pivot_View_without_WPF_tells_why_on_every_click_and_the_program_carries_on()
        {
            List<string> told = null;
            TestLibrary.RunForm(f => told = GridTests.Answering(DialogResult.OK, () =>
            {
                // The Pivot View item is a private field, so it is read by reflection; it is
                // clicked twice to show that each click gets its own message.
                ToolStripItem pivot = (ToolStripItem)typeof(BrowserForm).GetField("pivot", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
                pivot.PerformClick();
                pivot.PerformClick();
            }));
            // One caption per click, both "Pivot View".
            Assert.Equal(new[] { "Pivot View", "Pivot View" }, told);
        }
    }
}
