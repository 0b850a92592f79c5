using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using ZenleNo.Utility;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZenleNo.Tests
{
    /// <summary>
    /// Lays the two files ConfigManager checks for in the program's folder, so that its start
    /// reads this assembly's App.config instead of writing a template and restarting the process.
    /// </summary>
    static class Setup
    {
        /// <summary>
        /// Runs once per test process, on the first use of Setup. Tests run one at a time because
        /// they share ConfigManager's static settings and the working directory.
        /// </summary>
        static Setup()
        {
            // Named after the process's main module, which here is the test runner, not this
            // assembly.
            File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Process.GetCurrentProcess().MainModule.ModuleName + ".Config"), "<configuration />");
            File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigManager.LogConfigFileName), Stringz.ConfigLogger);
            ConfigManager.GetInstance();
        }

        /// <summary>
        /// Calling it is enough to run the static constructor.
        /// </summary>
        public static void Init() { }

        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "zenleno_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            // Single throws unless exactly one control of that name lies anywhere under parent.
            return (T)parent.Controls.Find(name, true).Single();
        }
    }
}
