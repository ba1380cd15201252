/*
 * Opens FMain with saved and newly connected units and checks several things: the panels in its
 * devices list, their layout, and the pairs saved in the registry as "port:address;". It also
 * checks the settings FMain applies and its refresh timer. FMain reads the registry key when it is
 * constructed, so each test writes the key before creating the window.
 */
using System.Collections;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using Lordetec.Device;
using Xunit;

namespace Lordetec.Tests
{
    /// <summary>
    /// FMain joining the panels, the connect and settings dialogs and the saved units.
    /// </summary>
    public class MainWindowTests : BusFixture
    {
        /// <summary>
        /// Reads the string of saved pairs that FMain maintains.
        /// </summary>
        private static string Saved()
        {
            return (string)Application.UserAppDataRegistry.GetValue(constants.RegistryConnectedDev);
        }

        [Fact]
        public void Connect_AddsAPanelForAnAnsweringUnit()
        {
            using (FMain main = new FMain())
            {
                Answering(delegate { Click(main, "miConnect_Click"); },
                    dlg =>
                    {
                        Get<TextBox>(dlg, "tbAddress").Text = "2";
                        Click(dlg, "btnConnect_Click");
                    });

                // The new panel is parented to the main window and its pair is saved.
                cntDevice panel = (cntDevice)Get<ArrayList>(main, "devices")[0];
                Assert.Same(main, panel.Parent);
                Assert.Equal(2, panel.Address);
                Assert.Equal("1:2;", Saved());
            }
        }

        [Fact]
        public void SavedUnits_ReconnectInRows_SilentOneLeftOut_SeventhRefused()
        {
            // Repeated pairs are accepted; only the silent 1:9 is left out, which leaves six
            // panels.
            Application.UserAppDataRegistry.SetValue(constants.RegistryConnectedDev, "1:1;1:9;1:2;1:1;1:2;1:1;1:2;");
            using (FMain main = new FMain())
            {
                ArrayList devices = Get<ArrayList>(main, "devices");
                Assert.Equal(6, devices.Count);
                // Panels sit three to a row, 275 px apart from x = 5 (5, 280, 555), with rows 355
                // px apart from y = 5. The fifth panel is second in row two at (280, 360), and the
                // window grows to 840 × 800.
                Assert.Equal(new Point(555, 5), ((cntDevice)devices[2]).Location);
                Assert.Equal(new Point(280, 360), ((cntDevice)devices[4]).Location);
                Assert.Equal(new Size(840, 800), main.ClientSize);
                Assert.Equal(string.Format(TextsStatus.szErrorConnecting, 9), Get<StatusBar>(main, "statusBar").Text);
                // The silent pair is also dropped from the saved string.
                Assert.Equal("1:1;1:2;1:1;1:2;1:1;1:2;", Saved());

                string szCaption = null;
                // With six panels the connect menu only shows an error and adds nothing.
                Answering(delegate { Click(main, "miConnect_Click"); }, f => { szCaption = f.Text; f.Close(); });
                Assert.Equal((string)TextsCommonErrors.szError, szCaption);
                Assert.Equal(6, devices.Count);
            }
        }

        [Fact]
        public void Disconnect_RemovesThePanelAndItsSavedPair()
        {
            Application.UserAppDataRegistry.SetValue(constants.RegistryConnectedDev, "1:1;1:2;");
            using (FMain main = new FMain())
            {
                ArrayList devices = Get<ArrayList>(main, "devices");
                cntDevice first = (cntDevice)devices[0];
                // Disconnecting removes the panel from the list and the form, moves the remaining
                // one up to (5, 5) and rewrites the saved string. The new string persists after
                // the window is disposed.
                Click(first, "miDisconnect_Click");

                Assert.Single(devices);
                Assert.DoesNotContain(first, main.Controls.Cast<Control>());
                Assert.Equal(new Point(5, 5), ((cntDevice)devices[0]).Location);
                Assert.Equal("1:2;", Saved());
            }
            Assert.Equal("1:2;", Saved());
        }

        [Fact]
        public void Settings_SwitchTextsToEnglish_AndAreReadAtTheNextStart()
        {
            Application.UserAppDataRegistry.SetValue(constants.RegistryConnectedDev, "1:1;");
            using (FMain main = new FMain())
            {
                Answering(delegate { Click(main, "miSettings_Click"); },
                    dlg =>
                    {
                        // Saving switches the menu, status bar and panel texts to English at once
                        // and sets the timer to 30 s × 1000 = 30000 ms.
                        Get<RadioButton>(dlg, "rbEn").Checked = true;
                        Get<TextBox>(dlg, "tbRefresh").Text = "30";
                        Get<TextBox>(dlg, "tbCurrency").Text = "EUR";
                        Click(dlg, "btnSave_Click");
                    });

                Assert.Equal("File", Get<MenuItem>(main, "miFile").Text);
                Assert.Equal("Refresh interval is 30s...", Get<StatusBar>(main, "statusBar").Text);
                Assert.Equal(30000, Get<Timer>(main, "refreshTimer").Interval);
                cntDevice panel = (cntDevice)Get<ArrayList>(main, "devices")[0];
                Assert.Equal("Port: COM1;  Address: 1", Get<GroupBox>(panel, "gbDevice").Text);
            }

            // The statics are set to other values, so the second FMain can only get English, 30
            // and EUR back by reading the registry.
            constants.bActiveLanguage = stLanguages.CULTURE_CZ;
            constants.bRefreshTime = constants.MIN_REFRESH_TIME;
            constants.szCurrency = "Kč";
            using (FMain main = new FMain())
            {
                Assert.Equal(stLanguages.CULTURE_EN, constants.bActiveLanguage);
                Assert.Equal(30, constants.bRefreshTime);
                Assert.Equal("EUR", constants.szCurrency);
                Assert.Equal("Close", Get<MenuItem>(main, "miClose").Text);
            }
        }

        [Fact]
        public void RefreshTick_ReadsTheUnitsAgain()
        {
            Application.UserAppDataRegistry.SetValue(constants.RegistryConnectedDev, "1:1;");
            using (FMain main = new FMain())
            {
                Label lblTemp1 = Get<Label>((cntDevice)Get<ArrayList>(main, "devices")[0], "lblTemp1");
                Assert.Equal(" 52.3 °C", lblTemp1.Text);
                // 0x0230 = 560 tenths, shown as 56.0 °C after the tick. The label changes later,
                // hence WaitFor.
                Poke(0, 0x12, 0x02, 0x30);
                Click(main, "refreshTimer_Tick");
                WaitFor(() => lblTemp1.Text == " 56.0 °C");
            }
        }
    }
}
