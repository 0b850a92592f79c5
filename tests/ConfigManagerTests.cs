/*
 * Tests ConfigManager's start, its saving of the current step and its lookup of its own files,
 * then Logger's handling of repeated messages and Cryptor's MD5 output. Each test first calls
 * Setup.Init so that the shared ConfigManager instance exists.
 */
using System;
using System.Configuration;
using System.Linq;
using log4net.Appender;
using Xunit;
using ZenleNo.Utility;

namespace ZenleNo.Tests
{
    public class ConfigManagerTests
    {
        [Fact]
        public void StartReadsSettingsAndCertificatePassword()
        {
            // Init has an empty body. Calling it only forces Setup's static constructor to run
            // once per process; that constructor lays the config and log files and creates the
            // ConfigManager instance.
            Setup.Init();

            Assert.Equal("Jd75", ConfigManager.CertPassword);
            Assert.Equal(new[] { "127.0.0.1" }, ConfigManager.ConnectivityHostCheckList);
            Assert.Equal("support@clearing.example", ConfigManager.SupportMail);
            Assert.Equal("1", ConfigManager.ListOfConfigVarsToUpdate["verify"]);
        }

        [Fact]
        public void SavedStepKeepsTheOtherSettings()
        {
            Setup.Init();

            ConfigManager.SaveStep(1);

            // Reads the file back through ConfigurationManager, so the test sees what reached
            // disk. The second assert checks that saving the step left an unrelated key in place.
            var saved = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).AppSettings.Settings;
            Assert.Equal("1", saved["CurrentStep"].Value);
            Assert.Equal("127.0.0.1", saved["HostsConnectivityCheckList"].Value);
        }

        [Fact]
        public void StartFindsItsFilesFromAnotherWorkingFolder()
        {
            Setup.Init();
            string working = Environment.CurrentDirectory;
            // The working folder becomes an empty temp folder, so both checks pass only if the
            // files are looked up outside the current directory. The finally block restores the
            // folder for later tests.
            Environment.CurrentDirectory = Setup.NewFolder();
            try
            {
                Assert.True(ConfigManager.GetInstance().IsMainConfigFileExists());
                Assert.True(ConfigManager.GetInstance().IsLogConfigFileExists());
            }
            finally
            {
                Environment.CurrentDirectory = working;
            }
        }

        [Fact]
        public void LogKeepsMessagesThatStartAlike()
        {
            Setup.Init();
            var memory = new MemoryAppender();
            log4net.Config.BasicConfigurator.Configure(memory);
            string start = "Could not restore the folder " + Guid.NewGuid() + " ";

            // Two different messages with a long shared start must both be kept, while the
            // repeated second message must appear only once. Each rendered message gains a leading
            // space.
            Logger.Log(Logger.Level.Info, start + "/first");
            Logger.Log(Logger.Level.Info, start + "/second");
            Logger.Log(Logger.Level.Info, start + "/second");

            // Resetting before the assert stops the memory appender from collecting events in
            // later tests; the events already captured stay readable.
            log4net.LogManager.GetRepository().ResetConfiguration();
            Assert.Equal(new[] { " " + start + "/first", " " + start + "/second" }, memory.GetEvents().Select(e => e.RenderedMessage));
        }

        [Fact]
        public void Md5HashIsTheDigestInHex()
        {
            // Expects the 16-byte digest as 32 lowercase hex characters.
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Cryptor.GetMD5HashFromString("abc"));
        }
    }
}
