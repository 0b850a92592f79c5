// Stand-in for the vendor's upgrade server, on 127.0.0.1. GET /files/Desktop_Setup.zip returns the upgrade
// package (JalnelixDesktop.pfx and setup.exe at its root); POST /api/msv-updater.php keeps the wizard's
// completion report in a file and answers {"Result":1} when it carries CompanyId and Status, {"Result":0}
// otherwise; anything else is 404. Its port also answers the wizard's connectivity check.
// Usage: mono UpgradeServer.exe PORT FOLDER (FOLDER holds setup.exe; the package and reports.log go there)
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;

namespace ZenleNo.Stubs
{
    public class UpgradeServer : IDisposable
    {
        public const string DownloadPath = "/files/Desktop_Setup.zip";
        public const string StatusPath = "/api/msv-updater.php";
        public const string CertPassword = "Jd75";

        private readonly HttpListener listener = new HttpListener();
        private readonly string packageFile;
        private readonly string reportFile;

        public UpgradeServer(int port, string packageFile, string reportFile)
        {
            this.packageFile = packageFile;
            this.reportFile = reportFile;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                try
                {
                    Answer(listener.GetContext());
                }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                }
            }
        }

        private void Answer(HttpListenerContext context)
        {
            var request = context.Request;
            var response = context.Response;
            byte[] body = new byte[0];
            if (request.HttpMethod == "GET" && request.Url.AbsolutePath == DownloadPath)
            {
                response.ContentType = "application/zip";
                body = File.ReadAllBytes(packageFile);
            }
            else if (request.HttpMethod == "POST" && request.Url.AbsolutePath == StatusPath)
            {
                string report = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
                File.AppendAllText(reportFile, report + Environment.NewLine);
                Console.WriteLine("Report: " + report);
                response.ContentType = "application/json";
                body = Encoding.UTF8.GetBytes(IsComplete(report) ? "{\"Result\":1}" : "{\"Result\":0}");
            }
            else
            {
                response.StatusCode = 404;
            }
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }

        private static bool IsComplete(string report)
        {
            try
            {
                var fields = new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(report);
                return fields != null && fields.ContainsKey("CompanyId") && fields.ContainsKey("Status");
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        /// <summary>
        /// Zips a self-signed certificate with its private key (PKCS#12 written by Mono's makecert, which Mono reads)
        /// and the installer into the upgrade package; fillerBytes random bytes in data1.cab give it a real package's size.
        /// </summary>
        public static void MakePackage(string packageFile, string setupExe, string password, DateTime notBefore, DateTime notAfter, int fillerBytes = 0)
        {
            string folder = packageFile + "_content";
            Directory.CreateDirectory(folder);
            string pfx = Path.Combine(folder, "JalnelixDesktop.pfx");
            string dates = "-b " + notBefore.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture) + " -e " + notAfter.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
            using (var makecert = Process.Start(new ProcessStartInfo("makecert", "-n CN=JalnelixDesktop -r -a sha256 " + dates + " -p12 \"" + pfx + "\" " + password)
                { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                makecert.StandardOutput.ReadToEnd();
                makecert.WaitForExit();
            }
            if (!File.Exists(pfx))
                throw new InvalidOperationException("makecert did not write " + pfx);
            File.Copy(setupExe, Path.Combine(folder, "setup.exe"), true);
            if (fillerBytes > 0)
            {
                var filler = new byte[fillerBytes];
                new Random().NextBytes(filler);
                File.WriteAllBytes(Path.Combine(folder, "data1.cab"), filler);
            }
            File.Delete(packageFile);
            ZipFile.CreateFromDirectory(folder, packageFile);
            Directory.Delete(folder, true);
        }

        public void Dispose()
        {
            listener.Close();
        }

        static void Main(string[] args)
        {
            int port = int.Parse(args[0]);
            string folder = args[1];
            string package = Path.Combine(folder, "Desktop_Setup.zip");
            MakePackage(package, Path.Combine(folder, "setup.exe"), CertPassword, DateTime.Today.AddDays(-1), DateTime.Today.AddDays(30), 101000000);
            using (new UpgradeServer(port, package, Path.Combine(folder, "reports.log")))
            {
                Console.WriteLine("Upgrade server stand-in on http://127.0.0.1:" + port + "/");
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
