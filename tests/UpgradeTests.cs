/*
 * Tests the upgrade flow against UpgradeServer, which ServerFixture starts on the port of
 * ConfigManager.UpgradeFileDownloadLink. xUnit creates the fixture once for the class and disposes
 * it after the class. Each test also gets a fresh product folder from InstalledProduct.Lay with
 * customer 4711. Call reaches private FormSteps methods by reflection. The tests cover the
 * download, the certificate check on a package, the patching of stunnel.conf and fbakara.msv, the
 * completion report, and headers and status on Network's POST.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using Xunit;
using ZenleNo.Stubs;
using ZenleNo.Utility;

namespace ZenleNo.Tests
{
    public sealed class ServerFixture : IDisposable
    {
        public readonly string Folder = Setup.NewFolder();
        public readonly string Package;
        public readonly string Reports;
        private readonly UpgradeServer server;

        public ServerFixture()
        {
            Setup.Init();
            // The served package uses the server's password and is valid from yesterday until 30
            // days ahead.
            Package = MakePackage(UpgradeServer.CertPassword, -1, 30);
            Reports = Path.Combine(Folder, "reports.log");
            // Only the port of the configured link is taken; the server itself always listens on
            // 127.0.0.1.
            var url = new Uri(ConfigManager.UpgradeFileDownloadLink);
            server = new UpgradeServer(url.Port, Package, Reports);
        }

        public string MakePackage(string password, int fromDays, int toDays)
        {
            // Every package gets its own new temp folder, so packages from the theory's cases
            // never overwrite each other or the served one, and neither do the folders they are
            // extracted into.
            string folder = Path.Combine(Setup.NewFolder(), "v7.50");
            Directory.CreateDirectory(folder);
            string setupExe = Path.Combine(folder, "setup.exe");
            File.WriteAllText(setupExe, "installer");
            string package = Path.Combine(folder, "Jalnelix_Desktop_Setup.zip");
            UpgradeServer.MakePackage(package, setupExe, password, DateTime.Today.AddDays(fromDays), DateTime.Today.AddDays(toDays));
            return package;
        }

        public void Dispose()
        {
            server.Dispose();
        }
    }

    public class UpgradeTests : IClassFixture<ServerFixture>
    {
        private readonly ServerFixture server;
        private readonly string folder;

        public UpgradeTests(ServerFixture server)
        {
            this.server = server;
            folder = Path.Combine(Setup.NewFolder(), "VALROVIA");
            InstalledProduct.Lay(folder, 4711);
        }

        private static object Call(FormSteps form, string method, object[] args)
        {
            // GetMethod returns null for an unknown name, and Invoke then throws
            // NullReferenceException.
            return typeof(FormSteps).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, args);
        }

        [Fact]
        public void DownloadBringsPackageOrNotFound()
        {
            string local = Path.Combine(Setup.NewFolder(), "Jalnelix_Desktop_Setup.zip");

            // The status out parameter reports the HTTP code. The unknown path below gives
            // NotFound, and DownloadFile returns false for it.
            Assert.True(Network.DownloadFile(ConfigManager.UpgradeFileDownloadLink, local, null, out HttpStatusCode status));
            Assert.Equal(HttpStatusCode.OK, status);
            Assert.Equal(File.ReadAllBytes(server.Package), File.ReadAllBytes(local));

            Assert.False(Network.DownloadFile(ConfigManager.UpgradeFileDownloadLink + ".old", local + ".old", null, out status));
            Assert.Equal(HttpStatusCode.NotFound, status);
        }

        [Fact]
        public void StepTwoDownloadReplacesPartialOrStalePackage()
        {
            string local = Path.Combine(AppContext.BaseDirectory, "Jalnelix_Desktop_Setup.zip");
            using (var form = new FormSteps())
            {
                // A short file already at the target must be replaced by the full download, whose
                // path is also saved to the config file.
                File.WriteAllText(local, "cut short");
                Assert.True((bool)Call(form, "DownloadInstallationFile", new object[0]));
                Assert.Equal(File.ReadAllBytes(server.Package), File.ReadAllBytes(local));
                Assert.Equal(local, ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).AppSettings.Settings["DownloadedInstallationFile"].Value); // read again at a resumed start

                // Second case: a file of 100000001 bytes stamped two days old must also be
                // downloaded again.
                using (var stale = File.Create(local))
                    stale.SetLength(100000001);
                File.SetCreationTime(local, DateTime.Now.AddDays(-2));
                File.SetLastWriteTime(local, DateTime.Now.AddDays(-2)); // Mono reads the creation time from the older stamp
                Assert.True((bool)Call(form, "DownloadInstallationFile", new object[0]));
                Assert.Equal(File.ReadAllBytes(server.Package), File.ReadAllBytes(local));
            }
            File.Delete(local);
        }

        /// <summary>
        /// The cases are a valid package, the right password with dates from 400 to 30 days ago,
        /// and a wrong password. Only the first passes, and only the wrong password sets an error
        /// text, so an expired certificate fails without a message.
        /// </summary>
        [Theory]
        [InlineData(UpgradeServer.CertPassword, -1, 30, true)]
        [InlineData(UpgradeServer.CertPassword, -400, -30, false)]
        [InlineData("Xx99", -1, 30, false)]
        public void CertificateIsAssessed(string password, int fromDays, int toDays, bool valid)
        {
            ConfigManager.DownloadedUpgradeZipFile = server.MakePackage(password, fromDays, toDays);
            using (var form = new FormSteps())
            {
                var args = new object[] { null };
                Assert.Equal(valid, (bool)Call(form, "AssessCertificate", args));
                // The extracted folder is the package path minus its four-character .zip ending;
                // for example, a.zip gives a.
                Assert.Equal(ConfigManager.DownloadedUpgradeZipFile.Substring(0, ConfigManager.DownloadedUpgradeZipFile.Length - 4), ConfigManager.UpgradeDownloadedExtractedFolder);
                Assert.Equal(password != UpgradeServer.CertPassword, !string.IsNullOrEmpty((string)args[0]));
            }
        }

        [Fact]
        public void StunnelGetsNewVariablesThenFallBack()
        {
            string stunnel = Path.Combine(folder, "stunnel.conf");
            // The added key starts like verify and the added comment names connect. Both must come
            // out unchanged, so keys match whole and comment lines are skipped.
            File.AppendAllLines(stunnel, new[] { "verifyChain = yes", "; connect through the proxy" });

            Assert.True(CustomExternalResources.AlterConfigurationFile(stunnel, ConfigManager.ListOfConfigVarsToUpdate, out string error));
            // accept, connect and verify take the configured values, while the other lines keep
            // their text and order.
            Assert.Equal(new[] { "client = yes", "[https]", "accept = localhost:555", "connect = desk.clearing.example", "verify = 1", "CAfile = ca.pem", "verifyChain = yes", "; connect through the proxy" },
                File.ReadAllLines(stunnel));

            // The fallback works on the folders listed in OriginalFoldersList and sets verify, the
            // fifth line, to 0.
            ConfigManager.OriginalFoldersList = new List<string> { folder };
            CustomExternalResources.SetFallBackSolutionForFailedUpgrade();
            Assert.Equal("verify = 0", File.ReadAllLines(stunnel)[4]);
        }

        [Fact]
        public void FBakaraGetsNewVariablesAndKeepsOthers()
        {
            Assert.True(CustomExternalResources.SetNewVariablesInFBakara(folder));

            byte[] data = File.ReadAllBytes(Path.Combine(folder, "fbakara.msv"));
            // Reads a fixed-width ASCII field and drops trailing zero bytes, so a shorter value
            // padded with zeros compares equal.
            string Text(int offset, int length) => Encoding.ASCII.GetString(data, offset, length).TrimEnd('\0');
            // The HTTPS flag becomes 1 and the three connection flags, laid as 1, become 0. The
            // phone and default path keep what Lay wrote.
            Assert.Equal(1, data[InstalledProduct.UseInternalHttpsOffset]);
            Assert.Equal(new byte[] { 0, 0, 0 }, new[] { data[InstalledProduct.InternetOffset], data[InstalledProduct.NetWorkOffset], data[InstalledProduct.TcpipOffset] });
            Assert.Equal("desktop.clearing.example", Text(InstalledProduct.UrlOffset, 64));
            Assert.Equal("JalnelixDesktop", Text(InstalledProduct.CertNameOffset, 32));
            Assert.Equal(InstalledProduct.Phone1, Text(InstalledProduct.Phone1Offset, 8));
            Assert.Equal(InstalledProduct.DefaultPath, Text(InstalledProduct.DefaultPathOffset, 35));
        }

        [Fact]
        public void MissingFilesAreNotPatched()
        {
            string missing = folder + "_missing";

            // A missing stunnel.conf gives false with an error saying it could not be opened, and
            // a missing folder makes the fbakara patch return false.
            Assert.False(CustomExternalResources.AlterConfigurationFile(Path.Combine(missing, "stunnel.conf"), ConfigManager.ListOfConfigVarsToUpdate, out string error));
            Assert.Contains("could not be opened", error);
            Assert.False(CustomExternalResources.SetNewVariablesInFBakara(missing));
        }

        [Fact]
        public void CompletionReportReachesStatusServer()
        {
            // CustomerId is static and shared, so it is set here to make the report carry 4711
            // whatever earlier tests left.
            ConfigManager.CustomerId = "4711";
            using (var form = new FormSteps())
                Call(form, "SendStatusUpdate", new object[0]);

            // The server appends each report as one line, and tests run one at a time, so the last
            // line is this test's report.
            string report = File.ReadAllLines(server.Reports).Last();
            var fields = new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(report);
            Assert.Equal("4711", fields["CompanyId"]);
            // JavaScriptSerializer returns whole numbers as int, so Status compares with 1, while
            // CompanyId arrives as a string.
            Assert.Equal(1, fields["Status"]);
            // The server matches on the path alone, so the query string is ignored and posting the
            // same report again must get Result 1.
            Assert.Equal("{\"Result\":1}", Network.SendWebRequestJson(ConfigManager.WebsiteUrlForStatusUpdates + "?m=track", report, "POST", null, out HttpStatusCode status));
        }

        [Fact]
        public void PostCarriesHeadersAndServerStatus()
        {
            string url = "http://127.0.0.1:18752/";
            var listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            var headers = new WebHeaderCollection { { HttpRequestHeader.Authorization, "Bearer 4711" } };
            HttpStatusCode status = HttpStatusCode.OK;

            // The POST runs on another task because GetContext blocks until a request arrives. The
            // listener answers 403, so status must carry the server's code rather than stay OK.
            var post = Task.Run(() => Network.SendWebRequestJson(url, "{}", "POST", headers, out status));
            var context = listener.GetContext();
            string authorization = context.Request.Headers["Authorization"];
            context.Response.StatusCode = (int)HttpStatusCode.Forbidden;
            context.Response.Close();
            // The lambda sets status only when SendWebRequestJson returns, so the test waits
            // before reading it.
            post.Wait();
            listener.Close();

            Assert.Equal("Bearer 4711", authorization);
            Assert.Equal(HttpStatusCode.Forbidden, status);
        }
    }
}
