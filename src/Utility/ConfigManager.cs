/*
 * Loads the program's appSettings into static properties once, splitting delimited strings into
 * lists and filling defaults where keys are missing or yield nothing. It also writes single keys,
 * such as the current wizard step, back to the exe's .config file. The first GetInstance call runs
 * the private constructor, and until then the static properties without initializers are still
 * null or zero, so callers must get the instance before reading them. When the main or logging
 * config file is missing, the constructor writes the defaults and, if both files then exist,
 * relaunches the process and exits. Reads go through ConfigurationManager.AppSettings, while
 * writes go through the Configuration object opened when the type is initialized.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Net.Configuration;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Linq; 

using log4net;

namespace ZenleNo.Utility
{
    /// <summary>
    /// Singleton whose instance only exists to run the constructor once; all loaded values live in
    /// static members, so every caller shares them for the life of the process.
    /// </summary>
    public class ConfigManager
    {
        /// <summary>
        /// Looked up beside the executable in AppDomain.CurrentDomain.BaseDirectory and written
        /// from Stringz.ConfigLogger when absent.
        /// </summary>
        public const string LogConfigFileName = "logging.config";
        /// <summary>
        /// Volatile so that a thread which sees a non-null value in GetInstance's unlocked first
        /// check also sees the fully built object.
        /// </summary>
        private static volatile ConfigManager _instance = null;
        /// <summary>
        /// Guards creation in GetInstance so that two threads racing on the first call construct
        /// only one instance.
        /// </summary>
        private static readonly object mLock = new object();

        #region Variables and Consts

        public static string ProjectName { get; private set; }
        public static string LogDirectory { get; private set; }
        public static string Version { get; private set; }
        public static string SupportMail { get; private set; }
        public static string PhoneCustomerSupport { get; private set; }
        public static string PhoneActions { get; private set; }
        public static string PhoneTechSupport { get; private set; }
        public static string ActivityTime1 { get; private set; }
        public static string ActivityTime2 { get; private set; }
        public static string WebsiteUrl { get; private set; }
        public static string WebsiteUrlForStatusUpdates { get; private set; }

        /// <summary>
        /// Raw delimited value behind BackupFileLocationsList; callers use the parsed list instead.
        /// </summary>
        private static string BackupFileLocation { get; set; }
        public static List<string> BackupFileLocationsList { get; set; }

        /// <summary>
        /// Raw delimited value of the OriginalFolders key; when the key is missing or empty, the
        /// constructor sets it to a single default path, and the list gets the same default
        /// separately.
        /// </summary>
        private static string OriginalFolders { get; set; }
        public static List<string> OriginalFoldersList { get; set; }

        public static string UpgradeFileDownloadLink { get; private set; }

        /// <summary>
        /// Starts as an encrypted value; the constructor replaces it with the last four characters
        /// of its decryption, so it holds the plain password only after GetInstance has run.
        /// </summary>
        public static string CertPassword { get; private set; } =
            "qzm5UYradqZztU20cOj4WK+gUvyrny+zgk0oyW1AT6cQA5r2AbtDeJvVfxO2v1nWrqgzX56odzi6xCcTkF7/FnTS4Qxvl9xfBBaoQupxg9E7JbFwVe661CD312SgR4zHsUwbqdXk8w2CDteGxMv7TIeznAxAotQF/sX3yKfNbBQ=";

        /// <summary>
        /// Zip file that downloaded from UpgradeFileDownloadLink
        /// </summary>
        public static string DownloadedUpgradeZipFile { get; set; }

        /// <summary>
        /// This folder is where the unziped Msi or Setup resides
        /// </summary>
        public static string UpgradeDownloadedExtractedFolder { get; set; }

        /// <summary>
        /// Full path to the exe file that will be launched
        /// </summary>
        public static string UpgradeDownloadedExeFile { get; set; }

        /// <summary>
        /// current step is the step we present the end user
        /// 0 - start 
        /// 1 - Certified
        /// 2 - Ready for install
        /// 3 - Finish
        /// </summary>
        public static int CurrentStep { get; private set; }

        /// <summary>
        /// Raw key values that the constructor splits into ConnectivityHostCheckList and
        /// ConnectivityPortsCheckList.
        /// </summary>
        private static string HostsConnectivityCheckListStr { get; set; }
        private static string PortsConnectivityCheckListStr { get; set; }

        /// <summary>
        /// Never empty after construction: a missing key, or a value made only of separators, falls
        /// back to built-in host and port defaults.
        /// </summary>
        public static List<string> ConnectivityHostCheckList { get; private set; }
        public static List<string> ConnectivityPortsCheckList { get; private set; }

        public static string InstallingUsername { get; set; }

        /// <summary>
        /// Files that we should keep during the upgrade
        /// </summary>
        public static List<string> RestoreFilesAfterUpgradeList { get; set; } =
            new List<string>()
            {
                "HISTWIN.MSV",
                "joni.msv",
                "LASTHIST.MSV",
                "AFBACK.MSV"
            };

        /// <summary>
        /// CustomerId that fetched from the fstatus.exe of the original jalnelix
        /// </summary>
        public static string CustomerId { get; internal set; }
        /// <summary>
        /// List of vars in var=value,var=value
        /// </summary>
        public static Dictionary<string, string> ListOfConfigVarsToUpdate = new Dictionary<string, string>();
        
        /// <summary>
        /// Opened once when the type is initialized and used by SaveKeyValue, SaveKey, Apply and
        /// Save; edits made through it reach disk only when Save runs.
        /// </summary>
        static System.Configuration.Configuration ConfigFile = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
        #endregion Var

        /// <summary>
        /// Private so that GetInstance is the only way in. Every key is read with GetByKey, which
        /// returns null for a missing key, so each derived value below has its own fallback.
        /// </summary>
        private ConfigManager()
        {
            ProjectName = "ZenleNo";

            // CHeck for first time., create reconfigurate program files that don't exists
            if (!IsMainConfigFileExists())
            {
                // CreateConfigurationFiles writes whatever is missing and, once both files exist,
                // relaunches the executable and exits, so nothing after this runs in this process.
                // If writing fails, it returns and construction continues with missing keys.
                CreateConfigurationFiles();
            }

            // Checked separately because the main file may exist while the logging file does not.
            if (!IsLogConfigFileExists())
            {
                CreateConfigurationFiles();
            }
            
            LogDirectory = GetByKey("LogDirectory");
            // An empty value, as well as a missing one, falls back to C:\temp\, since Logger.Init
            // below needs a directory.
            if (string.IsNullOrEmpty(LogDirectory))
                LogDirectory = @"C:\temp\";
            SupportMail = GetByKey("SupportMail");
            PhoneCustomerSupport = GetByKey("PhoneCustomerSupport");
            PhoneActions = GetByKey("PhoneActions");
            PhoneTechSupport = GetByKey("PhoneTechSupport");
            ActivityTime1 = GetByKey("ActivityTime1");
            ActivityTime2 = GetByKey("ActivityTime2");
            WebsiteUrl = GetByKey("WebsiteUrl");
            OriginalFolders = GetByKey("OriginalFolders");
            CustomerId = GetByKey("CustomerId");

            // at this stage we don't really know if the `Original Folder` is correct
            // all this folders in the string will be check to see it exists
            OriginalFoldersList = new List<string>();

            if (!string.IsNullOrEmpty(OriginalFolders))
            {
                // Split without RemoveEmptyEntries; empty pieces from doubled separators are
                // dropped by the Directory.Exists check instead. Example: "C:\A;C:\B,,C:\A" where
                // only C:\A exists yields ["C:\A"], and the repeat is removed by the Contains
                // test.
                string[] x = OriginalFolders.Split(new[] {',', ';'});
                if (x.Length > 0)
                    foreach (string s in x)
                    {
                        try
                        {
                            if (Directory.Exists(s))
                                if (!OriginalFoldersList.Contains(s))
                                    OriginalFoldersList.Add(s);
                        }
                        catch (Exception e)
                        {
                            // A failing check for one entry is logged and skipped, so the
                            // remaining folders are still examined.
                            Logger.Log(Logger.Level.Warning,
                                $"Incorrect url in var `OriginalFolder`: {s}.\nError:{e}",
                                Error.GetErrorId(Error.ErrorsEnum.MallformedConfiguration));
                        }
                    }
            }
            else // if key doesn't exists set default value
            {
                // Only the raw string gets the default here; the list stays empty and is filled by
                // the check just below.
                OriginalFolders = @"C:\Program Files (x86)\BCCLTD";
            }

            // in case none of the original folders are exists, set the default
            if (OriginalFoldersList == null || OriginalFoldersList.Count == 0)
                OriginalFoldersList = new List<string>() {@"C:\Program Files (x86)\BCCLTD"};

            BackupFileLocation = GetByKey("BackupFileLocation");

            // Unlike OriginalFolders, these entries are not checked for existence or stripped of
            // empty pieces, and no default location is added.
            if (!string.IsNullOrEmpty(BackupFileLocation))
                BackupFileLocationsList = new List<string>(BackupFileLocation.Split(new[] {',', ';'}));
            else
                BackupFileLocationsList = new List<string>();

            UpgradeFileDownloadLink = GetByKey("InstallationFileDownloadLink");

            // These three keys may be absent or empty, leaving null or empty values; the
            // properties have public setters so other code can assign them later.
            DownloadedUpgradeZipFile = GetByKey("DownloadedInstallationFile");
            UpgradeDownloadedExtractedFolder = GetByKey("UpgradeDownloadedExtractedFolder");
            UpgradeDownloadedExeFile = GetByKey("UpgradeDownloadedExeFile");

            // hosts split ',' or ';'
            HostsConnectivityCheckListStr = GetByKey("HostsConnectivityCheckList");
            if (!string.IsNullOrEmpty(HostsConnectivityCheckListStr))
            {
                // RemoveEmptyEntries drops blanks, so "a,,b;" gives ["a","b"]. A value made only
                // of separators gives an empty list, which skips the warning but still receives
                // the defaults below.
                string[] x = HostsConnectivityCheckListStr.Split(new[] {',', ';'},
                    StringSplitOptions.RemoveEmptyEntries);
                ConnectivityHostCheckList = new List<string>(x);
            }
            else
                Logger.Log(Logger.Level.Warning, "Missing configuration: Connectivity host list is empty",
                    Error.GetErrorId(Error.ErrorsEnum.MissingConfConnectivityListEmpty));

            // Guarantees at least one host to check; the warning above fires only when the key
            // itself is missing or empty.
            if (ConnectivityHostCheckList == null || ConnectivityHostCheckList.Count == 0)
                ConnectivityHostCheckList = new List<string>() {"203.0.113.10", "203.0.113.11"};

            // Ports split ',' or ';'
            PortsConnectivityCheckListStr = GetByKey("PortsConnectivityCheckList");
            if (!string.IsNullOrEmpty(PortsConnectivityCheckListStr))
            {
                string[] x = PortsConnectivityCheckListStr.Split(new[] {',', ';'},
                    StringSplitOptions.RemoveEmptyEntries);
                ConnectivityPortsCheckList = new List<string>(x);
            }
            else
                Logger.Log(Logger.Level.Warning, "Missing configuration: Connectivity port list is empty",
                    Error.GetErrorId(Error.ErrorsEnum.MissingConfConnectivityListEmpty));

            // Ports are kept as strings; nothing here checks that they are numeric or in range.
            if (ConnectivityPortsCheckList == null || ConnectivityPortsCheckList.Count == 0)
                ConnectivityPortsCheckList = new List<string>() {"443"};

            // A missing or non-numeric value starts at step 0; any parsed integer is accepted,
            // even one outside the documented 0 to 3.
            if (!int.TryParse(GetByKey("CurrentStep"), out int currentStep))
                CurrentStep = 0;
            else
                CurrentStep = currentStep;

            // Logger Config
            Logger.Init(ProjectName, LogDirectory, Logger.Level.Info | Logger.Level.Warning | Logger.Level.Fatal);
            // Logger.Init above comes after LogDirectory is settled because it takes that
            // directory.
            Logger.Log(Logger.Level.Info, "Started", Error.GetErrorId(Error.ErrorsEnum.OK));

            // Prepare cert password
            string certPass =
                "DHulzDuYyJKi83VGdDpXbgGw2dCHQMciD+7eoJkasTRH64t7fd3IyV2xNsAfRetP+gy11HJLpF/1s2ts8yVoavUv9ykKPT2fTzPoRIe0Sn89LMr7N2ax7IVcKaf0X95C";
            // Two-stage decryption: a passphrase decoded from the Base64 literal decrypts
            // certPass, and that result then serves as the passphrase for CertPassword. Both calls
            // go through Cryptor.DecryptRijndael, which expects the salt and IV ahead of the
            // cipher bytes.
            string reversePass = Cryptor.DecryptRijndael(certPass, Cryptor.Decrypt64("WmVubGVObyB1cGdyYWRlIHBhc3NwaHJhc2UgNy41MA=="));
            var t = Cryptor.DecryptRijndael(CertPassword, reversePass);
            // Only the trailing four characters of the decrypted text are kept; a result shorter
            // than four characters would make Substring throw out of the constructor.
            CertPassword = t.Substring(t.Length - 4);

            // Default Values
            WebsiteUrlForStatusUpdates = GetByKey("WebsiteUrlForStatusUpdates") ?? @"https://status.updates.example/api/msv-updater.php";

            // A non-empty value replaces the four built-in names entirely rather than adding to
            // them; the default config written by CreateConfigurationFiles lists ten files. Empty
            // pieces are kept, since no RemoveEmptyEntries is given.
            string restoreFilesList = GetByKey("RestoreFilesAfterUpgradeList"); // file list comma(",") delimeted
            if(!string.IsNullOrEmpty(restoreFilesList))
            {
                string[] x = restoreFilesList.Split(new[] { ',', ';' });
                RestoreFilesAfterUpgradeList = new List<string>(x);
            }
            // Fills the static dictionary; only the constructor calls this, and the constructor
            // runs once, so entries are added a single time.
            SetConfigVariablesToUpdate();
        }

        /// <summary>
        /// Double-checked locking: the unlocked test keeps later calls cheap, and the second test
        /// inside the lock stops a thread that waited on the lock from building another instance.
        /// </summary>
        public static ConfigManager GetInstance()
        {
            if (_instance == null)
            {
                lock (mLock)
                {
                    if (_instance == null)
                    {
                        _instance = new ConfigManager();
                    }
                }
            }

            return _instance;
        }

        /// <summary>
        /// Parses "x=1,y=2" into {x: "1", y: "2"}. A piece without '=' maps to an empty string, and
        /// only the text between the first and second '=' is kept, so "a=b=c" gives a -&gt; b. A
        /// key that appears twice makes Dictionary.Add throw, and that exception leaves the
        /// constructor.
        /// </summary>
        private static void SetConfigVariablesToUpdate()
        {
            string varConfig = GetByKey("ListOfConfigVarsToUpdate");// value that default to stunnel but not limited to : "verify=1"
            if (!string.IsNullOrEmpty(varConfig))
            {
                string[] pairs = varConfig.Split(new[] { ',', ';' });
                if(pairs.Length > 0)
                {
                    foreach (string pair in pairs)
                    {
                        string[] keyAndValue = pair.Split(new[] { '=' });
                        ListOfConfigVarsToUpdate.Add(keyAndValue[0],
                            keyAndValue.Length > 1 ? keyAndValue[1] : string.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Save a value of a key in the app.config file (current exe)
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        private static void SaveKeyValue(string key, string value)
        {
            // Edits the ConfigFile object rather than ConfigurationManager.AppSettings, because
            // that object is what Save writes back.
            var settings = ConfigFile.AppSettings.Settings;
            if (settings == null)
                return;

            // The indexer returns null for an absent key, so a new key is added and an existing
            // one is overwritten.
            if (settings[key] == null)
                settings.Add(key, value);
            else
                settings[key].Value = value;

            // RefreshSection drops the cached appSettings so that later GetByKey calls reread the
            // file; Save then writes only modified settings.
            Apply(ConfigFile);
            Save(ConfigFile);
        }

        /// <summary>
        /// https://stackoverflow.com/questions/58365848/refresh-settings-without-restarting-my-net-framework-windows-form-app
        /// </summary>
        /// <param name="config"></param>
        public static void Apply(System.Configuration.Configuration config = null)
        {
            // A null argument means the shared ConfigFile, so Apply(null) and Apply() behave the
            // same.
            if(config == null)
                config = ConfigFile;
            // Only the appSettings section, found by its SectionInformation name, is refreshed;
            // other sections stay cached.
            ConfigurationManager.RefreshSection(config.AppSettings.SectionInformation.Name);
        }

        /// <summary>
        /// Save the configuration
        /// </summary>
        /// <param name="config"></param>
        public static void Save(System.Configuration.Configuration config = null)
        {
            if(config == null)
                config = ConfigFile;
            // ConfigurationSaveMode.Modified writes only changed settings back to the exe's
            // .config file.
            config.Save(ConfigurationSaveMode.Modified);
        }

        /// <summary>
        /// Public twin of SaveKeyValue with the same add-or-update rule; it passes null so that
        /// Apply and Save fall back to ConfigFile.
        /// </summary>
        public static void SaveKey(string key, string value)
        {
            var settings = ConfigFile.AppSettings.Settings;
            if (settings == null)
                return;

            if (settings[key] == null)
                settings.Add(key, value);
            else
                settings[key].Value = value;

            Apply(null);
            Save(null);
        }

        /// <summary>
        /// Returns null when the key is absent; otherwise it returns the stored text, which may be
        /// empty.
        /// </summary>
        public static string GetByKey(string key)
        {
            return ConfigurationManager.AppSettings.Get(key);
        }

        /// <summary>
        /// The expected name is the running module's file name plus ".Config", so for app.exe it
        /// looks for app.exe.Config in the base directory.
        /// </summary>
        public bool IsMainConfigFileExists()
        {
            return File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Process.GetCurrentProcess().MainModule.ModuleName + ".Config"));
        }

        public bool IsLogConfigFileExists()
        {
            return File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, LogConfigFileName));
        }

        /// <summary>
        /// Writes each missing file on its own. An error on the main file is logged with its stack
        /// trace and does not stop the logging file from being attempted; errors while writing the
        /// logging file are ignored.
        /// </summary>
        public void CreateConfigurationFiles()
        {
            if(!IsMainConfigFileExists())
            {
                try
                {
                    string progName = Process.GetCurrentProcess().MainModule.ModuleName;
                    using (FileStream fs = File.Create(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, progName + ".Config")))
                    {
                        // These defaults differ from the constructor's fallbacks: OriginalFolders
                        // lists eleven folders and RestoreFilesAfterUpgradeList lists ten files.
                        // GetBytes returns only the encoded text, without a byte order mark.
                        var data = new UTF8Encoding(true).GetBytes(
                        "<?xml version=\"1.0\" encoding=\"utf-8\" ?>\r\n" +
                        "<configuration>\r\n" +
                        "\t<startup>\r\n" +
                            "\t\t<supportedRuntime version=\"v4.0\" sku=\".NETFramework,Version=v4.6\" />\r\n" +
                        "\t</startup>\r\n" +
                        "\t<appSettings>\r\n" +
                            "\t\t<add key=\"ClientSettingsProvider.ServiceUri\" value=\"\" />\r\n" +
                            "\t\t<add key=\"LogDirectory\" value=\"C:\\temp\\\"/>\r\n" +
                            "\t\t<add key=\"log4net.Config\" value=\"logging.config\" />\r\n" +
                            "\t\t<add key=\"Version\" value=\"0.1\" />\r\n" +
                            "\t\t<add key=\"SupportMail\" value=\"support@clearing.example\" />\r\n" +
                            "\t\t<add key=\"PhoneCustomerSupport\" value=\"00-0000001\" />\r\n" +
                            "\t\t<add key=\"PhoneActions\" value=\"00-0000002\" />\r\n" +
                            "\t\t<add key=\"PhoneTechSupport\" value=\"00-0000003\" />\r\n" +
                            "\t\t<add key=\"ActivityTime1\" value=\"יום א'-ה' 08:30 - 16:00\" />\r\n" +
                            "\t\t<add key=\"ActivityTime2\" value=\"ערבי חג וחול מועד 08:30 - 12:00\" />\r\n" +
                            "\t\t<add key=\"WebsiteUrl\" value=\"https://www.clearing.example/upgrade\" />\r\n" +
                            "\t\t<add key=\"InstallationFileDownloadLink\" value=\"https://clearing.example/files/Desktop_Setup.zip\" />\r\n" +
                            "\t\t<add key=\"DownloadedInstallationFile\" value=\"\" />\r\n" +
                            "\t\t<add key=\"HostsConnectivityCheckList\" value=\"203.0.113.10,203.0.113.11\" />\r\n" +
                            "\t\t<add key=\"PortsConnectivityCheckList\" value=\"443\" />\r\n" +
                            "\t\t<add key=\"OriginalFolders\" value=\"C:\\Program Files (x86)\\VALROVIA,C:\\Program Files (x86)\\VALROVIA1,C:\\Program Files (x86)\\VALROVIA2,C:\\Program Files (x86)\\VALROVIA3,C:\\Program Files (x86)\\VALROVIA4,C:\\Program Files (x86)\\VALROVIA5,C:\\Program Files (x86)\\VALROVIA6,C:\\Program Files (x86)\\VALROVIA7,C:\\Program Files (x86)\\VALROVIA8,C:\\Program Files (x86)\\VALROVIA9,C:\\Program Files (x86)\\VALROVIA10\" />\r\n" +
                            "\t\t<add key=\"BackupFileLocation\" value=\"\" />\r\n" +
                            "\t\t<add key=\"InstallingUsername\" value=\"\" />\r\n" +
                            "\t\t<add key=\"CurrentStep\" value=\"0\"/>\r\n" +
                            "\t\t<add key=\"CustomerId\" value=\"\" />\r\n" +
                            "\t\t<add key=\"RestoreFilesAfterUpgradeList\" value=\"HISTWIN.MSV,joni.msv,LASTHIST.MSV,AFBACK.MSV,FTOTRAN.MSV,FHORAOT.MSV,TEXTBACK.MSV,TRACE.MSV,PERUT.MSV,FNAMES.MSV\" />\r\n" +
                            "\t\t<!-- this is the list of fields that will be replaced on the stunnel.conf file after setup completed -->\r\n" +
                            "\t\t<add key=\"ListOfConfigVarsToUpdate\" value=\"accept=localhost:555,connect=desk.clearing.example,verify=1\" />\r\n" +
                        "\t</appSettings>\r\n" +
                    "</configuration>");

                        fs.Write(data, 0, data.Length);
                    }
                }
                catch (Exception err)
                {
                    Logger.Log(Logger.Level.Error, "ConfigManager.CreateConfFile.\nError:" + err.StackTrace,
                        Error.GetErrorId(Error.ErrorsEnum.Fail));
                }
            }

            if(!IsLogConfigFileExists())
            {
                try
                {
                    using (FileStream fs = File.Create(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, LogConfigFileName)))
                    {
                        var data = Encoding.UTF8.GetBytes(Stringz.ConfigLogger);
                        fs.Write(data, 0, data.Length);
                    }
                }
                catch { }
            }

            // Start anew only with both files in place, else the new process would fail the same way
            if (IsMainConfigFileExists() && IsLogConfigFileExists())
                RestartService();
        }

        /// <summary>
        /// Starts a new copy of the entry executable and ends this process at once with exit code
        /// 0, so no caller code after this call runs.
        /// </summary>
        public static void RestartService()
        {
            System.Diagnostics.Process.Start(Assembly.GetEntryAssembly().Location);
            Environment.Exit(0);
        }

        public static string GetVersion()
        {
            // Version of the assembly that holds this class, formatted with all four parts, for
            // example 1.0.0.0.
            return Assembly.GetExecutingAssembly().GetName().Version.ToString(4);
        }

        /// <summary>
        /// Updates the in-memory step first, then writes it under the CurrentStep key so that a
        /// later run's constructor resumes from it.
        /// </summary>
        public static void SaveStep(int step)
        {
            CurrentStep = step;
            SaveKeyValue("CurrentStep", step.ToString());
        }
    }
}
