using System.Configuration;
using Xunit;
using ZenleNo.Utility;

namespace ZenleNo.Tests
{
    public class ConfigManagerTests
    {
        [Fact]
        public void StartReadsSettingsAndCertificatePassword()
        {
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

            var saved = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).AppSettings.Settings;
            Assert.Equal("1", saved["CurrentStep"].Value);
            Assert.Equal("127.0.0.1", saved["HostsConnectivityCheckList"].Value);
        }
    }
}
