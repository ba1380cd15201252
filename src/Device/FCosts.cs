/*
 * The form splits an entered overall cost among four meters, shows each meter's share, and can
 * write the shares to a text file. Each share is the meter's consumption weighted by a per-meter
 * coefficient. The constructor stores the inputs, fills the labels and shows zero costs. Changing
 * a coefficient, or entering a valid total, runs btnRecalc_Click, which stores its result in the
 * costs field that the export later reads. The text box handler enables or disables btnRecalc, and
 * btnRecalc_Click returns early while it is disabled, so an invalid total blocks recalculation.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Text;

using Lordetec.Device.Texts;

namespace Lordetec.Device
{
	/// <summary>
	/// Summary description for FCosts.
	/// </summary>
	public class FCosts : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label lblOverallCosts;
		private System.Windows.Forms.TextBox tbOverallCosts;
		private System.Windows.Forms.Label lblName1;
		private System.Windows.Forms.Label lblName2;
		private System.Windows.Forms.Label lblName3;
		private System.Windows.Forms.Label lblName4;
		private System.Windows.Forms.Label lblCost1;
		private System.Windows.Forms.Label lblCost2;
		private System.Windows.Forms.Label lblCost3;
		private System.Windows.Forms.Label lblCost4;
		private System.Windows.Forms.NumericUpDown udCosts1;
		private System.Windows.Forms.NumericUpDown udCosts2;
		private System.Windows.Forms.NumericUpDown udCosts3;
		private System.Windows.Forms.NumericUpDown udCosts4;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Button btnRecalc;
		private System.Windows.Forms.Label lblCons1;
		private System.Windows.Forms.Label lblCons2;
		private System.Windows.Forms.Label lblCons3;
		private System.Windows.Forms.Label lblCons4;
		private System.Windows.Forms.ErrorProvider errorProvider;
		private System.Windows.Forms.GroupBox gbCosts;
		private MainMenu mainMenu;
		private System.Windows.Forms.MenuItem miFile;
		private System.Windows.Forms.MenuItem miExport;
		private System.Windows.Forms.MenuItem miClose;
		private SaveFileDialog dlgSave;

		/// <summary>
		/// The array reference is kept, not copied, so each recalculation reads whatever the array
		/// holds at that moment.
		/// </summary>
		private ulong[] consumption;
		private string[] szaLabels;
		private System.Windows.Forms.Label lblCurrency;
		private System.Windows.Forms.ToolTip toolTip;
		private byte bSensorsCount;
		/// <summary>
		/// Holds the last computed shares; until the first recalculation it is four zeros, and an
		/// export before then writes zeros.
		/// </summary>
		private double[] costs = new double[4];

		/// <summary>
		/// ctor
		/// </summary>
		/// <param name="consumption">list of the flows</param>
		/// <param name="szaLabels">list of the labels</param>
		public FCosts(ulong[] consumption, string[] szaLabels, byte bSensorsCount)
		{
			// Required for Windows Form Designer support
			InitializeComponent();

			// localization of the GUI parts
			Localization();
			
			this.consumption = consumption;
			this.szaLabels = szaLabels;
			this.bSensorsCount = bSensorsCount;

			// Labels are enabled only when bSensorsCount is greater than their index, so a count of
			// n enables the first n - 1 rows.
			SetControlsState(bSensorsCount);
			Labels_Fill(szaLabels);
			Consumption_Fill(consumption);
			// Shows a zero cost in every row without touching the costs field.
			Costs_Fill(new double[5]);

			toolTip.SetToolTip(tbOverallCosts, TextsTipToolHelp.szOverallCost);
			toolTip.SetToolTip(udCosts1, TextsTipToolHelp.szCoef);
			toolTip.SetToolTip(udCosts2, TextsTipToolHelp.szCoef);
			toolTip.SetToolTip(udCosts3, TextsTipToolHelp.szCoef);
			toolTip.SetToolTip(udCosts4, TextsTipToolHelp.szCoef);

		}

		private void Localization()
		{
			this.Text = TextsCosts.szWindowTitle;
			this.btnClose.Text = TextsButtons.szClose;
			this.btnRecalc.Text = TextsCosts.szBtnRecalc;
			this.lblOverallCosts.Text = TextsCosts.szOverallCosts;
			this.gbCosts.Text = TextsCosts.szCosts;
			this.miFile.Text = TextsMainMenu.szFile;
			this.miClose.Text = TextsMainMenu.szClose;
			this.lblCurrency.Text = constants.szCurrency;
		}
		
		/// <summary>
		/// Always reads indexes 0 to 3, so the array needs at least four entries whatever the
		/// sensor count.
		/// </summary>
		private void Labels_Fill(string[] szaLabels)
		{
			lblName1.Text = szaLabels[0];
			lblName2.Text = szaLabels[1];
			lblName3.Text = szaLabels[2];
			lblName4.Text = szaLabels[3];
		}


		/// <summary>
		/// The spaces in the pattern are literal characters that group the integer digits, so
		/// 1234.5 reads as 1 234.50; the decimal separator follows the current culture.
		/// </summary>
		private void Costs_Fill(double[] costs)
		{
			lblCost1.Text = costs[0].ToString("### ### ##0.00") + " " + constants.szCurrency;
			lblCost2.Text = costs[1].ToString("### ### ##0.00") + " " + constants.szCurrency;
			lblCost3.Text = costs[2].ToString("### ### ##0.00") + " " + constants.szCurrency;
			lblCost4.Text = costs[3].ToString("### ### ##0.00") + " " + constants.szCurrency;
		}
		
		private void Consumption_Fill(UInt64[] cons)
		{
			lblCons1.Text = cons[0].ToString("### ### ### ### ##0 ") + TextsDevice.szConsUnit;
			lblCons2.Text = cons[1].ToString("### ### ### ### ##0 ") + TextsDevice.szConsUnit;
			lblCons3.Text = cons[2].ToString("### ### ### ### ##0 ") + TextsDevice.szConsUnit;
			lblCons4.Text = cons[3].ToString("### ### ### ### ##0 ") + TextsDevice.szConsUnit;
		}

		/// <summary>
		/// Only the name, cost and consumption labels change state; the coefficient boxes stay
		/// enabled. A count of 0 or 1 disables every row.
		/// </summary>
		private void SetControlsState(byte bSensorsCount)
		{
			lblName1.Enabled = bSensorsCount > 1;
			lblName2.Enabled = bSensorsCount > 2;
			lblName3.Enabled = bSensorsCount > 3;
			lblName4.Enabled = bSensorsCount > 4;

			lblCost1.Enabled = lblName1.Enabled;
			lblCost2.Enabled = lblName2.Enabled;
			lblCost3.Enabled = lblName3.Enabled;
			lblCost4.Enabled = lblName4.Enabled;

			lblCons1.Enabled = lblName1.Enabled;
			lblCons2.Enabled = lblName2.Enabled;
			lblCons3.Enabled = lblName3.Enabled;
			lblCons4.Enabled = lblName4.Enabled;

		}
		
		private double[] CostCalculation(UInt64[] consumption, uint iCosts)
		{
			// iCosts - overall measuring costs in CZK

			// All four meters always count here, whatever bSensorsCount is, so the caller must pass
			// four consumption values.
			double dSum = consumption[0]*(double)udCosts1.Value + consumption[1]*(double)udCosts2.Value + consumption[2]*(double)udCosts3.Value + consumption[3]*(double)udCosts4.Value;
			// Each share is consumption times coefficient, scaled so the shares add up to the
			// total. Example: consumptions 100 and 300, coefficients 1.00 and 0.50, total 500:
			// dSum = 100 + 150 = 250, dCoef = 2, shares 200 and 300. If every weighted consumption
			// is zero, there is nothing to split by, and every share is zero.
			double dCoef = dSum == 0 ? 0 : iCosts / dSum;
			// The fifth element is never set and stays zero; Costs_Fill and the export read only
			// the first four.
			double[] costs = new double[5] { 0, 0, 0, 0, 0};
			costs[0] = consumption[0] * dCoef * (double)udCosts1.Value;
			costs[1] = consumption[1] * dCoef * (double)udCosts2.Value;
			costs[2] = consumption[2] * dCoef * (double)udCosts3.Value;
			costs[3] = consumption[3] * dCoef * (double)udCosts4.Value;

			return costs;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FCosts));
			this.lblOverallCosts = new System.Windows.Forms.Label();
			this.tbOverallCosts = new System.Windows.Forms.TextBox();
			this.lblName1 = new System.Windows.Forms.Label();
			this.lblName2 = new System.Windows.Forms.Label();
			this.lblName3 = new System.Windows.Forms.Label();
			this.lblName4 = new System.Windows.Forms.Label();
			this.lblCost1 = new System.Windows.Forms.Label();
			this.lblCost2 = new System.Windows.Forms.Label();
			this.lblCost3 = new System.Windows.Forms.Label();
			this.lblCost4 = new System.Windows.Forms.Label();
			this.udCosts1 = new System.Windows.Forms.NumericUpDown();
			this.udCosts2 = new System.Windows.Forms.NumericUpDown();
			this.udCosts3 = new System.Windows.Forms.NumericUpDown();
			this.udCosts4 = new System.Windows.Forms.NumericUpDown();
			this.btnClose = new System.Windows.Forms.Button();
			this.btnRecalc = new System.Windows.Forms.Button();
			this.lblCons1 = new System.Windows.Forms.Label();
			this.lblCons2 = new System.Windows.Forms.Label();
			this.lblCons3 = new System.Windows.Forms.Label();
			this.lblCons4 = new System.Windows.Forms.Label();
			this.gbCosts = new System.Windows.Forms.GroupBox();
			this.errorProvider = new System.Windows.Forms.ErrorProvider();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.miFile = new System.Windows.Forms.MenuItem();
			this.miExport = new System.Windows.Forms.MenuItem();
			this.miClose = new System.Windows.Forms.MenuItem();
			this.dlgSave = new System.Windows.Forms.SaveFileDialog();
			this.lblCurrency = new System.Windows.Forms.Label();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			((System.ComponentModel.ISupportInitialize)(this.udCosts1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udCosts2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udCosts3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udCosts4)).BeginInit();
			this.gbCosts.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblOverallCosts
			// 
			this.lblOverallCosts.Location = new System.Drawing.Point(8, 132);
			this.lblOverallCosts.Name = "lblOverallCosts";
			this.lblOverallCosts.Size = new System.Drawing.Size(88, 16);
			this.lblOverallCosts.TabIndex = 2;
			this.lblOverallCosts.Text = "Celkove naklady";
			// 
			// tbOverallCosts
			// 
			this.tbOverallCosts.Location = new System.Drawing.Point(108, 128);
			this.tbOverallCosts.MaxLength = 8;
			this.tbOverallCosts.Name = "tbOverallCosts";
			this.tbOverallCosts.Size = new System.Drawing.Size(64, 20);
			this.tbOverallCosts.TabIndex = 1;
			this.tbOverallCosts.Text = "1";
			this.tbOverallCosts.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.tbOverallCosts.TextChanged += new System.EventHandler(this.tbOverallCosts_TextChanged);
			// 
			// lblName1
			// 
			this.lblName1.Location = new System.Drawing.Point(8, 20);
			this.lblName1.Name = "lblName1";
			this.lblName1.Size = new System.Drawing.Size(120, 14);
			this.lblName1.TabIndex = 1;
			this.lblName1.Text = "MMMMMMMMMMMM";
			// 
			// lblName2
			// 
			this.lblName2.Location = new System.Drawing.Point(8, 44);
			this.lblName2.Name = "lblName2";
			this.lblName2.Size = new System.Drawing.Size(120, 14);
			this.lblName2.TabIndex = 2;
			this.lblName2.Text = "label2";
			// 
			// lblName3
			// 
			this.lblName3.Location = new System.Drawing.Point(8, 68);
			this.lblName3.Name = "lblName3";
			this.lblName3.Size = new System.Drawing.Size(120, 14);
			this.lblName3.TabIndex = 3;
			this.lblName3.Text = "label3";
			// 
			// lblName4
			// 
			this.lblName4.Location = new System.Drawing.Point(8, 92);
			this.lblName4.Name = "lblName4";
			this.lblName4.Size = new System.Drawing.Size(120, 14);
			this.lblName4.TabIndex = 4;
			this.lblName4.Text = "label4";
			// 
			// lblCost1
			// 
			this.lblCost1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.lblCost1.Location = new System.Drawing.Point(256, 20);
			this.lblCost1.Name = "lblCost1";
			this.lblCost1.Size = new System.Drawing.Size(100, 16);
			this.lblCost1.TabIndex = 6;
			this.lblCost1.Text = "label6";
			this.lblCost1.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblCost2
			// 
			this.lblCost2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.lblCost2.Location = new System.Drawing.Point(256, 44);
			this.lblCost2.Name = "lblCost2";
			this.lblCost2.Size = new System.Drawing.Size(100, 16);
			this.lblCost2.TabIndex = 7;
			this.lblCost2.Text = "label7";
			this.lblCost2.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblCost3
			// 
			this.lblCost3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.lblCost3.Location = new System.Drawing.Point(256, 68);
			this.lblCost3.Name = "lblCost3";
			this.lblCost3.Size = new System.Drawing.Size(100, 16);
			this.lblCost3.TabIndex = 8;
			this.lblCost3.Text = "label8";
			this.lblCost3.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblCost4
			// 
			this.lblCost4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(238)));
			this.lblCost4.Location = new System.Drawing.Point(256, 92);
			this.lblCost4.Name = "lblCost4";
			this.lblCost4.Size = new System.Drawing.Size(100, 16);
			this.lblCost4.TabIndex = 9;
			this.lblCost4.Text = "label9";
			this.lblCost4.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// udCosts1
			// 
			this.udCosts1.DecimalPlaces = 2;
			this.udCosts1.Increment = new System.Decimal(new int[] {
																	   1,
																	   0,
																	   0,
																	   131072});
			this.udCosts1.Location = new System.Drawing.Point(364, 16);
			this.udCosts1.Maximum = new System.Decimal(new int[] {
																	 1,
																	 0,
																	 0,
																	 0});
			this.udCosts1.Name = "udCosts1";
			this.udCosts1.Size = new System.Drawing.Size(48, 20);
			this.udCosts1.TabIndex = 11;
			this.udCosts1.Value = new System.Decimal(new int[] {
																   100,
																   0,
																   0,
																   131072});
			this.udCosts1.ValueChanged += new System.EventHandler(this.btnRecalc_Click);
			// 
			// udCosts2
			// 
			this.udCosts2.DecimalPlaces = 2;
			this.udCosts2.Increment = new System.Decimal(new int[] {
																	   1,
																	   0,
																	   0,
																	   131072});
			this.udCosts2.Location = new System.Drawing.Point(364, 40);
			this.udCosts2.Maximum = new System.Decimal(new int[] {
																	 1,
																	 0,
																	 0,
																	 0});
			this.udCosts2.Name = "udCosts2";
			this.udCosts2.Size = new System.Drawing.Size(48, 20);
			this.udCosts2.TabIndex = 12;
			this.udCosts2.Value = new System.Decimal(new int[] {
																   1,
																   0,
																   0,
																   0});
			this.udCosts2.ValueChanged += new System.EventHandler(this.btnRecalc_Click);
			// 
			// udCosts3
			// 
			this.udCosts3.DecimalPlaces = 2;
			this.udCosts3.Increment = new System.Decimal(new int[] {
																	   1,
																	   0,
																	   0,
																	   131072});
			this.udCosts3.Location = new System.Drawing.Point(364, 64);
			this.udCosts3.Maximum = new System.Decimal(new int[] {
																	 1,
																	 0,
																	 0,
																	 0});
			this.udCosts3.Name = "udCosts3";
			this.udCosts3.Size = new System.Drawing.Size(48, 20);
			this.udCosts3.TabIndex = 13;
			this.udCosts3.Value = new System.Decimal(new int[] {
																   1,
																   0,
																   0,
																   0});
			this.udCosts3.ValueChanged += new System.EventHandler(this.btnRecalc_Click);
			// 
			// udCosts4
			// 
			this.udCosts4.DecimalPlaces = 2;
			this.udCosts4.Increment = new System.Decimal(new int[] {
																	   1,
																	   0,
																	   0,
																	   131072});
			this.udCosts4.Location = new System.Drawing.Point(364, 88);
			this.udCosts4.Maximum = new System.Decimal(new int[] {
																	 1,
																	 0,
																	 0,
																	 0});
			this.udCosts4.Name = "udCosts4";
			this.udCosts4.Size = new System.Drawing.Size(48, 20);
			this.udCosts4.TabIndex = 14;
			this.udCosts4.Value = new System.Decimal(new int[] {
																   1,
																   0,
																   0,
																   0});
			this.udCosts4.ValueChanged += new System.EventHandler(this.btnRecalc_Click);
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Image = ((System.Drawing.Image)(resources.GetObject("btnClose.Image")));
			this.btnClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnClose.Location = new System.Drawing.Point(336, 128);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(88, 26);
			this.btnClose.TabIndex = 16;
			this.btnClose.Text = "btnClose";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// btnRecalc
			// 
			this.btnRecalc.Image = ((System.Drawing.Image)(resources.GetObject("btnRecalc.Image")));
			this.btnRecalc.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
			this.btnRecalc.Location = new System.Drawing.Point(232, 128);
			this.btnRecalc.Name = "btnRecalc";
			this.btnRecalc.Size = new System.Drawing.Size(88, 26);
			this.btnRecalc.TabIndex = 17;
			this.btnRecalc.Text = "Recalculate";
			this.btnRecalc.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btnRecalc.Click += new System.EventHandler(this.btnRecalc_Click);
			// 
			// lblCons1
			// 
			this.lblCons1.Location = new System.Drawing.Point(124, 20);
			this.lblCons1.Name = "lblCons1";
			this.lblCons1.Size = new System.Drawing.Size(124, 16);
			this.lblCons1.TabIndex = 18;
			this.lblCons1.Text = "label1";
			this.lblCons1.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblCons2
			// 
			this.lblCons2.Location = new System.Drawing.Point(124, 44);
			this.lblCons2.Name = "lblCons2";
			this.lblCons2.Size = new System.Drawing.Size(124, 16);
			this.lblCons2.TabIndex = 19;
			this.lblCons2.Text = "label2";
			this.lblCons2.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblCons3
			// 
			this.lblCons3.Location = new System.Drawing.Point(120, 68);
			this.lblCons3.Name = "lblCons3";
			this.lblCons3.Size = new System.Drawing.Size(128, 16);
			this.lblCons3.TabIndex = 20;
			this.lblCons3.Text = "label3";
			this.lblCons3.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblCons4
			// 
			this.lblCons4.Location = new System.Drawing.Point(120, 92);
			this.lblCons4.Name = "lblCons4";
			this.lblCons4.Size = new System.Drawing.Size(128, 16);
			this.lblCons4.TabIndex = 21;
			this.lblCons4.Text = "label4";
			this.lblCons4.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// gbCosts
			// 
			this.gbCosts.Controls.Add(this.lblCons4);
			this.gbCosts.Controls.Add(this.lblName1);
			this.gbCosts.Controls.Add(this.lblCons2);
			this.gbCosts.Controls.Add(this.lblCons1);
			this.gbCosts.Controls.Add(this.lblCons3);
			this.gbCosts.Controls.Add(this.lblName2);
			this.gbCosts.Controls.Add(this.lblName3);
			this.gbCosts.Controls.Add(this.lblName4);
			this.gbCosts.Controls.Add(this.lblCost1);
			this.gbCosts.Controls.Add(this.lblCost2);
			this.gbCosts.Controls.Add(this.lblCost3);
			this.gbCosts.Controls.Add(this.lblCost4);
			this.gbCosts.Controls.Add(this.udCosts1);
			this.gbCosts.Controls.Add(this.udCosts2);
			this.gbCosts.Controls.Add(this.udCosts3);
			this.gbCosts.Controls.Add(this.udCosts4);
			this.gbCosts.Location = new System.Drawing.Point(8, 4);
			this.gbCosts.Name = "gbCosts";
			this.gbCosts.Size = new System.Drawing.Size(420, 116);
			this.gbCosts.TabIndex = 23;
			this.gbCosts.TabStop = false;
			this.gbCosts.Text = "groupBox2";
			// 
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this;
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
																				   this.miExport,
																				   this.miClose});
			this.miFile.Text = "Soubor";
			// 
			// miExport
			// 
			this.miExport.Index = 0;
			this.miExport.Text = "Export...";
			this.miExport.Click += new System.EventHandler(this.miExport_Click);
			// 
			// miClose
			// 
			this.miClose.Index = 1;
			this.miClose.Text = "Zavrit";
			this.miClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// dlgSave
			// 
			this.dlgSave.DefaultExt = "txt";
			this.dlgSave.Filter = "Text files|*.txt|All files|*.*";
			// 
			// lblCurrency
			// 
			this.lblCurrency.Location = new System.Drawing.Point(180, 132);
			this.lblCurrency.Name = "lblCurrency";
			this.lblCurrency.Size = new System.Drawing.Size(44, 16);
			this.lblCurrency.TabIndex = 24;
			this.lblCurrency.Text = "Kc";
			// 
			// FCosts
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(434, 159);
			this.Controls.Add(this.lblCurrency);
			this.Controls.Add(this.gbCosts);
			this.Controls.Add(this.btnRecalc);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.lblOverallCosts);
			this.Controls.Add(this.tbOverallCosts);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.mainMenu;
			this.MinimizeBox = false;
			this.Name = "FCosts";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "FCosts";
			((System.ComponentModel.ISupportInitialize)(this.udCosts1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udCosts2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udCosts3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udCosts4)).EndInit();
			this.gbCosts.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			// The Close menu item uses this handler too.
			this.Close();
		}

		private void btnRecalc_Click(object sender, System.EventArgs e)
		{
			// Each coefficient box calls this handler on every value change; the guard skips
			// recalculation while the total is invalid, where Parse would throw.
			if(!btnRecalc.Enabled)
				return;
			// The new array replaces the costs field, so a later export writes these values.
			costs = CostCalculation(consumption, UInt32.Parse(tbOverallCosts.Text));
			Costs_Fill(costs);
		}

		private void tbOverallCosts_TextChanged(object sender, System.EventArgs e)
		{
			try
			{
				// Parse throws on empty text, non-digits, a minus sign or a value above the uint
				// range; all of these fall into the catch below.
				uint uiCost = uint.Parse(((TextBox)sender).Text);
				if(uiCost>0 && uiCost<=99999999)
				{
					// The button is enabled before the call because btnRecalc_Click returns at
					// once while it is disabled. Without this, fixing an invalid entry would leave
					// stale costs on screen.
					btnRecalc.Enabled = true;
					btnRecalc_Click(this,null);
					errorProvider.SetError((TextBox)sender,"");
				}
				else
				{
					// Throwing sends the value to the same catch as a failed parse. For example,
					// "0" passes Parse, fails the range check, and ends up with the error shown
					// and the button disabled.
					throw new OverflowException("Input values out of range");
				}
			}
			catch
			{
				errorProvider.SetError((TextBox)sender,TextsCosts.szCostError);
				this.btnRecalc.Enabled = false;
			}
		}

		/// <summary>
		/// Overwrites the file rather than appending, and writes it in the iso-8859-2 encoding. Any
		/// exception during writing is reported only through the message box.
		/// </summary>
		private void ExportData(string filename, string[] szLabels, UInt64[] cons, double[] costs, UInt32 uiCost, byte bSensorsCount)
		{
			// export data to the text file
			try
			{
				using (System.IO.StreamWriter sw = new StreamWriter(filename, false, Encoding.GetEncoding("iso-8859-2")))
				{
					// write the header
					sw.WriteLine(TextsCosts.szExportHeader);
					// The day and month names follow the current culture.
					sw.WriteLine(DateTime.Now.ToString("dddd, dd MMMM yyyy HH:mm:ss") + "\t\t"+ TextsCosts.szExportCompany);
					sw.WriteLine();
					sw.WriteLine(TextsCosts.szOverallCosts + ":\t" + uiCost.ToString("0") + " " + constants.szCurrency);
					sw.WriteLine();

					// Only the first bSensorsCount - 1 rows are written, matching the rows enabled by
					// SetControlsState.
					for (byte i = 0; i < bSensorsCount - 1; i++)
					{
						// The label is padded to 20 characters and the consumption with its unit
						// to 10, then each part is tab-separated. A consumption of 1500 gives
						// "1500 " followed by the unit, and the cost is written without digit
						// grouping, such as 12.50.
						string szLine = szLabels[i].PadRight(20) + "\t"
							+ (cons[i].ToString("0 ")+TextsDevice.szConsUnit).PadRight(10) + "\t" 
							+ costs[i].ToString("0.00") + " " + constants.szCurrency;
						sw.WriteLine(szLine);

					}
				}
			}
			catch
			{
				MessageBox.Show(TextsCosts.szExportError, TextsCommonErrors.szError, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void miExport_Click(object sender, System.EventArgs e)
		{
			uint uiCost;
			// The dialog opens first, and nothing is written if it is cancelled or the total is
			// not a uint. TryParse accepts 0 and values above 99999999 that the text box handler
			// rejects. In that case the file shows that total beside the costs from the last
			// successful calculation.
			if(dlgSave.ShowDialog() == DialogResult.OK && UInt32.TryParse(tbOverallCosts.Text, out uiCost))
			{
				ExportData(dlgSave.FileName, szaLabels, consumption, costs, uiCost, bSensorsCount);
			}
		}
		
	}
}
