/*
 * Static helpers for file-system work: a writability check, zipping a folder, extracting an
 * archive into a folder, deriving a parent path, emptying a folder and adding an Everyone rule to
 * a file or directory ACL. The methods share no state and are independent of each other. Most
 * failures become a false or empty result. The reason goes either into an out string or to
 * Logger.Log at Fatal level, with an Error code as the event id.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Security.Principal;
using System.Security.AccessControl;

namespace ZenleNo.Utility
{
    public class FileSystem
    {
        /// <summary>
        /// Returns true as soon as one Allow rule grants Write or Modify to the current user's SID
        /// or to a group the user belongs to. Rules of any other type are skipped and the scan goes
        /// on. An empty rule list, or no matching rule, gives false.
        /// </summary>
        public static bool IsDirectoryWritable(string path)
        {
            try
            {
                DirectorySecurity dirAccess = Directory.GetAccessControl(path);
                // Both explicit and inherited rules are read, with identities as SIDs, so they
                // compare directly with identity.User and can be cast for IsInRole.
                AuthorizationRuleCollection rules = dirAccess.GetAccessRules(true, true, typeof(SecurityIdentifier));
                WindowsIdentity identity = WindowsIdentity.GetCurrent();
                WindowsPrincipal principal = new WindowsPrincipal(identity);

                foreach (FileSystemAccessRule rule in rules)
                {
                    // Write and Modify are multi-bit masks, so each test needs every bit of the
                    // mask. Modify contains the Write bits, so a Modify rule passes either test.
                    if ((rule.FileSystemRights & FileSystemRights.Write) == FileSystemRights.Write ||
                        (rule.FileSystemRights & FileSystemRights.Modify) == FileSystemRights.Modify)
                    {
                        if (rule.IdentityReference.Equals(identity.User) || principal.IsInRole((SecurityIdentifier)rule.IdentityReference))
                        {
                            if (rule.AccessControlType == AccessControlType.Allow)
                                return true;
                        }
                    }
                }

                return false;
            }
            catch (PlatformNotSupportedException)
            {
                // No access-control lists on this platform: judge by writing a probe file
                try
                {
                    // A random name keeps the probe from colliding with an existing file. Any
                    // failure to create or delete it counts as not writable.
                    string probe = Path.Combine(path, Path.GetRandomFileName());
                    File.Create(probe).Dispose();
                    File.Delete(probe);
                    return true;
                }
                catch
                {
                    return false;
                }
            }
            catch (UnauthorizedAccessException)
            {
                // These messages go to the console, not to Logger.
                Console.WriteLine("FileSystem.IsDirectoryWritable Error: Access denied to the directory " + path);
                return false;
            }
            catch (Exception e)
            {
                Console.WriteLine("FileSystem.IsDirectoryWritable Error: " + e.Message);
                return false;
            }
        }


        /// <summary>
        /// Checks the inputs, replaces any existing archive at filename, then zips the folder. On
        /// failure, error holds a message and false is returned. A thrown exception is also logged
        /// at Fatal with the CouldNotBackupFolder id.
        /// </summary>
        public static bool ZipFolder(string folder, string filename, out string error)
        {
            error = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(folder) || string.IsNullOrEmpty(filename))
                {
                    error = "folder path or filename are empty";
                    return false;
                }

                if (!Directory.Exists(folder))
                {
                    error = "The " + folder + " is missing";
                    return false;
                }

                // The old archive is deleted first because CreateFromDirectory throws when the
                // destination file already exists.
                if (File.Exists(filename))
                    File.Delete(filename);

                // includeBaseDirectory is true, so entries are prefixed by the folder's own name:
                // zipping C:\data stores data\a.txt rather than a.txt.
                System.IO.Compression.ZipFile.CreateFromDirectory(folder, filename, System.IO.Compression.CompressionLevel.Optimal, true);

                return true;
            }
            catch (Exception ex)
            {
                error = ex.Message;

                Logger.Log(Logger.Level.Fatal, string.Format("FileSystem.ZipFolder - Error: Could not zip the folder {0}. {1}", folder, ex), Error.GetErrorId(Error.ErrorsEnum.CouldNotBackupFolder));
            }

            return false;
        }

        /// <summary>
        /// Creates the target folder when it is missing, then writes every entry into it,
        /// overwriting files already present. It then waits four seconds and confirms the folder
        /// still exists. Returns false with error set when an input is empty, the archive is
        /// missing or extraction throws.
        /// </summary>
        public static bool ExtractZipIntoFolder(string filename, string folder, out string error)
        {
            error = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(folder) || string.IsNullOrEmpty(filename))
                {
                    error = "folder path or filename are empty";
                    return false;
                }

                if (!Directory.Exists(folder))
                {
                    Directory.CreateDirectory(folder);
                }

                if (!File.Exists(filename))
                {
                    error = "The " + filename + " is missing";
                    return false;
                }


                // Extract over files that are already there, each entry kept inside the folder
                string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                // root is the full folder path with exactly one trailing separator, so the prefix
                // test below cannot match a sibling such as C:\out2 against C:\out. Entry names
                // are read as UTF-8.
                using (var archive = System.IO.Compression.ZipFile.Open(filename, System.IO.Compression.ZipArchiveMode.Read, System.Text.Encoding.UTF8))
                {
                    foreach (var entry in archive.Entries)
                    {
                        // An entry named ..\x.txt under C:\out\ resolves to C:\x.txt, fails the
                        // prefix test and aborts the extraction with an IOException. Entries
                        // processed before it stay written.
                        string target = Path.GetFullPath(Path.Combine(root, entry.FullName));
                        if (!target.StartsWith(root, StringComparison.Ordinal))
                            throw new IOException("The entry " + entry.FullName + " is outside " + folder);
                        Directory.CreateDirectory(Path.GetDirectoryName(target));
                        // Directory entries have an empty Name, so for them only the directory is
                        // created.
                        if (entry.Name.Length > 0)
                            System.IO.Compression.ZipFileExtensions.ExtractToFile(entry, target, true);
                    }
                }

                // Blocks the caller for a fixed four seconds before the final existence check.
                Task waiter = Task.Run(() =>
                {
                    Task.Delay(4000).Wait();
                });
                waiter.Wait();

                if (!Directory.Exists(folder))
                {
                    error = "The target " + folder + " is missing";
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                // An exception whose message contains either phrase counts as success: true is
                // returned, error stays empty and nothing is logged.
                if (ex.Message.Contains("already exists") || ex.Message.Contains("כבר קיים"))
                    return true;

                error = ex.Message;
                // This entry reuses ZipFolder's wording and the CouldNotBackupFolder id.
                Logger.Log(Logger.Level.Fatal, string.Format("FileSystem.ZipFolder - Error: Could not zip the folder {0}. {1}", folder, ex), Error.GetErrorId(Error.ErrorsEnum.CouldNotBackupFolder));
            }

            return false;
        }

        /// <summary>
        /// Trims trailing separators, splits on Path.DirectorySeparatorChar only, and rejoins all
        /// but the last segment, each followed by a separator. For example, C:\a\b\ gives C:\a\,
        /// while a single-segment path gives an empty string.
        /// </summary>
        public static string GetParentFolder(string path)
        {
            if (string.IsNullOrEmpty(path))
                return string.Empty;

            string parent = string.Empty;
            string[] folders = path.TrimEnd(Path.DirectorySeparatorChar).Split(Path.DirectorySeparatorChar);
            for (int i = 0; i < folders.Length - 1; i++)
            {
                parent += folders[i] + Path.DirectorySeparatorChar;
            }

            return parent;
        }

        /// <summary>
        /// Deletes each file and each subdirectory inside folder but keeps folder itself. A failure
        /// on one item is swallowed so the rest are still tried, and the result becomes false. A
        /// missing folder returns true.
        /// </summary>
        public static bool RemoveFolderContent(string folder)
        {
            bool isRemoved = true;
            if (Directory.Exists(folder))
            {
                var filePaths = Directory.GetFiles(folder);
                foreach (var file in filePaths)
                {
                    try
                    {
                        // Resetting attributes first lets read-only files be deleted, since
                        // File.Delete fails on them.
                        System.IO.File.SetAttributes(file, System.IO.FileAttributes.Normal);
                        System.IO.File.Delete(file);
                    }
                    catch { isRemoved = false; }
                }
                string[] directories = Directory.GetDirectories(folder);
                foreach (var dir in directories)
                {
                    try
                    {
                        // Recursive delete; files nested inside do not get the attribute reset
                        // done for top-level files.
                        Directory.Delete(dir, true);
                    }
                    catch { isRemoved = false; }
                }
            }
            return isRemoved;
        }

        /// <summary>
        /// Adds an Allow rule for the Everyone SID with perms (Modify by default) to the path's
        /// ACL. Returns false and logs at Fatal with the FileNotfound id when the path does not
        /// exist or the ACL change throws.
        /// </summary>
        public static bool AddPermissionsToFileOrDir(string path, FileSystemRights perms = FileSystemRights.Modify)
        {
            if (!File.Exists(path) && !Directory.Exists(path))
            {
                Logger.Log(Logger.Level.Fatal, "FileSystem.AddPermissionsToFile - Error: Could modify ACL for " + path + ".", Error.GetErrorId(Error.ErrorsEnum.FileNotfound));
                return false;
            }
            try
            {
                if (File.Exists(path))
                {
                    // Get a FileSecurity object that represents the current ACL.
                    FileSecurity fileAcl = File.GetAccessControl(path);
                    // Make a new rule for Everyone with the requested rights.
                    FileSystemAccessRule newRule = new FileSystemAccessRule(new
                                        SecurityIdentifier(WellKnownSidType.WorldSid, null), perms, AccessControlType.Allow);

                    // Add the new rule to our ACL.
                    fileAcl.AddAccessRule(newRule);
                    File.SetAccessControl(path, fileAcl);

                    return true;
                }
                else if (Directory.Exists(path))
                {
                    // Get a DirectorySecurity object that represents the current ACL.
                    DirectorySecurity fileAcl = Directory.GetAccessControl(path);
                    // Make a new rule for Everyone with the requested rights.
                    FileSystemAccessRule newRule = new FileSystemAccessRule(new
                                        SecurityIdentifier(WellKnownSidType.WorldSid, null), perms, InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit, PropagationFlags.None, AccessControlType.Allow);

                    // Add the new rule to our ACL.
                    fileAcl.AddAccessRule(newRule);
                    // For a directory the rule inherits to child files and subfolders, and
                    // PropagationFlags.None makes it apply to the directory itself and to all
                    // descendants.
                    Directory.SetAccessControl(path, fileAcl);

                    return true;
                }
            }
            catch (Exception ex)
            {
                Logger.Log(Logger.Level.Fatal, "FileSystem.AddPermissionsToFile - Error: Could modify ACL for " + path + ".", ex, Error.GetErrorId(Error.ErrorsEnum.FileNotfound));
            }

            // Reached after an exception, or if the path disappears between the existence check
            // and the branch tests.
            return false;
        }
    }
}
