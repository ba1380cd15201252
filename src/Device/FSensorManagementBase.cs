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
		protected System.Windows.Forms.GroupBox groupBox1;
		protected System.Windows.Forms.Label label1;
		protected System.Windows.Forms.Label label2;
		protected System.Windows.Forms.Label label3;
		protected System.Windows.Forms.Label label4;
		protected System.Windows.Forms.Label label5;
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
			groupBox1.Text = TextsSensorManagement.szSensorsIDs;

			btnCancel.Text = TextsButtons.szCancel;
			btnSave.Text = TextsButtons.szSave;

			label1.Text = string.Format(TextsLabels.szSensor, 1) + ":";
			label2.Text = string.Format(TextsLabels.szSensor, 2) + ":";
			label3.Text = string.Format(TextsLabels.szSensor, 3) + ":";
			label4.Text = string.Format(TextsLabels.szSensor, 4) + ":";
			label5.Text = string.Format(TextsLabels.szSensor, 5) + ":";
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
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(272, 136);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "groupBox1";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(88, 16);
			this.label1.TabIndex = 10;
			this.label1.Text = "label1";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 40);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(88, 16);
			this.label2.TabIndex = 11;
			this.label2.Text = "label2";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 64);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(88, 16);
			this.label3.TabIndex = 12;
			this.label3.Text = "label3";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(8, 88);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(88, 16);
			this.label4.TabIndex = 13;
			this.label4.Text = "label4";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(8, 112);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(88, 16);
			this.label5.TabIndex = 14;
			this.label5.Text = "label5";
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
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "FSensorManagementBase";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "FSensorManagementBase";
			this.groupBox1.ResumeLayout(false);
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
