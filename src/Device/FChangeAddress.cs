/*
 * Shows the bus address read from the device and lets the user enter a new one. Every edit of the
 * text box is validated, and Save is enabled only for a byte below
 * commConstants.ADDRESS_BROADCAST. Save writes the address with DeviceAddress_Set. On success the
 * dialog closes with OK; on failure it stays open and shows an error. The constructor must create
 * the controls first, because each later step uses them.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Lordetec.Device
{
    /// <summary>
    /// Represents form class for changing the bus address of the unit.
    /// </summary>
    public class FChangeAddress : System.Windows.Forms.Form
    {
        #region controls declaration and initialization
        private System.Windows.Forms.Label lblCurrentAddr;
        private System.Windows.Forms.Label lblAddress;
        private System.Windows.Forms.Label lblNewAddr;
        /// <summary>
        /// MaxLength 2 limits typed input to two characters, so byte.Parse never sees more than two
        /// digits.
        /// </summary>
        private System.Windows.Forms.TextBox tbNewAddr;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnCancel;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.StatusBar statusBar;
        private System.Windows.Forms.ToolTip toolTip;
        #endregion controls declaration and initialization

        #region constant and variables declaration and initialization
        /// <summary>
        /// Device whose bus address is read and written
        /// </summary>
        private DeviceRoutines device;
        #endregion constant and variables declaration and initialization

        #region Windows Form Designer generated code
        /// <summary>
        /// Constructor of the form class
        /// </summary>
        public FChangeAddress(DeviceRoutines device)
        {
            // This must come first: it creates every control and hooks up TextChanged, and the
            // steps below use both.
            InitializeComponent();
            this.device = device;
            Localization();
            // Assigning Text raises tbNewAddr_TextChanged, so btnSave starts enabled or disabled
            // to match the address read from the device.
            lblAddress.Text = this.device.DeviceAddress_Get().ToString();
            tbNewAddr.Text = lblAddress.Text;
            toolTip.SetToolTip(tbNewAddr, TextsTipToolHelp.szAddress);
        }

        /// <summary>
        /// Localizing all UI controls with texts defined in the Global.Texts module. 
        /// </summary>
        private void Localization()
        {
            Text = Texts.TextsAddress.szWindowTitle;

            btnCancel.Text = TextsButtons.szCancel;
            btnSave.Text = TextsButtons.szSave;
            lblCurrentAddr.Text = Texts.TextsAddress.szCurrentAddr;
            lblNewAddr.Text = Texts.TextsAddress.szNewAddr;

            statusBar.Text = TextsStatus.szReady;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The tooltip is created with this container, so disposing the container disposes
                // the tooltip too.
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblCurrentAddr = new System.Windows.Forms.Label();
            this.lblAddress = new System.Windows.Forms.Label();
            this.lblNewAddr = new System.Windows.Forms.Label();
            this.tbNewAddr = new System.Windows.Forms.TextBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.errorProvider = new System.Windows.Forms.ErrorProvider();
            this.statusBar = new System.Windows.Forms.StatusBar();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // lblCurrentAddr
            // 
            this.lblCurrentAddr.Location = new System.Drawing.Point(8, 8);
            this.lblCurrentAddr.Name = "lblCurrentAddr";
            this.lblCurrentAddr.Size = new System.Drawing.Size(128, 16);
            this.lblCurrentAddr.TabIndex = 4;
            this.lblCurrentAddr.Text = "label1";
            // 
            // lblAddress
            // 
            this.lblAddress.Location = new System.Drawing.Point(136, 8);
            this.lblAddress.Name = "lblAddress";
            this.lblAddress.Size = new System.Drawing.Size(80, 16);
            this.lblAddress.TabIndex = 5;
            this.lblAddress.Text = "0";
            this.lblAddress.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblNewAddr
            // 
            this.lblNewAddr.Location = new System.Drawing.Point(8, 36);
            this.lblNewAddr.Name = "lblNewAddr";
            this.lblNewAddr.Size = new System.Drawing.Size(128, 16);
            this.lblNewAddr.TabIndex = 1;
            this.lblNewAddr.Text = "label2";
            // 
            // tbNewAddr
            // 
            this.tbNewAddr.Location = new System.Drawing.Point(136, 32);
            this.tbNewAddr.MaxLength = 2;
            this.tbNewAddr.Name = "tbNewAddr";
            this.tbNewAddr.Size = new System.Drawing.Size(80, 20);
            this.tbNewAddr.TabIndex = 0;
            this.tbNewAddr.Text = "";
            this.tbNewAddr.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.tbNewAddr.TextChanged += new System.EventHandler(this.tbNewAddr_TextChanged);
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(115, 64);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(109, 26);
            this.btnSave.TabIndex = 2;
            this.btnSave.Text = "save";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(5, 64);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(110, 26);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "cancel";
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // statusBar
            // 
            this.statusBar.Location = new System.Drawing.Point(0, 91);
            this.statusBar.Name = "statusBar";
            this.statusBar.Size = new System.Drawing.Size(232, 22);
            this.statusBar.TabIndex = 6;
            this.statusBar.Text = "statusBar";
            // 
            // FChangeAddress
            // 
            this.AcceptButton = this.btnSave;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(232, 113);
            this.Controls.Add(this.statusBar);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.tbNewAddr);
            this.Controls.Add(this.lblNewAddr);
            this.Controls.Add(this.lblAddress);
            this.Controls.Add(this.lblCurrentAddr);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "FChangeAddress";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "FChangeAddress";
            this.ResumeLayout(false);

        }
        #endregion

        #region controls event handling
        /// <summary>
        /// Try to write the new address to the device. If it fails, return form back to
        /// editing state.
        /// </summary>
        private void btnSave_Click(object sender, System.EventArgs e)
        {
            // Save stays disabled while the write runs and after a success; only the failure
            // branch turns it back on.
            btnSave.Enabled = false;
            statusBar.Text = TextsStatus.szWriting;

            // Parse gets only text that tbNewAddr_TextChanged already accepted, because Save is
            // enabled only in that case.
            if (!device.DeviceAddress_Set(byte.Parse(tbNewAddr.Text)))
            {
                btnSave.Enabled = true;
                statusBar.Text = TextsCommonErrors.szErrorUnableToConnect;
                MessageBox.Show(TextsCommonErrors.szErrorUnableToConnect, TextsCommonErrors.szError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // On a modal form, None cancels the close that setting DialogResult would cause,
                // so the user can retry or cancel.
                DialogResult = DialogResult.None;

                return;
            }

            // Setting OK closes the modal dialog and returns OK to ShowDialog.
            DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// Checks if the new address is in the range the device takes: 0 to 14, because 15 is
        /// the broadcast address.
        /// </summary>
        private void tbNewAddr_TextChanged(object sender, System.EventArgs e)
        {
            try
            {
                // Parse throws for empty, non-numeric or out-of-range text. For example, "" and
                // "-1" both land in the catch, while "7" goes on to the range check.
                byte bNewAddr = byte.Parse(tbNewAddr.Text);
                // Addresses at or above the broadcast value are sent to the same catch, so every
                // refusal is handled in one place.
                if (bNewAddr >= commConstants.ADDRESS_BROADCAST)
                    throw new InvalidOperationException();

                // An empty message removes the error icon left by an earlier invalid entry.
                errorProvider.SetError(tbNewAddr, "");
                btnSave.Enabled = true;
            }
            catch
            {
                errorProvider.SetError(tbNewAddr, TextsCommonErrors.szErrorWrongValue);
                btnSave.Enabled = false;
            }
        }
        #endregion controls event handling
    }
}
