/*
 * Keeps the main window's list of unit panels and saves it between runs. The constructor loads
 * saved settings into constants, sets the texts, reconnects the saved units and starts the refresh
 * timer. Every addition or removal of a panel goes through Devices_Changed, which lays the panels
 * out in a grid, resizes the window and stores the "port:address;" list in the registry.
 * Devices_Reconnect reads that list back at the next start. Each timer tick refreshes the panels
 * that allow it.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using Lordetec.Device;
using Lordetec.Settings;
using Lordetec.Settings.Texts;

namespace Lordetec
{
	/// <summary>
	/// Main window: holds a panel for every connected unit, connects and disconnects units,
	/// refreshes them and applies the settings.
	/// </summary>
	public class FMain : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem miFile;
		private System.Windows.Forms.MenuItem miConnect;
		private System.Windows.Forms.MenuItem miSettings;
		private System.Windows.Forms.MenuItem miClose;
		private System.Windows.Forms.StatusBar statusBar;
		private System.Windows.Forms.Timer refreshTimer;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Panels (cntDevice) of the connected units, in the order they are laid out.
		/// </summary>
		private ArrayList devices = new ArrayList();
		/// <summary>
		/// Shown in the title bar and passed to the connecting-progress window.
		/// </summary>
		private string szVersion = typeof(FMain).Assembly.GetName().Version.ToString();

		[STAThread]
		static void Main()
		{
			Application.Run(new FMain());
		}

		/// <summary>
		/// Reads the saved settings and reconnects the units that were connected last time.
		/// </summary>
		public FMain()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Settings_Load must come first, because Localization and the timer interval read
			// constants.bRefreshTime, and only after loading does it hold the saved value.
			Settings_Load();
			Localization();
			Devices_Reconnect();

			// The setting is in seconds and the timer counts milliseconds, so a refresh time of 5
			// gives an interval of 5000.
			refreshTimer.Interval = constants.bRefreshTime * 1000;
			refreshTimer.Enabled = true;
		}

		private void Localization()
		{
			this.Text = TextsMain.szMainTitle + " v" + szVersion;
			miFile.Text = TextsMainMenu.szFile;
			miConnect.Text = TextsConnect.szWindowTitle;
			miSettings.Text = TextsSetings.szWindowTitle;
			miClose.Text = TextsMainMenu.szClose;
			statusBar.Text = String.Format(TextsStatus.szReadingDevice, constants.bRefreshTime);
		}

		/// <summary>
		/// Takes the values that FSettings saves, where present.
		/// </summary>
		private void Settings_Load()
		{
			// Each value that is absent from the registry leaves its constant at the default
			// value.
			object oValue = Application.UserAppDataRegistry.GetValue(constants.RegistryLanguage);
			if (oValue != null)
			{
				constants.bActiveLanguage = Convert.ToByte(oValue);
			}
			oValue = Application.UserAppDataRegistry.GetValue(constants.RegistryRefresh);
			if (oValue != null)
			{
				constants.bRefreshTime = Convert.ToByte(oValue);
			}
			oValue = Application.UserAppDataRegistry.GetValue(constants.RegistryCurrency);
			if (oValue != null)
			{
				constants.szCurrency = Convert.ToString(oValue);
			}
		}

		/// <summary>
		/// Connects the saved "port:address;" pairs; a unit that does not answer is left out.
		/// </summary>
		private void Devices_Reconnect()
		{
			// Convert.ToString turns a missing value into an empty string, so a first run yields
			// no entries and returns before the progress window opens. For example, "1:3;2:5;"
			// yields "1:3" and "2:5".
			string[] szaDevices = Convert.ToString(Application.UserAppDataRegistry.GetValue(constants.RegistryConnectedDev))
				.Split(new char[] {';'}, StringSplitOptions.RemoveEmptyEntries);
			if (szaDevices.Length == 0)
			{
				return;
			}

			FConnectingProgress progress = new FConnectingProgress(szVersion);
			progress.Show();
			// Refresh paints the progress window before the presence checks below hold up the
			// message loop.
			progress.Refresh();
			foreach (string szDevice in szaDevices)
			{
				string[] szaPair = szDevice.Split(':');
				byte bPort = byte.Parse(szaPair[0]);
				byte bAddress = byte.Parse(szaPair[1]);
				if (DeviceRoutines.CheckDevicePresence(bAddress, bPort))
				{
					Device_Add(new cntDevice(bPort, bAddress));
				}
				else
				{
					// Each failure overwrites the status text, so only the last unit that failed
					// to answer stays shown.
					statusBar.Text = String.Format(TextsStatus.szErrorConnecting, bAddress);
				}
			}
			progress.Close();
			// This saves only the panels that were added, so units that did not answer drop out of
			// the saved list.
			Devices_Changed();
		}

		private void Device_Add(cntDevice device)
		{
			// The handler removes the panel from devices when it is disposed, so the list and the
			// saved pairs follow panels that close themselves.
			device.Disposed += new EventHandler(this.device_Disposed);
			devices.Add(device);
			this.Controls.Add(device);
		}

		/// <summary>
		/// Lays the panels out in rows, sizes the window to them and saves the connected pairs.
		/// </summary>
		private void Devices_Changed()
		{
			// Both counts are at least 1, so an empty list still sizes the window for one panel.
			// With a row maximum of 3 and 4 panels, this gives 3 columns, and the next line gives
			// (4 + 2) / 3 = 2 rows.
			int iColumns = Math.Max(1, Math.Min(devices.Count, placeConst.MAX_DEVICES_IN_ROW));
			int iRows = Math.Max(1, (devices.Count + placeConst.MAX_DEVICES_IN_ROW - 1) / placeConst.MAX_DEVICES_IN_ROW);
			string szDevices = "";

			for (int i = 0; i < devices.Count; i++)
			{
				cntDevice device = (cntDevice)devices[i];
				// Panel i goes to column i % MAX_DEVICES_IN_ROW and row i / MAX_DEVICES_IN_ROW.
				// With a row maximum of 3, panel 4 lands in column 1, row 1.
				device.Location = new Point(
					placeConst.SPACE_1X + (i % placeConst.MAX_DEVICES_IN_ROW) * (placeConst.DEVICE_CNT_WIDTH + placeConst.SPACE_1X),
					placeConst.SPACE_1X + (i / placeConst.MAX_DEVICES_IN_ROW) * (placeConst.DEVICE_CNT_HEIGHT + placeConst.SPACE_1X));
				// Uses the same format that Devices_Reconnect parses.
				szDevices += device.Port + ":" + device.Address + ";";
			}
			this.ClientSize = new Size(iColumns * placeConst.APPLICATION_WIDTH, iRows * placeConst.APPLICATION_HEIGHT);

			Application.UserAppDataRegistry.SetValue(constants.RegistryConnectedDev, szDevices);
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
			this.components = new System.ComponentModel.Container();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.miFile = new System.Windows.Forms.MenuItem();
			this.miConnect = new System.Windows.Forms.MenuItem();
			this.miSettings = new System.Windows.Forms.MenuItem();
			this.miClose = new System.Windows.Forms.MenuItem();
			this.statusBar = new System.Windows.Forms.StatusBar();
			this.refreshTimer = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.miFile});
			// 
			// miFile
			// 
			this.miFile.Index = 0;
			this.miFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																				   this.miConnect,
																				   this.miSettings,
																				   this.miClose});
			this.miFile.Text = "Soubor";
			// 
			// miConnect
			// 
			this.miConnect.Index = 0;
			this.miConnect.Text = "Připojit";
			this.miConnect.Click += new System.EventHandler(this.miConnect_Click);
			// 
			// miSettings
			// 
			this.miSettings.Index = 1;
			this.miSettings.Text = "Nastavení";
			this.miSettings.Click += new System.EventHandler(this.miSettings_Click);
			// 
			// miClose
			// 
			this.miClose.Index = 2;
			this.miClose.Text = "Zavřít";
			this.miClose.Click += new System.EventHandler(this.miClose_Click);
			// 
			// statusBar
			// 
			this.statusBar.Location = new System.Drawing.Point(0, 378);
			this.statusBar.Name = "statusBar";
			this.statusBar.Size = new System.Drawing.Size(280, 22);
			this.statusBar.TabIndex = 0;
			// 
			// refreshTimer
			// 
			this.refreshTimer.Tick += new System.EventHandler(this.refreshTimer_Tick);
			// 
			// FMain
			// 
			this.ClientSize = new System.Drawing.Size(280, 400);
			this.Controls.Add(this.statusBar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Menu = this.mainMenu;
			this.Name = "FMain";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "RoN";
			this.ResumeLayout(false);

		}
		#endregion

		private void miConnect_Click(object sender, System.EventArgs e)
		{
			// The limit is checked before the dialog opens, so a full window never shows it.
			if (devices.Count >= placeConst.MAX_CONNECTED_DEVICES)
			{
				MessageBox.Show(TextsCommonErrors.szErrorTooManyDevices, TextsCommonErrors.szError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			using (FConnectDevice dlg = new FConnectDevice(devices))
			{
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					Device_Add(new cntDevice(dlg.GetSelectedPort, dlg.GetSelectedAddress));
					Devices_Changed();
				}
			}
		}

		private void miSettings_Click(object sender, System.EventArgs e)
		{
			using (FSettings dlg = new FSettings())
			{
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					// The main window and each panel take the texts of the language that FSettings
					// may have changed.
					Localization();
					foreach (cntDevice device in devices)
					{
						device.Localization();
					}
					// Takes effect from the next tick, without restarting the timer.
					refreshTimer.Interval = constants.bRefreshTime * 1000;
				}
			}
		}

		private void miClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// A panel disposes itself from its own Disconnect menu; panels disposed with the
		/// window keep their saved pair.
		/// </summary>
		private void device_Disposed(object sender, System.EventArgs e)
		{
			if (!this.Disposing)
			{
				devices.Remove(sender);
				Devices_Changed();
			}
		}

		private void refreshTimer_Tick(object sender, System.EventArgs e)
		{
			foreach (cntDevice device in devices)
			{
				if (device.RefreshEnabled)
				{
					device.Refresh_All();
				}
			}
		}
	}
}
