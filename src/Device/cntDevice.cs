/*
 * A WinForms user control shows one heating meter, chosen by port and bus address: per-section and
 * inlet temperatures, temperature differences and per-section consumption totals, plus a context
 * menu of device actions. The constructor creates a DeviceRoutines for that port and address,
 * subscribes to its refresh event, loads the section captions, reads the sensor count and firmware
 * version, and draws everything once with direct device reads. Later readings also arrive through
 * the refresh event: the handler merges them into the temperatures, consumptions and deltas fields
 * and arms a two-second timer, whose Elapsed handler redraws the labels from those fields.
 * deviceInfo.bSensors is read by every display path: it decides which rows are visible, where the
 * inlet reading sits on older firmware, and the sensor count shown (bSensors - 1). The menu
 * dialogs all work through the same DeviceRoutines instance.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Lordetec.Device.Texts;

namespace Lordetec.Device
{
    /// <summary>
    /// Summary description for cntDevice.
    /// </summary>
    public class cntDevice : System.Windows.Forms.UserControl
    {
		private System.Windows.Forms.GroupBox gbDevice;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.CheckBox chkRefresh;
		/// <summary>
		/// The defaults are replaced by the constructor arguments; both values appear in the group
		/// box title and the wrong-settings error text.
		/// </summary>
		private byte bAddress = 1;
		private byte bPort = 1;
		/// <summary>
		/// Section captions loaded for this address; both refresh methods read indices 0 to 3, so
		/// the array must hold at least four entries.
		/// </summary>
		private string[] szaConsLabels;
		private System.Windows.Forms.Label lblSensCount;
		private System.Windows.Forms.ContextMenu contextMenu;
		private System.Windows.Forms.MenuItem miErase;
		private System.Windows.Forms.MenuItem miLabels;
		private System.Windows.Forms.GroupBox gbElevation;
		private System.Windows.Forms.GroupBox gbTemp;
		private System.Windows.Forms.Label lblSens1;
		private System.Windows.Forms.Label lblSens2;
		private System.Windows.Forms.Label lblSens3;
		private System.Windows.Forms.Label lblSens4;
		private System.Windows.Forms.Label lblCons1;
		private System.Windows.Forms.Label lblCons2;
		private System.Windows.Forms.Label lblCons3;
		private System.Windows.Forms.Label lblCons4;
		private System.Windows.Forms.Label lblTempL1;
		private System.Windows.Forms.Label lblTempL2;
		private System.Windows.Forms.Label lblTempL3;
		private System.Windows.Forms.Label lblTempL4;
		private System.Windows.Forms.Label lblTempL5;
		private System.Windows.Forms.Label lblTemp1;
		private System.Windows.Forms.Label lblTemp2;
		private System.Windows.Forms.Label lblTemp3;
		private System.Windows.Forms.Label lblTemp4;
		private System.Windows.Forms.Label lblTemp5;
		private System.Windows.Forms.MenuItem miAddress;
		private System.Windows.Forms.MenuItem miDisconnect;
		private System.Windows.Forms.Label lblFirmware;
		private System.Windows.Forms.MenuItem miOffset;
		private System.Windows.Forms.Label lblDelta1;
		private System.Windows.Forms.Label lblDelta2;
		private System.Windows.Forms.Label lblDelta3;
		private System.Windows.Forms.Label lblDelta4;
		private System.Windows.Forms.MenuItem miCosts;
		private System.Windows.Forms.MenuItem miSensors;
		/// <summary>
		/// The single channel to the meter; every read, erase and dialog in this control goes
		/// through it.
		/// </summary>
		private DeviceRoutines deviceRoutines = null;
		/// <summary>
		/// Armed by the refresh event handler and disarmed by its own Elapsed handler, so it fires
		/// once per arming. Events arriving while it is pending only update the stored fields, and
		/// the one redraw shows the latest values.
		/// </summary>
		private System.Timers.Timer delayedRefreshTimer;
		public cntDevice.stDeviceInfo deviceInfo = new stDeviceInfo();
		/// <summary>
		/// Raw readings in tenths of a degree, five slots; their order depends on firmware, so read
		/// them only through GetTemperatures.
		/// </summary>
		private int[] temperatures = new int[5];
		/// <summary>
		/// Last four consumption totals; the cost dialog uses them, and new readings are compared
		/// against them to colour changed sections.
		/// </summary>
		private ulong[] consumptions = new ulong[4];
		private System.Windows.Forms.ToolTip toolTip;
		/// <summary>
		/// Last temperature differences, redrawn by the timer.
		/// </summary>
		private float[] deltas = new float[4];

		/// <summary>
		/// The order matters: DeviceRoutines must exist before labels and device info are loaded,
		/// and deviceInfo must be read before Localization, which prints bSensors - 1 (5 sensors
		/// display as 4).
		/// </summary>
		public cntDevice(byte bPort, byte bAddress)
        {
            InitializeComponent();

            // Overrides the 264 x 280 size that InitializeComponent sets.
            this.Size = new System.Drawing.Size(placeConst.DEVICE_CNT_WIDTH, placeConst.DEVICE_CNT_HEIGHT);

			this.bPort = bPort;
			this.bAddress = bAddress;
			this.deviceRoutines = new DeviceRoutines(bPort, bAddress);
			this.deviceRoutines.RefreshEvent_handler += new DeviceRoutines.OnRefresh(this.deviceRoutines_RefreshEvent_handler);

            szaConsLabels = labelsSettingsSaver.LoadLabels(bAddress);
			deviceInfo = this.deviceRoutines.DeviceInfo_Get();
			this.lblFirmware.Text = this.deviceRoutines.DeviceVersion;
			Localization();

			this.toolTip.SetToolTip(chkRefresh, TextsTipToolHelp.szRefresh);

			// An invalid sensor count only produces a warning; construction continues and the
			// first refresh still runs.
			if (CheckDeviceInfo(deviceInfo) == false)
            {
				MessageBox.Show
				(	
					string.Format(TextsCommonErrors.szErrorWrongSensorSett, this.bAddress, this.bPort), 
					TextsCommonErrors.szError, 
					MessageBoxButtons.OK, 
					MessageBoxIcon.Error
				);
			}

			Refresh_All_Immediate();
		}

		/// <summary>
		/// Can be called again to reapply texts; the sensor count line uses the current deviceInfo,
		/// so a count of 0 prints -1.
		/// </summary>
		public void Localization()
		{
			this.gbDevice.Text = String.Format
				(
					TextsDevice.szAddrPort,
					this.bPort.ToString(),
					this.bAddress.ToString()
				);
			this.chkRefresh.Text = TextsDevice.szRefresh;
			this.lblSensCount.Text = String.Format(TextsDevice.szSensCount, this.deviceInfo.bSensors - 1);
			this.miErase.Text = TextsDevice.szMenuEraseCons;
			this.miLabels.Text = TextsDevice.szMenuConsLabels;
			this.miCosts.Text = TextsDevice.szMenuCosts;
			this.miAddress.Text = TextsDevice.szMenuAddress;
			this.miSensors.Text = TextsDevice.szMenuSensors;
			this.gbElevation.Text = TextsDevice.szElevation;
			this.gbTemp.Text = TextsDevice.szTemperatures;
			this.miDisconnect.Text = TextsDevice.szMenuDisconnect;
			this.miOffset.Text = TextsDevice.szMenuOffset;
			this.lblTempL5.Text = TextsDevice.szInputTemp;
		}

        private bool CheckDeviceInfo(stDeviceInfo devInfo)
        {
			// This reads the deviceInfo field, not the devInfo argument. Valid counts are 1 to 5,
			// one inlet sensor plus up to four sections; on older firmware GetTemperatures finds
			// the inlet slot only for these.
			if(deviceInfo.bSensors > 0 && deviceInfo.bSensors < 6)
			{
				return true;
			}
			else
			{
				return false;
			}          
        }

        /// <summary>
        /// Выводит/скрывает поля с температурами в зависимости от того какое количество датчиков подключено.
        /// </summary>
        private void SetControlsState(byte bSensorsCount)
        {
            // The count includes the inlet sensor, so section row n is shown only when bSensors
            // exceeds n: with bSensors = 3, rows 1 and 2 are visible and rows 3 and 4 are hidden.
            // The inlet row is never hidden here.
            lblCons1.Visible = (bSensorsCount > 1);
            lblCons2.Visible = (bSensorsCount > 2);
            lblCons3.Visible = (bSensorsCount > 3);
            lblCons4.Visible = (bSensorsCount > 4);

            lblSens1.Visible = lblCons1.Visible;
            lblSens2.Visible = lblCons2.Visible;
            lblSens3.Visible = lblCons3.Visible;
            lblSens4.Visible = lblCons4.Visible;

            lblTemp1.Visible = lblCons1.Visible;
            lblTemp2.Visible = lblCons2.Visible;
            lblTemp3.Visible = lblCons3.Visible;
            lblTemp4.Visible = lblCons4.Visible;

            lblTempL1.Visible = lblCons1.Visible;
            lblTempL2.Visible = lblCons2.Visible;
            lblTempL3.Visible = lblCons3.Visible;
            lblTempL4.Visible = lblCons4.Visible;

            lblDelta1.Visible = lblCons1.Visible;
            lblDelta2.Visible = lblCons2.Visible;
            lblDelta3.Visible = lblCons3.Visible;
            lblDelta4.Visible = lblCons4.Visible;
        }

        /// <summary>
        /// While the device is timed out, the reading groups and every menu item except Disconnect
        /// are disabled, so the control can still be removed; they are re-enabled on the first
        /// event without a timeout.
        /// </summary>
        private bool CheckTimeout()
        {
            bool bFlag = this.deviceRoutines.Timeout;

			gbElevation.Enabled = !bFlag;
			gbTemp.Enabled = !bFlag;	
			miErase.Enabled = !bFlag;
			miAddress.Enabled = !bFlag;
			miOffset.Enabled = !bFlag;
			miSensors.Enabled = !bFlag;
			miCosts.Enabled = !bFlag;
			miLabels.Enabled = !bFlag;

            return bFlag; 
        }
		
		#region Свойства
        /// <summary>
        /// Возвращает или задает состояние автоматического обновления данных с устройства.
        /// </summary>
        /// <value>True, если включено, False, если выключено.</value>
        public bool RefreshEnabled
        {
            get { return chkRefresh.Checked; }

            set { chkRefresh.Checked = value; }
        }

        /// <summary>
        /// Сетевой адрес данного экземпляра устройства.
        /// </summary>
        public byte Address
        {
            get { return bAddress; }
        }

        /// <summary>
        /// Порт системы (шина или тк) данного экземпляра устройства.
        /// </summary>
        public byte Port
        {
            get { return bPort; }
        }

        /// <summary>
        /// On new firmware slot 0 holds the inlet; the copy moves it last, so readings [inlet, s1,
        /// s2, s3, s4] come back as [s1, s2, s3, s4, inlet], the older layout. Otherwise the stored
        /// array itself is returned.
        /// </summary>
        private int[] Temperatures
        {
            get 
            {
                if (this.deviceRoutines.DeviceVersion_IsNew)
                {
                    int[] buffer = new int[this.temperatures.Length];
                    System.Array.Copy(this.temperatures, 1, buffer, 0, this.temperatures.Length - 1);
                    buffer[this.temperatures.Length - 1] = this.temperatures[0];

                    return buffer;
                }

                return this.temperatures;
            }
        }

        private int GetTemperatures(int index)
        {
            // Callers pass 0 for the inlet and 1 to 4 for sections; new firmware stores readings
            // in that same order, so the index is used unchanged.
            if (this.deviceRoutines.DeviceVersion_IsNew)
            {
                return this.temperatures[index];
            }
            else
            {
                // On older firmware the inlet reading sits after the section readings, at bSensors
                // - 1. With bSensors = 5 it is slot 4, and section n is read from slot n - 1. A count
                // outside 1 to 5 names no slot, so the inlet is shown as a failed reading (32767).
                if (index == 0)
                {
                    if (CheckDeviceInfo(this.deviceInfo) == false)
                    {
                        return 32767;
                    }
                    return this.temperatures[this.deviceInfo.bSensors - 1];
                }

                return this.temperatures[index - 1];
            }
        }

		#endregion

		#region  Температура 

        /// <summary>
        /// Чтение всех разниц с устройства и их обработка.
        /// </summary>
        public void TemperatureDelta_Refresh()
        {
            this.TemperatureDelta_Refresh(this.deviceRoutines.TemperatureDeltas_Get());
        }

        /// <summary>
        /// Обработка результата для вывода разниц температур на экран.
        /// </summary>
		/// <param name="delta"></param>
        public void TemperatureDelta_Refresh(float[] delta)
        {
            // Null or short arrays are ignored, leaving the previous labels and stored deltas in
            // place. Only the first four entries are shown, and the array is kept by reference.
            if (delta != null && delta.Length >= 4)
            {
                this.deltas = delta;

                lblDelta1.Text = delta[0].ToString("0.0") + " Δ°C";
                lblDelta2.Text = delta[1].ToString("0.0") + " Δ°C";
                lblDelta3.Text = delta[2].ToString("0.0") + " Δ°C";
                lblDelta4.Text = delta[3].ToString("0.0") + " Δ°C";
            }
        }

        /// <summary>
        /// Форматирование отображения температуры.
        /// В случае, если температура равна 32767, выведется TextsCommonErrors.szError, иначе температура.
        /// </summary>
		/// <param name="fInput"></param>
		/// <returns></returns>
		private string Temperature_Format(float fInput)
		{
			// 32767 marks a failed reading. Other values are tenths of a degree: 235 becomes "
			// 23.5 °C", with the decimal separator taken from the current culture.
			if(fInput == 32767)
			{
				return TextsCommonErrors.szError;
			}
			else
			{
				return ((float)(fInput / 10d)).ToString(" 0.0") + " °C";
			}
		}
		
		/// <summary>
        /// Проверяет все датчики на попадание полученных значений
        /// температуры в допустимый диапазон, и подкрашиват секции в красный в случае выхода за диапазон.
        /// </summary>
		private void Temperature_OutOfRange_Check()
		{
			// 1ый
			if (this.GetTemperatures(1) <= 200 || this.GetTemperatures(1) >= 1050)
			{
				// Limits are in tenths of a degree, 20.0 and 105.0 °C, and both bounds count as
				// out of range: 200 turns red and 201 stays black. The 32767 failure marker is
				// above 1050, so a failed reading also turns red.
				lblTemp1.ForeColor = Color.Red;
			}
			else
			{
				lblTemp1.ForeColor = Color.Black;
			}
			// 2ой
			if (this.GetTemperatures(2) <= 200 || this.GetTemperatures(2) >= 1050) 
			{
				lblTemp2.ForeColor = Color.Red;
			}
			else
			{
				lblTemp2.ForeColor = Color.Black;
			}
			// 3ий
			if (this.GetTemperatures(3) <= 200 || this.GetTemperatures(3) >= 1050)
			{
				lblTemp3.ForeColor = Color.Red;
			}
			else
			{
				lblTemp3.ForeColor = Color.Black;
			}
			// 4ий
			if (this.GetTemperatures(4) <= 200 || this.GetTemperatures(4) >= 1050)
			{
				lblTemp4.ForeColor = Color.Red;
			}
			else
			{
				lblTemp4.ForeColor = Color.Black;
			}
			// Входная
			if (this.GetTemperatures(0) <= 200 || this.GetTemperatures(0) >= 1050) 
			{
				// The inlet reading (index 0) is shown in the fifth label.
				lblTemp5.ForeColor = Color.Red;
			}
			else
			{
				lblTemp5.ForeColor = Color.Black;
			}
		}
		
		/// <summary>
		/// Выполняет запрос температур со счетчика, и выводит их в текстовые поля
		/// </summary>
		public void Temperatures_Refresh()
		{
			#region НОВОЕ обновление температуры
            // Reads fresh values from the device and passes them to the overload that draws them.
            Temperatures_Refresh(this.deviceRoutines.Temperatures_Get());     
#endregion
		}

		/// <summary>
		/// Выполняет запрос количества сенсоров, и выводит их в текстовые поля
		/// </summary>
		public void Sensors_Refresh()
		{
            // Re-reads the sensor count, for example after the sensor dialog, so that row
            // visibility, inlet lookup and the count line follow the new value.
            deviceInfo = this.deviceRoutines.DeviceInfo_Get();

			this.Refresh_All_Immediate();
		}

		/// <summary>
		/// Выводит в текстовые поля переданные температуры. 
		/// заголовки полей берутся из szaConsLabels.
		/// </summary>
		/// <param name="temperatures"></param>
		public void Temperatures_Refresh(int[] temperatures)
		{
            // Arrays shorter than five are rejected before any label changes.
            if (temperatures == null || temperatures.Length < 5)
            {
                return;
            }

			// Row visibility follows the current sensor count before any text is filled in.
			SetControlsState(this.deviceInfo.bSensors);

			if(this.deviceInfo.bSensors > 0)
			{
				// Row 1's caption is set only when at least one sensor is reported, while the
				// captions for rows 2 to 4 are set every time.
				lblTempL1.Text = this.szaConsLabels[0];
			}
			lblTempL2.Text = this.szaConsLabels[1];
			lblTempL3.Text = this.szaConsLabels[2];
			lblTempL4.Text = this.szaConsLabels[3];

			lblTempL5.Text = TextsDevice.szInputTemp;

			// Must be stored before the lines below, because GetTemperatures reads this field and
			// not the argument.
			this.temperatures = temperatures;

            lblTemp1.Text = Temperature_Format(GetTemperatures(1));
            lblTemp2.Text = Temperature_Format(GetTemperatures(2));
            lblTemp3.Text = Temperature_Format(GetTemperatures(3));
            lblTemp4.Text = Temperature_Format(GetTemperatures(4));
            lblTemp5.Text = Temperature_Format(GetTemperatures(0));

            Temperature_OutOfRange_Check();
		}

		#endregion
		
		#region Потребление
		
		/// <summary>
        /// Выводит на экран результат.
        /// </summary>
		/// <param name="lastConsumption"></param>
		/// <param name="consumption"></param>
		private void ConsumptionChanged_Format(ulong[] consumption, ulong[] lastConsumption)
		{
            // Both arrays need at least four entries. A section turns red when its new total
            // differs from the stored one and black when it is unchanged; the caller passes the
            // stored totals before replacing them.
            if (lastConsumption[0] != consumption[0])
            {
                lblCons1.ForeColor = Color.Red;
            }
            else
            {
                lblCons1.ForeColor = Color.Black;
            }
            //
            if (lastConsumption[1] != consumption[1])
            {
                lblCons2.ForeColor = Color.Red;
            }
            else
            {
                lblCons2.ForeColor = Color.Black;
            }
            //
            if (lastConsumption[2] != consumption[2])
            {
                lblCons3.ForeColor = Color.Red;
            }
            else
            {
                lblCons3.ForeColor = Color.Black;
            }
            //
            if (lastConsumption[3] != consumption[3])
            {
                lblCons4.ForeColor = Color.Red;
            }
            else
            {
                lblCons4.ForeColor = Color.Black;
            }
		}
		
		/// <summary>
		/// Выполняет запрос данных прибора по потреблению на обогрев
		/// </summary>
		public void Consumption_Refresh()
		{
			this.Consumption_Refresh(this.deviceRoutines.Consumption_Get());
		}
		
		/// <summary>
		/// Выполняет выдачу данных на поля
		/// </summary>
		public void Consumption_Refresh(ulong[] consBuffer)
		{
            // Null or short arrays are ignored and the previous totals stay on screen.
            if (consBuffer == null || consBuffer.Length < 4)
            {
                return;
            }

			//Формирование заголовков ответных полей в соответствии с массивом заголовков szaConsLabels
			lblSens1.Text = this.szaConsLabels[0];
			lblSens2.Text = this.szaConsLabels[1];
			lblSens3.Text = this.szaConsLabels[2];
			lblSens4.Text = this.szaConsLabels[3];

            // The format groups digits in threes separated by spaces, and the final 0 makes a zero
            // total print as 0.
            lblCons1.Text = consBuffer[0].ToString("### ### ### ### ### ##0") + "  l°C";
            lblCons2.Text = consBuffer[1].ToString("### ### ### ### ### ##0") + "  l°C";
            lblCons3.Text = consBuffer[2].ToString("### ### ### ### ### ##0") + "  l°C";
            lblCons4.Text = consBuffer[3].ToString("### ### ### ### ### ##0") + "  l°C";

			// Stored after display; the cost dialog and the next change comparison read this
			// array.
			consumptions = consBuffer;
		}
		
		#endregion
		
		
		#region Контекстное меню быстрой навигации
		
		/// <summary>
        /// Стирание значений потребления
        /// выдавая предупреждение, определяя нужность действия и исполняя/не исполняя его
        /// </summary>		
        private void miErase_Click(object sender, System.EventArgs e)
        {
            // The erase runs only after a Yes answer; re-reading right away shows the erased
            // totals without waiting for the next event.
            if (MessageBox.Show(TextsDevice.szEraseDialog, TextsDevice.szMenuEraseCons, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                this.deviceRoutines.Consumptions_Erase();

                this.Consumption_Refresh();
            }
        }
		
		#endregion

        #region Finallizer

		
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The tooltip is registered with components, so it is disposed here together with the
            // container.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code
        /// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.gbDevice = new System.Windows.Forms.GroupBox();
            this.lblFirmware = new System.Windows.Forms.Label();
            this.lblSensCount = new System.Windows.Forms.Label();
            this.chkRefresh = new System.Windows.Forms.CheckBox();
            this.contextMenu = new System.Windows.Forms.ContextMenu();
            this.miErase = new System.Windows.Forms.MenuItem();
            this.miLabels = new System.Windows.Forms.MenuItem();
            this.miCosts = new System.Windows.Forms.MenuItem();
            this.miAddress = new System.Windows.Forms.MenuItem();
            this.miOffset = new System.Windows.Forms.MenuItem();
            this.miSensors = new System.Windows.Forms.MenuItem();
            this.miDisconnect = new System.Windows.Forms.MenuItem();
            this.gbElevation = new System.Windows.Forms.GroupBox();
            this.lblCons4 = new System.Windows.Forms.Label();
            this.lblCons3 = new System.Windows.Forms.Label();
            this.lblCons2 = new System.Windows.Forms.Label();
            this.lblCons1 = new System.Windows.Forms.Label();
            this.lblSens4 = new System.Windows.Forms.Label();
            this.lblSens3 = new System.Windows.Forms.Label();
            this.lblSens2 = new System.Windows.Forms.Label();
            this.lblSens1 = new System.Windows.Forms.Label();
            this.gbTemp = new System.Windows.Forms.GroupBox();
            this.lblDelta4 = new System.Windows.Forms.Label();
            this.lblDelta3 = new System.Windows.Forms.Label();
            this.lblDelta2 = new System.Windows.Forms.Label();
            this.lblDelta1 = new System.Windows.Forms.Label();
            this.lblTemp5 = new System.Windows.Forms.Label();
            this.lblTemp4 = new System.Windows.Forms.Label();
            this.lblTemp3 = new System.Windows.Forms.Label();
            this.lblTemp2 = new System.Windows.Forms.Label();
            this.lblTemp1 = new System.Windows.Forms.Label();
            this.lblTempL5 = new System.Windows.Forms.Label();
            this.lblTempL4 = new System.Windows.Forms.Label();
            this.lblTempL3 = new System.Windows.Forms.Label();
            this.lblTempL2 = new System.Windows.Forms.Label();
            this.lblTempL1 = new System.Windows.Forms.Label();
            this.delayedRefreshTimer = new System.Timers.Timer();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.gbDevice.SuspendLayout();
            this.gbElevation.SuspendLayout();
            this.gbTemp.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.delayedRefreshTimer)).BeginInit();
            this.SuspendLayout();
            // 
            // gbDevice
            // 
            this.gbDevice.Controls.Add(this.lblFirmware);
            this.gbDevice.Controls.Add(this.lblSensCount);
            this.gbDevice.Controls.Add(this.chkRefresh);
            this.gbDevice.Location = new System.Drawing.Point(0, 0);
            this.gbDevice.Name = "gbDevice";
            this.gbDevice.Size = new System.Drawing.Size(256, 64);
            this.gbDevice.TabIndex = 0;
            this.gbDevice.TabStop = false;
            this.gbDevice.Text = "Device";
            // 
            // lblFirmware
            // 
            this.lblFirmware.Location = new System.Drawing.Point(116, 40);
            this.lblFirmware.Name = "lblFirmware";
            this.lblFirmware.Size = new System.Drawing.Size(132, 16);
            this.lblFirmware.TabIndex = 6;
            this.lblFirmware.Text = "Firmware";
            this.lblFirmware.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblSensCount
            // 
            this.lblSensCount.Location = new System.Drawing.Point(8, 40);
            this.lblSensCount.Name = "lblSensCount";
            this.lblSensCount.Size = new System.Drawing.Size(104, 16);
            this.lblSensCount.TabIndex = 5;
            // 
            // chkRefresh
            // 
            this.chkRefresh.Checked = true;
            this.chkRefresh.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkRefresh.Location = new System.Drawing.Point(12, 16);
            this.chkRefresh.Name = "chkRefresh";
            this.chkRefresh.Size = new System.Drawing.Size(96, 16);
            this.chkRefresh.TabIndex = 1;
            this.chkRefresh.Text = "Refresh";
            // 
            // contextMenu
            // 
            this.contextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.miErase,
            this.miLabels,
            this.miCosts,
            this.miAddress,
            this.miOffset,
            this.miSensors,
            this.miDisconnect});
            // 
            // miErase
            // 
            this.miErase.Index = 0;
            this.miErase.Text = "Erase cons";
            this.miErase.Click += new System.EventHandler(this.miErase_Click);
            // 
            // miLabels
            // 
            this.miLabels.Index = 1;
            this.miLabels.Text = "Set labels";
            this.miLabels.Click += new System.EventHandler(this.miLabels_Click);
            // 
            // miCosts
            // 
            this.miCosts.Index = 2;
            this.miCosts.Text = "Costs";
            this.miCosts.Click += new System.EventHandler(this.miCosts_Click);
            // 
            // miAddress
            // 
            this.miAddress.Index = 3;
            this.miAddress.Text = "Address";
            this.miAddress.Click += new System.EventHandler(this.miAddress_Click);
            // 
            // miOffset
            // 
            this.miOffset.Index = 4;
            this.miOffset.Text = "Offset";
            this.miOffset.Click += new System.EventHandler(this.miOffset_Click);
            // 
            // miSensors
            // 
            this.miSensors.Index = 5;
            this.miSensors.Text = "Sensors";
            this.miSensors.Click += new System.EventHandler(this.miSensors_Click);
            // 
            // miDisconnect
            // 
            this.miDisconnect.Index = 6;
            this.miDisconnect.Text = "Disconect";
            this.miDisconnect.Click += new System.EventHandler(this.miDisconnect_Click);
            // 
            // gbElevation
            // 
            this.gbElevation.Controls.Add(this.lblCons4);
            this.gbElevation.Controls.Add(this.lblCons3);
            this.gbElevation.Controls.Add(this.lblCons2);
            this.gbElevation.Controls.Add(this.lblCons1);
            this.gbElevation.Controls.Add(this.lblSens4);
            this.gbElevation.Controls.Add(this.lblSens3);
            this.gbElevation.Controls.Add(this.lblSens2);
            this.gbElevation.Controls.Add(this.lblSens1);
            this.gbElevation.Location = new System.Drawing.Point(0, 64);
            this.gbElevation.Name = "gbElevation";
            this.gbElevation.Size = new System.Drawing.Size(256, 88);
            this.gbElevation.TabIndex = 1;
            this.gbElevation.TabStop = false;
            this.gbElevation.Text = "gbelevation";
            // 
            // lblCons4
            // 
            this.lblCons4.Location = new System.Drawing.Point(120, 64);
            this.lblCons4.Name = "lblCons4";
            this.lblCons4.Size = new System.Drawing.Size(128, 16);
            this.lblCons4.TabIndex = 7;
            this.lblCons4.Text = "label4";
            this.lblCons4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCons3
            // 
            this.lblCons3.Location = new System.Drawing.Point(120, 48);
            this.lblCons3.Name = "lblCons3";
            this.lblCons3.Size = new System.Drawing.Size(128, 16);
            this.lblCons3.TabIndex = 6;
            this.lblCons3.Text = "label3";
            this.lblCons3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCons2
            // 
            this.lblCons2.Location = new System.Drawing.Point(120, 32);
            this.lblCons2.Name = "lblCons2";
            this.lblCons2.Size = new System.Drawing.Size(128, 16);
            this.lblCons2.TabIndex = 5;
            this.lblCons2.Text = "label2";
            this.lblCons2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCons1
            // 
            this.lblCons1.ForeColor = System.Drawing.Color.Black;
            this.lblCons1.Location = new System.Drawing.Point(120, 16);
            this.lblCons1.Name = "lblCons1";
            this.lblCons1.Size = new System.Drawing.Size(128, 16);
            this.lblCons1.TabIndex = 4;
            this.lblCons1.Text = "MMMMMMMMMMMM";
            this.lblCons1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblSens4
            // 
            this.lblSens4.Location = new System.Drawing.Point(8, 64);
            this.lblSens4.Name = "lblSens4";
            this.lblSens4.Size = new System.Drawing.Size(120, 14);
            this.lblSens4.TabIndex = 3;
            this.lblSens4.Text = "label4";
            // 
            // lblSens3
            // 
            this.lblSens3.Location = new System.Drawing.Point(8, 48);
            this.lblSens3.Name = "lblSens3";
            this.lblSens3.Size = new System.Drawing.Size(120, 14);
            this.lblSens3.TabIndex = 2;
            this.lblSens3.Text = "label3";
            // 
            // lblSens2
            // 
            this.lblSens2.Location = new System.Drawing.Point(8, 32);
            this.lblSens2.Name = "lblSens2";
            this.lblSens2.Size = new System.Drawing.Size(120, 14);
            this.lblSens2.TabIndex = 1;
            this.lblSens2.Text = "label2";
            // 
            // lblSens1
            // 
            this.lblSens1.Location = new System.Drawing.Point(8, 16);
            this.lblSens1.Name = "lblSens1";
            this.lblSens1.Size = new System.Drawing.Size(120, 14);
            this.lblSens1.TabIndex = 0;
            this.lblSens1.Text = "MMMMMMMMMMMM";
            // 
            // gbTemp
            // 
            this.gbTemp.Controls.Add(this.lblDelta4);
            this.gbTemp.Controls.Add(this.lblDelta3);
            this.gbTemp.Controls.Add(this.lblDelta2);
            this.gbTemp.Controls.Add(this.lblDelta1);
            this.gbTemp.Controls.Add(this.lblTemp5);
            this.gbTemp.Controls.Add(this.lblTemp4);
            this.gbTemp.Controls.Add(this.lblTemp3);
            this.gbTemp.Controls.Add(this.lblTemp2);
            this.gbTemp.Controls.Add(this.lblTemp1);
            this.gbTemp.Controls.Add(this.lblTempL5);
            this.gbTemp.Controls.Add(this.lblTempL4);
            this.gbTemp.Controls.Add(this.lblTempL3);
            this.gbTemp.Controls.Add(this.lblTempL2);
            this.gbTemp.Controls.Add(this.lblTempL1);
            this.gbTemp.ForeColor = System.Drawing.SystemColors.ControlText;
            this.gbTemp.Location = new System.Drawing.Point(0, 152);
            this.gbTemp.Name = "gbTemp";
            this.gbTemp.Size = new System.Drawing.Size(256, 112);
            this.gbTemp.TabIndex = 2;
            this.gbTemp.TabStop = false;
            this.gbTemp.Text = "groupBox2";
            // 
            // lblDelta4
            // 
            this.lblDelta4.Location = new System.Drawing.Point(124, 68);
            this.lblDelta4.Name = "lblDelta4";
            this.lblDelta4.Size = new System.Drawing.Size(64, 16);
            this.lblDelta4.TabIndex = 19;
            this.lblDelta4.Text = "label4";
            this.lblDelta4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblDelta3
            // 
            this.lblDelta3.Location = new System.Drawing.Point(124, 52);
            this.lblDelta3.Name = "lblDelta3";
            this.lblDelta3.Size = new System.Drawing.Size(64, 16);
            this.lblDelta3.TabIndex = 18;
            this.lblDelta3.Text = "label3";
            this.lblDelta3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblDelta2
            // 
            this.lblDelta2.Location = new System.Drawing.Point(124, 36);
            this.lblDelta2.Name = "lblDelta2";
            this.lblDelta2.Size = new System.Drawing.Size(64, 16);
            this.lblDelta2.TabIndex = 17;
            this.lblDelta2.Text = "label2";
            this.lblDelta2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblDelta1
            // 
            this.lblDelta1.Location = new System.Drawing.Point(124, 20);
            this.lblDelta1.Name = "lblDelta1";
            this.lblDelta1.Size = new System.Drawing.Size(64, 16);
            this.lblDelta1.TabIndex = 16;
            this.lblDelta1.Text = "label1";
            this.lblDelta1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblTemp5
            // 
            this.lblTemp5.Location = new System.Drawing.Point(172, 88);
            this.lblTemp5.Name = "lblTemp5";
            this.lblTemp5.Size = new System.Drawing.Size(76, 16);
            this.lblTemp5.TabIndex = 15;
            this.lblTemp5.Text = "label5";
            this.lblTemp5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblTemp4
            // 
            this.lblTemp4.Location = new System.Drawing.Point(188, 68);
            this.lblTemp4.Name = "lblTemp4";
            this.lblTemp4.Size = new System.Drawing.Size(60, 16);
            this.lblTemp4.TabIndex = 14;
            this.lblTemp4.Text = "label4";
            this.lblTemp4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblTemp3
            // 
            this.lblTemp3.Location = new System.Drawing.Point(188, 52);
            this.lblTemp3.Name = "lblTemp3";
            this.lblTemp3.Size = new System.Drawing.Size(60, 16);
            this.lblTemp3.TabIndex = 13;
            this.lblTemp3.Text = "label3";
            this.lblTemp3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblTemp2
            // 
            this.lblTemp2.Location = new System.Drawing.Point(188, 36);
            this.lblTemp2.Name = "lblTemp2";
            this.lblTemp2.Size = new System.Drawing.Size(60, 16);
            this.lblTemp2.TabIndex = 12;
            this.lblTemp2.Text = "label2";
            this.lblTemp2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblTemp1
            // 
            this.lblTemp1.Location = new System.Drawing.Point(188, 20);
            this.lblTemp1.Name = "lblTemp1";
            this.lblTemp1.Size = new System.Drawing.Size(60, 16);
            this.lblTemp1.TabIndex = 11;
            this.lblTemp1.Text = "label1";
            this.lblTemp1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblTempL5
            // 
            this.lblTempL5.Location = new System.Drawing.Point(4, 88);
            this.lblTempL5.Name = "lblTempL5";
            this.lblTempL5.Size = new System.Drawing.Size(124, 14);
            this.lblTempL5.TabIndex = 10;
            this.lblTempL5.Text = "label5";
            // 
            // lblTempL4
            // 
            this.lblTempL4.Location = new System.Drawing.Point(4, 68);
            this.lblTempL4.Name = "lblTempL4";
            this.lblTempL4.Size = new System.Drawing.Size(120, 14);
            this.lblTempL4.TabIndex = 9;
            this.lblTempL4.Text = "label4";
            // 
            // lblTempL3
            // 
            this.lblTempL3.Location = new System.Drawing.Point(4, 52);
            this.lblTempL3.Name = "lblTempL3";
            this.lblTempL3.Size = new System.Drawing.Size(120, 14);
            this.lblTempL3.TabIndex = 8;
            this.lblTempL3.Text = "label3";
            // 
            // lblTempL2
            // 
            this.lblTempL2.Location = new System.Drawing.Point(4, 36);
            this.lblTempL2.Name = "lblTempL2";
            this.lblTempL2.Size = new System.Drawing.Size(120, 14);
            this.lblTempL2.TabIndex = 7;
            this.lblTempL2.Text = "label2";
            // 
            // lblTempL1
            // 
            this.lblTempL1.Location = new System.Drawing.Point(4, 20);
            this.lblTempL1.Name = "lblTempL1";
            this.lblTempL1.Size = new System.Drawing.Size(120, 14);
            this.lblTempL1.TabIndex = 6;
            this.lblTempL1.Text = "MMMMMMMMMMMM";
            // 
            // delayedRefreshTimer
            // 
            this.delayedRefreshTimer.Interval = 2000;
            this.delayedRefreshTimer.SynchronizingObject = this;
            this.delayedRefreshTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.delayedRefreshTimer_Elapsed);
            // 
            // contextMenu
            // 
            this.ContextMenu = this.contextMenu;
            // 
            // cntDevice
            // 
            this.Controls.Add(this.gbTemp);
            this.Controls.Add(this.gbElevation);
            this.Controls.Add(this.gbDevice);
            this.Name = "cntDevice";
            this.Size = new System.Drawing.Size(264, 280);
            this.gbDevice.ResumeLayout(false);
            this.gbElevation.ResumeLayout(false);
            this.gbTemp.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.delayedRefreshTimer)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		#region меню

		private void miLabels_Click(object sender, System.EventArgs e)
		{
            // The dialog receives the sensor count and address; only on OK do the new captions
            // replace the old ones, and both displays then re-read the device to redraw with them.
            using (FSetLabels fsldlg = new FSetLabels(this.deviceInfo.bSensors, bAddress))
            {
                fsldlg.ShowDialog();

                if (fsldlg.DialogResult == DialogResult.OK)
                {
                    this.szaConsLabels = fsldlg.szaLabels;

                    this.Consumption_Refresh();
                    this.Temperatures_Refresh();
                }
            }			
		}

		private void miCosts_Click(object sender, System.EventArgs e)
		{
            // The cost dialog works on the stored totals and captions; it does not read from the
            // device.
            using (FCosts fcosts = new FCosts(this.consumptions, this.szaConsLabels, this.deviceInfo.bSensors))
            {
                fcosts.ShowDialog();
			}
		}

		private void miAddress_Click(object sender, System.EventArgs e)
		{
			// The address dialog uses the shared DeviceRoutines; this control's bAddress and group
			// box title are left as they were.
			FChangeAddress dlg = new FChangeAddress(deviceRoutines);
			dlg.ShowDialog();
			dlg.Close();
			dlg.Dispose();
		}

		private void miDisconnect_Click(object sender, System.EventArgs e)
		{
			// Disposing the control is the whole disconnect action.
			this.Dispose();
		}

		private void miOffset_Click(object sender, System.EventArgs e)
		{
            // The offset dialog works through the same DeviceRoutines; the displayed readings are
            // not refreshed when it closes.
            using (FTempOffset offsetdlg = new FTempOffset(deviceRoutines))
            {
                offsetdlg.ShowDialog();
            }
		}

		#endregion

		#region timer тики

		/// <summary>
		/// Reads and draws temperatures, differences and consumption directly from the device, one
		/// after another, and does not check for a timeout first.
		/// </summary>
		public void Refresh_All_Immediate()
		{
			Temperatures_Refresh();
			TemperatureDelta_Refresh();
			Consumption_Refresh();
			this.lblSensCount.Text = String.Format(TextsDevice.szSensCount, this.deviceInfo.bSensors - 1);
		}

		public void Refresh_All()
		{
            // Draws nothing itself except the sensor count; reading labels change only through the
            // immediate refresh methods or the timer started by the refresh event handler.
            this.deviceRoutines.RefreshAll();
            this.lblSensCount.Text = String.Format(TextsDevice.szSensCount, this.deviceInfo.bSensors - 1);
		}

        private void deviceRoutines_RefreshEvent_handler(object sender, ulong[] cons, float[] delta, int[] temp)
        {
            // On timeout the stored values are left untouched, so the last good readings stay in
            // the disabled groups.
            if (CheckTimeout())
            {
                return;
            }

            // This has to run before consumptions is overwritten below, so the raw new totals are
            // compared with the previous ones.
            ConsumptionChanged_Format(cons, consumptions);
            // DeviceRoutines combines the previous and new readings; the result replaces the
            // stored array the timer will draw.
            temperatures = this.deviceRoutines.FilterTemperatures(temperatures, temp);
            consumptions = this.deviceRoutines.FilterConsumptions(consumptions, cons);
            deltas = delta;

            // No labels are touched here; the timer's SynchronizingObject is this control, so the
            // redraw runs on the UI thread.
            this.delayedRefreshTimer.Enabled = true;
        }

        private void delayedRefreshTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Disabled first, so each arming produces exactly one redraw; the redraw uses only
            // stored values and does not read from the device.
            this.delayedRefreshTimer.Enabled = false;

            Temperatures_Refresh(this.temperatures);
            Consumption_Refresh(this.consumptions);
            TemperatureDelta_Refresh(this.deltas);
        }
		#endregion

		private void miSensors_Click(object sender, System.EventArgs e)
		{
            FSensorManagementBase dlg;
            // The dialog depends on the firmware major version: 2 gets the old sensor dialog, 3
            // and above get the new one; both share a base type.
            if (this.deviceRoutines.DeviceVersionMajor_Get() < 3)
            {
                dlg = new FSensorManagementOld(deviceRoutines);
            }
            else
            {
                dlg = new FSensorManagementNew(deviceRoutines);
            }
            dlg.ShowDialog();
			dlg.Dispose();

			// After the dialog closes, the sensor count is read again and everything is redrawn.
			Sensors_Refresh();
		}

		/// <summary>
		/// bSensors counts the inlet sensor plus the section sensors; its default of 0 fails
		/// CheckDeviceInfo and hides every section row.
		/// </summary>
		public struct stDeviceInfo
		{
			public byte bSensors;
		}
	}
}
