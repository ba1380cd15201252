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
		private System.Windows.Forms.Label label1;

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
			label1.Text = TextsConnect.szWaitConnecting;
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
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.label1.Location = new System.Drawing.Point(32, 13);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(232, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Prosim cekejte... pripojuji zarizeni";
			this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// FConnectingProgress
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 48);
			this.ControlBox = false;
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "FConnectingProgress";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "RoN";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
