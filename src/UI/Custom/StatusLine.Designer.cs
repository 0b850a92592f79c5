namespace ZenleNo.UI.Custom
{
    partial class StatusLine
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lbl_message;
        private System.Windows.Forms.Label lbl_status;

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

        private void InitializeComponent()
        {
            this.lbl_message = new System.Windows.Forms.Label();
            this.lbl_status = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lbl_message
            // 
            this.lbl_message.Location = new System.Drawing.Point(80, 3);
            this.lbl_message.Name = "lbl_message";
            this.lbl_message.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.lbl_message.Size = new System.Drawing.Size(478, 16);
            this.lbl_message.TabIndex = 0;
            this.lbl_message.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lbl_status
            // 
            this.lbl_status.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.lbl_status.Location = new System.Drawing.Point(6, 3);
            this.lbl_status.Name = "lbl_status";
            this.lbl_status.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.lbl_status.Size = new System.Drawing.Size(68, 16);
            this.lbl_status.TabIndex = 1;
            this.lbl_status.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // StatusLine
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lbl_message);
            this.Controls.Add(this.lbl_status);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "StatusLine";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Size = new System.Drawing.Size(564, 22);
            this.ResumeLayout(false);

        }
    }
}
