/*
 * Builds unit panels for address 1 (newer firmware) and address 2 (older) and checks what their
 * labels show. It also checks how a refresh handles changed, rejected and missing readings, and
 * tests the erase, labels, costs and offset dialogs behind the panel menu. Poke alters registers
 * before or between reads, with index 0 for address 1 and 1 for address 2. Temperatures are
 * big-endian tenths of °C from 0x10, inlet first. Consumptions sit in 8-byte slots from 0x20, each
 * value ending at offset 5 of its slot.
 */
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Lordetec.Device;
using Xunit;

namespace Lordetec.Tests
{
    /// <summary>
    /// A unit panel (cntDevice) and the dialogs of its menu, against the unit stand-in.
    /// </summary>
    public class PanelTests : BusFixture
    {
        /// <summary>
        /// Collects the trimmed texts of the labels named prefix1 to prefixN, so comparisons ignore
        /// the labels' leading padding.
        /// </summary>
        private static string[] Texts(object o, string szPrefix, int iCount)
        {
            string[] szaTexts = new string[iCount];
            for (int i = 0; i < iCount; i++)
            {
                szaTexts[i] = Get<Label>(o, szPrefix + (i + 1)).Text.Trim();
            }
            return szaTexts;
        }

        [Fact]
        public void Panel_ShowsTheUnitReadings_InletByFirmware()
        {
            using (cntDevice panel = new cntDevice(1, 1))
            {
                // The inlet, first in the unit's list (650), appears in lblTemp5 and the circuits
                // in lblTemp1 to 4. Consumptions use a space as thousands separator.
                Assert.Equal("Firmware: v3.1", Get<Label>(panel, "lblFirmware").Text);
                Assert.Equal("Počet okruhů:  4", Get<Label>(panel, "lblSensCount").Text);
                Assert.Equal(new string[] { "123 456  l°C", "98 765  l°C", "54 321  l°C", "2 345  l°C" }, Texts(panel, "lblCons", 4));
                Assert.Equal(new string[] { "52.3 °C", "48.7 °C", "45.1 °C", "41.6 °C", "65.0 °C" }, Texts(panel, "lblTemp", 5));
                Assert.Equal(new string[] { "12.3 Δ°C", "9.8 Δ°C", "7.5 Δ°C", "5.0 Δ°C" }, Texts(panel, "lblDelta", 4));
            }
            using (cntDevice panel = new cntDevice(1, 2))
            {
                // The older unit has three circuits, but its inlet still appears in the fifth
                // label.
                Assert.Equal(new string[] { "55.0 °C", "50.5 °C", "47.0 °C" }, Texts(panel, "lblTemp", 3));
                Assert.Equal("70.0 °C", Get<Label>(panel, "lblTemp5").Text.Trim());
            }
            // A count outside 1 to 5 is reported, and older firmware then has no inlet slot.
            Poke(1, 0x0A, 0);
            string szMessage = null;
            Answering(delegate
                {
                    using (cntDevice panel = new cntDevice(1, 2))
                    {
                        Assert.Equal((string)TextsCommonErrors.szError, Get<Label>(panel, "lblTemp5").Text);
                    }
                },
                error => { szMessage = Get<string>(error, "msgbox_text"); error.Close(); });
            Assert.Equal(string.Format(TextsCommonErrors.szErrorWrongSensorSett, 2, 1), szMessage);
        }

        [Fact]
        public void Panel_MarksTemperaturesOutOfRange()
        {
            // Inlet 32767, circuits 20.0, 20.1, 105.0 and 104.9 °C.
            Poke(0, 0x10, 0x7F, 0xFF, 0x00, 0xC8, 0x00, 0xC9, 0x04, 0x1A, 0x04, 0x19);
            using (cntDevice panel = new cntDevice(1, 1))
            {
                // 20.0 and 105.0 are red, while 20.1 and 104.9 are black. The inlet value 32767 is
                // replaced by the error text.
                Assert.Equal(Color.Red, Get<Label>(panel, "lblTemp1").ForeColor);
                Assert.Equal(Color.Black, Get<Label>(panel, "lblTemp2").ForeColor);
                Assert.Equal(Color.Red, Get<Label>(panel, "lblTemp3").ForeColor);
                Assert.Equal(Color.Black, Get<Label>(panel, "lblTemp4").ForeColor);
                Assert.Equal((string)TextsCommonErrors.szError, Get<Label>(panel, "lblTemp5").Text);
            }
        }

