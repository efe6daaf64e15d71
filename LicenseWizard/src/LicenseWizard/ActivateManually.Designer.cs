namespace LicenseWizard
{
	partial class ActivateManually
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
			this.m_tbInstructions = new System.Windows.Forms.TextBox();
			this.m_tbLicenseFile = new System.Windows.Forms.TextBox();
			this.m_lblActivateCode = new System.Windows.Forms.Label();
			this.m_tbActivateCode = new System.Windows.Forms.TextBox();
			this.m_btnCancel = new System.Windows.Forms.Button();
			this.m_btnOkay = new System.Windows.Forms.Button();
			this.m_btnSave = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// m_tbInstructions
			// 
			this.m_tbInstructions.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.m_tbInstructions.Location = new System.Drawing.Point(12, 12);
			this.m_tbInstructions.Multiline = true;
			this.m_tbInstructions.Name = "m_tbInstructions";
			this.m_tbInstructions.ReadOnly = true;
			this.m_tbInstructions.Size = new System.Drawing.Size(476, 56);
			this.m_tbInstructions.TabIndex = 2;
			this.m_tbInstructions.Text = "ManualLicenseUpload#Please send the downloaded file to Clarisuitesupport@vendor.example with the license id as subject.";
			// 
			// m_tbLicenseFile
			// 
			this.m_tbLicenseFile.BackColor = System.Drawing.SystemColors.Window;
			this.m_tbLicenseFile.Location = new System.Drawing.Point(12, 74);
			this.m_tbLicenseFile.Multiline = true;
			this.m_tbLicenseFile.Name = "m_tbLicenseFile";
			this.m_tbLicenseFile.ReadOnly = true;
			this.m_tbLicenseFile.Size = new System.Drawing.Size(483, 220);
			this.m_tbLicenseFile.TabIndex = 3;
			// 
			// m_lblActivateCode
			// 
			this.m_lblActivateCode.AutoSize = true;
			this.m_lblActivateCode.Location = new System.Drawing.Point(9, 351);
			this.m_lblActivateCode.Name = "m_lblActivateCode";
			this.m_lblActivateCode.Size = new System.Drawing.Size(190, 13);
			this.m_lblActivateCode.TabIndex = 4;
			this.m_lblActivateCode.Text = "ActivationCode#Enter activation code:";
			// 
			// m_tbActivateCode
			// 
			this.m_tbActivateCode.Location = new System.Drawing.Point(266, 348);
			this.m_tbActivateCode.Name = "m_tbActivateCode";
			this.m_tbActivateCode.Size = new System.Drawing.Size(229, 20);
			this.m_tbActivateCode.TabIndex = 5;
			this.m_tbActivateCode.TextChanged += new System.EventHandler(this.m_tbActivateCode_TextChanged);
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.Location = new System.Drawing.Point(266, 403);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.Size = new System.Drawing.Size(108, 23);
			this.m_btnCancel.TabIndex = 37;
			this.m_btnCancel.Text = "Cancel#Cancel";
			this.m_btnCancel.UseVisualStyleBackColor = true;
			this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
			// 
			// m_btnOkay
			// 
			this.m_btnOkay.Enabled = false;
			this.m_btnOkay.Location = new System.Drawing.Point(132, 403);
			this.m_btnOkay.Name = "m_btnOkay";
			this.m_btnOkay.Size = new System.Drawing.Size(108, 23);
			this.m_btnOkay.TabIndex = 36;
			this.m_btnOkay.Text = "Activate#Activate";
			this.m_btnOkay.UseVisualStyleBackColor = true;
			this.m_btnOkay.Click += new System.EventHandler(this.m_btnOkay_Click);
			// 
			// m_btnSave
			// 
			this.m_btnSave.Location = new System.Drawing.Point(386, 300);
			this.m_btnSave.Name = "m_btnSave";
			this.m_btnSave.Size = new System.Drawing.Size(109, 23);
			this.m_btnSave.TabIndex = 38;
			this.m_btnSave.Text = "28942#Save";
			this.m_btnSave.UseVisualStyleBackColor = true;
			this.m_btnSave.Click += new System.EventHandler(this.m_btnSave_Click);
			// 
			// ActivateManually
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(507, 433);
			this.Controls.Add(this.m_btnSave);
			this.Controls.Add(this.m_btnCancel);
			this.Controls.Add(this.m_btnOkay);
			this.Controls.Add(this.m_tbActivateCode);
			this.Controls.Add(this.m_lblActivateCode);
			this.Controls.Add(this.m_tbLicenseFile);
			this.Controls.Add(this.m_tbInstructions);
			this.Name = "ActivateManually";
			this.Text = "X0041#ActivateManually";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.TextBox m_tbInstructions;
		private System.Windows.Forms.TextBox m_tbLicenseFile;
		private System.Windows.Forms.Label m_lblActivateCode;
		private System.Windows.Forms.TextBox m_tbActivateCode;
		private System.Windows.Forms.Button m_btnCancel;
		private System.Windows.Forms.Button m_btnOkay;
		private System.Windows.Forms.Button m_btnSave;
	}
}
