/*
 * Texts for the consumption sensor labels dialog: its title, a numbered default sensor name, and
 * messages for a failed save and for an invalid label length.
 */
using System.Windows.Forms;

using Lordetec.Common;

namespace Lordetec.Device.Texts
{
    /// <summary>
    /// Represents the set of consumption sensors labels user interface texts
    /// </summary>
    public class TextsLabels
    {
        public static readonly LocalizedText szWindowTitle = new LocalizedText
            (
                "Nastavení názvů sensorů",   // Czech
                "Sensor labels settings"    // English
            );
        /// <summary>
        /// labelsSettingsSaver.GetDefaultValues formats this with indexes 1 to 5. The result is
        /// "Sensor 1 " through "Sensor 5 " in English, each with a trailing space.
        /// </summary>
        public static readonly LocalizedText szSensor = new LocalizedText
            (
                "Senzor {0} ",   // Czech
                "Sensor {0} "    // English
            );
        /// <summary>
        /// Message for when the sensor labels cannot be saved.
        /// </summary>
        public static readonly LocalizedText szDlgSaveLabel = new LocalizedText
            (
                "Nelze uložit nastavení snímačů!",   // Czech
                "Unable to save sensors settings!"    // English
            );

        public static readonly LocalizedText szLabelError = new LocalizedText
            (
                "Název snímače musí mít minimálně 1 a maximálně 10 znaků!",   // Czech
                "Sensor label length must be between 0 and 10 characters!"    // English
            );
    }
}
