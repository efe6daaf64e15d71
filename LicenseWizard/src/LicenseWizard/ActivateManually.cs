/*
 * Lets the user activate a license offline. On load, the LicenseInfo is shown as text built by
 * LicenseInfoFile, and the user can save that text to a file. The user then types a numeric code,
 * which is passed to LicenseFile.ActivateManually. LicenseInfo and LicenseFile must both be set
 * before the form loads, because SetControls and the Activate handler use them.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;
using Ralsano.ClarinetService;
using Ralsano.ClarinetService.LicenseUtils;

namespace LicenseWizard
{
	partial class ActivateManually : Form
	{
		private Translator m_Translator = new Translator();
		public LicenseInfo LicenseInfo { get; set; }
		public LicenseFile LicenseFile { get; set; }

		public ActivateManually()
		{
			InitializeComponent();

			this.Load += new EventHandler(ActivateManually_Load);
		}

		void ActivateManually_Load(object sender, EventArgs e)
		{
			SetControls();

			m_Translator.Translate(this);
		}

		void SetControls()
		{
			LicenseInfoFile licenseInfoFile = new LicenseInfoFile(LicenseInfo);
			m_tbLicenseFile.Text = licenseInfoFile.ToString();
		}

		private void m_tbActivateCode_TextChanged(object sender, EventArgs e)
		{
			bool valid = false;

			string activateCode = m_tbActivateCode.Text;
			// An empty box leaves valid false, so clearing the code disables Activate again.
			if (activateCode.Length > 0)
			{
				try
				{
					// Only the parse result matters. "12345" enables Activate. "12a" and
					// "3000000000" throw (format and overflow) and keep it disabled.
					Convert.ToInt32(activateCode);
					valid = true;
				}
				catch
				{
				}
			}
			
			m_btnOkay.Enabled = valid;
		}

		private void m_btnCancel_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void m_btnOkay_Click(object sender, EventArgs e)
		{
			// This default is shown when ActivateManually returns false without throwing. An
			// exception replaces it with its own translated message.
			string message = m_Translator.Translate("LW_ActivationFailed#License activation failed. Please contact customer service.");
			bool success = false;
			try
			{
				success = LicenseFile.ActivateManually(m_tbActivateCode.Text);
			}
			catch (Exception ex)
			{
				message = m_Translator.Translate(ex.Message);
			}

			if (success)
			{
				// The form stays open on failure, so the user can correct the code and retry.
				this.Close();
			}
			else
			{
				MessageBox.Show(this, message, m_Translator.Translate("12500#Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void m_btnSave_Click(object sender, EventArgs e)
		{
			string licenseText = m_tbLicenseFile.Text;
			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
			// FilterIndex is 1-based, so 2 preselects "All files".
			saveFileDialog.FilterIndex = 2;
			saveFileDialog.RestoreDirectory = true;

			if (saveFileDialog.ShowDialog() == DialogResult.OK)
			{
				Stream saveFileStream;

				if ((saveFileStream = saveFileDialog.OpenFile()) != null)
				{
					using (StreamWriter sw = new StreamWriter(saveFileStream))
					{
						sw.Write(licenseText);
					}
						
					saveFileStream.Close();
				}
			}
		}
	}
}
