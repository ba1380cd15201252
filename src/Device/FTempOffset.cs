/*
 * Dialog that reads a temperature offset from a DeviceRoutines object, lets the user edit it in
 * one text box and writes it back. The constructor builds the controls, applies localized captions
 * and loads the current value with Offset_Get. Every edit is range-checked in
 * tbOffset_TextChanged, which is the only place that turns the Save button on or off. Save closes
 * the form with OK only after Offset_Set succeeds; Cancel or Esc closes it without writing.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;

namespace Lordetec.Device
{
    /// <summary>
    /// Represents form class for specifying temperature offset.
    /// </summary>
    public class FTempOffset : System.Windows.Forms.Form
    {
        #region controls declaration and initialization
        /// <summary>
        /// Holds the offset as text and is parsed with Convert.ToSingle, so the current culture's
        /// decimal separator applies.
        /// </summary>
        private System.Windows.Forms.TextBox tbOffset;
        private System.Windows.Forms.Label lblOffset;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnCancel;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Shows an error mark on tbOffset while its text is out of range or not a number.
        /// </summary>
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.StatusBar statusBar;
        private System.Windows.Forms.ToolTip toolTip;
        #endregion controls declaration and initialization

        #region constant and variables declaration and initialization
        /// <summary>
        /// Device whose temperature offset is read and written
        /// </summary>
        private DeviceRoutines device;
        #endregion constant and variables declaration and initialization

        #region Windows Form Designer generated code
        /// <summary>
        /// Constructor of the form class
        /// </summary>
        public FTempOffset(DeviceRoutines device)
        {
            // The controls must exist before Localization and the text assignment below touch
            // them.
            InitializeComponent();
            this.device = device;
            Localization();
            // When this text differs from the empty initial text, assigning it raises TextChanged.
            // The loaded value is then range-checked and Save is enabled or disabled before the
            // form is shown.
            tbOffset.Text = this.device.Offset_Get();
            toolTip.SetToolTip(tbOffset, TextsTipToolHelp.szOffset);
        }

        /// <summary>
        /// Localizing all UI controls with texts defined in the Global.Texts module. 
        /// </summary>
        private void Localization()
        {
            Text = Texts.TextsOffset.szWindowTitle;

            btnCancel.Text = TextsButtons.szCancel;
            btnSave.Text = TextsButtons.szOK;
            lblOffset.Text = Texts.TextsOffset.szOffset;

            statusBar.Text = TextsStatus.szReady;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FTempOffset));
            this.tbOffset = new System.Windows.Forms.TextBox();
            this.lblOffset = new System.Windows.Forms.Label();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.errorProvider = new System.Windows.Forms.ErrorProvider();
            this.statusBar = new System.Windows.Forms.StatusBar();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // tbOffset
            // 
            this.tbOffset.Location = new System.Drawing.Point(136, 8);
            this.tbOffset.MaxLength = 5;
            this.tbOffset.Name = "tbOffset";
            this.tbOffset.Size = new System.Drawing.Size(80, 20);
            this.tbOffset.TabIndex = 0;
            this.tbOffset.Text = "";
            this.tbOffset.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.tbOffset.TextChanged += new System.EventHandler(this.tbOffset_TextChanged);
            // 
            // lblOffset
            // 
            this.lblOffset.Location = new System.Drawing.Point(8, 8);
            this.lblOffset.Name = "lblOffset";
            this.lblOffset.Size = new System.Drawing.Size(128, 16);
            this.lblOffset.TabIndex = 1;
            this.lblOffset.Text = "label1";
            // 
            // btnSave
            // 
            this.btnSave.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnSave.Image = ((System.Drawing.Image)(resources.GetObject("btnSave.Image")));
            this.btnSave.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnSave.Location = new System.Drawing.Point(115, 40);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(109, 26);
            this.btnSave.TabIndex = 2;
            this.btnSave.Text = "save";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Image = ((System.Drawing.Image)(resources.GetObject("btnCancel.Image")));
            this.btnCancel.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnCancel.Location = new System.Drawing.Point(5, 40);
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
            this.statusBar.Location = new System.Drawing.Point(0, 67);
            this.statusBar.Name = "statusBar";
            this.statusBar.Size = new System.Drawing.Size(232, 22);
            this.statusBar.TabIndex = 4;
            this.statusBar.Text = "statusBar";
            // 
            // FTempOffset
            // 
            this.AcceptButton = this.btnSave;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(232, 89);
            this.Controls.Add(this.statusBar);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.lblOffset);
            this.Controls.Add(this.tbOffset);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "FTempOffset";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "FTempOffset";
            this.ResumeLayout(false);

        }
        #endregion

        #region controls event handling
        /// <summary>
        /// Try to save temperature offset value to the miniterm device if valid. If not, return
        /// form back to editing state.
        /// </summary>
        private void btnSave_Click(object sender, System.EventArgs e)
        {
            btnSave.Enabled = false;
            statusBar.Text = TextsStatus.szWriting;

            if (!device.Offset_Set(Convert.ToSingle(tbOffset.Text)))
            {
                btnSave.Enabled = true;
                statusBar.Text = TextsCommonErrors.szErrorUnableToConnect;
                MessageBox.Show(TextsCommonErrors.szErrorUnableToConnect, TextsCommonErrors.szError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // The form's DialogResult has already been set to the button's Cancel value before
                // this handler runs. Resetting it to None keeps the dialog open so the user can
                // retry.
                DialogResult = DialogResult.None;

                return;
            }

            DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// Checks if input data is between allowed range. If not so, imediatelly inform
        /// user, that value is expressed in wrong format.
        /// </summary>
        private void tbOffset_TextChanged(object sender, System.EventArgs e)
        {
            try
            {
                // For any OFFSET_RESOLUTION, minOffset works out to maxOffset minus 25.5, so the
                // accepted window always spans 25.5, which is 255 tenths.
                float maxOffset = (255f - constants.OFFSET_RESOLUTION) / 10f;
                float minOffset = -1 * (25.5f - maxOffset);

                // Empty or non-numeric text makes Convert.ToSingle throw and lands in the catch
                // below, the same as an out-of-range value.
                float Offset = Convert.ToSingle(tbOffset.Text);
                if ((Offset > maxOffset) || (Offset < minOffset))
                    throw new InvalidOperationException();

                errorProvider.SetError(tbOffset, "");
                btnSave.Enabled = true;
            }
            catch
            {
                errorProvider.SetError(tbOffset, TextsCommonErrors.szErrorWrongValue);
                btnSave.Enabled = false;
            }
        }
        #endregion controls event handling
    }
}
