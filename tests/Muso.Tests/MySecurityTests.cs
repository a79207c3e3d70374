/*
 * Tests the stored licence values of Encryption against a temporary machine store. Each test
 * points AppStorageMachine.Folder at its own folder and reloads Encryption, and Dispose deletes
 * that folder. Restart runs Encryption's static initializer again through reflection, so a test
 * can see what a new run of the program would read.
 */
using System;
using System.IO;
using CustomFunctions;
using MySecurity;
using Xunit;

namespace Muso.Tests
{
    public class MySecurityTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "MySecurityTests_" + Guid.NewGuid());

        public MySecurityTests()
        {
            // A fresh machine store for each test, loaded as at program start.
            AppStorageMachine.Folder = folder;
            Restart();
        }

        public void Dispose()
        {
            if (Directory.Exists(folder)) { Directory.Delete(folder, true); }
        }

        // Encryption loads its stored values once, when the class is first used; this loads them
        // again as a new run of the program would.
        private static void Restart()
        {
            // TypeInitializer is Encryption's static constructor; calling Invoke on it reloads the
            // stored values without starting a new process.
            typeof(Encryption).TypeInitializer.Invoke(null, null);
        }

        [Fact]
        public void FirstRunRegistersAThreeMonthTrialThatANewRunKeeps()
        {
            Encryption.CheckInstallOrUpgrade();
            DateTime expiry = Encryption.GetExpiry();

            Restart();
            Encryption.CheckInstallOrUpgrade();
            // Coming after a restart, this call with a date six months ahead leaves the
            // three-month trial expiry unchanged, as the assertions show.
            Encryption.RegisterExpiry(0, DateTime.Now.AddMonths(6).ToString("ddMMyy"));

            Assert.Equal(DateTime.Today.AddMonths(3), expiry);
            Assert.Equal(expiry, Encryption.GetExpiry());
            Assert.True(Encryption.GetTrialMode());
        }

        [Fact]
        public void KeyAndEmailAreReadBackAsGiven()
        {
            Encryption.RegisterKey("entered-by-user");
            Encryption.RegisterEmail("user@example.org");
            // Without this save, Restart would reload an empty store and the key and email would
            // be lost.
            Encryption.SaveRegistry();

            Restart();

            Assert.Equal("entered-by-user", Encryption.GetKey());
            Assert.Equal("user@example.org", Encryption.GetEmail());
        }

        [Fact]
        public void NothingStoredMeansNoExpiry()
        {
            Assert.Equal(DateTime.MinValue, Encryption.GetExpiry());
            Assert.Equal("", Encryption.GetKey());
        }
    }
}
