using System.IO;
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
            bool welcome = false, browser = true;
            TestLibrary.RunForm(f =>
            {
                welcome = f.Controls.Find("welcomePanel", true)[0].Visible;
                browser = f.Controls.Find("mainBrowserPanel", true)[0].Visible;
            });
            Assert.True(welcome);
            Assert.False(browser);
            Assert.True(File.Exists(MyMusic.dbLocation));
        }
    }
}
