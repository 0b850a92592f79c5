/*
 * Shows a fixed-size, right-to-left support dialog with contact details. The constructor runs
 * InitializeComponent, which creates and places every control, and then fills each contact label
 * with a fixed caption followed by a value read from ConfigManager's statics, which are imported
 * with using static. The close picture and the caption label drawn over it share one Click
 * handler, so clicking either one closes the window.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using static ZenleNo.Utility.ConfigManager;

namespace ZenleNo
{
    public class FormSupport : System.Windows.Forms.Form
    {
        private PictureBox pictureBox1;
        private Label lbl_title;
        private Label lbl_support_mail;
        private Label lbl_phone_customer_support;
        private Label lbl_phone_actions;
        private Label lbl_phone_tech_support;
        private Label lbl_activity_time1;
        private Label lbl_activity_time2;
        private Label lbl_website_url;
        private PictureBox pb_close_button;
        private Label lbl_close;
        private System.ComponentModel.IContainer components = null;

        public FormSupport()
        {
            // This must run first, because the labels are null until InitializeComponent creates
            // them; setting Text before it would throw NullReferenceException.
            InitializeComponent();
            // Each label is a caption joined to a configured value, so a null value shows the
            // caption alone rather than throwing.
            lbl_support_mail.Text = "דוא\"ל: " + SupportMail;
            lbl_phone_customer_support.Text = "שירות לקוחות: " + PhoneCustomerSupport;
            lbl_phone_actions.Text = "פעולות: " + PhoneActions;
            lbl_phone_tech_support.Text = "תמיכה טכנית: " + PhoneTechSupport;
            lbl_activity_time1.Text = ActivityTime1;
            lbl_activity_time2.Text = ActivityTime2;
            lbl_website_url.Text = WebsiteUrl;
        }

        /// <summary>
        /// Both pb_close_button and lbl_close are wired to this handler. The label sits on top of
        /// the picture, so a click on the caption also closes the form.
        /// </summary>
        private void pb_close_button_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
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
            pictureBox1 = new PictureBox();
            lbl_title = new Label();
            lbl_support_mail = new Label();
            lbl_phone_customer_support = new Label();
            lbl_phone_actions = new Label();
            lbl_phone_tech_support = new Label();
            lbl_activity_time1 = new Label();
            lbl_activity_time2 = new Label();
            lbl_website_url = new Label();
            pb_close_button = new PictureBox();
            lbl_close = new Label();
            ((System.ComponentModel.ISupportInitialize)pictureBox1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pb_close_button).BeginInit();
            SuspendLayout();
            // 
            // pictureBox1
            // 
            pictureBox1.Image = Properties.Resources.DRALEBEX_LOGO_011;
            pictureBox1.Location = new Point(122, 12);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new Size(200, 60);
            pictureBox1.SizeMode = PictureBoxSizeMode.Zoom;
            pictureBox1.TabIndex = 0;
            pictureBox1.TabStop = false;
            // 
            // lbl_title
            // 
            lbl_title.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 177);
            lbl_title.Location = new Point(24, 84);
            lbl_title.Name = "lbl_title";
            lbl_title.Size = new Size(396, 16);
            lbl_title.TabIndex = 1;
            lbl_title.TextAlign = ContentAlignment.MiddleRight;
            lbl_title.Text = "לתמיכה ניתן לפנות אלינו:";
            // 
            // lbl_support_mail
            // 
            lbl_support_mail.Location = new Point(24, 110);
            lbl_support_mail.Name = "lbl_support_mail";
            lbl_support_mail.Size = new Size(396, 16);
            lbl_support_mail.TabIndex = 2;
            lbl_support_mail.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lbl_phone_customer_support
            // 
            lbl_phone_customer_support.Location = new Point(24, 134);
            lbl_phone_customer_support.Name = "lbl_phone_customer_support";
            lbl_phone_customer_support.Size = new Size(396, 16);
            lbl_phone_customer_support.TabIndex = 3;
            lbl_phone_customer_support.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lbl_phone_actions
            // 
            lbl_phone_actions.Location = new Point(24, 158);
            lbl_phone_actions.Name = "lbl_phone_actions";
            lbl_phone_actions.Size = new Size(396, 16);
            lbl_phone_actions.TabIndex = 4;
            lbl_phone_actions.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lbl_phone_tech_support
            // 
            lbl_phone_tech_support.Location = new Point(24, 182);
            lbl_phone_tech_support.Name = "lbl_phone_tech_support";
            lbl_phone_tech_support.Size = new Size(396, 16);
            lbl_phone_tech_support.TabIndex = 5;
            lbl_phone_tech_support.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lbl_activity_time1
            // 
            lbl_activity_time1.Location = new Point(24, 214);
            lbl_activity_time1.Name = "lbl_activity_time1";
            lbl_activity_time1.Size = new Size(396, 16);
            lbl_activity_time1.TabIndex = 6;
            lbl_activity_time1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lbl_activity_time2
            // 
            lbl_activity_time2.Location = new Point(24, 238);
            lbl_activity_time2.Name = "lbl_activity_time2";
            lbl_activity_time2.Size = new Size(396, 16);
            lbl_activity_time2.TabIndex = 7;
            lbl_activity_time2.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lbl_website_url
            // 
            lbl_website_url.Location = new Point(24, 270);
            lbl_website_url.Name = "lbl_website_url";
            lbl_website_url.Size = new Size(396, 16);
            lbl_website_url.TabIndex = 8;
            lbl_website_url.TextAlign = ContentAlignment.MiddleRight;
            // 
            // pb_close_button
            // 
            pb_close_button.BackColor = Color.Transparent;
            pb_close_button.BackgroundImage = Properties.Resources.button1;
            pb_close_button.BackgroundImageLayout = ImageLayout.Zoom;
            pb_close_button.Location = new Point(163, 300);
            pb_close_button.Name = "pb_close_button";
            pb_close_button.Size = new Size(118, 57);
            pb_close_button.TabIndex = 9;
            pb_close_button.TabStop = false;
            pb_close_button.Click += pb_close_button_Click;
            // 
            // lbl_close
            // 
            lbl_close.AutoSize = true;
            lbl_close.BackColor = SystemColors.Control;
            lbl_close.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 177);
            lbl_close.Location = new Point(203, 323);
            lbl_close.Name = "lbl_close";
            lbl_close.Size = new Size(38, 13);
            lbl_close.TabIndex = 10;
            lbl_close.Text = "סגירה";
            lbl_close.TextAlign = ContentAlignment.MiddleRight;
            lbl_close.Click += pb_close_button_Click;
            // 
            // FormSupport
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            ClientSize = new Size(444, 372);
            Controls.Add(lbl_close);
            Controls.Add(pb_close_button);
            Controls.Add(lbl_website_url);
            Controls.Add(lbl_activity_time2);
            Controls.Add(lbl_activity_time1);
            Controls.Add(lbl_phone_tech_support);
            Controls.Add(lbl_phone_actions);
            Controls.Add(lbl_phone_customer_support);
            Controls.Add(lbl_support_mail);
            Controls.Add(lbl_title);
            Controls.Add(pictureBox1);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = Properties.Resources.logo;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormSupport";
            RightToLeft = RightToLeft.Yes;
            SizeGripStyle = SizeGripStyle.Hide;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "תמיכה";
            ((System.ComponentModel.ISupportInitialize)pictureBox1).EndInit();
            ((System.ComponentModel.ISupportInitialize)pb_close_button).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
