/*
 * Texts for the main device view: measured values with format placeholders, menu captions for the
 * device actions, the erase confirmation question, and firmware and error-count lines. The
 * placeholders are {0} and {1}, so callers must supply matching arguments, presumably through
 * string.Format.
 */
using Lordetec.Common;

namespace Lordetec.Device.Texts
{
    /// <summary>
    /// Represents the set of device (miniterm2) user interface texts
    /// </summary>
    public class TextsDevice
    {
        /// <summary>
        /// The unit is the same in both languages and is built into szCons below.
        /// </summary>
        public static readonly LocalizedText szConsUnit = new LocalizedText
            (
                "l°C",  // Czech
                "l°C"   // English
            );
        public static readonly LocalizedText szInputTemp = new LocalizedText
            (
                "Vstupní teplota: ",    // Czech
                "Input temp.: "         // English
            );
        /// <summary>
        /// Static initializers run in declaration order, so szConsUnit must stay above this field
        /// to be set when it is cast here. The unit text is fixed once, when the type initializes.
        /// {0} and {1} are filled in by the caller.
        /// </summary>
        public static readonly LocalizedText szCons = new LocalizedText
            (
                "Spotřeba {0}:    {1} " + (string)szConsUnit,    // Czech
                "Consumption {0}:    {1} " + (string)szConsUnit     // English
            );
        public static readonly LocalizedText szSensCount = new LocalizedText
            (
                "Počet okruhů:  {0}",   // Czech
                "Circuits count: {0}"   // English
            );
        public static readonly LocalizedText szRefresh = new LocalizedText
            (
                "Obnovovat",    // Czech
                "Refresh"       // English
            );
        /// <summary>
        /// Takes the port number for {0}, giving for example COM3, and the device address for {1}.
        /// </summary>
        public static readonly LocalizedText szAddrPort = new LocalizedText
            (
                "Port: COM{0};  Adresa: {1}",   // Czech
                "Port: COM{0};  Address: {1}"   // English
            );
        public static readonly LocalizedText szTemperatures = new LocalizedText
            (
                "Teploty okruhů",   // Czech
                "Circuits temperatures"    // English
            );
        public static readonly LocalizedText szElevation = new LocalizedText
            (
                "Náměry",   // Czech
                "Elevations"    // English
            );
        public static readonly LocalizedText szMenuEraseCons = new LocalizedText
            (
                "Smazat spotřeby..",   // Czech
                "Erase consumptions.."    // English
            );
        public static readonly LocalizedText szMenuConsLabels = new LocalizedText
            (
                "Názvy sensorů spotřeby..",   // Czech
                "Consumption labels.."    // English
            );
        public static readonly LocalizedText szMenuCosts = new LocalizedText
            (
                "Výpočet nákladů..",   // Czech
                "Costs calculation.."    // English
            );
        public static readonly LocalizedText szMenuAddress = new LocalizedText
            (
                "Nastavení adresy..",   // Czech
                "Address settings.."  // English
            );
        /// <summary>
        /// This menu caption uses the same fallout wording as the offset dialog's texts.
        /// </summary>
        public static readonly LocalizedText szMenuOffset = new LocalizedText
            (
                "Minimální teplotní spád..",   // Czech
                "Min. temp. fallout.."        // English
            );
        public static readonly LocalizedText szMenuSensors = new LocalizedText
            (
                "Správa teploměrů..",   // Czech
                "Sensors management.."    // English
            );
        public static readonly LocalizedText szMenuDisconnect = new LocalizedText
            (
                "Odpojit..",   // Czech
                "Disconnect.."    // English
            );
        /// <summary>
        /// Confirmation question asked before the consumption registers are cleared.
        /// </summary>
        public static readonly LocalizedText szEraseDialog = new LocalizedText
            (
                "Opravdu si přejete vynulovat registry spotřeby?",   // Czech
                "Are you sure want to erase consumption registers?"    // English
            );
        /// <summary>
        /// Expects two values, printed as v{0}.{1}, for example v2.5.
        /// </summary>
        public static readonly LocalizedText szFirmWare = new LocalizedText
            (
                "Firmware: v{0}.{1}",   // Czech
                "Firmware: v{0}.{1}"    // English
            );
        public static readonly LocalizedText szDeviceErrors = new LocalizedText
            (
                "Chyby měření: {0}",   // Czech
                "Device errors: {0}"    // English
            );
    }
}
