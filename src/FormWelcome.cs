/*
 * Shows the welcome window of an upgrade wizard with four buttons, each made of a picture and a
 * label that share one click handler. Start hides this window while the step wizard runs as a
 * modal dialog. Support opens a support dialog. Restore brings original folders back from zip
 * backups. Exit closes through a confirmation prompt. Restore works from shared state brought in
 * by the static imports: a step counter, a list of original folder paths and a list of backup
 * paths. Each folder is matched to the backup whose path is the folder path plus ".zip".
 */
using System;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;
using ZenleNo.Utility;
using static ZenleNo.Utility.ConfigManager;
using static ZenleNo.Utility.Error;
using static ZenleNo.Utility.Error.ErrorsEnum;
using static ZenleNo.Utility.FileSystem;
using static ZenleNo.Utility.Logger;
using static ZenleNo.Utility.Logger.Level;
using static ZenleNo.Utility.OS;

namespace ZenleNo
{
    public class FormWelcome : System.Windows.Forms.Form
    {
        private PictureBox pictureBox1;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private PictureBox pb_start_button;
        private Label lbl_start;
        private PictureBox pb_support_button;
        private Label lbl_support;
        private Label lbl_restore;
        private PictureBox pb_restore_button;
        private Label lbl_exit;
        private PictureBox pb_exit_button;
        /// <summary>
        /// Set once the user confirms exit, so the FormClosing handler lets its own Close call
        /// through without asking again.
        /// </summary>
        private bool isExitTriggered = false;
        private System.ComponentModel.IContainer components = null;

        public FormWelcome()
        {
            InitializeComponent();
        }

        private void FormWelcome_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Without this flag, the Close() below would re-enter this handler and show the
            // question a second time.
            if (!isExitTriggered)
            {
                var result = MessageBox.Show("❓ האם את/ה מעוניין/ת לצאת מתוכנת השדרוג", "יציאה", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    isExitTriggered = true;
                    Close();
                    Application.Exit();
                }
                else
                {
                    // Answering No cancels the close, so the window stays open.
                    e.Cancel = true;
                }
            }
        }

        private void pb_start_button_Click(object sender, EventArgs e)
        {
            // ShowDialog blocks until the wizard closes, after which this window is enabled and
            // shown again.
            Hide();
            using (var form = new FormSteps { StartPosition = FormStartPosition.CenterScreen })
                form.ShowDialog();
            Enabled = true;
            Show();
        }
        private void pb_support_button_Click(object sender, EventArgs e)
        {
            using (var form = new FormSupport { StartPosition = FormStartPosition.CenterScreen })
                form.ShowDialog();
            Show();
        }

