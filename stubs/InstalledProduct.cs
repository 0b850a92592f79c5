// Stand-in for the installed clearing desktop software that the wizard upgrades: it lays the product's
// folder the way the wizard reads it: fstatus.exe with the customer number, fbakara.msv, stunnel.conf
// and some of the history files. Usage: mono InstalledProduct.exe FOLDER CUSTOMER_NUMBER
using System;
using System.IO;
using System.Text;

namespace ZenleNo.Stubs
{
    public static class InstalledProduct
    {
        // fstatus.exe is FStatusExeStruct: Start 1024, Name 1024, Disket (the customer number) int, End 2044
        public const int CustomerIdOffset = 2048;

        // fbakara.msv is FBakaraMsvStruct (Pack = 1, one byte per char)
        public const int FBakaraSize = 250;
        public const int Phone1Offset = 6;
        public const int TcpipOffset = 56;
        public const int InternetOffset = 114;
        public const int DefaultPathOffset = 116;
        public const int NetWorkOffset = 151;
        public const int UseInternalHttpsOffset = 153;
        public const int UrlOffset = 154;
        public const int CertNameOffset = 218;

        public const string Phone1 = "0355501";
        public const string DefaultPath = @"C:\VALROVIA";
        public static readonly string[] HistoryFiles = { "HISTWIN.MSV", "joni.msv", "LASTHIST.MSV" };

        public static void Lay(string folder, int customerId)
        {
            Directory.CreateDirectory(folder);

            var fstatus = new byte[4096];
            BitConverter.GetBytes(customerId).CopyTo(fstatus, CustomerIdOffset);
            File.WriteAllBytes(Path.Combine(folder, "fstatus.exe"), fstatus);

            var fbakara = new byte[FBakaraSize];
            Encoding.ASCII.GetBytes(Phone1).CopyTo(fbakara, Phone1Offset);
            Encoding.ASCII.GetBytes(DefaultPath).CopyTo(fbakara, DefaultPathOffset);
            fbakara[TcpipOffset] = fbakara[InternetOffset] = fbakara[NetWorkOffset] = 1;
            File.WriteAllBytes(Path.Combine(folder, "fbakara.msv"), fbakara);

            File.WriteAllLines(Path.Combine(folder, "stunnel.conf"), new[]
            {
                "client = yes", "[https]", "accept = localhost:443", "connect = desk.old.example:443", "verify = 2", "CAfile = ca.pem"
            });

            foreach (string name in HistoryFiles)
                File.WriteAllText(Path.Combine(folder, name), name + " of customer " + customerId);
        }

        static void Main(string[] args)
        {
            Lay(args[0], int.Parse(args[1]));
        }
    }
}
