/*
 * Exercises the change-address dialog and both sensor management dialogs; a panel's Sensors menu
 * picks the older form for address 2 and the newer one for address 1. Each test sets text boxes,
 * calls click handlers directly and answers any message box through Answering. It then checks
 * registers with Memory: index 0 is address 1 and index 1 is address 2.
 */
using System.Windows.Forms;
using Lordetec.Device;
using Xunit;

namespace Lordetec.Tests
{
    /// <summary>
    /// The address and sensors management dialogs that a unit panel opens.
    /// </summary>
    public class DialogTests : BusFixture
    {
        [Fact]
        public void ChangeAddress_RefusesOutOfRange_AndSaveReachesTheUnit()
        {
            using (FChangeAddress dlg = new FChangeAddress(new DeviceRoutines(1, 1)))
            {
                TextBox tbNewAddr = Get<TextBox>(dlg, "tbNewAddr");
                // The label shows the unit's current address.
                Assert.Equal("1", Get<Label>(dlg, "lblAddress").Text);
                // 15 is out of range, so Save is disabled and the error provider marks the box. 14
                // is accepted.
                tbNewAddr.Text = "15";
                Assert.False(Get<Button>(dlg, "btnSave").Enabled);
                Assert.Equal((string)TextsCommonErrors.szErrorWrongValue, Get<ErrorProvider>(dlg, "errorProvider").GetError(tbNewAddr));
                tbNewAddr.Text = "14";
                Assert.True(Get<Button>(dlg, "btnSave").Enabled);

                // Saving 14 writes 0xE0 to register 0, which puts the address in the high nibble.
                Click(dlg, "btnSave_Click");
                Assert.Equal(DialogResult.OK, dlg.DialogResult);
                Assert.Equal(0xE0, Memory(0)[0]);
            }
        }

        [Fact]
        public void ChangeAddress_SilentUnit_ReportsAndStaysOpen()
        {
            using (FChangeAddress dlg = new FChangeAddress(new DeviceRoutines(1, 9)))
            {
                string szCaption = null;
                // The save fails on the silent unit at address 9 and shows an error box.
                // DialogResult stays None, so the dialog remains open.
                Answering(delegate { Click(dlg, "btnSave_Click"); }, f => { szCaption = f.Text; f.Close(); });
                Assert.Equal((string)TextsCommonErrors.szError, szCaption);
                Assert.Equal(DialogResult.None, dlg.DialogResult);
            }
        }

        [Fact]
        public void Sensors_FromPanel_OldFirmwareShowsUnitIds_SaveWritesIdsCountAndErases()
        {
            using (cntDevice panel = new cntDevice(1, 2))
            {
                string szFirst = null;
                // The first handler receives the sensor dialog. The second receives the
                // confirmation its save raises and answers Yes.
                Answering(delegate { Click(panel, "miSensors_Click"); },
                    dlg =>
                    {
                        Assert.IsType<FSensorManagementOld>(dlg);
                        szFirst = Get<TextBox>(dlg, "tbSensor1").Text;
                        // Zeroing sensor 4's ID clears its last byte at 0x6F, drops the count
                        // register 0x0A to 3 and erases the consumptions from 0x20.
                        Get<TextBox>(dlg, "tbSensor4").Text = "00 00 00 00 00 00 00 00";
                        Click(dlg, "btnSave_Click");
                    },
                    confirm => confirm.DialogResult = DialogResult.Yes);

                Assert.Equal("00 00 00 00 00 00 00 01", szFirst);
                Assert.Equal(0, Memory(1)[0x6F]);
                Assert.Equal(3, Memory(1)[0x0A]);
                Assert.Equal(new byte[32], Memory(1, 0x20, 32));
                // The panel's own copy of the unit info is updated to the new count as well.
                cntDevice.stDeviceInfo info = panel.deviceInfo;
                Assert.Equal(3, info.bSensors);
            }
        }

        [Fact]
        public void Sensors_FallingOrderOnNewFirmware_OrMalformedId_IsRefused()
        {
            // The message box's text, as Mono's message box form holds it.
            string[] szaMessages = new string[3];
            using (cntDevice panel = new cntDevice(1, 1))
            {
                // Two error boxes are expected while the dialog is open: one for the malformed ID
                // and one for the falling order.
                Answering(delegate { Click(panel, "miSensors_Click"); },
                    dlg =>
                    {
                        Assert.IsType<FSensorManagementNew>(dlg);
                        TextBox tbSensor1 = Get<TextBox>(dlg, "tbSensor1");
                        string szId1 = tbSensor1.Text;
                        tbSensor1.Text = "zz";
                        Click(dlg, "btnSave_Click");
                        tbSensor1.Text = szId1;
                        // Giving sensor 3 ID 1 puts it below sensor 2's ID 2, which the newer
                        // dialog refuses.
                        Get<TextBox>(dlg, "tbSensor3").Text = "00 00 00 00 00 00 00 01";
                        Click(dlg, "btnSave_Click");
                        dlg.Close();
                    },
                    error => { szaMessages[0] = Get<string>(error, "msgbox_text"); error.Close(); },
                    error => { szaMessages[1] = Get<string>(error, "msgbox_text"); error.Close(); });
            }
            using (FSensorManagementOld dlg = new FSensorManagementOld(new DeviceRoutines(1, 2)))
            {
                // A missing space between the last two bytes breaks the spaced-pairs format, and
                // the older dialog refuses it too.
                Get<TextBox>(dlg, "tbSensor2").Text = "00 00 00 00 00 00 0002";
                Answering(delegate { Click(dlg, "btnSave_Click"); }, error => { szaMessages[2] = Get<string>(error, "msgbox_text"); error.Close(); });
                Assert.NotEqual(DialogResult.OK, dlg.DialogResult);
            }

            string szFormat = Device.Texts.TextsSensorManagement.szIDFormatError;
            Assert.Equal(new string[] { szFormat, Device.Texts.TextsSensorManagement.szIDOrderError, szFormat }, szaMessages);
            // Nothing was written: sensor 3's ID still ends in 3 at 0x67 on address 1, and sensor
            // 2's still ends in 2 at 0x5F on address 2.
            Assert.Equal(3, Memory(0)[0x67]);
            Assert.Equal(2, Memory(1)[0x5F]);
        }
    }
}
