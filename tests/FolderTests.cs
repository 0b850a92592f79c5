/*
 * Tests backing up and restoring an installed product folder. Before each test, a fresh folder is
 * laid by InstalledProduct.Lay in a new temp folder with customer number 4711. The backup zips the
 * folder beside itself. Tests then change files and restore either everything through FileSystem,
 * or only listed history files through FormSteps' private RestoreFilesAfterUpgrade, which is
 * reached by reflection. xUnit builds a new instance for every test, so no two tests share a
 * folder.
 */
using System.IO;
using System.Reflection;
using Xunit;
using ZenleNo.Stubs;
using ZenleNo.Utility;

namespace ZenleNo.Tests
{
    public class FolderTests
    {
        private readonly string folder;

        public FolderTests()
        {
            Setup.Init();
            folder = Path.Combine(Setup.NewFolder(), "VALROVIA");
            InstalledProduct.Lay(folder, 4711);
        }

        private string Backup()
        {
            string zip = folder + ".zip";
            // Passing error as the assert message shows FileSystem's reason if zipping fails.
            Assert.True(FileSystem.ZipFolder(folder, zip, out string error), error);
            return zip;
        }

        [Fact]
        public void RestoreBringsBackTheFolderAsAtBackup()
        {
            string zip = Backup();
            string history = Path.Combine(folder, "HISTWIN.MSV");
            File.WriteAllText(history, "changed by the upgrade");
            File.WriteAllText(Path.Combine(folder, "new.msv"), "added by the upgrade");

            // The folder is emptied before extracting, so the file added after the backup must be
            // gone afterwards.
            FileSystem.RemoveFolderContent(folder);
            // Extraction goes into the parent folder, because the zip's entries carry the folder
            // name and land back at its path.
            Assert.True(FileSystem.ExtractZipIntoFolder(zip, FileSystem.GetParentFolder(folder), out string error), error);

            Assert.Equal("HISTWIN.MSV of customer 4711", File.ReadAllText(history));
            Assert.True(File.Exists(Path.Combine(folder, "fstatus.exe")));
            Assert.False(File.Exists(Path.Combine(folder, "new.msv")));
        }

        [Fact]
        public void RestoreOverFilesStillThereBringsThemBack()
        {
            string zip = Backup();
            string history = Path.Combine(folder, "HISTWIN.MSV");
            File.WriteAllText(history, "changed by the upgrade");

            // Nothing is removed first here, so extraction must overwrite the existing file rather
            // than fail on it.
            Assert.True(FileSystem.ExtractZipIntoFolder(zip, FileSystem.GetParentFolder(folder), out string error), error);

            Assert.Equal("HISTWIN.MSV of customer 4711", File.ReadAllText(history));
        }

        [Fact]
        public void PermissionsCheckReadsCustomerOfWritableFolder()
        {
            using (var form = new FormSteps())
            {
                // On a reachable folder this also stores the customer number from fstatus.exe in
                // ConfigManager.CustomerId. A missing folder gives false.
                Assert.True(form.PermissionsCheck(folder));
                Assert.Equal("4711", ConfigManager.CustomerId);
                Assert.False(form.PermissionsCheck(folder + "_missing"));
            }
        }

        private static bool RestoreFilesAfterUpgardes(string zip, string intoFolder, out string error)
        {
            using (var form = new FormSteps())
            {
                var args = new object[] { zip, intoFolder, null };
                // The method is private, so it is found with NonPublic and Instance. After Invoke,
                // its out parameter is read from slot 2 of the args array.
                var result = (bool)typeof(FormSteps).GetMethod("RestoreFilesAfterUpgrade", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, args);
                error = (string)args[2];
                return result;
            }
        }

        [Fact]
        public void HistoryRestoreBringsBackListedFilesOnly()
        {
            string zip = Backup();
            File.WriteAllText(Path.Combine(folder, "HISTWIN.MSV"), "new version");
            File.WriteAllText(Path.Combine(folder, "LASTHIST.MSV"), "new version");

            // The target is the folder path, the zip path minus .zip. Only HISTWIN.MSV and
            // joni.msv are expected back, LASTHIST.MSV keeps its new text, and no folder_tmp may
            // be left beside the folder.
            Assert.True(RestoreFilesAfterUpgardes(zip, zip.Replace(".zip", ""), out string error));

            Assert.Equal("", error);
            Assert.Equal("HISTWIN.MSV of customer 4711", File.ReadAllText(Path.Combine(folder, "HISTWIN.MSV")));
            Assert.Equal("joni.msv of customer 4711", File.ReadAllText(Path.Combine(folder, "joni.msv")));
            Assert.Equal("new version", File.ReadAllText(Path.Combine(folder, "LASTHIST.MSV")));
            Assert.False(Directory.Exists(folder + "_tmp"));
        }

        [Fact]
        public void HistoryRestoreWithoutBackupLeavesFolder()
        {
            File.WriteAllText(Path.Combine(folder, "HISTWIN.MSV"), "new version");

            // The return value is ignored; only the error's start and the unchanged file are
            // checked.
            RestoreFilesAfterUpgardes(folder + ".zip", folder, out string error);

            Assert.StartsWith("קובץ הגיבוי לא נמצא", error);
            Assert.Equal("new version", File.ReadAllText(Path.Combine(folder, "HISTWIN.MSV")));
        }

        [Fact]
        public void HistoryRestoreFromBrokenBackupFails()
        {
            // A .zip holding plain text cannot be opened as an archive, so the restore must return
            // false with a non-empty error.
            File.WriteAllText(folder + ".zip", "cut short");

            Assert.False(RestoreFilesAfterUpgardes(folder + ".zip", folder, out string error));
            Assert.NotEqual("", error);
        }
    }
}
