/*
 * Localized captions for the device address dialog: its title and the labels for the current and
 * the new address.
 */
using Lordetec.Common;

namespace Lordetec.Device.Texts
{
    public class TextsAddress
    {
        /// <summary>
        /// Each LocalizedText takes its Czech text first and its English text second.
        /// </summary>
        public static readonly LocalizedText szWindowTitle = new LocalizedText
            (
                "Nastavení adresy zařízení", // Czech
                "Device address settings"    // English
            );
        public static readonly LocalizedText szCurrentAddr = new LocalizedText
            (
                "Současná adresa:", // Czech
                "Current address:"  // English
            );
        public static readonly LocalizedText szNewAddr = new LocalizedText
            (
                "Nová adresa:",     // Czech
                "New address:"      // English
            );
    }
}
