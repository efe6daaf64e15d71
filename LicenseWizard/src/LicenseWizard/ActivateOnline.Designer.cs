namespace LicenseWizard
{
	partial class ActivateOnline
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
			this.m_lblContactingServer = new System.Windows.Forms.Label();
			this.m_lblSendingInfo = new System.Windows.Forms.Label();
			this.m_lblDone = new System.Windows.Forms.Label();
			this.m_btnCancel = new System.Windows.Forms.Button();
			this.m_btnOkay = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// m_lblContactingServer
			// 
			this.m_lblContactingServer.AutoSize = true;
			this.m_lblContactingServer.Location = new System.Drawing.Point(12, 9);
			this.m_lblContactingServer.Name = "m_lblContactingServer";
			this.m_lblContactingServer.Size = new System.Drawing.Size(246, 13);
			this.m_lblContactingServer.TabIndex = 0;
			this.m_lblContactingServer.Text = "LW_ContactServer#Contacting activation server...";
			// 
			// m_lblSendingInfo
			// 
			this.m_lblSendingInfo.AutoSize = true;
			this.m_lblSendingInfo.Location = new System.Drawing.Point(12, 32);
			this.m_lblSendingInfo.Name = "m_lblSendingInfo";
			this.m_lblSendingInfo.Size = new System.Drawing.Size(236, 13);
			this.m_lblSendingInfo.TabIndex = 1;
			this.m_lblSendingInfo.Text = "LW_SendInfo#Sending registration information...";
			// 
			// m_lblDone
			// 
			this.m_lblDone.AutoSize = true;
			this.m_lblDone.Location = new System.Drawing.Point(12, 55);
			this.m_lblDone.Name = "m_lblDone";
			this.m_lblDone.Size = new System.Drawing.Size(193, 13);
			this.m_lblDone.TabIndex = 2;
			this.m_lblDone.Text = "LW_ActComplete#Activation complete!";
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.Location = new System.Drawing.Point(214, 95);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.Size = new System.Drawing.Size(108, 23);
			this.m_btnCancel.TabIndex = 35;
			this.m_btnCancel.Text = "Cancel#Cancel";
			this.m_btnCancel.UseVisualStyleBackColor = true;
			this.m_btnCancel.Click += new System.EventHandler(this.Abort);
			// 
			// m_btnOkay
			// 
			this.m_btnOkay.Enabled = false;
			this.m_btnOkay.Location = new System.Drawing.Point(80, 95);
			this.m_btnOkay.Name = "m_btnOkay";
			this.m_btnOkay.Size = new System.Drawing.Size(108, 23);
			this.m_btnOkay.TabIndex = 34;
			this.m_btnOkay.Text = "OK#OK";
			this.m_btnOkay.UseVisualStyleBackColor = true;
			this.m_btnOkay.Click += new System.EventHandler(this.m_btnOkay_Click);
			// 
			// ActivateOnline
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(398, 125);
			this.Controls.Add(this.m_btnCancel);
			this.Controls.Add(this.m_btnOkay);
			this.Controls.Add(this.m_lblDone);
			this.Controls.Add(this.m_lblSendingInfo);
			this.Controls.Add(this.m_lblContactingServer);
			this.Name = "ActivateOnline";
			this.Text = "X0040#Activate Online";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Label m_lblContactingServer;
		private System.Windows.Forms.Label m_lblSendingInfo;
		private System.Windows.Forms.Label m_lblDone;
		private System.Windows.Forms.Button m_btnCancel;
		private System.Windows.Forms.Button m_btnOkay;
	}
}
