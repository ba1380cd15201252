/*
 * Localized texts for the costs calculation window: its title, the recalculate button, labels for
 * the overall costs, an input error, and the header and closing lines of a costs export with its
 * failure message.
 */
using Lordetec.Common;

namespace Lordetec.Device.Texts
{
    public class TextsCosts
    {
        public static readonly LocalizedText szWindowTitle = new LocalizedText
            (
                "Výpočet nákladů",   // Czech
                "Costs calculation"    // English
            );
        public static readonly LocalizedText szBtnRecalc = new LocalizedText
            (
                "Přepočítat",   // Czech
                "Recalculate"    // English
            );
        public static readonly LocalizedText szOverallCosts = new LocalizedText
            (
                "Celkové náklady",   // Czech
                "Overall costs"    // English
            );
        /// <summary>
        /// Shown when the entered overall costs value is not accepted.
        /// </summary>
        public static readonly LocalizedText szCostError = new LocalizedText
            (
                "Chybně zadaná hodnota celkových nákladů!",   // Czech
                "Wrong overall costs value!"    // English
            );
        public static readonly LocalizedText szCosts = new LocalizedText
            (
                "Náklady",   // Czech
                "Costs"    // English
            );
        public static readonly LocalizedText szExportHeader = new LocalizedText
            (
                " ---------------------------- Přehled nákladů ----------------------------",    // Czech
                "---------------------------- Costs overview ----------------------------"    // English
            );
        /// <summary>
        /// Both arguments are identical, so this line reads the same in either language.
        /// </summary>
        public static readonly LocalizedText szExportCompany = new LocalizedText
            (
                "Northwind Metering Ltd. (c) 2008",    // Czech
                "Northwind Metering Ltd. (c) 2008"    // English
            );
        /// <summary>
        /// Reports a failed export of the costs data.
        /// </summary>
        public static readonly LocalizedText szExportError = new LocalizedText
            (
                "Chyba exportu dat!",    // Czech
                "Error exporting data"    // English
            );
    }
}
