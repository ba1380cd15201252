/*
 * Localized captions and messages for the settings dialog; each LocalizedText holds two strings in
 * the same order as the other text classes, Czech first and English second.
 */
using Lordetec.Common;

namespace Lordetec.Settings.Texts
{
	/// <summary>
	/// Summary description for TextsSetings.
	/// </summary>
	public class TextsSetings
	{
		public TextsSetings()
		{
		}

		public static readonly LocalizedText szWindowTitle = new LocalizedText(
			new string[] {"Nastavení", "Settings"}
			);
		public static readonly LocalizedText szLanguage = new LocalizedText(
			new string[] {"Jazyk", "Language"}
			);
		/// <summary>
		/// Shown by FSettings when parsing the refresh value or writing to the registry fails,
		/// after which the dialog still closes.
		/// </summary>
		public static readonly LocalizedText szErrorConfig = new LocalizedText(
			new string[] {"Chyba uklánání konfigurace!", "Error writing configuration data!"}
			);
		public static readonly LocalizedText szCurrency = new LocalizedText(
			new string[] {"Měna", "Currency"}
			);
		public static readonly LocalizedText szRefresh = new LocalizedText(
			new string[] {"Interval čtení", "Refresh interval"}
			);
		public static readonly LocalizedText szOtherFunctions = new LocalizedText(
			new string[] {"Ostatní funkce", "Other functions"}
			);
	}
}