        [Fact]
        public void Refresh_ShowsChanges_KeepsRejectedReadings_GreysASilentUnit()
        {
            using (cntDevice panel = new cntDevice(1, 1))
            {
                // With a handle, as in the main window, the delayed repaint runs on this thread.
                panel.CreateControl();
                // Circuit 1 56.0 °C, circuits 2 to 4 511, -1 and 0 (rejected); consumption 1 up
                // by one, consumptions 2 and 3 0xFFFF and 0xFF (rejected).
                Poke(0, 0x12, 0x02, 0x30, 0x01, 0xFF, 0xFF, 0xFF, 0x00, 0x00);
                // Bytes 00 01 E2 41 at 0x22 to 0x25 give 123457, one more than the 123456 stored
                // before.
                Poke(0, 0x20, 0x00, 0x00, 0x00, 0x01, 0xE2, 0x41, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0xFF, 0xFF);
                Poke(0, 0x30, 0x00, 0x00, 0x00, 0x00, 0x00, 0xFF);
                // Refresh_All returns before the labels change, so each check waits for the
                // repaint.
                panel.Refresh_All();
                WaitFor(() => Get<Label>(panel, "lblTemp1").Text == " 56.0 °C");

                // Circuit 1 takes the new 56.0 while circuits 2 to 4 keep their earlier values,
                // and consumptions 2 and 3 likewise keep theirs.
                Assert.Equal(new string[] { "56.0 °C", "48.7 °C", "45.1 °C", "41.6 °C" }, Texts(panel, "lblTemp", 4));
                Assert.Equal(new string[] { "123 457  l°C", "98 765  l°C", "54 321  l°C", "2 345  l°C" }, Texts(panel, "lblCons", 4));
                Assert.Equal(Color.Red, Get<Label>(panel, "lblCons1").ForeColor);
                Assert.Equal(Color.Black, Get<Label>(panel, "lblCons4").ForeColor);

                // 0x90 moves the unit to the silent address 9, and the refresh then disables its
                // menu item and groups.
                Poke(0, 0x00, 0x90);
                panel.Refresh_All();
                WaitFor(() => !Get<MenuItem>(panel, "miErase").Enabled);
                Assert.False(Get<GroupBox>(panel, "gbTemp").Enabled);
            }
        }

        [Fact]
        public void Refresh_OfASilentUnitAskedFasterThanItEnds_LeavesTheBusToTheOthers()
        {
            // The shared communication settings are shortened so a request to a silent unit ends
            // quickly. The finally block restores them for other tests.
            byte bTimeout = commConstants.bCommunicationTimeout;
            byte bRetransmit = commConstants.bCommunicationRetransmit;
            commConstants.bCommunicationTimeout = 4;
            commConstants.bCommunicationRetransmit = 0;
            try
            {
                using (cntDevice panel = new cntDevice(1, 2))
                {
                    panel.CreateControl();
                    Poke(1, 0x00, 0x90);
                    // Two refreshes 50 ms apart on a silent unit; the refresh thread must still
                    // end within 20 s.
                    panel.Refresh_All();
                    Thread.Sleep(50);
                    panel.Refresh_All();
                    Assert.True(Get<Thread>(Get<DeviceRoutines>(panel, "deviceRoutines"), "refreshThread").Join(20000));

                    int[] iaTemps = null;
                    // A read of address 1 from another thread must then complete and return the
                    // inlet 650, so the bus is still usable.
                    Thread reader = new Thread(delegate() { iaTemps = new DeviceRoutines(1, 1).Temperatures_Get(); });
                    reader.IsBackground = true;
                    reader.Start();
                    Assert.True(reader.Join(20000));
                    Assert.Equal(650, iaTemps[0]);
                }
            }
            finally
            {
                commConstants.bCommunicationTimeout = bTimeout;
                commConstants.bCommunicationRetransmit = bRetransmit;
            }
        }

        [Fact]
        public void Erase_YesZeroesTheRegisters_NoLeavesThem()
        {
            using (cntDevice panel = new cntDevice(1, 1))
            {
                // No leaves the low byte of 123456 (0x40 at 0x25) in place. Yes zeroes all 32
                // bytes, and the panel then shows 0.
                Answering(delegate { Click(panel, "miErase_Click"); }, f => f.DialogResult = DialogResult.No);
                Assert.Equal(0x40, Memory(0)[0x25]);

                Answering(delegate { Click(panel, "miErase_Click"); }, f => f.DialogResult = DialogResult.Yes);
                Assert.Equal(new byte[32], Memory(0, 0x20, 32));
                Assert.Equal("0  l°C", Texts(panel, "lblCons", 1)[0]);
            }
        }

