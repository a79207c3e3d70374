using System;
using System.IO;
using System.Threading;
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
            string music = Path.Combine(Path.GetTempPath(), "muso_" + Guid.NewGuid().ToString("N"), "Music");
            string oldMusic = Environment.GetEnvironmentVariable("XDG_MUSIC_DIR");
            Environment.SetEnvironmentVariable("XDG_MUSIC_DIR", music);
            Properties.Settings.Default.showSplash = false;
            bool welcome = false, browser = true;
            Exception error = null;
            Thread ui = new Thread(() =>
            {
                try
                {
                    using (BrowserForm f = new BrowserForm(false))
                    {
                        f.Shown += (s, e) =>
                        {
                            welcome = f.Controls.Find("welcomePanel", true)[0].Visible;
                            browser = f.Controls.Find("mainBrowserPanel", true)[0].Visible;
                            f.Close();
                        };
                        Application.Run(f);
                    }
                }
                catch (Exception ex) { error = ex; }
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            bool ended = ui.Join(TimeSpan.FromMinutes(2));
            Environment.SetEnvironmentVariable("XDG_MUSIC_DIR", oldMusic);

            Assert.True(ended);
            Assert.Null(error);
            Assert.True(welcome);
            Assert.False(browser);
            Assert.True(File.Exists(MyMusic.dbLocation));
        }
    }
}
