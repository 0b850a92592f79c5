// Stand-in for the vendor's installer, setup.exe inside the upgrade package: it installs nothing and only
// records that it ran, in setup.log beside itself.
using System;
using System.IO;

namespace ZenleNo.Stubs
{
    static class Setup
    {
        static void Main(string[] args)
        {
            File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "setup.log"),
                DateTime.Now.ToString("s") + " setup.exe ran" + Environment.NewLine);
        }
    }
}
