/*
 * Checks what survives closing and reopening the main form, and what the installer writes. The
 * first test runs the form twice and reloads the saved settings in between, so the second run sees
 * only what the first saved. The installer tests run InstallMe against a new temporary folder each
 * time and read muso.ini back with IniReader.
 */
using System;
using System.Collections;
using System.Configuration.Install;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CustomFunctions;
using MP3db;
using Xunit;

namespace Muso.Tests
{
    /// <summary>
    /// The program's start and close (006): the settings the close saves and the next start reads,
    /// and the installer's muso.ini.
    /// </summary>
    [Collection("MP3db")]
    public class StartTests
    {
        [Fact]
        public void Closing_saves_the_settings_and_the_next_start_restores_the_window()
        {
            Rectangle bounds = new Rectangle(40, 30, 900, 640);
            TestLibrary.RunForm(f => { f.WindowState = FormWindowState.Normal; f.Bounds = bounds; });

            Properties.Settings.Default.Reload();   // what the next start reads
            Rectangle restored = Rectangle.Empty;
            // The bounds are read while the second form is open, before it closes.
            TestLibrary.RunForm(f => restored = f.Bounds);

            Assert.Equal(bounds, restored);
            // a setting never changed reads back as its default, not as the empty text Mono writes
            Assert.Equal(Properties.Settings.Default.Properties["fileTypes"].DefaultValue, Properties.Settings.Default.fileTypes);
        }

        static IniReader Install(string dir)
        {
            InstallMe installer = new InstallMe();
            // The installer takes its folder from the assemblypath parameter, so muso.ini is
            // written beside that Muso.exe path, which never has to exist.
            installer.Context = new InstallContext(null, new[] { "assemblypath=" + Path.Combine(dir, "Muso.exe") });
            installer.Install(new Hashtable());
            return new IniReader(Path.Combine(dir, "muso.ini"));
        }

        [Fact]
        public void The_installer_writes_the_shared_folder_into_muso_ini_beside_the_program()
        {
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "install_" + Guid.NewGuid().ToString("N"))).FullName;

            // With no muso.ini present beforehand, the shared folder written is MyMusic's default.
            Assert.Equal(MyMusic.DefaultSharedMusoFolder, Install(dir).ReadString("Settings", "sharedFolder", ""));
        }

        [Fact]
        public void The_installer_keeps_a_shared_folder_already_set()
        {
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "install_" + Guid.NewGuid().ToString("N"))).FullName;
            // A muso.ini that already sets sharedFolder; the installer has to leave that value as
            // it is.
            File.WriteAllText(Path.Combine(dir, "muso.ini"), "[Settings]\nsharedFolder=/srv/music/muso\n");

            Assert.Equal("/srv/music/muso", Install(dir).ReadString("Settings", "sharedFolder", ""));
        }
    }
}
