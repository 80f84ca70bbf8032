namespace Elvivio
{
    partial class VersionUpdater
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VersionUpdater));
            this.lblLastVersionText = new System.Windows.Forms.Label();
            this.lblCurrentVersionText = new System.Windows.Forms.Label();
            this.lblCurrentVersion = new System.Windows.Forms.Label();
            this.lblLastVersion = new System.Windows.Forms.Label();
            this.pbUpload = new System.Windows.Forms.ProgressBar();
            this.lblMessage = new System.Windows.Forms.Label();
            this.btnAction = new System.Windows.Forms.Button();
            this.chkDoNotShowAgain = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // lblLastVersionText
            // 
            this.lblLastVersionText.AutoSize = true;
            this.lblLastVersionText.Location = new System.Drawing.Point(12, 40);
            this.lblLastVersionText.Name = "lblLastVersionText";
            this.lblLastVersionText.Size = new System.Drawing.Size(71, 13);
            this.lblLastVersionText.TabIndex = 7;
            this.lblLastVersionText.Text = "Last Version :";
            // 
            // lblCurrentVersionText
            // 
            this.lblCurrentVersionText.AutoSize = true;
            this.lblCurrentVersionText.Location = new System.Drawing.Point(12, 14);
            this.lblCurrentVersionText.Name = "lblCurrentVersionText";
            this.lblCurrentVersionText.Size = new System.Drawing.Size(85, 13);
            this.lblCurrentVersionText.TabIndex = 8;
            this.lblCurrentVersionText.Text = "Current Version :";
            // 
            // lblCurrentVersion
            // 
            this.lblCurrentVersion.AutoSize = true;
            this.lblCurrentVersion.Location = new System.Drawing.Point(99, 14);
            this.lblCurrentVersion.Name = "lblCurrentVersion";
            this.lblCurrentVersion.Size = new System.Drawing.Size(40, 13);
            this.lblCurrentVersion.TabIndex = 9;
            this.lblCurrentVersion.Text = "1.1.1.1";
            // 
            // lblLastVersion
            // 
            this.lblLastVersion.AutoSize = true;
            this.lblLastVersion.Location = new System.Drawing.Point(99, 40);
            this.lblLastVersion.Name = "lblLastVersion";
            this.lblLastVersion.Size = new System.Drawing.Size(40, 13);
            this.lblLastVersion.TabIndex = 10;
            this.lblLastVersion.Text = "1.1.1.1";
            // 
            // pbUpload
            // 
            this.pbUpload.Location = new System.Drawing.Point(12, 69);
            this.pbUpload.Name = "pbUpload";
            this.pbUpload.Size = new System.Drawing.Size(536, 13);
            this.pbUpload.TabIndex = 11;
            // 
            // lblMessage
            // 
            this.lblMessage.AutoSize = true;
            this.lblMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblMessage.Location = new System.Drawing.Point(215, 49);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(124, 13);
            this.lblMessage.TabIndex = 12;
            this.lblMessage.Text = "No Update Available";
            this.lblMessage.Visible = false;
            // 
            // btnAction
            // 
            this.btnAction.AccessibleDescription = "";
            this.btnAction.Location = new System.Drawing.Point(435, 92);
            this.btnAction.Name = "btnAction";
            this.btnAction.Size = new System.Drawing.Size(113, 23);
            this.btnAction.TabIndex = 19;
            this.btnAction.UseVisualStyleBackColor = true;
            // 
            // chkDoNotShowAgain
            // 
            this.chkDoNotShowAgain.AutoSize = true;
            this.chkDoNotShowAgain.Location = new System.Drawing.Point(15, 97);
            this.chkDoNotShowAgain.Name = "chkDoNotShowAgain";
            this.chkDoNotShowAgain.Size = new System.Drawing.Size(132, 17);
            this.chkDoNotShowAgain.TabIndex = 20;
            this.chkDoNotShowAgain.Text = "Do not show me again";
            this.chkDoNotShowAgain.UseVisualStyleBackColor = true;
            this.chkDoNotShowAgain.CheckedChanged += new System.EventHandler(this.chkDoNotShowAgain_CheckedChanged);
            // 
            // VersionUpdater
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(560, 127);
            this.Controls.Add(this.chkDoNotShowAgain);
            this.Controls.Add(this.btnAction);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.pbUpload);
            this.Controls.Add(this.lblLastVersion);
            this.Controls.Add(this.lblCurrentVersion);
            this.Controls.Add(this.lblCurrentVersionText);
            this.Controls.Add(this.lblLastVersionText);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "VersionUpdater";
            this.Text = "Update Version";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblLastVersionText;
        private System.Windows.Forms.Label lblCurrentVersionText;
        private System.Windows.Forms.Label lblCurrentVersion;
        private System.Windows.Forms.Label lblLastVersion;
        private System.Windows.Forms.ProgressBar pbUpload;
        private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.Button btnAction;
        private System.Windows.Forms.CheckBox chkDoNotShowAgain;
    }
}