        [Fact]
        public void Labels_ShowStored_RefuseEmpty_SavePerAddress_ShowOnPanel()
        {
            // Labels are stored per address, so address 2 keeps its default text.
            labelsSettingsSaver.SaveLabels(new string[] { "Kuchyň", "Obývák", "Ložnice", "Koupelna", "Sklep" }, 1);
            using (cntDevice panel = new cntDevice(1, 1))
            {
                Answering(delegate { Click(panel, "miLabels_Click"); },
                    dlg =>
                    {
                        TextBox tbSensor2 = Get<TextBox>(dlg, "tbSensor2");
                        Assert.Equal("Obývák", tbSensor2.Text);
                        // The fourth box is enabled for the unit with five sensors.
                        Assert.True(Get<TextBox>(dlg, "tbSensor4").Enabled);
                        // An empty label disables Save and sets the label error.
                        tbSensor2.Text = "";
                        Assert.False(Get<Button>(dlg, "btnSave").Enabled);
                        Assert.Equal((string)Device.Texts.TextsLabels.szLabelError, Get<ErrorProvider>(dlg, "errorProvider").GetError(tbSensor2));
                        tbSensor2.Text = "Pokoj";
                        Click(dlg, "btnSave_Click");
                    });

                // The saved label appears in both the consumption and the temperature rows of the
                // panel.
                Assert.Equal("Pokoj", Get<Label>(panel, "lblSens2").Text);
                Assert.Equal("Pokoj", Get<Label>(panel, "lblTempL2").Text);
            }
            Assert.Equal("Pokoj", labelsSettingsSaver.LoadLabels(1)[1]);
            Assert.Equal("Senzor 2 ", labelsSettingsSaver.LoadLabels(2)[1]);

            // With the arguments 3 and 2, the second box is enabled and the third is not.
            using (FSetLabels dlg = new FSetLabels(3, 2))
            {
                Assert.True(Get<TextBox>(dlg, "tbSensor2").Enabled);
                Assert.False(Get<TextBox>(dlg, "tbSensor3").Enabled);
            }
        }

        [Fact]
        public void Costs_SplitByConsumptionTimesCoefficient_RefuseBadTotal_Export()
        {
            // Consumptions 100, 300, 0 and 0.
            Poke(0, 0x20, new byte[32]);
            // Writes 100 to the last byte of slot 1 and 0x012C = 300 to the end of slot 2.
            Poke(0, 0x25, 100);
            Poke(0, 0x2C, 0x01, 0x2C);
            string szFile = Path.GetTempFileName();
            using (cntDevice panel = new cntDevice(1, 1))
            {
                Answering(delegate { Click(panel, "miCosts_Click"); },
                    dlg =>
                    {
                        TextBox tbOverallCosts = Get<TextBox>(dlg, "tbOverallCosts");
                        Get<NumericUpDown>(dlg, "udCosts2").Value = 0.5m;
                        // With the first coefficient at 1, the weights are 100 × 1 + 300 × 0.5 =
                        // 250. The costs are then 500 × 100 / 250 = 200 and 500 × 150 / 250 = 300.
                        tbOverallCosts.Text = "500";
                        Assert.Equal(new string[] { "200.00 Kč", "300.00 Kč" }, Texts(dlg, "lblCost", 2));
                        // ExportData is given the dialog's current labels, consumptions and costs,
                        // so the file matches what the dialog shows.
                        Call(dlg, "ExportData", szFile, Get<string[]>(dlg, "szaLabels"), Get<ulong[]>(dlg, "consumption"),
                            Get<double[]>(dlg, "costs"), 500u, (byte)5);

                        // A zero total and a non-number both disable Recalc and set the cost
                        // error.
                        foreach (string szCost in new string[] { "0", "abc" })
                        {
                            tbOverallCosts.Text = szCost;
                            Assert.False(Get<Button>(dlg, "btnRecalc").Enabled);
                            Assert.Equal((string)Device.Texts.TextsCosts.szCostError, Get<ErrorProvider>(dlg, "errorProvider").GetError(tbOverallCosts));
                        }
                        dlg.Close();
                    });
            }

            // The file is read back as ISO-8859-2 so its Czech characters compare.
            string[] szaLines = File.ReadAllLines(szFile, Encoding.GetEncoding("iso-8859-2"));
            Assert.Equal(" ---------------------------- Přehled nákladů ----------------------------", szaLines[0]);
            Assert.Equal("Celkové náklady:\t500 Kč", szaLines[3]);
            Assert.Equal(9, szaLines.Length);
            // Sensor 2's row holds the padded label, its consumption of 300 and its 300.00 share.
            Assert.Equal("Senzor 2            \t300 l°C   \t300.00 Kč", szaLines[6]);
        }

        [Fact]
        public void Offset_ShowsTheUnitValue_RefusesOutOfRange_OkWritesIt()
        {
            using (cntDevice panel = new cntDevice(1, 1))
            {
                Answering(delegate { Click(panel, "miOffset_Click"); },
                    dlg =>
                    {
                        TextBox tbOffset = Get<TextBox>(dlg, "tbOffset");
                        // The box starts with the offset read from the unit.
                        Assert.Equal("2.5", tbOffset.Text);
                        // 5.6 and -20.1 fall outside the accepted range, while -20 is accepted.
                        tbOffset.Text = "5.6";
                        Assert.False(Get<Button>(dlg, "btnSave").Enabled);
                        tbOffset.Text = "-20.1";
                        Assert.False(Get<Button>(dlg, "btnSave").Enabled);
                        tbOffset.Text = "-20";
                        Assert.True(Get<Button>(dlg, "btnSave").Enabled);
                        Click(dlg, "btnSave_Click");
                    });
            }
            // -20 is written as 0 at 0x08, following the same (offset + 20) × 10 rule that turned
            // -1.5 into 185.
            Assert.Equal(0, Memory(0)[0x08]);
        }
    }
}
