using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using MP3db;
using Xunit;

namespace Muso.Tests
{
    /// <summary>
    /// What the tests of several parts share: tagged audio files, waiting, and the main window run
    /// on its own UI thread.
    /// </summary>
    static class TestLibrary
    {
        /// <summary>
        /// An MPEG-1 layer 3 file of silent frames (about 26 ms each) with the given tags.
        /// </summary>
        internal static string MakeMp3(string folder, string name, string artist, string album, string title, uint track, int frames,
            uint disc = 0, string groupHeader = null, uint year = 0, string genre = null, string composer = null)
        {
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, name);
            byte[] frame = new byte[417];
            frame[0] = 0xFF; frame[1] = 0xFB; frame[2] = 0x90; frame[3] = 0x00;
            using (FileStream fs = File.Create(path))
                for (int i = 0; i < frames; i++)
                    fs.Write(frame, 0, frame.Length);
            using (TagLib.File f = TagLib.File.Create(path))
            {
                f.Tag.Performers = new[] { artist };
                f.Tag.Album = album;
                f.Tag.Title = title;
                f.Tag.Track = track;
                f.Tag.Disc = disc;
                f.Tag.Year = year;
                if (genre != null) f.Tag.Genres = new[] { genre };
                if (composer != null) f.Tag.Composers = new[] { composer };
                f.Save();
            }
            if (groupHeader != null)
            {
                TagLibWrapper.TagWrapper w = new TagLibWrapper.TagWrapper(path);
                string changes = "";
                w.SetExtendedTag("GROUPHEADING", groupHeader, ref changes);
                w.Save();
            }
            return path;
        }

        internal static void WaitFor(Func<bool> done, int ms = 10000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (!done() && DateTime.Now < end)
                Thread.Sleep(50);
            Assert.True(done(), "timed out");
        }

        /// <summary>
        /// Starts the program's main window on a UI thread of its own, as Program does, runs the
        /// try on that thread once the window is shown, then closes it (which saves the library).
        /// </summary>
        internal static void RunForm(Action<BrowserForm> tryIt)
        {
            Properties.Settings.Default.showSplash = false;
            Exception error = null;
            Thread ui = new Thread(() =>
            {
                try
                {
                    using (BrowserForm f = new BrowserForm(false))
                    {
                        f.Shown += (s, e) =>
                        {
                            try { tryIt(f); }
                            catch (Exception ex) { error = ex; }
                            f.Close();
                        };
                        Application.Run(f);
                    }
                }
                catch (Exception ex) { error = error ?? ex; }
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            Assert.True(ui.Join(TimeSpan.FromMinutes(2)), "the main window did not close");
            if (error != null)
                throw new Exception("in the main window: " + error.Message, error);
        }
    }
}
