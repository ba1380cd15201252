/*
 * Shows and edits five sensor IDs in a form built on FSensorManagementBase, one text box per ID.
 * The device constructor reads the IDs from the device and writes each into its box as text
 * through HEXFormat. CheckInputID, GetIDs and SenzorCount read the same five boxes back in order,
 * so list index n always maps to box n+1 in both directions.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Lordetec.Device
{
	public class FSensorManagementOld : FSensorManagementBase
	{
		protected TextBox tbSensor5;
		protected TextBox tbSensor4;
		protected TextBox tbSensor3;
		protected TextBox tbSensor2;
		protected TextBox tbSensor1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FSensorManagementOld()
		{
			InitializeComponent();
		}
		public FSensorManagementOld(DeviceRoutines device) : base(device)
		{
			InitializeComponent();
			szErrorMgs = Texts.TextsSensorManagement.szIDFormatError;

			sensorsID = device.SensorsID_Get();
			PopulateID(sensorsID);
		}

		/// <summary>
		/// Needs at least five entries, each a boxed UInt64; a shorter list or another boxed type
		/// throws on the matching line, leaving later boxes unfilled.
		/// </summary>
		protected override void PopulateID(ArrayList sensors)
		{
			tbSensor1.Text = HEXFormat((UInt64)sensors[0]);
			tbSensor2.Text = HEXFormat((UInt64)sensors[1]);
			tbSensor3.Text = HEXFormat((UInt64)sensors[2]);
			tbSensor4.Text = HEXFormat((UInt64)sensors[3]);
			tbSensor5.Text = HEXFormat((UInt64)sensors[4]);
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
			this.tbSensor5 = new System.Windows.Forms.TextBox();
			this.tbSensor4 = new System.Windows.Forms.TextBox();
			this.tbSensor3 = new System.Windows.Forms.TextBox();
			this.tbSensor2 = new System.Windows.Forms.TextBox();
			this.tbSensor1 = new System.Windows.Forms.TextBox();
			this.gbSensors.SuspendLayout();
			this.gbSensors.Controls.Add(this.tbSensor5);
			this.gbSensors.Controls.Add(this.tbSensor4);
			this.gbSensors.Controls.Add(this.tbSensor3);
			this.gbSensors.Controls.Add(this.tbSensor2);
			this.gbSensors.Controls.Add(this.tbSensor1);
			this.gbSensors.Name = "gbSensors";
			this.gbSensors.Controls.SetChildIndex(this.lblSensor1, 0);
			this.gbSensors.Controls.SetChildIndex(this.lblSensor2, 0);
			this.gbSensors.Controls.SetChildIndex(this.lblSensor3, 0);
			this.gbSensors.Controls.SetChildIndex(this.lblSensor4, 0);
			this.gbSensors.Controls.SetChildIndex(this.lblSensor5, 0);
			this.gbSensors.Controls.SetChildIndex(this.tbSensor1, 0);
			this.gbSensors.Controls.SetChildIndex(this.tbSensor2, 0);
			this.gbSensors.Controls.SetChildIndex(this.tbSensor3, 0);
			this.gbSensors.Controls.SetChildIndex(this.tbSensor4, 0);
			this.gbSensors.Controls.SetChildIndex(this.tbSensor5, 0);
			this.lblSensor1.Name = "lblSensor1";
			this.lblSensor2.Name = "lblSensor2";
			this.lblSensor3.Name = "lblSensor3";
			this.lblSensor4.Name = "lblSensor4";
			this.lblSensor5.Name = "lblSensor5";
			this.btnSave.Name = "btnSave";
			this.btnCancel.Name = "btnCancel";
			// 
			// tbSensor5
			// 
			this.tbSensor5.Location = new System.Drawing.Point(104, 110);
			this.tbSensor5.Name = "tbSensor5";
			this.tbSensor5.Size = new System.Drawing.Size(160, 20);
			this.tbSensor5.TabIndex = 19;
			this.tbSensor5.Text = "";
			this.tbSensor5.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// tbSensor4
			// 
			this.tbSensor4.Location = new System.Drawing.Point(104, 86);
			this.tbSensor4.Name = "tbSensor4";
			this.tbSensor4.Size = new System.Drawing.Size(160, 20);
			this.tbSensor4.TabIndex = 18;
			this.tbSensor4.Text = "";
			this.tbSensor4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// tbSensor3
			// 
			this.tbSensor3.Location = new System.Drawing.Point(104, 62);
			this.tbSensor3.Name = "tbSensor3";
			this.tbSensor3.Size = new System.Drawing.Size(160, 20);
			this.tbSensor3.TabIndex = 17;
			this.tbSensor3.Text = "";
			this.tbSensor3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// tbSensor2
			// 
			this.tbSensor2.Location = new System.Drawing.Point(104, 38);
			this.tbSensor2.Name = "tbSensor2";
			this.tbSensor2.Size = new System.Drawing.Size(160, 20);
			this.tbSensor2.TabIndex = 16;
			this.tbSensor2.Text = "";
			this.tbSensor2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// tbSensor1
			// 
			this.tbSensor1.Location = new System.Drawing.Point(104, 14);
			this.tbSensor1.Name = "tbSensor1";
			this.tbSensor1.Size = new System.Drawing.Size(160, 20);
			this.tbSensor1.TabIndex = 15;
			this.tbSensor1.Text = "";
			this.tbSensor1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// FSensorManagementOld
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(288, 183);
			this.Name = "FSensorManagementOld";
			this.Text = "FSensorManagement";
			this.gbSensors.ResumeLayout(false);

		}
		#endregion

		protected override bool CheckInputID()
		{
			// Checks layout only: eight groups of two non-whitespace characters joined by single
			// spaces, so "00 22 CC DD EE FF 88 99" passes while a trailing space or a seven-group
			// ID fails.
			const string reg = @"^(\S{2}\s){7}\S{2}$";	//en = 00 22 CC DD EE FF 88 99 
			// && stops at the first box that fails, so one bad box makes the whole result false.
			return (Regex.IsMatch(tbSensor1.Text, reg)) &&
				(Regex.IsMatch(tbSensor2.Text, reg)) &&
				(Regex.IsMatch(tbSensor3.Text, reg)) &&
				(Regex.IsMatch(tbSensor4.Text, reg)) &&
				(Regex.IsMatch(tbSensor5.Text, reg));
		}

		/// <summary>
		/// Mirrors PopulateID: box n goes to index n-1, each converted back through HEXUnformat.
		/// </summary>
		protected override ArrayList GetIDs()
		{
			ArrayList sensors = new ArrayList();
			sensors.Add(HEXUnformat(tbSensor1.Text));
			sensors.Add(HEXUnformat(tbSensor2.Text));
			sensors.Add(HEXUnformat(tbSensor3.Text));
			sensors.Add(HEXUnformat(tbSensor4.Text));
			sensors.Add(HEXUnformat(tbSensor5.Text));
			return sensors;
		}

		protected override byte SenzorCount
		{
			get
			{
				// Compares each box with MANNED_SENZOR_ID at the same 1-based position, so box 1
				// uses entry 1, not 0, and that array needs at least six entries.
				byte senzorsCount = 0;
				if (tbSensor1.Text == MANNED_SENZOR_ID[1]) senzorsCount++;
				if (tbSensor2.Text == MANNED_SENZOR_ID[2]) senzorsCount++;
				if (tbSensor3.Text == MANNED_SENZOR_ID[3]) senzorsCount++;
				if (tbSensor4.Text == MANNED_SENZOR_ID[4]) senzorsCount++;
				if (tbSensor5.Text == MANNED_SENZOR_ID[5]) senzorsCount++;
				return senzorsCount;
			}
		}
	}
}
