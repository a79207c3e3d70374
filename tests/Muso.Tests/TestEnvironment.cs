using System;
using System.IO;
using System.Runtime.CompilerServices;

// Mono's WinForms is not safe for controls made on two threads at once: the test classes run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    sealed class ModuleInitializerAttribute : Attribute { }
}

namespace Muso.Tests
{
    /// <summary>
    /// Before any test runs, the music, data and config folders that Mono looks up point into a
    /// fresh folder, so that no run reads or leaves a library, theme or setting of another.
    /// </summary>
    static class TestEnvironment
    {
        [ModuleInitializer]
        internal static void Isolate()
        {
            string root = Path.Combine(Path.GetTempPath(), "muso_tests_" + Guid.NewGuid().ToString("N"));
            foreach (string v in new[] { "XDG_MUSIC_DIR", "XDG_DATA_HOME", "XDG_CONFIG_HOME" })
            {
                string dir = Path.Combine(root, v);
                Directory.CreateDirectory(dir);
                Environment.SetEnvironmentVariable(v, dir);
            }
        }
    }
}
