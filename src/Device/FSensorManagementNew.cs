using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace Lordetec.Device
{
	/// <summary>
	/// Sensors management for firmware 3 and up: the IDs must also stand in ascending order.
	/// </summary>
	public class FSensorManagementNew : FSensorManagementOld
	{
		public FSensorManagementNew(DeviceRoutines device) : base(device)
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// FSensorManagementNew
			// 
			this.Name = "FSensorManagementNew";
			this.ResumeLayout(false);

		}
		#endregion

		protected override bool CheckInputID()
		{
			// The message names the check that refuses: the format first, then the order.
			if (!base.CheckInputID())
			{
				szErrorMgs = Texts.TextsSensorManagement.szIDFormatError;
				return false;
			}
			szErrorMgs = Texts.TextsSensorManagement.szIDOrderError;
			ArrayList sensors = GetIDs();
			for (int i = 1; i < sensors.Count; i++)
			{
				if ((UInt64)sensors[i] < (UInt64)sensors[i - 1])
				{
					return false;
				}
			}
			return true;
		}
	}
}
