/*
 * Dialog for editing up to four text labels stored per device address. The constructor loads the
 * labels for that address through labelsSettingsSaver, shows them in the four boxes and enables
 * box n only when the sensor count is above n. Save copies the enabled boxes back into szaLabels,
 * saves them under the same address and closes with OK, so the public szaLabels holds the edited
 * values after a successful save. An empty box keeps Save disabled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.ComponentModel;

namespace Lordetec.Device
{
	public class FSetLabels : System.Windows.Forms.Form {
		#region Member Variables

		private System.Windows.Forms.TextBox tbSensor1;
		private System.Windows.Forms.TextBox tbSensor2;
		private System.Windows.Forms.TextBox tbSensor3;
		private System.Windows.Forms.TextBox tbSensor4;

		private System.Windows.Forms.Label lblSensor1;
		private System.Windows.Forms.Label lblSensor2;
		private System.Windows.Forms.Label lblSensor3;
		private System.Windows.Forms.Label lblSensor4;
		private System.Windows.Forms.GroupBox gbLabels;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.ErrorProvider errorProvider;

		/// <summary>
		/// The loaded array, edited in place; it needs at least four entries because Localization
		/// reads indexes 0 to 3.
		/// </summary>
		public string[] szaLabels;
		private System.Windows.Forms.ToolTip toolTip;

		#endregion
		private byte bDeviceAddress;

		public FSetLabels(byte bSensorCount, byte bDeviceAddress) {
			InitializeComponent();
			
			// Must run before Localization, which copies szaLabels into the boxes; it uses the
			// parameter because the field is set only further down.
			szaLabels = labelsSettingsSaver.LoadLabels(bDeviceAddress);

			Localization();

			SetControlsState(bSensorCount);

			this.bDeviceAddress = bDeviceAddress;
			toolTip.SetToolTip(tbSensor1, TextsTipToolHelp.szLabels);
			toolTip.SetToolTip(tbSensor2, TextsTipToolHelp.szLabels);
			toolTip.SetToolTip(tbSensor3, TextsTipToolHelp.szLabels);
			toolTip.SetToolTip(tbSensor4, TextsTipToolHelp.szLabels);
		}

		private void Localization() {
			this.Text = Texts.TextsLabels.szWindowTitle;
			gbLabels.Text = Texts.TextsLabels.szWindowTitle;

			btnCancel.Text = TextsButtons.szCancel;
			btnSave.Text = TextsButtons.szSave;

			lblSensor1.Text = string.Format(Texts.TextsLabels.szSensor, 1)+":";
			lblSensor2.Text = string.Format(Texts.TextsLabels.szSensor, 2)+":";
			lblSensor3.Text = string.Format(Texts.TextsLabels.szSensor, 3)+":";
			lblSensor4.Text = string.Format(Texts.TextsLabels.szSensor, 4)+":";

			// Filling a box raises the shared TextChanged handler whenever the text actually
			// changes, so Save and the error marks follow the loaded values.
			tbSensor1.Text = szaLabels[0];
			tbSensor2.Text = szaLabels[1];
			tbSensor3.Text = szaLabels[2];
			tbSensor4.Text = szaLabels[3];
		}

		/// <summary>
		/// Box and label n are enabled only when the count exceeds n: a count of 1 enables none, 3
		/// enables boxes 1 and 2, and 5 or more enables all four.
		/// </summary>
		private void SetControlsState(byte bSensorsCount) {
			lblSensor1.Enabled = bSensorsCount > 1;
			lblSensor2.Enabled = bSensorsCount > 2;
			lblSensor3.Enabled = bSensorsCount > 3;
			lblSensor4.Enabled = bSensorsCount > 4;

			tbSensor1.Enabled = bSensorsCount > 1;
			tbSensor2.Enabled = bSensorsCount > 2;
			tbSensor3.Enabled = bSensorsCount > 3;
			tbSensor4.Enabled = bSensorsCount > 4;
		}

		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FSetLabels));
			this.gbLabels = new System.Windows.Forms.GroupBox();
			this.lblSensor4 = new System.Windows.Forms.Label();
			this.lblSensor3 = new System.Windows.Forms.Label();
			this.lblSensor2 = new System.Windows.Forms.Label();
			this.lblSensor1 = new System.Windows.Forms.Label();
			this.tbSensor4 = new System.Windows.Forms.TextBox();
			this.tbSensor3 = new System.Windows.Forms.TextBox();
			this.tbSensor2 = new System.Windows.Forms.TextBox();
			this.tbSensor1 = new System.Windows.Forms.TextBox();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.errorProvider = new System.Windows.Forms.ErrorProvider();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.gbLabels.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbLabels
			// 
			this.gbLabels.Controls.Add(this.lblSensor4);
			this.gbLabels.Controls.Add(this.lblSensor3);
			this.gbLabels.Controls.Add(this.lblSensor2);
			this.gbLabels.Controls.Add(this.lblSensor1);
			this.gbLabels.Controls.Add(this.tbSensor4);
			this.gbLabels.Controls.Add(this.tbSensor3);
			this.gbLabels.Controls.Add(this.tbSensor2);
			this.gbLabels.Controls.Add(this.tbSensor1);
			this.gbLabels.Location = new System.Drawing.Point(8, 8);
			this.gbLabels.Name = "gbLabels";
			this.gbLabels.Size = new System.Drawing.Size(272, 128);
			this.gbLabels.TabIndex = 0;
			this.gbLabels.TabStop = false;
			this.gbLabels.Text = "groupBox1";
			// 
			// lblSensor4
			// 
			this.lblSensor4.Location = new System.Drawing.Point(8, 96);
			this.lblSensor4.Name = "lblSensor4";
			this.lblSensor4.Size = new System.Drawing.Size(64, 16);
			this.lblSensor4.TabIndex = 8;
			this.lblSensor4.Text = "label4";
			// 
			// lblSensor3
			// 
			this.lblSensor3.Location = new System.Drawing.Point(8, 72);
			this.lblSensor3.Name = "lblSensor3";
			this.lblSensor3.Size = new System.Drawing.Size(64, 16);
			this.lblSensor3.TabIndex = 7;
			this.lblSensor3.Text = "label3";
			// 
			// lblSensor2
			// 
			this.lblSensor2.Location = new System.Drawing.Point(8, 50);
			this.lblSensor2.Name = "lblSensor2";
			this.lblSensor2.Size = new System.Drawing.Size(64, 16);
			this.lblSensor2.TabIndex = 6;
			this.lblSensor2.Text = "label2";
			// 
			// lblSensor1
			// 
			this.lblSensor1.Location = new System.Drawing.Point(8, 28);
			this.lblSensor1.Name = "lblSensor1";
			this.lblSensor1.Size = new System.Drawing.Size(64, 16);
			this.lblSensor1.TabIndex = 5;
			this.lblSensor1.Text = "label1";
			// 
			// tbSensor4
			// 
			this.tbSensor4.Location = new System.Drawing.Point(88, 96);
			this.tbSensor4.MaxLength = 12;
			this.tbSensor4.Name = "tbSensor4";
			this.tbSensor4.Size = new System.Drawing.Size(160, 20);
			this.tbSensor4.TabIndex = 3;
			this.tbSensor4.Text = "";
			this.tbSensor4.TextChanged += new System.EventHandler(this.tbSensor1_TextChanged);
			// 
			// tbSensor3
			// 
			this.tbSensor3.Location = new System.Drawing.Point(88, 72);
			this.tbSensor3.MaxLength = 12;
			this.tbSensor3.Name = "tbSensor3";
			this.tbSensor3.Size = new System.Drawing.Size(160, 20);
			this.tbSensor3.TabIndex = 2;
			this.tbSensor3.Text = "";
			this.tbSensor3.TextChanged += new System.EventHandler(this.tbSensor1_TextChanged);
			// 
			// tbSensor2
			// 
			this.tbSensor2.Location = new System.Drawing.Point(88, 48);
			this.tbSensor2.MaxLength = 12;
			this.tbSensor2.Name = "tbSensor2";
			this.tbSensor2.Size = new System.Drawing.Size(160, 20);
			this.tbSensor2.TabIndex = 1;
			this.tbSensor2.Text = "";
			this.tbSensor2.TextChanged += new System.EventHandler(this.tbSensor1_TextChanged);
			// 
			// tbSensor1
			// 
			this.errorProvider.SetError(this.tbSensor1, "errorProvider");
			this.tbSensor1.Location = new System.Drawing.Point(88, 24);
			this.tbSensor1.MaxLength = 12;
			this.tbSensor1.Name = "tbSensor1";
			this.tbSensor1.Size = new System.Drawing.Size(160, 20);
			this.tbSensor1.TabIndex = 0;
			this.tbSensor1.Text = "";
			this.tbSensor1.TextChanged += new System.EventHandler(this.tbSensor1_TextChanged);
			// 
			// btnSave
			// 
			this.btnSave.Image = ((System.Drawing.Image)(resources.GetObject("btnSave.Image")));
			this.btnSave.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnSave.Location = new System.Drawing.Point(144, 144);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(136, 26);
			this.btnSave.TabIndex = 1;
			this.btnSave.Text = "save";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Image = ((System.Drawing.Image)(resources.GetObject("btnCancel.Image")));
			this.btnCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnCancel.Location = new System.Drawing.Point(8, 144);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(128, 26);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this;
			// 
			// FSetLabels
			// 
			this.AcceptButton = this.btnSave;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(288, 173);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.gbLabels);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "FSetLabels";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "FSetLabels";
			this.gbLabels.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Event Handling

		private void btnCancel_Click(object sender, System.EventArgs e) {
			Close();
		}

		private void btnSave_Click(object sender, System.EventArgs e) {
			// Preset so any early exit leaves the result as Cancel; on a form shown with
			// ShowDialog, setting DialogResult also closes it once the handler returns.
			DialogResult = DialogResult.Cancel;

			// Label state matches box state from SetControlsState, so disabled boxes keep their
			// loaded labels instead of overwriting them.
			if(lblSensor1.Enabled)
				szaLabels[0] = tbSensor1.Text;
			if(lblSensor2.Enabled)
				szaLabels[1] = tbSensor2.Text;
			if(lblSensor3.Enabled)
				szaLabels[2] = tbSensor3.Text;
			if(lblSensor4.Enabled)
				szaLabels[3] = tbSensor4.Text;

			// Saves under the field bDeviceAddress, the address the labels were loaded from.
			if (!labelsSettingsSaver.SaveLabels(szaLabels, bDeviceAddress))
			{
				MessageBox.Show(Texts.TextsLabels.szDlgSaveLabel, TextsCommonErrors.szError, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// Shared by all four boxes. An empty box disables Save and gets an error mark, and setting
		/// the error to "" removes the mark; Save comes back only when no box is empty.
		/// </summary>
		private void tbSensor1_TextChanged(object sender, System.EventArgs e) {
			TextBox t = (TextBox)sender;
			if (t.Text == "") {
				btnSave.Enabled = false;
				errorProvider.SetError(t, Texts.TextsLabels.szLabelError);
			}
			else {
				// Checks all four boxes, disabled ones too, so an empty disabled box also keeps
				// Save off.
				btnSave.Enabled = tbSensor1.Text != "" && tbSensor2.Text != "" && tbSensor3.Text != "" && tbSensor4.Text != "";
				errorProvider.SetError(t, "");
			}
				
		}

		#endregion 

	}
}
