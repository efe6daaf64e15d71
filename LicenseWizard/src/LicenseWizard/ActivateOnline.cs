/*
 * Runs online activation on a background thread started at load. It calls
 * LicenseFile.ActivateOnline with the license ID and password, then uploads the registration info
 * through LicenseInfoFile. Each UI change from the worker is marshalled to the UI thread with
 * BeginInvoke, so the progress labels appear step by step. Any failure shows an error and calls
 * Abort; success enables OK and disables Cancel.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Ralsano.ClarinetService;
using Ralsano.ClarinetService.LicenseUtils;
using System.Threading;

namespace LicenseWizard
{
	partial class ActivateOnline : Form
	{
		private Thread worker;
		private Translator m_Translator = new Translator();
		public LicenseInfo LicenseInfo { get; set; }
		public LicenseFile LicenseFile { get; set; }

		public ActivateOnline()
		{
			InitializeComponent();
			// These labels stay hidden until the worker reaches their step.
			m_lblSendingInfo.Visible = false;
			m_lblDone.Visible = false;
			m_btnOkay.Enabled = false;

			this.Load += new EventHandler(ActivateOnline_Load);
		}

		void ActivateOnline_Load(object sender, EventArgs e)
		{
			m_Translator.Translate(this);

			// The thread starts in Load, so the window handle that BeginInvoke needs already
			// exists.
			worker = new Thread(DoActivation);
			worker.Start();
		}

		private void DoActivation()
		{
			// success starts true, so after activation succeeds only an exception from the upload
			// can make the second check fail.
			bool success = true;
			string errorMessage = m_Translator.Translate("LW_ActivationError#Please check your internet connection and firewall settings, invalid License ID or Password.");
			try
			{
				success = LicenseFile.ActivateOnline(LicenseInfo.LicenseID, LicenseInfo.Password);
			}
			catch (Exception ex)
			{
				success = false;
				// Unlike the default text, the exception message is shown without translation.
				errorMessage = ex.Message;
			}
			if (!success)
			{
				BeginInvoke(new Action(() =>
				{
					MessageBox.Show(this, errorMessage, 
						m_Translator.Translate("LW_UnableActivateLic#Unable to activate license."), 
						MessageBoxButtons.OK, MessageBoxIcon.Error);
					Abort(null, null);
				}));
				return;
			}


			BeginInvoke(new Action(() =>
			{
				m_lblSendingInfo.Visible = true;
			}));

			try
			{
				LicenseInfoFile licenseInfoFile = new LicenseInfoFile(LicenseInfo);
				licenseInfoFile.UploadRegistrationInfo();
			}
			catch (Exception ex)
			{
				success = false;
				errorMessage = ex.Message;
			}
			if (!success)
			{
				BeginInvoke(new Action(() =>
				{
					MessageBox.Show(this, errorMessage,
						m_Translator.Translate("LW_UnableUploadReg#Unable to upload registration."), 
						MessageBoxButtons.OK, MessageBoxIcon.Error);
					
					Abort(null, null);
				}));
				return;
			}


			BeginInvoke(new Action(() =>
			{
				m_lblDone.Visible = true;
				m_btnOkay.Enabled = true;
				// Once activation completes, only OK can close the form.
				m_btnCancel.Enabled = false;
			}));
		}

		/// <summary>
		/// Abort is shared by the Cancel button and both failure paths. It stops the worker thread
		/// and then closes the form.
		/// </summary>
		void Abort(object sender, EventArgs e)
		{
			worker.Abort();
			this.Close();
		}


		void m_btnOkay_Click(object sender, EventArgs e)
		{
			Close();
		}
	}
}
