/*
 * Modal dialog that picks a COM port and a bus address for a new device, and accepts the choice
 * only after checking it against the listed devices and probing the hardware. The constructor
 * fills the port box, preselects the first entry and presets the result to Cancel, so any close
 * other than a confirmed connect reports Cancel. Each edit of the address box revalidates it and
 * enables or disables Connect. On Connect, the pair is first checked for a clash and then
 * DeviceRoutines.CheckDevicePresence is called; only success sets the result to OK. Callers read
 * the choice back through GetSelectedPort and GetSelectedAddress.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using Lordetec.Device;
using Lordetec.Settings.Texts;

namespace Lordetec.Settings
{
	/// <summary>
	/// Summary description for FConnectDevice.
	/// </summary>
	public class FConnectDevice : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnConnect;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.TextBox tbAddress;
		private System.Windows.Forms.Label lblAddress;
		private System.Windows.Forms.Label lblPort;
		private System.Windows.Forms.ComboBox cbAvailablePorts;
		private System.Windows.Forms.ErrorProvider errorProvider;
		private System.Windows.Forms.StatusBar statusBar;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Devices already set up, supplied by the caller; read only to reject a port and address
		/// pair that is taken, with each element cast to cntDevice.
		/// </summary>
		private ArrayList devices;

		public FConnectDevice(ArrayList devices)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.devices = devices;
			// Runs after InitializeComponent so the localized captions replace designer
			// placeholders such as "btnConnect".
			Localization();

			PopulateAvailablePortsBox();

			this.DialogResult = DialogResult.Cancel;
			statusBar.Text = TextsStatus.szReady;
		}
			

		private void Localization()
		{
			this.Text = TextsConnect.szWindowTitle;
			lblAddress.Text = TextsConnect.szAddress;
			lblPort.Text = TextsConnect.szComPort;
			btnCancel.Text = TextsButtons.szCancel;
			btnConnect.Text = TextsButtons.szConnect;
		}

		private ArrayList GetAvailablePorts()
		{
			ArrayList comPorts = new ArrayList();

			// Fixed list COM1 through COM16, since the loop stops before 17; no check is made that
			// a port exists on the machine.
			for (int i = 1; i < 17; i++)
			{
				comPorts.Add("COM" + i.ToString());
			}

			return comPorts;
		}

		private void PopulateAvailablePortsBox()
		{
			foreach(string port in GetAvailablePorts())
			{
				cbAvailablePorts.Items.Add(port);
			}

			if(cbAvailablePorts.Items.Count > 0)
			{
				cbAvailablePorts.SelectedIndex = 0;
			}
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FConnectDevice));
			this.btnConnect = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.tbAddress = new System.Windows.Forms.TextBox();
			this.lblAddress = new System.Windows.Forms.Label();
			this.lblPort = new System.Windows.Forms.Label();
			this.cbAvailablePorts = new System.Windows.Forms.ComboBox();
			this.errorProvider = new System.Windows.Forms.ErrorProvider();
			this.statusBar = new System.Windows.Forms.StatusBar();
			this.SuspendLayout();
			// 
			// btnConnect
			// 
			this.btnConnect.Image = ((System.Drawing.Image)(resources.GetObject("btnConnect.Image")));
			this.btnConnect.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnConnect.Location = new System.Drawing.Point(104, 80);
			this.btnConnect.Name = "btnConnect";
			this.btnConnect.Size = new System.Drawing.Size(84, 26);
			this.btnConnect.TabIndex = 0;
			this.btnConnect.Text = "btnConnect";
			this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Image = ((System.Drawing.Image)(resources.GetObject("btnCancel.Image")));
			this.btnCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnCancel.Location = new System.Drawing.Point(8, 80);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(84, 26);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "btnCancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// tbAddress
			// 
			this.tbAddress.Location = new System.Drawing.Point(104, 52);
			this.tbAddress.Name = "tbAddress";
			this.tbAddress.Size = new System.Drawing.Size(80, 20);
			this.tbAddress.TabIndex = 2;
			this.tbAddress.Text = "0";
			this.tbAddress.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.tbAddress.TextChanged += new System.EventHandler(this.tbAddress_TextChanged);
			// 
			// lblAddress
			// 
			this.lblAddress.Location = new System.Drawing.Point(8, 52);
			this.lblAddress.Name = "lblAddress";
			this.lblAddress.Size = new System.Drawing.Size(84, 16);
			this.lblAddress.TabIndex = 3;
			this.lblAddress.Text = "adresa";
			// 
			// lblPort
			// 
			this.lblPort.Location = new System.Drawing.Point(8, 20);
			this.lblPort.Name = "lblPort";
			this.lblPort.Size = new System.Drawing.Size(88, 16);
			this.lblPort.TabIndex = 4;
			this.lblPort.Text = "Port";
			// 
			// cbAvailablePorts
			// 
			this.cbAvailablePorts.Location = new System.Drawing.Point(104, 16);
			this.cbAvailablePorts.Name = "cbAvailablePorts";
			this.cbAvailablePorts.Size = new System.Drawing.Size(80, 21);
			this.cbAvailablePorts.TabIndex = 5;
			// 
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this;
			// 
			// statusBar
			// 
			this.statusBar.Location = new System.Drawing.Point(0, 109);
			this.statusBar.Name = "statusBar";
			this.statusBar.Size = new System.Drawing.Size(196, 22);
			this.statusBar.TabIndex = 6;
			// 
			// FConnectDevice
			// 
			this.AcceptButton = this.btnConnect;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(196, 131);
			this.Controls.Add(this.statusBar);
			this.Controls.Add(this.cbAvailablePorts);
			this.Controls.Add(this.lblPort);
			this.Controls.Add(this.lblAddress);
			this.Controls.Add(this.tbAddress);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnConnect);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "FConnectDevice";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "FConnectDevice";
			this.ResumeLayout(false);

		}
		#endregion

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Write-only switch that greys out or restores both buttons around a connect attempt.
		/// </summary>
		private bool FormControlsAccess
		{
			set
			{
				btnCancel.Enabled = value;
				btnConnect.Enabled = value;
			}
		}

		private void btnConnect_Click(object sender, System.EventArgs e)
		{
			statusBar.Text = TextsStatus.szConnecting;
			FormControlsAccess = false;

			// CheckAddressOccupation returns true when the pair is free, so this branch handles a
			// clash. Example: with a listed device on port 3, address 5, choosing COM3 and 5 shows
			// the occupied message, whose placeholders take the address first and the port second.
			if(!CheckAddressOccupation(this.devices, this.GetSelectedPort, this.GetSelectedAddress))
			{
				MessageBox.Show(string.Format(TextsConnect.szOccupiedAddress, GetSelectedAddress, GetSelectedPort), TextsCommonErrors.szError,
								MessageBoxButtons.OK, MessageBoxIcon.Warning);
				FormControlsAccess = true;
				statusBar.Text = TextsStatus.szReady;
			}
			else
			{
				// The hardware is probed only once the pair is known to be free; setting
				// DialogResult to OK closes the modal dialog.
				if(DeviceRoutines.CheckDevicePresence(GetSelectedAddress, GetSelectedPort))
				{
					this.DialogResult = DialogResult.OK;
				}
				else
				{
					// On a failed probe the dialog stays open with the error in the status bar,
					// and the buttons are re-enabled below for another try.
					statusBar.Text = String.Format(TextsStatus.szErrorConnecting, this.GetSelectedAddress);
					MessageBox.Show(String.Format(TextsStatus.szErrorConnecting, this.GetSelectedAddress), TextsCommonErrors.szError, 
									MessageBoxButtons.OK, MessageBoxIcon.Stop);
				}
				FormControlsAccess = true;
			}
		}

		public byte GetSelectedAddress
		{
			get
			{
				// byte.Parse throws on text that is not a number from 0 to 255; the TextChanged
				// handler keeps Connect disabled in that case.
				return byte.Parse(tbAddress.Text);
			}
		}

		public byte GetSelectedPort
		{
			get
			{
				string szPort = (string)cbAvailablePorts.SelectedItem;
				// Drops the three-letter "COM" prefix and parses the rest, so "COM12" yields 12;
				// an item is selected because the constructor picks index 0.
				szPort = szPort.Substring(3, szPort.Length - 3);
				return byte.Parse(szPort);
			}
		}

		private void tbAddress_TextChanged(object sender, System.EventArgs e)
		{
			try
			{
				int tmpAddress = int.Parse(tbAddress.Text);

				// Accepts 0 to MAX_ADDRESS_NUMBER inclusive, 0 to 15 with the shown constant;
				// out-of-range values go to the same catch as unparsable text.
				if(tmpAddress < 0 || tmpAddress > commConstants.MAX_ADDRESS_NUMBER)
				{
					throw new InvalidOperationException();
				}
				else
				{
					errorProvider.SetError(tbAddress, "");
					btnConnect.Enabled = true;
				}
			}
			catch
			{
				// A parse failure, including empty text, or a range error disables Connect and
				// marks the box with the wrong-value text.
				btnConnect.Enabled = false;
				errorProvider.SetError(tbAddress, TextsCommonErrors.szErrorWrongValue);
			}
		}

		/// <summary>
		/// Linear scan: returns false at the first device with the same port and address, and true
		/// if none matches or the list is empty.
		/// </summary>
		private bool CheckAddressOccupation(ArrayList devices, byte bPort, byte bAddress)
		{
			foreach(cntDevice device in devices)
			{
				if(device.Address == bAddress && device.Port == bPort)
				{
					return false;
				}
			}

			return true;
		}
	}
}