        private void pb_restore_button_Click(object sender, EventArgs e)
        {
            // A step value of 0 is treated as nothing changed yet, so there is nothing to restore.
            if (CurrentStep == 0)
            {
                MessageBox.Show("תהליך ההתקנה עוד לא החל, אין צורך לשחזר את התקייה עדיין.", Stringz.Notice, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                var dialogResult = MessageBox.Show("❓ לקוח יקר, האם אתה בטוח שברצונך לשחזר את התקנה הקודמת", Stringz.Notice, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (dialogResult == DialogResult.No)
                {
                    MessageBox.Show("השחזור בוטל.", Stringz.Notice, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else
                {
                    // Every original folder is checked against every backup path. Folders with no
                    // backup of the form folder + ".zip" are skipped without any message; for
                    // example, C:\Data\App pairs only with C:\Data\App.zip.
                    foreach (string originalPath in OriginalFoldersList)
                    {
                        string parentFolder = GetParentFolder(originalPath);
                        foreach (string backupLocation in BackupFileLocationsList)
                        {
                            // Each folder comes back from its own backup, and is emptied only when that backup opens
                            if (backupLocation != originalPath + ".zip") continue;
                            var deleteResult = IsBackupReadable(backupLocation) && RemoveFolderContent(originalPath);
                            // Extraction runs even when the backup could not be opened. Its target
                            // is the parent folder, for example C:\Data\App.zip into C:\Data, so
                            // success is judged below by whether originalPath exists afterward.
                            var restoreResult = RestoreDirectory(backupLocation, parentFolder, out string error);
                            // When extraction fails, RestoreDirectory has already shown and logged
                            // its own message, so nothing more is reported here.
                            if (restoreResult)
                            {
                                // Success needs three things: the backup opened and the folder was
                                // emptied, extraction succeeded, and the folder exists. If the
                                // folder could not be emptied, the failure message carries the
                                // extraction error text, which can be empty.
                                if (deleteResult && Directory.Exists(originalPath))
                                {
                                    CustomExternalResources.SetFallBackSolutionForFailedUpgrade();
                                    MessageBox.Show($"שחזור התיקייה המקורית {originalPath} הצליח.", Stringz.Notice, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                }
                                else
                                {
                                    MessageBox.Show($"שחזור התיקייה המקורית {originalPath} לא הצליח.\nשגיאה:{error}", Stringz.Notice, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                                
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns false and leaves error empty when the zip file is missing. Otherwise the result
        /// and error come from ExtractZipIntoFolder, and either way the user sees a message and a
        /// log entry is written.
        /// </summary>
        private bool RestoreDirectory(string zipFilename, string parentFolder, out string error)
        {
            error = string.Empty;
            if (!File.Exists(zipFilename))
            {
                MessageBox.Show($"קובץ שחזור {zipFilename} לא נמצא בנתיב הצפוי", Stringz.Notice, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            var result = ExtractZipIntoFolder(zipFilename, parentFolder, out error);
            if (result)
            {
                MessageBox.Show("שחזור תקיית המקור הצליח.", Stringz.Notice, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                Log(Logger.Level.Error, $"Restore done. {zipFilename} -> {parentFolder}.\n{error}", GetErrorId(CouldNotRestore));
            }
            else
            {
                MessageBox.Show($"שחזור תיקיית המקור נכשל.\n{error}", Stringz.Notice, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Log(Logger.Level.Error, $"Could not restore original folder.\n{error}", GetErrorId(CouldNotRestore));
            }
            return result;
        }

        /// <summary>
        /// Opens the archive only to prove it can be read as a zip and disposes it at once. Any
        /// exception, such as a missing or corrupt file, yields false.
        /// </summary>
        private static bool IsBackupReadable(string zipFilename)
        {
            try
            {
                using (ZipFile.OpenRead(zipFilename))
                    return true;
            }
            catch
            {
                return false;
            }
        }

        private void pb_exit_button_Click(object sender, EventArgs e)
        {
            // Goes through FormWelcome_FormClosing, so the exit confirmation appears here too.
            Close();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so this null check keeps disposal from
            // throwing.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormWelcome));
            pictureBox1 = new PictureBox();
            label1 = new Label();
            label2 = new Label();
            label3 = new Label();
            label4 = new Label();
            label5 = new Label();
            pb_start_button = new PictureBox();
            lbl_start = new Label();
            pb_support_button = new PictureBox();
            lbl_support = new Label();
            lbl_restore = new Label();
            pb_restore_button = new PictureBox();
            lbl_exit = new Label();
            pb_exit_button = new PictureBox();
            ((System.ComponentModel.ISupportInitialize)pictureBox1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pb_start_button).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pb_support_button).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pb_restore_button).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pb_exit_button).BeginInit();
            SuspendLayout();
            // 
            // pictureBox1
            // 
            pictureBox1.Image = Properties.Resources.logo_jalnelix;
            pictureBox1.Location = new Point(284, 29);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new Size(257, 81);
            pictureBox1.TabIndex = 0;
            pictureBox1.TabStop = false;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(536, 171);
            label1.Name = "label1";
            label1.Size = new Size(81, 13);
            label1.TabIndex = 1;
            label1.Text = "לקוחות יקרים,";
            label1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(369, 201);
            label2.Name = "label2";
            label2.Size = new Size(248, 13);
            label2.TabIndex = 2;
            label2.Text = "התוכנה שברשותכם נדרשת לשדרוג לגרסה 7.50.";
            label2.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(161, 234);
            label3.Name = "label3";
            label3.Size = new Size(456, 13);
            label3.TabIndex = 3;
            label3.Text = "בהמשך להודעה שקיבלתם ועל מנת לא לפגוע ברצף עבודתכם עליכם לבצע שדרוג תוכנה.";
            label3.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new Point(299, 267);
            label4.Name = "label4";
            label4.Size = new Size(318, 13);
            label4.TabIndex = 4;
            label4.Text = "המדריך יעבור שלב אחר שלב בהתקנת הגרסה החדשה ובקלות.";
            label4.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new Point(395, 325);
            label5.Name = "label5";
            label5.Size = new Size(222, 13);
            label5.TabIndex = 5;
            label5.Text = "* לסיוע טכני צור קשר בטלפון: 03-5550100";
            label5.TextAlign = ContentAlignment.MiddleRight;
            // 
            // pb_start_button
            // 
            pb_start_button.BackColor = Color.Transparent;
            pb_start_button.BackgroundImage = Properties.Resources.button1;
            pb_start_button.BackgroundImageLayout = ImageLayout.Zoom;
            pb_start_button.Location = new Point(266, 413);
            pb_start_button.Name = "pb_start_button";
            pb_start_button.Size = new Size(118, 57);
            pb_start_button.TabIndex = 6;
            pb_start_button.TabStop = false;
            pb_start_button.Click += pb_start_button_Click;
            // 
            // lbl_start
            // 
            lbl_start.AutoSize = true;
            lbl_start.BackColor = SystemColors.Control;
            lbl_start.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 177);
            lbl_start.Location = new Point(280, 436);
            lbl_start.Name = "lbl_start";
            lbl_start.Size = new Size(87, 13);
            lbl_start.TabIndex = 7;
            lbl_start.Text = "התחלה/המשך";
            lbl_start.TextAlign = ContentAlignment.MiddleRight;
            lbl_start.Click += pb_start_button_Click;
            // 
            // pb_support_button
            // 
            pb_support_button.BackColor = Color.Transparent;
            pb_support_button.BackgroundImage = Properties.Resources.button1;
            pb_support_button.BackgroundImageLayout = ImageLayout.Zoom;
            pb_support_button.Location = new Point(530, 413);
            pb_support_button.Name = "pb_support_button";
            pb_support_button.Size = new Size(118, 57);
            pb_support_button.TabIndex = 8;
            pb_support_button.TabStop = false;
            pb_support_button.Click += pb_support_button_Click;
            // 
            // lbl_support
            // 
            lbl_support.AutoSize = true;
            lbl_support.BackColor = SystemColors.Control;
            lbl_support.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 177);
            lbl_support.Location = new Point(566, 436);
            lbl_support.Name = "lbl_support";
            lbl_support.Size = new Size(45, 13);
            lbl_support.TabIndex = 9;
            lbl_support.Text = "תמיכה";
            lbl_support.TextAlign = ContentAlignment.MiddleRight;
            lbl_support.Click += pb_support_button_Click;
            // 
            // lbl_restore
            // 
            lbl_restore.AutoSize = true;
            lbl_restore.BackColor = SystemColors.Control;
            lbl_restore.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 177);
            lbl_restore.Location = new Point(433, 436);
            lbl_restore.Name = "lbl_restore";
            lbl_restore.Size = new Size(44, 13);
            lbl_restore.TabIndex = 11;
            lbl_restore.Text = "שחזור";
            lbl_restore.TextAlign = ContentAlignment.MiddleRight;
            lbl_restore.Click += pb_restore_button_Click;
            // 
            // pb_restore_button
            // 
            pb_restore_button.BackColor = Color.Transparent;
            pb_restore_button.BackgroundImage = Properties.Resources.button1;
            pb_restore_button.BackgroundImageLayout = ImageLayout.Zoom;
            pb_restore_button.Location = new Point(397, 413);
            pb_restore_button.Name = "pb_restore_button";
            pb_restore_button.Size = new Size(118, 57);
            pb_restore_button.TabIndex = 10;
            pb_restore_button.TabStop = false;
            pb_restore_button.Click += pb_restore_button_Click;
            // 
            // lbl_exit
            // 
            lbl_exit.AutoSize = true;
            lbl_exit.BackColor = SystemColors.Control;
            lbl_exit.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 177);
            lbl_exit.ForeColor = Color.IndianRed;
            lbl_exit.Location = new Point(168, 436);
            lbl_exit.Name = "lbl_exit";
            lbl_exit.Size = new Size(44, 13);
            lbl_exit.TabIndex = 13;
            lbl_exit.Text = "יציאה";
            lbl_exit.TextAlign = ContentAlignment.MiddleRight;
            lbl_exit.Click += pb_exit_button_Click;
            // 
            // pb_exit_button
            // 
            pb_exit_button.BackColor = Color.Transparent;
            pb_exit_button.BackgroundImage = Properties.Resources.button1;
            pb_exit_button.BackgroundImageLayout = ImageLayout.Zoom;
            pb_exit_button.Location = new Point(132, 413);
            pb_exit_button.Name = "pb_exit_button";
            pb_exit_button.Size = new Size(118, 57);
            pb_exit_button.TabIndex = 12;
            pb_exit_button.TabStop = false;
            pb_exit_button.Click += pb_exit_button_Click;
            // 
            // FormWelcome
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            ClientSize = new Size(800, 538);
            Controls.Add(lbl_exit);
            Controls.Add(pb_exit_button);
            Controls.Add(lbl_restore);
            Controls.Add(pb_restore_button);
            Controls.Add(lbl_support);
            Controls.Add(pb_support_button);
            Controls.Add(lbl_start);
            Controls.Add(pb_start_button);
            Controls.Add(label5);
            Controls.Add(label4);
            Controls.Add(label3);
            Controls.Add(label2);
            Controls.Add(label1);
            Controls.Add(pictureBox1);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormWelcome";
            RightToLeft = RightToLeft.Yes;
            SizeGripStyle = SizeGripStyle.Hide;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "קורל - מדריך התקנה";
            FormClosing += FormWelcome_FormClosing;
            ((System.ComponentModel.ISupportInitialize)pictureBox1).EndInit();
            ((System.ComponentModel.ISupportInitialize)pb_start_button).EndInit();
            ((System.ComponentModel.ISupportInitialize)pb_support_button).EndInit();
            ((System.ComponentModel.ISupportInitialize)pb_restore_button).EndInit();
            ((System.ComponentModel.ISupportInitialize)pb_exit_button).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
