using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Lordetec.Communication;
using Lordetec.Device.Texts;

namespace Lordetec.Device
{
	/// <summary>
	/// Base of the sensors management dialogs: captions of sensors 1 to 5, Save and Cancel, the
	/// ID format and the writing of the IDs to the unit. The derived dialog holds the ID boxes.
	/// </summary>
	public abstract class FSensorManagementBase : System.Windows.Forms.Form
	{
		protected System.Windows.Forms.GroupBox gbSensors;
		protected System.Windows.Forms.Label lblSensor1;
		protected System.Windows.Forms.Label lblSensor2;
		protected System.Windows.Forms.Label lblSensor3;
		protected System.Windows.Forms.Label lblSensor4;
		protected System.Windows.Forms.Label lblSensor5;
		protected System.Windows.Forms.Button btnSave;
		protected System.Windows.Forms.Button btnCancel;

		/// <summary>
		/// Entry n (1 to 5) is the ID that marks sensor position n as fitted; entry 0 is an
		/// empty position.
		/// </summary>
		protected static readonly string[] MANNED_SENZOR_ID =
			{HEXFormat(0), HEXFormat(1), HEXFormat(2), HEXFormat(3), HEXFormat(4), HEXFormat(5)};

		/// <summary>
		/// Shown when CheckInputID refuses the IDs.
		/// </summary>
		protected string szErrorMgs = "";
		/// <summary>
		/// IDs read from the device (UInt64).
		/// </summary>
		protected ArrayList sensorsID = new ArrayList();
		private DeviceRoutines device;

		public FSensorManagementBase()
		{
			InitializeComponent();
		}

		public FSensorManagementBase(DeviceRoutines device) : this()
		{
			this.device = device;
		}

		protected abstract void PopulateID(ArrayList sensors);
		protected abstract bool CheckInputID();
		protected abstract ArrayList GetIDs();
		protected abstract byte SenzorCount { get; }

		/// <summary>
		/// The texts are set on Load, after the designer code of the derived dialog has run.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			Localization();
			base.OnLoad(e);
		}

		private void Localization()
		{
			this.Text = TextsSensorManagement.szWindowTitle;
			gbSensors.Text = TextsSensorManagement.szSensorsIDs;

			btnCancel.Text = TextsButtons.szCancel;
			btnSave.Text = TextsButtons.szSave;

			lblSensor1.Text = string.Format(TextsLabels.szSensor, 1) + ":";
			lblSensor2.Text = string.Format(TextsLabels.szSensor, 2) + ":";
			lblSensor3.Text = string.Format(TextsLabels.szSensor, 3) + ":";
			lblSensor4.Text = string.Format(TextsLabels.szSensor, 4) + ":";
			lblSensor5.Text = string.Format(TextsLabels.szSensor, 5) + ":";
		}

		/// <summary>
		/// Eight two-digit hex groups, most significant byte first: "00 22 CC DD EE FF 88 99".
		/// </summary>
		protected static string HEXFormat(UInt64 id)
		{
			byte[] baID = BitConverter.GetBytes(id);
			Array.Reverse(baID);
			return Helpers.Conversions.ByteArrToString(new ArrayList(baID)).TrimEnd();
		}

