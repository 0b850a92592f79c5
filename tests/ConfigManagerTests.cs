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
            Assert.Equal("verify=1", "verify=" + ConfigManager.ListOfConfigVarsToUpdate["verify"]);
        }
    }
}
