/*
 * Starts the application. It first registers a resolver that supplies missing assemblies from DLLs
 * embedded as resources in this executable. It then creates the configuration singleton and runs
 * the welcome window as the main form. The resolver is registered first so that any later code
 * needing an embedded library can load it.
 */
using ZenleNo.Utility;
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace ZenleNo
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(AssemblyResolve);
            ConfigManager.GetInstance();
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FormWelcome());
        }

        private static Assembly AssemblyResolve(object sender, ResolveEventArgs args)
        {
            try
            {
                var thisExe = System.Reflection.Assembly.GetExecutingAssembly();
                var requiredDllName = new AssemblyName(args.Name).Name + ".dll";
                // Matching is by suffix, so a resource named ZenleNo.Libs.Foo.dll serves a request
                // for Foo. If several resources end the same way, the first one wins.
                var resourceName = thisExe.GetManifestResourceNames().Where(s => s.EndsWith(requiredDllName)).FirstOrDefault();

                if (resourceName != null)
                    using (var stream = thisExe.GetManifestResourceStream(resourceName))
                    {
                        if (stream == null)
                            return null;

                        // The whole resource is read into memory and the assembly is loaded from
                        // those bytes.
                        var block = new byte[stream.Length];
                        stream.Read(block, 0, block.Length);
                        return System.Reflection.Assembly.Load(block);
                    }
            }
            catch
            {
            }
            // Returning null, including after any exception, leaves the runtime to report its
            // normal load failure for that assembly.
            return null;
        }
    }
}
