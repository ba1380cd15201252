/*
 * Drives the connect dialog and the settings dialog through their controls and click handlers,
 * then checks the results. The connect test passes in a panel that already holds port 1, address
 * 1, so that pair counts as taken; address 9 never answers. The settings test checks both the
 * static values in constants and what reached the user's registry key.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Lordetec.Device;
using Lordetec.Settings;
using Xunit;

namespace Lordetec.Tests
{
    /// <summary>
    /// The connect and settings dialogs.
    /// </summary>
    public class ConnectAndSettingsTests : BusFixture
    {
        [Fact]
        public void Connect_RefusesRangeTakenPairAndSilentUnit_ClosesOnAnAnsweringOne()
        {
            using (cntDevice panel = new cntDevice(1, 1))
            using (FConnectDevice dlg = new FConnectDevice(new ArrayList { panel }))
            {
                TextBox tbAddress = Get<TextBox>(dlg, "tbAddress");
                StatusBar statusBar = Get<StatusBar>(dlg, "statusBar");
                // 16 is outside the accepted range, so the button is disabled rather than the
                // click failing.
                tbAddress.Text = "16";
                Assert.False(Get<Button>(dlg, "btnConnect").Enabled);

                string[] szaCaptions = new string[2];
                // Port 1, address 1 is already held by the panel passed in, so the click shows an
                // error box and the status bar stays at the ready text.
                tbAddress.Text = "1";
                Answering(delegate { Click(dlg, "btnConnect_Click"); }, f => { szaCaptions[0] = f.Text; f.Close(); });
                Assert.Equal((string)TextsStatus.szReady, statusBar.Text);
                // Address 9 gets no reply, so the status bar names the address. After both
                // failures the dialog still has DialogResult.Cancel.
                tbAddress.Text = "9";
                Answering(delegate { Click(dlg, "btnConnect_Click"); }, f => { szaCaptions[1] = f.Text; f.Close(); });
                Assert.Equal(string.Format(TextsStatus.szErrorConnecting, 9), statusBar.Text);
                Assert.Equal(new string[] { TextsCommonErrors.szError, TextsCommonErrors.szError }, szaCaptions);
                Assert.Equal(DialogResult.Cancel, dlg.DialogResult);

                // Only a free pair whose unit answers closes the dialog with OK and exposes port 1
                // and address 2.
                tbAddress.Text = "2";
                Click(dlg, "btnConnect_Click");
                Assert.Equal(DialogResult.OK, dlg.DialogResult);
                Assert.Equal(1, dlg.GetSelectedPort);
                Assert.Equal(2, dlg.GetSelectedAddress);
            }
        }

        [Fact]
        public void Settings_RefuseShortInterval_SaveStoresTheValues()
        {
            using (FSettings dlg = new FSettings())
            {
                TextBox tbRefresh = Get<TextBox>(dlg, "tbRefresh");
                // A value under the minimum and a non-number both disable Save.
                foreach (string szRefresh in new string[] { "4", "x" })
                {
                    tbRefresh.Text = szRefresh;
                    Assert.False(Get<Button>(dlg, "btnSave").Enabled);
                }
                tbRefresh.Text = "12";
                Assert.True(Get<Button>(dlg, "btnSave").Enabled);
                Get<RadioButton>(dlg, "rbEn").Checked = true;
                Get<TextBox>(dlg, "tbCurrency").Text = "EUR";
                Click(dlg, "btnSave_Click");
            }

            // These checks run after the dialog is disposed, so they show that Save itself stored
            // the values: English as 1 and the interval as a byte.
            Assert.Equal(stLanguages.CULTURE_EN, constants.bActiveLanguage);
            Assert.Equal(12, constants.bRefreshTime);
            Assert.Equal("EUR", constants.szCurrency);
            Assert.Equal(1, Convert.ToByte(Application.UserAppDataRegistry.GetValue(constants.RegistryLanguage)));
            Assert.Equal(12, Convert.ToByte(Application.UserAppDataRegistry.GetValue(constants.RegistryRefresh)));
            Assert.Equal("EUR", Application.UserAppDataRegistry.GetValue(constants.RegistryCurrency));
        }
    }
}