		/// <summary>
		/// Inverse of HEXFormat.
		/// </summary>
		protected static UInt64 HEXUnformat(string szID)
		{
			byte[] baID = (byte[])Helpers.Conversions.StrToByteArr(szID).ToArray(typeof(byte));
			Array.Reverse(baID);
			return BitConverter.ToUInt64(baID, 0);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.gbSensors = new System.Windows.Forms.GroupBox();
			this.lblSensor1 = new System.Windows.Forms.Label();
			this.lblSensor2 = new System.Windows.Forms.Label();
			this.lblSensor3 = new System.Windows.Forms.Label();
			this.lblSensor4 = new System.Windows.Forms.Label();
			this.lblSensor5 = new System.Windows.Forms.Label();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.gbSensors.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbSensors
			// 
			this.gbSensors.Controls.Add(this.lblSensor5);
			this.gbSensors.Controls.Add(this.lblSensor4);
			this.gbSensors.Controls.Add(this.lblSensor3);
			this.gbSensors.Controls.Add(this.lblSensor2);
			this.gbSensors.Controls.Add(this.lblSensor1);
			this.gbSensors.Location = new System.Drawing.Point(8, 8);
			this.gbSensors.Name = "gbSensors";
			this.gbSensors.Size = new System.Drawing.Size(272, 136);
			this.gbSensors.TabIndex = 0;
			this.gbSensors.TabStop = false;
			this.gbSensors.Text = "groupBox1";
			// 
			// lblSensor1
			// 
			this.lblSensor1.Location = new System.Drawing.Point(8, 16);
			this.lblSensor1.Name = "lblSensor1";
			this.lblSensor1.Size = new System.Drawing.Size(88, 16);
			this.lblSensor1.TabIndex = 10;
			this.lblSensor1.Text = "label1";
			// 
			// lblSensor2
			// 
			this.lblSensor2.Location = new System.Drawing.Point(8, 40);
			this.lblSensor2.Name = "lblSensor2";
			this.lblSensor2.Size = new System.Drawing.Size(88, 16);
			this.lblSensor2.TabIndex = 11;
			this.lblSensor2.Text = "label2";
			// 
			// lblSensor3
			// 
			this.lblSensor3.Location = new System.Drawing.Point(8, 64);
			this.lblSensor3.Name = "lblSensor3";
			this.lblSensor3.Size = new System.Drawing.Size(88, 16);
			this.lblSensor3.TabIndex = 12;
			this.lblSensor3.Text = "label3";
			// 
			// lblSensor4
			// 
			this.lblSensor4.Location = new System.Drawing.Point(8, 88);
			this.lblSensor4.Name = "lblSensor4";
			this.lblSensor4.Size = new System.Drawing.Size(88, 16);
			this.lblSensor4.TabIndex = 13;
			this.lblSensor4.Text = "label4";
			// 
			// lblSensor5
			// 
			this.lblSensor5.Location = new System.Drawing.Point(8, 112);
			this.lblSensor5.Name = "lblSensor5";
			this.lblSensor5.Size = new System.Drawing.Size(88, 16);
			this.lblSensor5.TabIndex = 14;
			this.lblSensor5.Text = "label5";
			// 
			// btnSave
			// 
			this.btnSave.Location = new System.Drawing.Point(144, 152);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(136, 26);
			this.btnSave.TabIndex = 1;
			this.btnSave.Text = "save";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(8, 152);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(128, 26);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "cancel";
			// 
			// FSensorManagementBase
			// 
			this.AcceptButton = this.btnSave;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(288, 183);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.gbSensors);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "FSensorManagementBase";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "FSensorManagementBase";
			this.gbSensors.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Event Handling

		/// <summary>
		/// Writes the IDs, the sensor count and zeroed consumptions to the device once the user
		/// confirms that the consumptions are erased. Refused IDs or a failed write keep the
		/// dialog open.
		/// </summary>
		private void btnSave_Click(object sender, System.EventArgs e)
		{
			if (!CheckInputID())
			{
				MessageBox.Show(szErrorMgs, TextsCommonErrors.szError, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			if (MessageBox.Show(TextsSensorManagement.szElevationDeleteConfirm, TextsSensorManagement.szElevationDeleteConfirmCaption,
				MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
			{
				return;
			}

			ArrayList ids = GetIDs();
			bool bResult = true;
			for (int i = 0; i < ids.Count && bResult; i++)
			{
				bResult = device.SensorID_Set(Commands.SensorsPool[i], (UInt64)ids[i]);
			}

			if (!bResult || !device.DeviceInfo_Set(SenzorCount) || !device.Consumptions_Erase())
			{
				MessageBox.Show(TextsCommonErrors.szErrorUnableToConnect, TextsCommonErrors.szError, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			DialogResult = DialogResult.OK;
		}

		#endregion
	}
}
