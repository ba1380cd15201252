using System;
using System.Windows.Forms;

namespace Lordetec.Device
{
    /// <summary>
    /// Accessories class to save and load sensors labels. Data is stored in the computer
    /// registry. Data _may not be saved (in case of readonly registry access), therefore
    /// default labels are used in such case.
    /// </summary>
    public class labelsSettingsSaver
    {
        #region constants and variables declaration and initialization
        /// <summary>
        /// String contains key name used in the registry to store data
        /// </summary>
        private static readonly string szRegKey_Label = "Label";
        #endregion constants and variables declaration and initialization

        #region public members definition
        /// <summary>
        /// Retrieves default expession of sensors labels 
        /// </summary>
        /// <returns>Returns array of default sensor label names</returns>
        public static string[] GetDefaultValues()
        {
            // Five slots; LoadLabels and SaveLabels loop over the same count, so all three must
            // change together.
            string[] defSensorLabels = new string[5];

            for (byte i = 0; i < 5; i++)
            {
                // Labels are numbered from 1, so slot 0 gets "Sensor 1 ". The trailing space in
                // szSensor becomes part of the default label.
                defSensorLabels[i] = string.Format(Texts.TextsLabels.szSensor, i + 1);
            }

            return defSensorLabels;
        }
        /// <summary>
        /// Returns array of sensors label names. Storring location is the computer registry
        /// with HK_Key_Current_User scope. If the data for certain name is ommited, default
        /// expression is used.
        /// </summary>
        /// <param name="bDeviceAddress">Address of device owner</param>
        /// <returns>Array of sensors labels (5)</returns>
        public static string[] LoadLabels(byte bDeviceAddress)
        {
            // Start from the defaults so that any slot with no stored value keeps its default, as
            // does any slot not reached when a read fails.
            string[] szaLabels = GetDefaultValues();

            try
            {
                for (byte i = 0; i < 5; i++)
                {
                    // The value name joins the device address, '|' and the slot, e.g. address 3,
                    // slot 0 gives "3|Label0". A missing value comes back null, and
                    // Convert.ToString turns that into "".
                    string szLabel = Convert.ToString(Application.UserAppDataRegistry.GetValue(bDeviceAddress.ToString() + '|' + szRegKey_Label + i.ToString()));
                    // An empty string counts as "not stored", so a label saved as empty reads back
                    // as the default.
                    if (szLabel != "")
                    {
                        szaLabels[i] = szLabel;
                    }
                }
            }
            catch
            {
                // Slots read before the failure keep their stored labels; the rest keep the
                // defaults.
                return szaLabels;
            }

            return szaLabels;
        }
        /// <summary>
        /// Save sensors label into the computer registry with HK_Key_Current_User scope
        /// under unique key, which consist from device address.
        /// </summary>
        /// <param name="szaData">Array of sensors labels (5)</param>
        /// <param name="bDeviceAddress">Address of device owner</param>
        /// <returns>True if succeded, in other case false</returns>
        public static bool SaveLabels(string[] szaData, byte bDeviceAddress)
        {
            try
            {
                // szaData needs at least five entries; a shorter array throws inside the try and
                // returns false. Slots already written before a failure stay in the registry.
                for (byte i = 0; i < 5; i++)
                {
                    // The value name must match the one built in LoadLabels, or saved labels are
                    // never found again.
                    Application.UserAppDataRegistry.SetValue(bDeviceAddress.ToString() + '|' + szRegKey_Label + i.ToString(), szaData[i]);
                }
            }
            catch
            {
                return false;
            }

            return true;
        }
        #endregion public members definition
    }
}
