/*
 * Settings dialog for the display language, the refresh interval and the currency label, all held
 * in static fields of constants. The constructor copies the current values into the controls, with
 * the language shown as one of two radio buttons. Each edit of the refresh box is validated and
 * enables or disables Save. Save copies the controls back into constants and writes the same three
 * values to the per-user application registry key under the names defined in constants.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Lordetec.Settings.Texts;

namespace Lordetec.Settings
{
	/// <summary>
	/// Summary description for FSettings.
	/// </summary>
	public class FSettings : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.GroupBox gbLanguage;
		private System.Windows.Forms.RadioButton rbCZ;
		private System.Windows.Forms.Label lblRefresh;
		private System.Windows.Forms.TextBox tbRefresh;
		private System.Windows.Forms.ErrorProvider errorProvider;
		private System.Windows.Forms.Label lblCurrency;
		private System.Windows.Forms.TextBox tbCurrency;
		private System.Windows.Forms.GroupBox gbCommon;
		private System.Windows.Forms.RadioButton rbEn;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FSettings()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Any stored language other than CULTURE_EN shows as CZ.
			ActiveLanguage_decode();
			Localization();

			this.tbRefresh.Text = constants.bRefreshTime.ToString();
			this.tbCurrency.Text = constants.szCurrency;

			this.lblCurrency.Text = TextsSetings.szCurrency;
		}
		
		private void Localization()
		{
			btnCancel.Text = TextsButtons.szCancel;
			btnSave.Text = TextsButtons.szSave;

			this.Text = TextsSetings.szWindowTitle;
			this.gbLanguage.Text = TextsSetings.szLanguage;
			this.gbCommon.Text = TextsSetings.szOtherFunctions;
			this.lblRefresh.Text = TextsSetings.szRefresh;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FSettings));
			this.btnSave = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.gbLanguage = new System.Windows.Forms.GroupBox();
			this.rbEn = new System.Windows.Forms.RadioButton();
			this.rbCZ = new System.Windows.Forms.RadioButton();
			this.gbCommon = new System.Windows.Forms.GroupBox();
			this.lblCurrency = new System.Windows.Forms.Label();
			this.tbCurrency = new System.Windows.Forms.TextBox();
			this.tbRefresh = new System.Windows.Forms.TextBox();
			this.lblRefresh = new System.Windows.Forms.Label();
			this.errorProvider = new System.Windows.Forms.ErrorProvider();
			this.gbLanguage.SuspendLayout();
			this.gbCommon.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnSave
			// 
			this.btnSave.Image = ((System.Drawing.Image)(resources.GetObject("btnSave.Image")));
			this.btnSave.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnSave.Location = new System.Drawing.Point(112, 164);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(104, 26);
			this.btnSave.TabIndex = 2;
			this.btnSave.Text = "Uložit";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Image = ((System.Drawing.Image)(resources.GetObject("btnCancel.Image")));
			this.btnCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnCancel.Location = new System.Drawing.Point(8, 164);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(100, 26);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Zrušit";
			// 
			// gbLanguage
			// 
			this.gbLanguage.Controls.Add(this.rbEn);
			this.gbLanguage.Controls.Add(this.rbCZ);
			this.gbLanguage.Location = new System.Drawing.Point(8, 8);
			this.gbLanguage.Name = "gbLanguage";
			this.gbLanguage.Size = new System.Drawing.Size(208, 56);
			this.gbLanguage.TabIndex = 4;
			this.gbLanguage.TabStop = false;
			this.gbLanguage.Text = "Jazyk";
			// 
			// rbEn
			// 
			this.rbEn.Location = new System.Drawing.Point(124, 20);
			this.rbEn.Name = "rbEn";
			this.rbEn.Size = new System.Drawing.Size(48, 24);
			this.rbEn.TabIndex = 1;
			this.rbEn.Text = "En";
			// 
			// rbCZ
			// 
			this.rbCZ.Checked = true;
			this.rbCZ.Location = new System.Drawing.Point(36, 20);
			this.rbCZ.Name = "rbCZ";
			this.rbCZ.Size = new System.Drawing.Size(48, 24);
			this.rbCZ.TabIndex = 0;
			this.rbCZ.TabStop = true;
			this.rbCZ.Text = "CZ";
			// 
			// gbCommon
			// 
			this.gbCommon.Controls.Add(this.lblCurrency);
			this.gbCommon.Controls.Add(this.tbCurrency);
			this.gbCommon.Controls.Add(this.tbRefresh);
			this.gbCommon.Controls.Add(this.lblRefresh);
			this.gbCommon.Location = new System.Drawing.Point(8, 68);
			this.gbCommon.Name = "gbCommon";
			this.gbCommon.Size = new System.Drawing.Size(208, 88);
			this.gbCommon.TabIndex = 5;
			this.gbCommon.TabStop = false;
			this.gbCommon.Text = "Ostatní funkce";
			// 
			// lblCurrency
			// 
			this.lblCurrency.Location = new System.Drawing.Point(12, 56);
			this.lblCurrency.Name = "lblCurrency";
			this.lblCurrency.Size = new System.Drawing.Size(92, 16);
			this.lblCurrency.TabIndex = 3;
			this.lblCurrency.Text = "mena";
			// 
			// tbCurrency
			// 
			this.tbCurrency.Location = new System.Drawing.Point(112, 52);
			this.tbCurrency.MaxLength = 4;
			this.tbCurrency.Name = "tbCurrency";
			this.tbCurrency.Size = new System.Drawing.Size(76, 20);
			this.tbCurrency.TabIndex = 2;
			this.tbCurrency.Text = "Kč";
			this.tbCurrency.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// tbRefresh
			// 
			this.tbRefresh.Location = new System.Drawing.Point(112, 24);
			this.tbRefresh.Name = "tbRefresh";
			this.tbRefresh.Size = new System.Drawing.Size(76, 20);
			this.tbRefresh.TabIndex = 1;
			this.tbRefresh.Text = "5";
			this.tbRefresh.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.tbRefresh.TextChanged += new System.EventHandler(this.tbRefresh_TextChanged);
			// 
			// lblRefresh
			// 
			this.lblRefresh.Location = new System.Drawing.Point(12, 28);
			this.lblRefresh.Name = "lblRefresh";
			this.lblRefresh.Size = new System.Drawing.Size(92, 16);
			this.lblRefresh.TabIndex = 0;
			this.lblRefresh.Text = "Interval čtení";
			// 
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this;
			// 
			// FSettings
			// 
			this.AcceptButton = this.btnSave;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(224, 193);
			this.Controls.Add(this.gbCommon);
			this.Controls.Add(this.gbLanguage);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnSave);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "FSettings";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.gbLanguage.ResumeLayout(false);
			this.gbCommon.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Only these two buttons are tested; with neither checked the language would stay
				// as it was.
				if(rbCZ.Checked)
				{
					constants.bActiveLanguage = stLanguages.CULTURE_CZ;
				}
				else if(rbEn.Checked)
				{
					constants.bActiveLanguage = stLanguages.CULTURE_EN;
				}

				// byte.Parse throws on text outside 0 to 255; a failure here or in a registry
				// write skips the remaining steps and goes to the catch.
				constants.bRefreshTime = byte.Parse(this.tbRefresh.Text);
				constants.szCurrency = this.tbCurrency.Text;

				// The names come from constants.RegistryRefresh, RegistryLanguage and
				// RegistryCurrency, so a reader of these values must use the same keys.
				Application.UserAppDataRegistry.SetValue(constants.RegistryRefresh, constants.bRefreshTime);
				Application.UserAppDataRegistry.SetValue(constants.RegistryLanguage, constants.bActiveLanguage);
				Application.UserAppDataRegistry.SetValue(constants.RegistryCurrency, constants.szCurrency);
			}
			catch
			{
				MessageBox.Show(TextsSetings.szErrorConfig, TextsCommonErrors.szError, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			// Reached whether or not saving succeeded, so the click always closes the dialog with
			// OK.
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void ActiveLanguage_decode()
		{
			if(constants.bActiveLanguage == stLanguages.CULTURE_EN)
			{
				rbEn.Checked = true;
			}
			else
			{
				// prostá aktivace jazyka
				rbCZ.Checked = true;
			}
		}

		private void tbRefresh_TextChanged(object sender, System.EventArgs e)
		{
			try
			{
				// Empty text or anything outside 0 to 255 fails the byte parse and lands in the
				// catch; values below MIN_REFRESH_TIME, 5, are rejected too. Example: "3" disables
				// Save and marks the box, "20" clears the mark.
				int tmpRefresh = byte.Parse(this.tbRefresh.Text);

				if(tmpRefresh < constants.MIN_REFRESH_TIME || tmpRefresh > 999)
				{
					throw new InvalidCastException();
				}

				errorProvider.SetError(this.tbRefresh, "");
				btnSave.Enabled = true;
			}
			catch
			{
				errorProvider.SetError(this.tbRefresh, TextsCommonErrors.szErrorWrongValue);
				btnSave.Enabled = false;
			}
		}
	}
}
