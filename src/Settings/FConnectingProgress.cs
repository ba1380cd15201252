using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Lordetec.Settings.Texts;

namespace Lordetec.Settings
{
	/// <summary>
	/// Summary description for FConnectingProgress.
	/// </summary>
	public class FConnectingProgress : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblWaitConnecting;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Shown while devices connect; the title becomes the main title plus " v" and the version,
		/// e.g. version "1.2" gives "... v1.2". Without a control box the user cannot close it, so
		/// closing is up to the caller.
		/// </summary>
		public FConnectingProgress(string szVersion)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.Text = TextsMain.szMainTitle + " v" + szVersion;
			lblWaitConnecting.Text = TextsConnect.szWaitConnecting;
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
			this.lblWaitConnecting = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblWaitConnecting
			// 
			this.lblWaitConnecting.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblWaitConnecting.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.lblWaitConnecting.Location = new System.Drawing.Point(32, 13);
			this.lblWaitConnecting.Name = "lblWaitConnecting";
			this.lblWaitConnecting.Size = new System.Drawing.Size(232, 16);
			this.lblWaitConnecting.TabIndex = 0;
			this.lblWaitConnecting.Text = "Prosim cekejte... pripojuji zarizeni";
			this.lblWaitConnecting.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// FConnectingProgress
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 48);
			this.ControlBox = false;
			this.Controls.Add(this.lblWaitConnecting);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "FConnectingProgress";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "RoN";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
