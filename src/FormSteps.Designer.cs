namespace ZenleNo
{
	partial class FormSteps
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSteps));
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.pb_step1_icon = new System.Windows.Forms.PictureBox();
			this.lbl_step1 = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.pb_step2_icon = new System.Windows.Forms.PictureBox();
			this.panel2 = new System.Windows.Forms.Panel();
			this.pb_step3_icon = new System.Windows.Forms.PictureBox();
			this.panel3 = new System.Windows.Forms.Panel();
			this.pb_step4_icon = new System.Windows.Forms.PictureBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.lbl_previous_label = new System.Windows.Forms.Label();
			this.pb_previous_button = new System.Windows.Forms.PictureBox();
			this.lbl_next_label = new System.Windows.Forms.Label();
			this.pb_next_button = new System.Windows.Forms.PictureBox();
			this.flowLayoutStatuses = new System.Windows.Forms.FlowLayoutPanel();
			this.label8 = new System.Windows.Forms.Label();
			this.uc_loader = new ZenleNo.UI.Custom.Loader();
			this.label9 = new System.Windows.Forms.Label();
			this.lbl_cust_id = new System.Windows.Forms.Label();
			this.lbl_cust_id_value = new System.Windows.Forms.Label();
			this.btn_bakara_override = new System.Windows.Forms.Button();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.btn_refresh_cust_trans_id = new System.Windows.Forms.Button();
			this.label10 = new System.Windows.Forms.Label();
			this.label11 = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.btn_reset_updgrade = new System.Windows.Forms.Button();
			this.label13 = new System.Windows.Forms.Label();
			this.btn_cert_install = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pb_step1_icon)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pb_step2_icon)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pb_step3_icon)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pb_step4_icon)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pb_previous_button)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pb_next_button)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackgroundImage = global::ZenleNo.Properties.Resources.logo_jalnelix;
			this.pictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
			this.pictureBox1.Location = new System.Drawing.Point(12, 477);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(152, 49);
			this.pictureBox1.TabIndex = 0;
			this.pictureBox1.TabStop = false;
			// 
			// pb_step1_icon
			// 
			this.pb_step1_icon.BackColor = System.Drawing.Color.Transparent;
			this.pb_step1_icon.BackgroundImage = global::ZenleNo.Properties.Resources.step_x;
			this.pb_step1_icon.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
			this.pb_step1_icon.Location = new System.Drawing.Point(597, 68);
			this.pb_step1_icon.Name = "pb_step1_icon";
			this.pb_step1_icon.Size = new System.Drawing.Size(73, 54);
			this.pb_step1_icon.TabIndex = 1;
			this.pb_step1_icon.TabStop = false;
			// 
			// lbl_step1
			// 
			this.lbl_step1.AutoSize = true;
			this.lbl_step1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
			this.lbl_step1.Location = new System.Drawing.Point(613, 125);
			this.lbl_step1.Name = "lbl_step1";
			this.lbl_step1.Size = new System.Drawing.Size(44, 13);
			this.lbl_step1.TabIndex = 2;
			this.lbl_step1.Text = "שלב 1";
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.WhiteSmoke;
			this.panel1.Location = new System.Drawing.Point(497, 90);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(110, 11);
			this.panel1.TabIndex = 3;
			// 
			// pb_step2_icon
			// 
			this.pb_step2_icon.BackColor = System.Drawing.Color.Transparent;
			this.pb_step2_icon.BackgroundImage = global::ZenleNo.Properties.Resources.step_x;
			this.pb_step2_icon.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
			this.pb_step2_icon.Location = new System.Drawing.Point(437, 68);
			this.pb_step2_icon.Name = "pb_step2_icon";
			this.pb_step2_icon.Size = new System.Drawing.Size(73, 54);
			this.pb_step2_icon.TabIndex = 4;
			this.pb_step2_icon.TabStop = false;
			// 
			// panel2
			// 
			this.panel2.BackColor = System.Drawing.Color.WhiteSmoke;
			this.panel2.Location = new System.Drawing.Point(339, 90);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(110, 11);
			this.panel2.TabIndex = 5;
			// 
			// pb_step3_icon
			// 
			this.pb_step3_icon.BackColor = System.Drawing.Color.Transparent;
			this.pb_step3_icon.BackgroundImage = global::ZenleNo.Properties.Resources.step_x;
			this.pb_step3_icon.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
			this.pb_step3_icon.Location = new System.Drawing.Point(280, 68);
			this.pb_step3_icon.Name = "pb_step3_icon";
			this.pb_step3_icon.Size = new System.Drawing.Size(73, 54);
			this.pb_step3_icon.TabIndex = 6;
			this.pb_step3_icon.TabStop = false;
			// 
			// panel3
			// 
			this.panel3.BackColor = System.Drawing.Color.WhiteSmoke;
			this.panel3.Location = new System.Drawing.Point(182, 90);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(110, 11);
			this.panel3.TabIndex = 7;
			// 
			// pb_step4_icon
			// 
			this.pb_step4_icon.BackColor = System.Drawing.Color.Transparent;
			this.pb_step4_icon.BackgroundImage = global::ZenleNo.Properties.Resources.step_x;
			this.pb_step4_icon.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
			this.pb_step4_icon.Location = new System.Drawing.Point(123, 68);
			this.pb_step4_icon.Name = "pb_step4_icon";
			this.pb_step4_icon.Size = new System.Drawing.Size(73, 54);
			this.pb_step4_icon.TabIndex = 8;
			this.pb_step4_icon.TabStop = false;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
			this.label1.Location = new System.Drawing.Point(453, 125);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(44, 13);
			this.label1.TabIndex = 9;
			this.label1.Text = "שלב 2";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
			this.label2.Location = new System.Drawing.Point(295, 125);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(44, 13);
			this.label2.TabIndex = 10;
			this.label2.Text = "שלב 3";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
			this.label3.Location = new System.Drawing.Point(143, 125);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(35, 13);
			this.label3.TabIndex = 11;
			this.label3.Text = "סיום";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
			this.label4.Location = new System.Drawing.Point(580, 143);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(110, 13);
			this.label4.TabIndex = 12;
			this.label4.Text = "בדיקת הרשאות וחיבוריות";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
			this.label5.Location = new System.Drawing.Point(445, 143);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(57, 13);
			this.label5.TabIndex = 13;
			this.label5.Text = "הורדה וגיבוי";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
			this.label6.Location = new System.Drawing.Point(272, 143);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(93, 13);
			this.label6.TabIndex = 14;
			this.label6.Text = "בדיקת/התקנת תעודה";
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
			this.label7.Location = new System.Drawing.Point(145, 143);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(35, 13);
			this.label7.TabIndex = 15;
			this.label7.Text = "התקנה";
			// 
			// lbl_previous_label
			// 
			this.lbl_previous_label.AutoSize = true;
			this.lbl_previous_label.BackColor = System.Drawing.SystemColors.Control;
			this.lbl_previous_label.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
			this.lbl_previous_label.Location = new System.Drawing.Point(459, 436);
			this.lbl_previous_label.Name = "lbl_previous_label";
			this.lbl_previous_label.Size = new System.Drawing.Size(37, 13);
			this.lbl_previous_label.TabIndex = 2;
			this.lbl_previous_label.Text = "קודם";
			this.lbl_previous_label.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lbl_previous_label.Click += new System.EventHandler(this.lbl_previous_label_Click);
			// 
			// pb_previous_button
			// 
			this.pb_previous_button.BackColor = System.Drawing.Color.Transparent;
			this.pb_previous_button.BackgroundImage = global::ZenleNo.Properties.Resources.button1;
			this.pb_previous_button.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
			this.pb_previous_button.Location = new System.Drawing.Point(419, 413);
			this.pb_previous_button.Name = "pb_previous_button";
			this.pb_previous_button.Size = new System.Drawing.Size(118, 57);
			this.pb_previous_button.TabIndex = 16;
			this.pb_previous_button.TabStop = false;
			this.pb_previous_button.Click += new System.EventHandler(this.lbl_previous_label_Click);
			// 
			// lbl_next_label
			// 
			this.lbl_next_label.BackColor = System.Drawing.SystemColors.Control;
			this.lbl_next_label.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
			this.lbl_next_label.Location = new System.Drawing.Point(293, 436);
			this.lbl_next_label.Name = "lbl_next_label";
			this.lbl_next_label.Size = new System.Drawing.Size(50, 13);
			this.lbl_next_label.TabIndex = 1;
			this.lbl_next_label.Text = "הבא";
			this.lbl_next_label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lbl_next_label.Click += new System.EventHandler(this.pb_next_button_Click);
			// 
			// pb_next_button
			// 
			this.pb_next_button.BackColor = System.Drawing.Color.Transparent;
			this.pb_next_button.BackgroundImage = global::ZenleNo.Properties.Resources.button1;
			this.pb_next_button.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
			this.pb_next_button.Location = new System.Drawing.Point(259, 413);
			this.pb_next_button.Name = "pb_next_button";
			this.pb_next_button.Size = new System.Drawing.Size(118, 57);
			this.pb_next_button.TabIndex = 18;
			this.pb_next_button.TabStop = false;
			this.pb_next_button.Click += new System.EventHandler(this.pb_next_button_Click);
			// 
			// flowLayoutStatuses
			// 
			this.flowLayoutStatuses.AutoScroll = true;
			this.flowLayoutStatuses.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.flowLayoutStatuses.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
			this.flowLayoutStatuses.Location = new System.Drawing.Point(123, 195);
			this.flowLayoutStatuses.Name = "flowLayoutStatuses";
			this.flowLayoutStatuses.Size = new System.Drawing.Size(564, 204);
			this.flowLayoutStatuses.TabIndex = 3;
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
			this.label8.Location = new System.Drawing.Point(599, 179);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(91, 13);
			this.label8.TabIndex = 21;
			this.label8.Text = "סטטוס תהליכים:";
			// 
			// uc_loader
			// 
			this.uc_loader.Location = new System.Drawing.Point(140, 424);
			this.uc_loader.Name = "uc_loader";
			this.uc_loader.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.uc_loader.Size = new System.Drawing.Size(112, 39);
			this.uc_loader.TabIndex = 22;
			this.uc_loader.Visible = false;
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
			this.label9.Location = new System.Drawing.Point(604, 154);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(61, 13);
			this.label9.TabIndex = 23;
			this.label9.Text = "תמיכה בשפה";
			// 
			// lbl_cust_id
			// 
			this.lbl_cust_id.AutoSize = true;
			this.lbl_cust_id.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
			this.lbl_cust_id.Location = new System.Drawing.Point(596, 514);
			this.lbl_cust_id.Name = "lbl_cust_id";
			this.lbl_cust_id.Size = new System.Drawing.Size(93, 13);
			this.lbl_cust_id.TabIndex = 24;
			this.lbl_cust_id.Text = "מספר עסק משדר:";
			this.lbl_cust_id.Visible = false;
			// 
			// lbl_cust_id_value
			// 
			this.lbl_cust_id_value.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
			this.lbl_cust_id_value.Location = new System.Drawing.Point(490, 514);
			this.lbl_cust_id_value.Name = "lbl_cust_id_value";
			this.lbl_cust_id_value.Size = new System.Drawing.Size(100, 13);
			this.lbl_cust_id_value.TabIndex = 25;
			this.lbl_cust_id_value.Text = "0";
			this.lbl_cust_id_value.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lbl_cust_id_value.Visible = false;
			// 
			// btn_bakara_override
			// 
			this.btn_bakara_override.BackColor = System.Drawing.Color.RosyBrown;
			this.btn_bakara_override.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btn_bakara_override.Location = new System.Drawing.Point(80, 76);
			this.btn_bakara_override.Name = "btn_bakara_override";
			this.btn_bakara_override.Size = new System.Drawing.Size(10, 10);
			this.btn_bakara_override.TabIndex = 5;
			this.btn_bakara_override.Text = ".";
			this.toolTip1.SetToolTip(this.btn_bakara_override, "שכתוב מחדש של קובץ הבקרה BAKARA");
			this.btn_bakara_override.UseVisualStyleBackColor = false;
			this.btn_bakara_override.Visible = false;
			this.btn_bakara_override.Click += new System.EventHandler(this.lbl_override_bakara_file_Click);
			// 
			// btn_refresh_cust_trans_id
			// 
			this.btn_refresh_cust_trans_id.BackColor = System.Drawing.Color.RosyBrown;
			this.btn_refresh_cust_trans_id.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btn_refresh_cust_trans_id.Location = new System.Drawing.Point(80, 63);
			this.btn_refresh_cust_trans_id.Name = "btn_refresh_cust_trans_id";
			this.btn_refresh_cust_trans_id.Size = new System.Drawing.Size(10, 10);
			this.btn_refresh_cust_trans_id.TabIndex = 4;
			this.btn_refresh_cust_trans_id.Text = ".";
			this.toolTip1.SetToolTip(this.btn_refresh_cust_trans_id, "רענון מזהה Transmittion Id");
			this.btn_refresh_cust_trans_id.UseVisualStyleBackColor = false;
			this.btn_refresh_cust_trans_id.Visible = false;
			this.btn_refresh_cust_trans_id.Click += new System.EventHandler(this.lbl_get_customer_trans_id_file_Click);
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Font = new System.Drawing.Font("Microsoft Sans Serif", 6F);
			this.label10.Location = new System.Drawing.Point(51, 64);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(23, 9);
			this.label10.TabIndex = 4;
			this.label10.Text = "רענון";
			this.toolTip1.SetToolTip(this.label10, "רענון מזהה Transmittion Id");
			this.label10.Visible = false;
			// 
			// label11
			// 
			this.label11.AutoSize = true;
			this.label11.Font = new System.Drawing.Font("Microsoft Sans Serif", 6F);
			this.label11.Location = new System.Drawing.Point(9, 77);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(65, 9);
			this.label11.TabIndex = 5;
			this.label11.Text = "שכתוב קובץ בקרה";
			this.toolTip1.SetToolTip(this.label11, "שכתוב מחדש של קובץ הבקרה BAKARA");
			this.label11.Visible = false;
			// 
			// label12
			// 
			this.label12.AutoSize = true;
			this.label12.Font = new System.Drawing.Font("Microsoft Sans Serif", 6F);
			this.label12.Location = new System.Drawing.Point(23, 20);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(51, 9);
			this.label12.TabIndex = 6;
			this.label12.Text = "אתחול התקנה";
			this.toolTip1.SetToolTip(this.label12, "אתחול תהליך שדרוג");
			// 
			// btn_reset_updgrade
			// 
			this.btn_reset_updgrade.BackColor = System.Drawing.Color.RosyBrown;
			this.btn_reset_updgrade.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btn_reset_updgrade.Location = new System.Drawing.Point(80, 19);
			this.btn_reset_updgrade.Name = "btn_reset_updgrade";
			this.btn_reset_updgrade.Size = new System.Drawing.Size(10, 10);
			this.btn_reset_updgrade.TabIndex = 6;
			this.btn_reset_updgrade.Text = ".";
			this.toolTip1.SetToolTip(this.btn_reset_updgrade, "אתחול תהליך שדרוג");
			this.btn_reset_updgrade.UseVisualStyleBackColor = false;
			this.btn_reset_updgrade.Click += new System.EventHandler(this.btn_reset_updgrade_Click);
			// 
			// label13
			// 
			this.label13.AutoSize = true;
			this.label13.Font = new System.Drawing.Font("Microsoft Sans Serif", 6F);
			this.label13.Location = new System.Drawing.Point(12, 45);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(62, 9);
			this.label13.TabIndex = 7;
			this.label13.Text = "התקנת סרטיפיקט";
			this.toolTip1.SetToolTip(this.label13, "התקנה ידנית של תעודה");
			// 
			// btn_cert_install
			// 
			this.btn_cert_install.BackColor = System.Drawing.Color.RosyBrown;
			this.btn_cert_install.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btn_cert_install.Location = new System.Drawing.Point(80, 44);
			this.btn_cert_install.Name = "btn_cert_install";
			this.btn_cert_install.Size = new System.Drawing.Size(10, 10);
			this.btn_cert_install.TabIndex = 7;
			this.btn_cert_install.Text = ".";
			this.toolTip1.SetToolTip(this.btn_cert_install, "התקנה ידנית של תעודה");
			this.btn_cert_install.UseVisualStyleBackColor = false;
			this.btn_cert_install.Click += new System.EventHandler(this.btn_cert_install_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.label10);
			this.groupBox1.Controls.Add(this.btn_bakara_override);
			this.groupBox1.Controls.Add(this.label13);
			this.groupBox1.Controls.Add(this.btn_refresh_cust_trans_id);
			this.groupBox1.Controls.Add(this.btn_cert_install);
			this.groupBox1.Controls.Add(this.label12);
			this.groupBox1.Controls.Add(this.btn_reset_updgrade);
			this.groupBox1.Controls.Add(this.label11);
			this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
			this.groupBox1.Location = new System.Drawing.Point(695, 432);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(97, 96);
			this.groupBox1.TabIndex = 35;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "פעולות ידניות";
			// 
			// FormSteps
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(800, 538);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.lbl_cust_id_value);
			this.Controls.Add(this.lbl_cust_id);
			this.Controls.Add(this.label9);
			this.Controls.Add(this.uc_loader);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.flowLayoutStatuses);
			this.Controls.Add(this.lbl_next_label);
			this.Controls.Add(this.pb_next_button);
			this.Controls.Add(this.lbl_previous_label);
			this.Controls.Add(this.pb_previous_button);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.panel3);
			this.Controls.Add(this.pb_step4_icon);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.pb_step3_icon);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.pb_step1_icon);
			this.Controls.Add(this.lbl_step1);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.pb_step2_icon);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormSteps";
			this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Jalnelix - מדריך התקנה";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.pb_close_button_Click);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pb_step1_icon)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pb_step2_icon)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pb_step3_icon)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pb_step4_icon)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pb_previous_button)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pb_next_button)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.PictureBox pb_step1_icon;
		private System.Windows.Forms.Label lbl_step1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.PictureBox pb_step2_icon;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.PictureBox pb_step3_icon;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.PictureBox pb_step4_icon;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label lbl_previous_label;
		private System.Windows.Forms.PictureBox pb_previous_button;
		private System.Windows.Forms.Label lbl_next_label;
		private System.Windows.Forms.PictureBox pb_next_button;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutStatuses;
		private System.Windows.Forms.Label label8;
		private ZenleNo.UI.Custom.Loader uc_loader;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label lbl_cust_id;
		private System.Windows.Forms.Label lbl_cust_id_value;
		private System.Windows.Forms.Button btn_bakara_override;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Button btn_refresh_cust_trans_id;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Button btn_reset_updgrade;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Button btn_cert_install;
		private System.Windows.Forms.GroupBox groupBox1;
	}
}
