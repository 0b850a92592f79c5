/*
 * Windows environment queries: whether the he-IL culture is installed, which user owns the console
 * session (read through WMI), and where a user's profile folder lies under C:\Users.
 * GetUserProfileDirectory accepts a bare or domain-qualified name. Errors are logged at Error
 * level and turned into a default return value.
 */
using System;
using System.IO;
using System.Globalization;
using System.Linq;
using System.Management;

namespace ZenleNo.Utility
{
    public class OS
    {
        public static bool IsHebrewSupported()
        {
            try
            {
                CultureInfo[] installedCultures = CultureInfo.GetCultures(CultureTypes.InstalledWin32Cultures);
                // The culture name is compared ignoring case.
                return installedCultures.Any(c => c.Name.Equals("he-IL", StringComparison.OrdinalIgnoreCase));
            }
            catch (Exception ex)
            {
                Logger.Log(Logger.Level.Error, "Error checking for Hebrew support: " + ex.Message, Error.GetErrorId(Error.ErrorsEnum.GeneralException));
            }

            return false;
        }

        public static string GetConsoleUserName()
        {
            try
            {
                // Use WMI to get the username logged in the console
                using (var searcher = new ManagementObjectSearcher("SELECT * FROM Win32_ComputerSystem"))
                {
                    foreach (ManagementObject obj in searcher.Get())
                    {
                        string username = obj["UserName"]?.ToString();
                        if(username != null && username.Contains("\\"))
                        {
                            var splited = username.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
                            if (splited.Length > 1)
                            {
                                username = splited[1];
                            }
                        }
                        return username;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Log(Logger.Level.Error, "OS.GetConsoleUserName. Error getting console user: ", ex, Error.GetErrorId(Error.ErrorsEnum.LoggedInUserFetchErr));
            }

            return null;
        }

        public static string GetUserProfileDirectory(string fullUserName)
        {
            try
            {
                // Construct the profile path using the logged-in username
                string username = fullUserName.Contains("\\") ? fullUserName.Split('\\')[1] : fullUserName;


                // A name with a backslash keeps only the part after the first one. Returns the
                // path if the folder exists, null if it does not, and an empty string when an
                // exception occurs, such as for a null name.
                string profilePath = Path.Combine(@"C:\Users", username);
                return Directory.Exists(profilePath) ? profilePath : null;
            }
            catch (Exception ex)
            {
                Logger.Log(Logger.Level.Error, "OS.GetConsoleUserName. Error getting profile path: ", ex, Error.GetErrorId(Error.ErrorsEnum.LoggedInUserFetchErr));
            }

            return string.Empty;
        }
    }
}
