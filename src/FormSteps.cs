/*
 * Runs a four-step upgrade wizard on a Windows form. Each click of the next button does the work
 * of the current step and advances Step only when that work succeeds. The steps are, in order:
 * folder permission, connectivity and language checks; download and backup; certificate check and
 * install; launching the installer and restoring files. Step is persisted through
 * ConfigManager.SaveStep so a later run can offer to resume, and the steps hand paths and lists to
 * each other through ConfigManager keys. Results are kept per step in four dictionaries keyed by
 * message text and drawn into the flow layout panel. The UI_ helpers marshal control changes
 * through BeginInvoke, which step 2 needs because it runs on a pool task.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Principal;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using ZenleNo.UI.Custom;
using ZenleNo.Utility;

namespace ZenleNo
{
    public partial class FormSteps : Form
    {
        /// <summary>
        /// Wizard position. Values 1 to 4 are the four steps and 5 means all are done. 0 is set
        /// when the user declines to resume: the next button runs it like step 1, and the previous
        /// button closes the form from it.
        /// </summary>
        public int Step { get; private set; } = 1;

		/// <summary>
		/// Paths of read-only files found directly inside a writable folder by PermissionsCheck.
		/// </summary>
		private List<string> BlockedFiles = new List<string>();
		/// <summary>
		/// Set once the installer process has started. In step 4 it turns the next click from
		/// launching the installer into asking whether the upgrade finished.
		/// </summary>
		private bool launchedUpdateSoftware { get; set; } = false;
		/// <summary>
		/// Re-entrancy guard for the closing handler, which itself calls Close.
		/// </summary>
		private bool isExitTriggered = false;
		/// <summary>
		/// Keyed by message text, so reporting the same message again in a step updates that
		/// entry's status instead of adding a second entry. Step1Lines is also used as the lock
		/// object for the parallel connectivity probes.
		/// </summary>
		private Dictionary<string, StatusLine> Step1Lines = new Dictionary<string, StatusLine>();
		private Dictionary<string, StatusLine> Step2Lines = new Dictionary<string, StatusLine>();
		private Dictionary<string, StatusLine> Step3Lines = new Dictionary<string, StatusLine>();
		private Dictionary<string, StatusLine> Step4Lines = new Dictionary<string, StatusLine>();

		/// <summary>
		/// Resume prompt: only a saved step of 2, 3 or 4 triggers it. Yes restores that step; No
		/// sets 0, which SetStep persists without changing the icons. A saved 1 or 5 starts
		/// silently at the default 1.
		/// </summary>
		public FormSteps()
		{
			InitializeComponent();
			// Reset here because step 4 changes this label to the finishing text.
			lbl_next_label.Text = "הבא";

			if (ConfigManager.CurrentStep > 1 && ConfigManager.CurrentStep < 5)
			{
				DialogResult dgRes = MessageBox.Show("לקוח יקר, השדרוג לא הושלם בריצה האחרונה\nהאם ברצונך להמשיך מהשלב בו הופסקה הריצה ?", Stringz.Notice, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
				if (dgRes == DialogResult.Yes) Step = ConfigManager.CurrentStep; else Step = 0;
				SetStep(Step);
			}
		}

		/// <summary>
		/// Persists before drawing, so a crash mid-step resumes at this value. Icons for steps
		/// below the given number get step_v and the rest get step_x. For example, 3 marks icons 1
		/// and 2 done and leaves 3 and 4 open. Values outside 1 to 5, such as 0, are saved but
		/// leave the icons as they were. Drawing goes through UI_SetBackgroundImage, so the step 2
		/// task can call this.
		/// </summary>
		private void SetStep(int step)
		{
			this.Step = step;
			ConfigManager.SaveStep(this.Step);

			switch (step)
			{
				case 1:
					UI_SetBackgroundImage(pb_step1_icon, Properties.Resources.step_x);
					UI_SetBackgroundImage(pb_step2_icon, Properties.Resources.step_x);
					UI_SetBackgroundImage(pb_step3_icon, Properties.Resources.step_x);
					UI_SetBackgroundImage(pb_step4_icon, Properties.Resources.step_x);
					break;
				case 2:
					UI_SetBackgroundImage(pb_step1_icon, Properties.Resources.step_v);
					UI_SetBackgroundImage(pb_step2_icon, Properties.Resources.step_x);
					UI_SetBackgroundImage(pb_step3_icon, Properties.Resources.step_x);
					UI_SetBackgroundImage(pb_step4_icon, Properties.Resources.step_x);
					break;
				case 3:
					UI_SetBackgroundImage(pb_step1_icon, Properties.Resources.step_v);
					UI_SetBackgroundImage(pb_step2_icon, Properties.Resources.step_v);
					UI_SetBackgroundImage(pb_step3_icon, Properties.Resources.step_x);
					UI_SetBackgroundImage(pb_step4_icon, Properties.Resources.step_x);
					break;
				case 4:
					UI_SetBackgroundImage(pb_step1_icon, Properties.Resources.step_v);
					UI_SetBackgroundImage(pb_step2_icon, Properties.Resources.step_v);
					UI_SetBackgroundImage(pb_step3_icon, Properties.Resources.step_v);
					UI_SetBackgroundImage(pb_step4_icon, Properties.Resources.step_x);
					break;
				case 5:
					UI_SetBackgroundImage(pb_step1_icon, Properties.Resources.step_v);
					UI_SetBackgroundImage(pb_step2_icon, Properties.Resources.step_v);
					UI_SetBackgroundImage(pb_step3_icon, Properties.Resources.step_v);
					UI_SetBackgroundImage(pb_step4_icon, Properties.Resources.step_v);
					break;
			}
		}

		/// <summary>
		/// Wired to FormClosing. The first entry sets the flag and calls Close, and the nested
		/// closing event that Close raises returns at once.
		/// </summary>
		private void pb_close_button_Click(object sender, EventArgs e)
		{
			if (isExitTriggered) return;
			isExitTriggered = true;
			
			this.Close();
		}

		/// <summary>
		/// From 0 this closes the form. Otherwise it steps back, persists, clears the panel and
		/// redraws the stored lines of the earlier step. Going back from 1 reaches 0, for which
		/// nothing is stored, so the panel stays empty.
		/// </summary>
		private void lbl_previous_label_Click(object sender, EventArgs e)
		{
			if (this.Step == 0) { this.Close(); return; }

			this.Step--;
			SetStep(this.Step);
			ClearStatusLines();
			RefreshStatusLinesByStep(this.Step);

		}

		/// <summary>
		/// Disables both next controls and shows the loader, runs the work of the current Step,
		/// then redraws the stored lines of whatever Step now holds. Every case re-enables the
		/// controls itself. Case 2 does so from its task, because the method returns before that
		/// work ends.
		/// </summary>
		private void pb_next_button_Click(object sender, EventArgs e)
		{
			UI_SetIsEnable(pb_next_button, false);
			UI_SetIsEnable(lbl_next_label, false);
			UI_SetIsVisible(uc_loader, true);

			// Clear log lines for the new step
			ClearStatusLines();

			switch (Step)
			{
				// Case 0 shares step 1's work, but Step += 1 from 0 yields 1, not 2. A successful
				// run from 0 therefore lands on step 1, and the next click repeats the checks
				// before reaching step 2.
				case 0: // Begin !
				case 1:
					// Only the permission result gates advancing. After the loop it holds the last
					// folder's result, and with an empty folder list it stays false, so the wizard
					// does not advance.
					bool isPermissionsOk = false;
					foreach (string originalFolder in ConfigManager.OriginalFoldersList)
					{
						isPermissionsOk = PermissionsCheck(originalFolder);
						UI_AddStatusLine(isPermissionsOk ? ("התיקייה " + originalFolder + " נגישה") : ("הכתובת " + originalFolder + " אינה נגישה"), isPermissionsOk, Step);
					}

					// ConnectivityCheck writes its own per-host and per-port lines into step 1.
					bool isConnectivityOk = ConnectivityCheck();
					bool isHebrewOk = OS.IsHebrewSupported();
					UI_AddStatusLine(isHebrewOk ? "קיימת תמיכה בשפה העברית" : "לא קיימת תמיכה בשפה העברית", isHebrewOk, Step);
					
					if (isPermissionsOk)
					{
						Step += 1;
						SetStep(Step);
					}

					UI_SetIsVisible(uc_loader, false);
					UI_SetIsEnable(pb_next_button, true);
					UI_SetIsEnable(lbl_next_label, true);

					break;
				case 2:
					// Runs on the thread pool so the window stays responsive while downloading and
					// zipping. Every UI change inside goes through the marshalling helpers.
					// Because of this, the refresh at the end of the outer method runs before
					// these lines exist.
					Task.Run(() =>
					{
						bool isBackupOk = false;
						bool isDownloadOk = DownloadInstallationFile();
						UI_AddStatusLine(isDownloadOk ? "קובץ התקנה ירד בהצלחה" : "קובץ התקנה לא ירד בהצלחה", isDownloadOk, Step);

						foreach (string originalFolder in ConfigManager.OriginalFoldersList)
						{
							isBackupOk = BackupDirectory();
							UI_AddStatusLine(isBackupOk ? ("בוצע גיבוי לתיקיית המקור " + originalFolder) : ("גיבוי תיקיית המקור " + originalFolder + " נכשל"), isBackupOk, Step);
						}

						// Outcomes: download and backup both ok advances. Download ok but backup
						// failed asks the user whether to continue anyway. A failed download stays
						// on step 2 whatever the backup result.
						if (isDownloadOk & isBackupOk)
						{
							Step += 1;
							SetStep(Step);
						}
						if (!isBackupOk & isDownloadOk)
						{
							DialogResult dgRes = MessageBox.Show("? גיבוי תקיית המקור נכשל, אך עדיין ניתן להמשיך. האם ברצונך להמשיך לשלב הבא", Stringz.Notice, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
							if (dgRes == DialogResult.Yes)
							{
								Step += 1;
								SetStep(Step);
							}
						}

						UI_SetIsVisible(uc_loader, false);
						UI_SetIsEnable(pb_next_button, true);
						UI_SetIsEnable(lbl_next_label, true);
					});
					break;
				case 3:
					// AssessCertificate extracts the downloaded zip and validates the certificate
					// file. The file is then added to the personal store of both the current user
					// and the local machine, and success in either one is enough to advance.
					string certError;
					bool isCertAssessmentOk = AssessCertificate(out certError);

					if (isCertAssessmentOk)
					{
						bool isCertInstallCurrentUserOk = InstallCertificate(StoreName.My, StoreLocation.CurrentUser, out certError);
						bool isCertInstallLocalMachineOk = InstallCertificate(StoreName.My, StoreLocation.LocalMachine, out certError);

						if (isCertInstallCurrentUserOk || isCertInstallLocalMachineOk)
						{
							Step += 1;
							SetStep(Step);
						}
					}
					else
					{
						// An error box appears only when the assessment left a message. A missing
						// zip returns false with an empty message and shows nothing, while an
						// extraction or certificate exception shows its text.
						if (!string.IsNullOrEmpty(certError)) MessageBox.Show("קובץ התעודה המצורף העלה את השגיאה הבאה:\n" + certError, Stringz.Notice, MessageBoxButtons.OK, MessageBoxIcon.Hand);
					}
					UI_SetIsVisible(uc_loader, false);
					UI_SetIsEnable(pb_next_button, true);
					UI_SetIsEnable(lbl_next_label, true);
					break;
				case 4:
					// Two-phase step. The first click launches the installer and sets the flag. A
					// later click asks whether the upgrade finished: Yes restores data and moves
					// to step 5, No applies the fallback and launches the installer again.
					if (this.launchedUpdateSoftware)
					{
						bool isUpdateSoftwareDone = MessageBox.Show("לקוח יקר,\nתוכנת השדרוג הופעלה.\nנא המתן ובסיום השדרוג השב.\nהאם השדרוג הושלם ?", Stringz.Notice, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
						if (isUpdateSoftwareDone)
						{
							foreach (string key in ConfigManager.BackupFileLocationsList)
							{
								// A backup entry such as C:\P\App.zip becomes C:\P\App. Replace
								// removes every .zip occurrence in the path.
								string intoFolder = key.Replace(".zip", "");
								bool isRestoreSucc = RestoreFilesAfterUpgrade(key, intoFolder, out string error);
								if (isRestoreSucc)
								{
									// The message RestoreFilesAfterUpgrade sets for a missing
									// backup zip contains this text. In that case neither a
									// success nor a failure line is shown.
									if (!error.Contains("קובץ הגיבוי לא נמצא")) UI_AddStatusLine("שחזור קבצי היסטוריה לאחר שדרוג הושלם.", isRestoreSucc, Step);
								}
								else
								{
									if (!error.Contains("קובץ הגיבוי לא נמצא")) UI_AddStatusLine("שחזור קבצי היסטוריה לאחר שדרוג לא הושלם. " + error, isRestoreSucc, Step);
								}
								isRestoreSucc = MoveHistoryFilesToAppFolders(out error);
							}

							// Patch config var in stunnel.conf
							foreach (string originalFolder in ConfigManager.OriginalFoldersList)
							{
								// Updates the listed variables in each folder's stunnel.conf. A
								// file that cannot be opened produces no status line.
								bool isAlterSucc = CustomExternalResources.AlterConfigurationFile(Path.Combine(originalFolder, "stunnel.conf"), ConfigManager.ListOfConfigVarsToUpdate, out string alterError);
								if (!alterError.Contains("could not be opened")) UI_AddStatusLine(isAlterSucc ? "בוצע עדכון משתני קונפיגורציה" : ("לא בוצע עדכון משתני קונפיגורציה ל " + originalFolder), isAlterSucc, Step);
								bool isFbakaraOverrideSucc = CustomExternalResources.SetNewVariablesInFBakara(originalFolder);
								UI_AddStatusLine(isFbakaraOverrideSucc ? ("קובץ בקרה עודכן בהצלחה בתיקייה " + originalFolder) : ("קובץ בקרה לא עודכן בהצלחה בתיקייה " + originalFolder), isFbakaraOverrideSucc, Step);
							}

							// Attempt to overcome permissions
							OverrideFoldersPermissions();

							Step += 1;
							SetStep(Step);

							// Set directly rather than through a helper, because case 4 runs on
							// the UI thread.
							lbl_next_label.Text = "סיום";

							UI_SetIsVisible(uc_loader, false);
							UI_SetIsEnable(pb_next_button, true);
							UI_SetIsEnable(lbl_next_label, true);
							// Leaves the switch, so the fallback and relaunch below apply only
							// when the user answers No.
							break;
						}

						// Serve fallback solution
						CustomExternalResources.SetFallBackSolutionForFailedUpgrade();
					}
					LaunchInstallation();
					UI_SetIsVisible(uc_loader, false);
					UI_SetIsEnable(pb_next_button, true);
					UI_SetIsEnable(lbl_next_label, true);
					break;
				case 5:
					// Reports completion with Status 5 to the tracking endpoint, then hides the
					// form rather than closing it.
					SendStatusUpdate();
					UI_SetIsVisible(uc_loader, false);
					UI_SetIsEnable(pb_next_button, true);
					UI_SetIsEnable(lbl_next_label, true);
					this.Hide();
					break;
			}

			// After an advance this shows the stored lines of the new step, added after the lines
			// this click produced.
			RefreshStatusLinesByStep(Step);
		}

		/// <summary>
		/// Stores the current Windows identity name in ConfigManager. If reading the identity
		/// throws, it returns whatever ConfigManager already held.
		/// </summary>
		private string GetInstallerUser()
		{
			try
			{
				WindowsIdentity identity = WindowsIdentity.GetCurrent();
				ConfigManager.InstallingUsername = identity.Name;
			}
			catch { }
			return ConfigManager.InstallingUsername;
		}

		/// <summary>
		/// The permissions check - this module check that the folder
		/// was installed in a correct folder and also that we have all necessary permissions - 
		///		getting the customer id
		///		reading and writing to the folder itself
		///		the folder is not read-only.
		/// </summary>
		/// <param name="folder">C:\Program Files (x86)\BCCLTD</param>
		/// <returns></returns>
		public bool PermissionsCheck(string folder)
		{
			// An empty entry is replaced by the fixed default install folder.
			if (string.IsNullOrEmpty(folder)) folder = @"C:\Program Files (x86)\BCCLTD";
			// A missing folder returns false without any message or status line.
			if (Directory.Exists(folder))
			{
				Log(Logger.Level.Info, "PermissionsCheck - Found valid folder:" + folder, Error.ErrorsEnum.OK);
				// Side effects before the write test: the customer id is read, saved and shown,
				// and the installing user is saved.
				ConfigManager.CustomerId = CustomExternalResources.GetCustomerId(folder).ToString();
				ConfigManager.SaveKey("CustomerId", ConfigManager.CustomerId);
				UI_SetIsVisible(lbl_cust_id, true);
				lbl_cust_id_value.Text = ConfigManager.CustomerId;
				UI_SetIsVisible(lbl_cust_id_value, true);

				string currUser = GetInstallerUser();
				ConfigManager.SaveKey("InstallingUsername", ConfigManager.InstallingUsername);
				Log(Logger.Level.Info, "PermissionsCheck - Running user: " + currUser, Error.ErrorsEnum.OK);

				bool isWritable = FileSystem.IsDirectoryWritable(folder);
				if (isWritable)
				{
					// Get all read-only files within this folder
					string[] allRelatedFiles = Directory.GetFiles(folder);
					// Only files directly in the folder are listed; subfolders are not searched. A
					// file that cannot be inspected is skipped silently.
					foreach (string file in allRelatedFiles)
					{
						try
						{
							FileInfo fi = new FileInfo(file);
							if (fi.IsReadOnly)
							{
								BlockedFiles.Add(file);
							}
						}
						catch { }
					}
				}
				else
				{
					MessageBox.Show("אין הרשאה לכתוב לתוך התיקייה שבה מותקנת התוכנה " + folder, Stringz.Notice, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
				return isWritable;
			}
			else return false;
		}

		/// <summary>
		/// Returns true if any host answered on any port. An empty host list shows a message and
		/// returns false, and an empty port list makes every host return without a line. Hosts are
		/// probed in parallel and each host's ports in turn, with 3000 passed as the timeout
		/// argument.
		/// </summary>
		private bool ConnectivityCheck()
		{
			bool isConnectivityOk = false;

			if (ConfigManager.ConnectivityHostCheckList == null || ConfigManager.ConnectivityHostCheckList.Count == 0) { MessageBox.Show("רשימת הכתובות שעליה אמורה להתבצע בדיקת תקשורת (חיבוריות) ריקה. בדיקת חיבוריות לא תושלם.", Stringz.Notice, MessageBoxButtons.OK, MessageBoxIcon.Hand); return isConnectivityOk; }
			Parallel.ForEach(ConfigManager.ConnectivityHostCheckList, (host) =>
			{
				try
				{
					if (string.IsNullOrEmpty(host)) return;

					if (ConfigManager.ConnectivityPortsCheckList == null || ConfigManager.ConnectivityPortsCheckList.Count == 0) return;

					foreach (string portText in ConfigManager.ConnectivityPortsCheckList)
					{
						if (string.IsNullOrEmpty(portText)) continue;

						// TryParse yields 0 on failure, so non-numeric entries fall into the skip
						// below. For example, hosts A and B with ports "443" and "x" give two
						// probes.
						int.TryParse(portText, out int port);
						if (port == 0) continue;

						bool isConnSucc = Network.IsPortOpen(host, port, 3000);
						// The flag only ever moves from false to true, so concurrent writers can
						// only set it to true.
						if (!isConnectivityOk & isConnSucc) isConnectivityOk = isConnSucc;

						string msg = isConnSucc ? $"הכתובת {host} נגישה בפורט {port}" : $"הכתובת {host} אינה נגישה בפורט {port}";
						// Dictionary is not thread-safe, so parallel writers to the step 1 entries
						// are serialized here.
						lock (Step1Lines) UI_AddStatusLine(msg, isConnSucc, 1);
					}
				}
				catch (Exception ex)
				{
					Log(Logger.Level.Error, $"ConnectivityCheck.Error: {ex}", Error.ErrorsEnum.GeneralException);
				}
			});

			return isConnectivityOk;
		}

		/// <summary>
		/// Targets a fixed zip name in the application's base directory and records that path
		/// before any download.
		/// </summary>
		private bool DownloadInstallationFile()
		{
			bool isDownloadSuccess = false;
			try
			{
				string baseAppFolder = System.AppContext.BaseDirectory;
				ConfigManager.DownloadedUpgradeZipFile = Path.Combine(baseAppFolder, "Jalnelix_Desktop_Setup.zip");
				ConfigManager.SaveKey("DownloadedInstallationFile", ConfigManager.DownloadedUpgradeZipFile);

				if (File.Exists(ConfigManager.DownloadedUpgradeZipFile))
				{
					FileInfo fi = new FileInfo(ConfigManager.DownloadedUpgradeZipFile);
					// Reuse rule: an existing zip created within the last 8 hours and larger than
					// 100,000,000 bytes counts as downloaded. A 150 MB file from 2 hours ago is
					// reused, while a 50 MB one is fetched again.
					if (
						fi.CreationTime != DateTime.MinValue &&
						fi.CreationTime > DateTime.Now.Subtract(TimeSpan.FromHours(8)) &&
						fi.Length > 100000000
						)
					{
						isDownloadSuccess = true;
						return isDownloadSuccess;
					}
				}

				isDownloadSuccess = Network.DownloadFile(ConfigManager.UpgradeFileDownloadLink, ConfigManager.DownloadedUpgradeZipFile, null, out HttpStatusCode _, "application/zip");
				if (!isDownloadSuccess)
				{
					Log(Logger.Level.Error, "Could not download: " + ConfigManager.UpgradeFileDownloadLink + ", into: " + ConfigManager.DownloadedUpgradeZipFile, Error.ErrorsEnum.OK);
					// The in-memory path is cleared on a failed download, but the key saved above
					// keeps the path.
					ConfigManager.DownloadedUpgradeZipFile = string.Empty;
				}
				else
				{
					Log(Logger.Level.Info, "Download completed: " + ConfigManager.DownloadedUpgradeZipFile, Error.ErrorsEnum.OK);
				}
			}
			catch (Exception ex)
			{
				Log(Logger.Level.Error, $"DownloadInstallationFile.Error: {ex}", Error.ErrorsEnum.NetworkRelated_Download);
			}

			return isDownloadSuccess;
		}

		/// <summary>
		/// Zips each original folder into a sibling zip named after the folder, for example C:\A\B
		/// into B.zip in B's parent folder. The return value reflects the last folder zipped, and
		/// an empty folder list shows a message and returns false.
		/// </summary>
		private bool BackupDirectory()
		{
			if (ConfigManager.OriginalFoldersList == null || ConfigManager.OriginalFoldersList.Count == 0)
			{
				MessageBox.Show("לא נמצאו התיקיות של התוכנה בנתיבים הצפויים - לא ניתן לגבות.", Stringz.Notice, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return false;
			}

			bool backupSucc = false;
			foreach (string folderItem in ConfigManager.OriginalFoldersList)
			{
				var originalFolderParts = folderItem.Split(Path.DirectorySeparatorChar);
				string parentFolder = FileSystem.GetParentFolder(folderItem);
				string folderName = originalFolderParts[originalFolderParts.Length - 1];
				string zipBackupFilename = Path.Combine(parentFolder, folderName + ".zip");

				backupSucc = FileSystem.ZipFolder(folderItem, zipBackupFilename, out string backupErrMsg);
				if (backupSucc)
				{
					Log(Logger.Level.Info, "Backup folder: " + folderItem + ", into: " + zipBackupFilename, Error.ErrorsEnum.OK);
					ConfigManager.SaveKey("OriginalFolders", string.Join(",", ConfigManager.OriginalFoldersList));

					// The recorded location is the folder path plus .zip. Step 4 later strips that
					// suffix to find the folder to restore into.
					string backupFileLocation = folderItem + ".zip";
					FileSystem.AddPermissionsToFileOrDir(backupFileLocation, FileSystemRights.Modify);
					// Duplicates are skipped, and the whole list is saved comma-joined each time.
					if (!ConfigManager.BackupFileLocationsList.Contains(backupFileLocation)) ConfigManager.BackupFileLocationsList.Add(backupFileLocation);
					ConfigManager.SaveKey("BackupFileLocation", string.Join(",", ConfigManager.BackupFileLocationsList));
				}
				else
				{
					MessageBox.Show("גיבוי תיקיית המקור נכשל.\n" + backupErrMsg, Stringz.Notice, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
			return backupSucc;
		}



		/// <summary>
		/// Needs the downloaded zip; without it this returns false with an empty error. The zip is
		/// extracted next to itself into a folder named after it without the extension, for example
		/// D:\app\Setup.zip into D:\app\Setup. That folder and the setup.exe path inside it are
		/// saved for the install and launch steps.
		/// </summary>
		private bool AssessCertificate(out string error)
		{
			error = string.Empty;
			bool isAssessmentOk = false;
			if (File.Exists(ConfigManager.DownloadedUpgradeZipFile))
			{
				DirectoryInfo parentFolder = Directory.GetParent(ConfigManager.DownloadedUpgradeZipFile);
				string extractFolderUniqueName = string.Empty;
				string[] filenameParts = ConfigManager.DownloadedUpgradeZipFile.Split(new char[] { '.' });
				if (filenameParts.Length > 0)
				{
					extractFolderUniqueName = Path.Combine(parentFolder.FullName, Path.GetFileNameWithoutExtension(ConfigManager.DownloadedUpgradeZipFile));
				}
				ConfigManager.UpgradeDownloadedExtractedFolder = extractFolderUniqueName;
				ConfigManager.SaveKey("UpgradeDownloadedExtractedFolder", ConfigManager.UpgradeDownloadedExtractedFolder);

				isAssessmentOk = FileSystem.ExtractZipIntoFolder(ConfigManager.DownloadedUpgradeZipFile, ConfigManager.UpgradeDownloadedExtractedFolder, out error);

				if (isAssessmentOk)
				{
					string pfxCertPath = Path.Combine(ConfigManager.UpgradeDownloadedExtractedFolder, "JalnelixDesktop.pfx");
					ConfigManager.UpgradeDownloadedExeFile = Path.Combine(ConfigManager.UpgradeDownloadedExtractedFolder, "setup.exe");
					ConfigManager.SaveKey("UpgradeDownloadedExeFile", ConfigManager.UpgradeDownloadedExeFile);

					// Logic to validate what we got.
					if (File.Exists(pfxCertPath))
					{
						string certPassword = ConfigManager.CertPassword;
						try
						{
							// Loaded with machine key storage and an exportable key just for
							// testing. InstallCertificate loads the same file again with user key
							// storage.
							X509Certificate2 cert = new X509Certificate2(pfxCertPath, certPassword, X509KeyStorageFlags.MachineKeySet | X509KeyStorageFlags.Exportable);
							
							// A certificate without a private key skips the sign test, so its
							// result rests on extraction and the date checks below.
							if (cert.HasPrivateKey)
							{
								
								// Check the private key
								try
								{
									using (RSA privateKey = cert.GetRSAPrivateKey())
									{
										if (privateKey != null)
										{
											// Perform a simple RSA sign/verify test to ensure the private key is valid.
											byte[] dataToSign = Encoding.UTF8.GetBytes("Test data");
											// Signing with the private key and verifying with the
											// public key shows the two halves belong to one key
											// pair.
											byte[] signature = privateKey.SignData(dataToSign, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);

											// Verify the signature with the public key to ensure authenticity
											using (RSA publicKey = cert.GetRSAPublicKey())
											{
												bool isValid = publicKey.VerifyData(dataToSign, signature, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
												UI_AddStatusLine(isValid ? "התעודה שסופקה בקובץ ההתקנה בתוקף ותקינה." : "התעודה שסופקה בקובץ ההתקנה אינה תקינה", isValid, 3);
												isAssessmentOk = isValid;
											} 
										}
										else
										{
											UI_AddStatusLine("לא ניתן לאמת את התעודה שסופקה עם קובץ ההתקנה. pk is null", false, 3);
											isAssessmentOk = false;
										}
									}
								}
								catch (Exception ex)
								{
									error = ex.Message;
									isAssessmentOk = false;
									UI_AddStatusLine("לא ניתן לאמת את התעודה שסופקה עם קובץ ההתקנה. rsa key", false, 3);
									Log(Logger.Level.Error, $"Error with certificate 1: {ex}", Error.ErrorsEnum.CouldNotInstallCert);
								}
								
							}

							// Runs after the key test and can turn a passing result into false.
							// NotAfter and NotBefore are in local time, matching DateTime.Now.
							if (DateTime.Now > cert.NotAfter) 
							{ 
								UI_AddStatusLine("התעודה שסופקה בקובץ ההתקנה אינה תקינה, תוקפה פג.", false, 3);
								isAssessmentOk = false;
								Log(Logger.Level.Error, "Error with certificate 2: expired", Error.ErrorsEnum.CouldNotInstallCert);
							}
							else if (DateTime.Now < cert.NotBefore) 
							{ 
								UI_AddStatusLine("התעודה שסופקה בקובץ ההתקנה אינה תקינה, תוקפה עדיין לא הגיע.", false, 3); 
								isAssessmentOk = false; 
								Log(Logger.Level.Error, "Error with certificate 3: date not valid yet (future date)", Error.ErrorsEnum.CouldNotInstallCert);
							}
						}
						catch (Exception ex)
						{
							error = ex.Message;
							isAssessmentOk = false;
							UI_AddStatusLine("לא ניתן לאמת את התעודה שסופקה עם קובץ ההתקנה.", false, 3);
							Log(Logger.Level.Error, $"Error with certificate 4: {ex}", Error.ErrorsEnum.CouldNotInstallCert);
						}
					}
					else
					{ 
						MessageBox.Show("התעודה שירדה בהתקנה, לא נמצאת בנתיב " + pfxCertPath, Stringz.Notice, MessageBoxButtons.OK, MessageBoxIcon.Hand); 
					}
				}
			}
			return isAssessmentOk;
		}

		/// <summary>
		/// Reads the certificate file from the folder AssessCertificate extracted, so it depends on
		/// that method having set UpgradeDownloadedExtractedFolder. The error parameter is left
		/// empty on every path; failures surface as status lines and log entries instead.
		/// </summary>
		private bool InstallCertificate(StoreName storeName, StoreLocation storeLocation, out string error)
		{
			error = string.Empty;
			bool isCertInstallSucc = false;

			string pfxCertPath = Path.Combine(ConfigManager.UpgradeDownloadedExtractedFolder, "JalnelixDesktop.pfx");
			if (File.Exists(pfxCertPath))
			{
				try
				{
					string certPassword = ConfigManager.CertPassword;
					// Adding to the LocalMachine store generally needs elevated rights, which is
					// why callers accept success in either store.
					X509Certificate2 cert = new X509Certificate2(pfxCertPath, certPassword, X509KeyStorageFlags.UserKeySet | X509KeyStorageFlags.PersistKeySet);
					using (X509Store store = new X509Store(storeName, storeLocation))
					{
						store.Open(OpenFlags.ReadWrite);
						store.Add(cert);
						store.Close();
					}
					isCertInstallSucc = true;
				}
				catch (Exception ex)
				{
					UI_AddStatusLine("לא ניתן לאמת את התעודה, מאחר ולא ניתן היה להתקין את התעודה.", false, 3);
					Log(Logger.Level.Fatal, "Could not install certificate into store. Error: " + ex.Message, Error.ErrorsEnum.CouldNotInstallCert);
				}
			}
			else
			{
				UI_AddStatusLine("לא ניתן לאמת את התעודה, מאחר והתעודה אינה נמצאת בנתיב " + pfxCertPath + ".", false, 3);
			}

			return isCertInstallSucc;
		}

		/// <summary>
		/// Starts the extracted setup.exe. The flag is set only after Process.Start returns, so a
		/// failed start leaves step 4 in launch mode for the next click.
		/// </summary>
		private void LaunchInstallation()
		{
			try
			{
				System.Diagnostics.Process.Start(ConfigManager.UpgradeDownloadedExeFile);
				this.launchedUpdateSoftware = true;
				UI_AddStatusLine("שיגור תוכנת השדרוג הצליח.", true, Step);
			}
			catch (Exception e)
			{
				Log(Logger.Level.Error, "LaunchInstallation.Could not launch the process " + ConfigManager.UpgradeDownloadedExeFile + ". Error: " + e.Message, Error.ErrorsEnum.Fail);
				UI_AddStatusLine("שיגור תוכנת השדרוג לא הצליח.", false, Step);
			}
		}

		/// <summary>
		/// Returns false with a message when the restore list is null or the path is empty. A
		/// missing zip returns true with the not-found message, which step 4 uses to stay silent.
		/// For App.zip restored into C:\P\App, extraction goes to C:\P\App_tmp, and each listed
		/// file is moved from C:\P\App_tmp\App\&lt;name&gt; to C:\P\App\&lt;name&gt;.
		/// </summary>
		private bool RestoreFilesAfterUpgrade(string zipFilePath, string intoFolder, out string error)
		{
			error = string.Empty;
			if (ConfigManager.RestoreFilesAfterUpgradeList == null)
			{
				error = "לא סופקה רשימת קבצים לשחזור";
				return false;
			}
			if (string.IsNullOrEmpty(zipFilePath))
			{
				error = "לא סופק נתיב תקין לקובץ הגיבוי";
				return false;
			}

			if (File.Exists(zipFilePath))
			{
				string filename = "";
				string[] zippedFileParts = zipFilePath.Split(Path.DirectorySeparatorChar);
				if (zippedFileParts.Length > 0)
				{
					filename = zippedFileParts[zippedFileParts.Length - 1];
					filename = filename.Replace(".zip", "");
				}

				string folderPath = intoFolder + "_tmp";
				Directory.CreateDirectory(folderPath);
				// A failed extraction returns false with the extractor's error and leaves the
				// temporary folder behind.
				bool extractSucc = FileSystem.ExtractZipIntoFolder(zipFilePath, folderPath, out error);
				if (extractSucc)
				{
					foreach (string key in ConfigManager.RestoreFilesAfterUpgradeList)
					{
						try
						{
							string newLocation = Path.Combine(folderPath, filename, key);
							if (File.Exists(newLocation))
							{
								// File.Move does not overwrite, so any existing target is deleted
								// first.
								if (File.Exists(Path.Combine(intoFolder, key))) File.Delete(Path.Combine(intoFolder, key));
								File.Move(newLocation, Path.Combine(intoFolder, key));
							}
						}
						catch (Exception)
						{
							Log(Logger.Level.Warning, "Could not find the file " + key + " inside the backup - probably no history yet", Error.ErrorsEnum.CouldNotRestoreSpecificFile);
						}
					}

					// Finally remove the temp folder, so we won't have errors in future extracting
					Directory.Delete(folderPath, true);
				}
				else return false;
			}
			else
			{
				error = "קובץ הגיבוי לא נמצא נתיב המצופה";
			}
			return true;
		}

		/// <summary>
		/// Copies listed files from the Windows VirtualStore, where file writes by virtualized
		/// programs to Program Files are redirected, back into the install folders. It checks the
		/// running user's local app data and, when different, the console user's. It returns true
		/// once any file was copied.
		/// </summary>
		private bool MoveHistoryFilesToAppFolders(out string error)
		{
			error = string.Empty;
			if (ConfigManager.RestoreFilesAfterUpgradeList == null)
			{
				error = "לא סופקה רשימת קבצים לשחזור";
				return false;
			}

			string localSpecialFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
			string consoleUser = OS.GetConsoleUserName();

			string pathFromConsoleUser = string.Empty;
			if (!string.IsNullOrEmpty(consoleUser))
			{
				pathFromConsoleUser = OS.GetUserProfileDirectory(consoleUser);
				pathFromConsoleUser += "\\AppData\\Local";
			}

			List<string> localPaths = new List<string>();
			localPaths.Add(localSpecialFolder);
			if (!Environment.UserName.Equals(consoleUser))
			{
				localPaths.Add(pathFromConsoleUser);
			}

			bool isSucc = false;

			foreach (string path in localPaths)
			{
				foreach (string key in ConfigManager.RestoreFilesAfterUpgradeList)
				{
					try
					{
						// Covers ten folder pairs. Suffix 0 means no number and 1 to 9 are
						// appended to both names, so i = 2 maps the VirtualStore folder ending in
						// 2 to the install folder ending in 2.
						for (int i = 0; i < 10; i++)
						{
							string sourcePath = path + "\\VirtualStore\\Program Files (x86)\\VALROVIA" + (i > 0 ? i.ToString() : string.Empty);
							string destPath = @"C:\Program Files (x86)\BCCLTD" + (i > 0 ? i.ToString() : string.Empty);
							if (Directory.Exists(sourcePath))
							{
								Log(Logger.Level.Info, "Checking for history in " + sourcePath, Error.ErrorsEnum.OK);
								string newLocation = Path.Combine(sourcePath, key);
								if (File.Exists(newLocation))
								{
									FileInfo fi = new FileInfo(newLocation);
									string destFile = Path.Combine(destPath, fi.Name);
									// Overwrites an existing file at the destination, then grants
									// Modify on the copy.
									File.Copy(newLocation, destFile, true);
									if (!isSucc) isSucc = true;
									bool isFilePermFixed = false;
									if (File.Exists(destFile))
									{
										isFilePermFixed = FileSystem.AddPermissionsToFileOrDir(destFile, FileSystemRights.Modify);
									}

									Log(Logger.Level.Info, "File: " + newLocation + " was copied to: " + destPath, Error.ErrorsEnum.OK);
									if (isFilePermFixed) Log(Logger.Level.Info, "File: " + newLocation + " permissions granted", Error.ErrorsEnum.OK);
									else Log(Logger.Level.Error, "File: " + newLocation + " permissions not granted", Error.ErrorsEnum.Fail);
								}
							}
							else
							{
								Log(Logger.Level.Info, "Checking for history in " + sourcePath + " - " + key + " not exist", Error.ErrorsEnum.OK);
							}
						}

					}
					catch (Exception ex)
					{
						Log(Logger.Level.Warning, "Could not find the file " + key + " inside " + path + " - probably no history yet", Error.ErrorsEnum.CouldNotRestoreSpecificFile);
						error = ex.Message;
					}
				}
			}

			return isSucc;
		}

		/// <summary>
		/// Same VirtualStore scan as MoveHistoryFilesToAppFolders, but only for the running user's
		/// local app data. It returns true whenever the restore list is non-null, regardless of
		/// copies.
		/// </summary>
		private bool MoveHistoryFilesToAppFoldersOld(out string error)
		{
			error = string.Empty;
			if (ConfigManager.RestoreFilesAfterUpgradeList == null)
			{
				error = "לא סופקה רשימת קבצים לשחזור";
				return false;
			}

			string localSpecialFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
			string userName = Environment.UserName;
			foreach (string key in ConfigManager.RestoreFilesAfterUpgradeList)
			{
				try
				{
					for (int i = 0; i < 10; i++)
					{
						string sourcePath = localSpecialFolder + "\\VirtualStore\\Program Files (x86)\\VALROVIA" + (i > 0 ? i.ToString() : string.Empty);
						string destPath = @"C:\Program Files (x86)\BCCLTD" + (i > 0 ? i.ToString() : string.Empty);
						if (Directory.Exists(sourcePath))
						{
							Log(Logger.Level.Info, "Checking for history in " + sourcePath, Error.ErrorsEnum.OK);
							string newLocation = Path.Combine(sourcePath, key);
							if (File.Exists(newLocation))
							{
								FileInfo fi = new FileInfo(newLocation);
								string destFile = Path.Combine(destPath, fi.Name);
								File.Copy(newLocation, destFile, true);
								bool isFilePermFixed = false;
								if (File.Exists(destFile))
								{
									isFilePermFixed = FileSystem.AddPermissionsToFileOrDir(destFile, FileSystemRights.Modify);
								}
								
								Log(Logger.Level.Info, "File: " + newLocation + " was copied to: " + destPath, Error.ErrorsEnum.OK);
								if (isFilePermFixed) Log(Logger.Level.Info, "File: " + newLocation + " permissions granted", Error.ErrorsEnum.OK);
								else Log(Logger.Level.Error, "File: " + newLocation + " permissions not granted", Error.ErrorsEnum.Fail);
							}
						}
						else
						{
							Log(Logger.Level.Info, "Checking for history in " + sourcePath + " - " + key + " not exist", Error.ErrorsEnum.OK);
						}
					}
					
				}
				catch (Exception ex)
				{
					Log(Logger.Level.Warning, "Could not find the file " + key + " inside " + localSpecialFolder + " - probably no history yet", Error.ErrorsEnum.CouldNotRestoreSpecificFile);
					error = ex.Message;
				}
			}
			return true;
		}

		private void SendStatusUpdate()
		{
			try
			{
				string userEscaped = string.IsNullOrEmpty(ConfigManager.InstallingUsername) ? string.Empty : ConfigManager.InstallingUsername.Replace("\\", "\\\\");
				string os = string.Empty;
				try
				{
					os = System.Environment.OSVersion.ToString();
				}
				catch { }
				string jsonRequest = $"{{ \"CompanyId\": \"{ConfigManager.CustomerId}\", \"Status\": {Step}, \"Username\": \"{userEscaped}\", \"OS\": \"{os}\" }}";
				WebHeaderCollection hc = new WebHeaderCollection();
				hc.Add(HttpRequestHeader.ContentType, "application/json; charset=utf-8");
				hc.Add(HttpRequestHeader.ContentEncoding, "utf-8");
				string response = Network.SendWebRequestJson(ConfigManager.WebsiteUrlForStatusUpdates + "?m=track", jsonRequest, "POST", hc, out HttpStatusCode _);
				if (!string.IsNullOrEmpty(response))
				{
					// Success means the reply, with spaces removed, contains "Result":1. An empty
					// reply logs nothing.
					if (response.Replace(" ", "").Contains("\"Result\":1"))
					{
						Log(Logger.Level.Info, "Update of completion was sent successfuly: " + response, Error.ErrorsEnum.OK);
					}
					else
					{
						Log(Logger.Level.Error, "Update of completion was not sent: " + response, Error.ErrorsEnum.Fail);
					}
				}
			}
			catch (Exception e)
			{
				Log(Logger.Level.Error, $"Could not send webrequest. Error: {e}", Error.ErrorsEnum.CouldNotSendWebRequest);
			}
		}

		/// <summary>
		/// Extracts a backup zip into the given folder and reports the result in a message box. A
		/// missing zip only adds a failed step 4 line.
		/// </summary>
		private void RestoreDirectory(string zipFilename, string parentFolder)
		{
			if (!File.Exists(zipFilename))
			{
				UI_AddStatusLine("קובץ שחזור " + zipFilename + " לא נמצא בנתיב הצפוי", false, 4);
			}
			else
			{
				bool restoreSucc = FileSystem.ExtractZipIntoFolder(zipFilename, parentFolder, out string restoreErrMsg);
				if (restoreSucc)
				{
					MessageBox.Show("שחזור תקיית המקור הצליח.", Stringz.Notice, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
				else
				{
					MessageBox.Show("שחזור תיקיית המקור נכשל.\n" + restoreErrMsg, Stringz.Notice, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
		}


		/// <summary>
		/// Builds a fresh line with the OK or not-OK text. For a repeated message in steps 1 to 4,
		/// the stored entry only gets the new status. The fresh line is added to the panel either
		/// way. Steps outside 1 to 4, such as the 0 used by a run from step 0, are shown but not
		/// stored, so they do not reappear after a redraw.
		/// </summary>
		public void UI_AddStatusLine(string msg, bool status, int step)
		{
			StatusLine line = new StatusLine(msg, status ? Stringz.Ok : Stringz.NotOk, status);
			switch (step)
			{
				case 1:
					if (!Step1Lines.ContainsKey(msg)) Step1Lines.Add(msg, line);
					else Step1Lines[msg].SetStatus(line.GetStatus());
					break;
				case 2:
					if (!Step2Lines.ContainsKey(msg)) Step2Lines.Add(msg, line);
					else Step2Lines[msg].SetStatus(line.GetStatus());
					break;
				case 3:
					if (!Step3Lines.ContainsKey(msg)) Step3Lines.Add(msg, line);
					else Step3Lines[msg].SetStatus(line.GetStatus());
					break;
				case 4:
					if (!Step4Lines.ContainsKey(msg)) Step4Lines.Add(msg, line);
					else Step4Lines[msg].SetStatus(line.GetStatus());
					break;
			}

			UI_AddStatusLineToFlowLayout(line);
		}


		/// <summary>
		/// Re-adds the stored line controls of a step. Steps 0 and 5 have no store and add nothing.
		/// </summary>
		public void RefreshStatusLinesByStep(int step)
		{
			switch (step)
			{
				case 1:
					foreach (StatusLine line in this.Step1Lines.Values) UI_AddStatusLineToFlowLayout(line);
					break;
				case 2:
					foreach (StatusLine line in this.Step2Lines.Values) UI_AddStatusLineToFlowLayout(line);
					break;
				case 3:
					foreach (StatusLine line in this.Step3Lines.Values) UI_AddStatusLineToFlowLayout(line);
					break;
				case 4:
					foreach (StatusLine line in this.Step4Lines.Values) UI_AddStatusLineToFlowLayout(line);
					break;
			}
		}

		/// <summary>
		/// Controls.Clear detaches the lines without disposing them, so stored lines can be added
		/// back later. Off the UI thread the clear is only queued and happens after this returns.
		/// </summary>
		public void ClearStatusLines()
		{
			try
			{
				if (flowLayoutStatuses.InvokeRequired)
				{
					flowLayoutStatuses.BeginInvoke(new MethodInvoker(() =>
					{
						flowLayoutStatuses.Controls.Clear();
					}));
					return;
				}
				flowLayoutStatuses.Controls.Clear();
			}
			catch { }
		}

		/// <summary>
		/// Adds a status line to the panel, queueing the add through BeginInvoke when called off
		/// the UI thread. Errors such as a form without a handle are swallowed.
		/// </summary>
		public void UI_AddStatusLineToFlowLayout(StatusLine line)
		{
			if (line == null) return;
			try
			{
				if (flowLayoutStatuses.InvokeRequired)
				{
					flowLayoutStatuses.BeginInvoke(new MethodInvoker(() =>
					{
						flowLayoutStatuses.Controls.Add(line);
					}));
					return;
				}
				flowLayoutStatuses.Controls.Add(line);
			}
			catch { }
		}

		/// <summary>
		/// Same marshalling as the StatusLine overload, for any other control.
		/// </summary>
		public void UI_AddStatusLineToFlowLayout(Control ctrl)
		{
			if (ctrl == null) return;
			try
			{
				if (flowLayoutStatuses.InvokeRequired)
				{
					flowLayoutStatuses.BeginInvoke(new MethodInvoker(() =>
					{
						flowLayoutStatuses.Controls.Add(ctrl);
					}));
					return;
				}
				flowLayoutStatuses.Controls.Add(ctrl);
			}
			catch { }
		}

		/// <summary>
		/// Sets a background image, queueing the change when called off the UI thread; null
		/// arguments are ignored.
		/// </summary>
		public void UI_SetBackgroundImage(Control ctrl, Bitmap resource)
		{
			if (ctrl == null || resource == null) return;
			try
			{
				if (ctrl.InvokeRequired)
				{
					ctrl.BeginInvoke(new MethodInvoker(() =>
					{
						ctrl.BackgroundImage = resource;
					}));
					return;
				}
				ctrl.BackgroundImage = resource;
			}
			catch { }
		}

		/// <summary>
		/// Enables or disables a control with the same queueing rule, so a change from the step 2
		/// task lands after the task moves on.
		/// </summary>
		public void UI_SetIsEnable(Control ctrl, bool isEnabled)
		{
			if (ctrl == null) return;
			try
			{
				if (ctrl.InvokeRequired)
				{
					ctrl.BeginInvoke(new MethodInvoker(() =>
					{
						ctrl.Enabled = isEnabled;
					}));
					return;
				}
				ctrl.Enabled = isEnabled;
			}
			catch { }
		}

		/// <summary>
		/// Shows or hides a control with the same queueing rule.
		/// </summary>
		public void UI_SetIsVisible(Control ctrl, bool isVisible)
		{
			if (ctrl == null) return;
			try
			{
				if (ctrl.InvokeRequired)
				{
					ctrl.BeginInvoke(new MethodInvoker(() =>
					{
						ctrl.Visible = isVisible;
					}));
					return;
				}
				ctrl.Visible = isVisible;
			}
			catch { }
		}

		/// <summary>
		/// Converts the error enum to its id before handing it to the shared logger.
		/// </summary>
		private void Log(Logger.Level level, string info, Error.ErrorsEnum error)
		{
			Logger.Log(level, info, Error.GetErrorId(error));
		}

		/// <summary>
		/// Grants Modify on each original folder that exists. Missing folders are skipped, and
		/// results are only logged.
		/// </summary>
		private void OverrideFoldersPermissions()
		{
			if (ConfigManager.OriginalFoldersList == null || ConfigManager.OriginalFoldersList.Count == 0) return;
			foreach (string key in ConfigManager.OriginalFoldersList)
			{
				if (Directory.Exists(key))
				{
					bool isPermFixed = FileSystem.AddPermissionsToFileOrDir(key, FileSystemRights.Modify);
					if (isPermFixed) Log(Logger.Level.Info, "OverrideFoldersPermissions. Permission was set for folder:" + key, Error.ErrorsEnum.OK);
					else Log(Logger.Level.Error, "OverrideFoldersPermissions. Permission was NOT set for folder:" + key, Error.ErrorsEnum.Fail);
				}
			}
		}

		/// <summary>
		/// Manual action that rewrites the control file in every original folder. Successes are
		/// logged and failures are not.
		/// </summary>
		private void lbl_override_bakara_file_Click(object sender, EventArgs e)
		{
			if (ConfigManager.OriginalFoldersList == null || ConfigManager.OriginalFoldersList.Count == 0) return;
			foreach (string key in ConfigManager.OriginalFoldersList)
			{
				bool isFbakaraOverrideSucc = CustomExternalResources.SetNewVariablesInFBakara(key);
				if (isFbakaraOverrideSucc)
				{
					Log(Logger.Level.Error, "Fbakara file updated.", Error.ErrorsEnum.OK);
				}
			}
		}

		/// <summary>
		/// Manual action that re-reads the customer id from each folder in turn. The label and
		/// ConfigManager end up with the last folder's id, and unlike PermissionsCheck the id is
		/// not saved as a key.
		/// </summary>
		private void lbl_get_customer_trans_id_file_Click(object sender, EventArgs e)
		{
			if (ConfigManager.OriginalFoldersList == null || ConfigManager.OriginalFoldersList.Count == 0) return;
			foreach (string key in ConfigManager.OriginalFoldersList)
			{
				ConfigManager.CustomerId = CustomExternalResources.GetCustomerId(key).ToString();
				lbl_cust_id_value.Text = ConfigManager.CustomerId;
			}
		}

		/// <summary>
		/// After confirmation this resets to step 1, then immediately runs the next handler, so
		/// step 1's checks start without another click.
		/// </summary>
		private void btn_reset_updgrade_Click(object sender, EventArgs e)
		{
			DialogResult dlgResult = MessageBox.Show("האם ברצונך להתחיל את תהליך השדרוג מהתחלה ?", Stringz.Notice, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			if (dlgResult == DialogResult.Yes)
			{
				Step = 1;
				ConfigManager.SaveStep(Step);
				SetStep(Step);
				pb_next_button_Click(sender, e);
			}
		}

		/// <summary>
		/// Manual path through download (or reuse), assessment and install into both stores.
		/// Because InstallCertificate leaves the message empty, a failed install shows no box. A
		/// box appears only when the assessment failed with an error text, which the skipped
		/// installs do not overwrite.
		/// </summary>
		private void btn_cert_install_Click(object sender, EventArgs e)
		{
			DialogResult dlgResult = MessageBox.Show("האם ברצונך להתקין את התעודה ידנית ?", Stringz.Notice, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			if (dlgResult == DialogResult.Yes)
			{
				DownloadInstallationFile();
				string certMessage;
				bool isAssessSucc = AssessCertificate(out certMessage);
				bool isCertInstalled = false;
				if (isAssessSucc)
				{
					bool isCertInstallSuccCurrUser = InstallCertificate(StoreName.My, StoreLocation.CurrentUser, out certMessage);
					bool isCertInstallSuccLocalMachine = InstallCertificate(StoreName.My, StoreLocation.LocalMachine, out certMessage);
					isCertInstalled = (isCertInstallSuccCurrUser || isCertInstallSuccLocalMachine);
				}
				if (isCertInstalled) MessageBox.Show("התעודה הותקנה", Stringz.Notice);
				else
				{
					if (!string.IsNullOrEmpty(certMessage))
					{
						MessageBox.Show("התעודה לא הותקנה עכב תקלה:\n" + certMessage, Stringz.Notice);
					}
				}
			}
		}
	}

}
