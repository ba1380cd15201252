/*
 * Texts for the sensors management window: its title, validation messages for the format and order
 * of sensor IDs, a heading for the ID list, and the caption and question of a confirmation before
 * all stored elevations are deleted.
 */
using Lordetec.Common;

namespace Lordetec.Device.Texts
{
    public class TextsSensorManagement
    {
        public static readonly LocalizedText szWindowTitle = new LocalizedText
            (
                "Správa teploměrů", // Czech
                "Sensors management"    // English
            );
        /// <summary>
        /// Reported when an entered sensor ID is not in the expected format.
        /// </summary>
        public static readonly LocalizedText szIDFormatError = new LocalizedText
            (
                "ID temploměru nemá správný formát",     // Czech
                "Sensor ID is in wrong format"      // English
            );
        /// <summary>
        /// Reported when the entered sensor IDs are not in ascending order.
        /// </summary>
        public static readonly LocalizedText szIDOrderError = new LocalizedText
            (
                "Teploměry (minimálně tři musí být zapojeny) musí být řazeny vzestupně",     // Czech
                "Sensors (at least one) must be in ascending order"      // English
            );
        public static readonly LocalizedText szSensorsIDs = new LocalizedText
            (
                "ID teploměrů", // Czech
                "Sensors IDs"    // English
            );
        /// <summary>
        /// Caption of the confirmation box; szElevationDeleteConfirm below supplies its question.
        /// </summary>
        public static readonly LocalizedText szElevationDeleteConfirmCaption = new LocalizedText
            (
                "Smazání náměrů", // Czech
                "Eleveation delete"    // English
            );
        public static readonly LocalizedText szElevationDeleteConfirm = new LocalizedText
            (
                "Tato operace vyžaduje SMAZÁNÍ VEŠKERÝCH NÁMĚRŮ v jednotce, opravdu chcete pokračovat?", // Czech
                "This operation will DELETE ALL ELEVATIONS in device, are you sure?"    // English
            );
    }
}
