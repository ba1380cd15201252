/*
 * Holds the program's user-facing strings as static LocalizedText instances grouped by where they
 * appear: buttons, the main window title, the main menu, the status line, common errors and
 * tooltip help. Each instance is built from a two-element string array with the Czech text first
 * and the English text second. That order matches the values of CULTURE_CZ and CULTURE_EN in
 * stLanguages at the end. Every class fills its readonly fields in a static constructor, so the
 * texts exist by the time any field of that class is first read.
 */
#region Using Directives

using System.Security;

using Lordetec.Common;

#endregion
namespace Lordetec
{
	#region Knihovny (globalni promenne, tabulky)
	#region TextsButtons
	// ------------------------------------------------------------------------
	// Popisky tlacitek a ovladacich prvku

	public class TextsButtons
	{
		/// <summary>
		/// Readonly static fields can be assigned only in the static constructor below, so code
		/// elsewhere cannot replace these texts.
		/// </summary>
		public static readonly LocalizedText szOK;
		public static readonly LocalizedText szClose;
		public static readonly LocalizedText szCancel;
		public static readonly LocalizedText szConnect;
		public static readonly LocalizedText szSave;

		/// <summary>
		/// The runtime runs a static constructor once, before the first access to any static member
		/// of the class.
		/// </summary>
		static TextsButtons()
		{
			// OK is the same in both languages, but it still gets two entries so that this array
			// has the same Czech-then-English layout as every other one.
			szOK = new LocalizedText(new string[] {"OK", "OK"});
			szClose = new LocalizedText(new string[] {"Zavřít", "Close"});
			szCancel = new LocalizedText(new string[] {"Zrušit", "Cancel"});
			szConnect = new LocalizedText(new string[] {"Připojit", "Connect"});
			szSave = new LocalizedText(new string[] {"Uložit", "Save"});
		}
	}
	#endregion

	#region TextsMain
	// ------------------------------------------------------------------------
	// Texty pro hlavni okno programu

	public class TextsMain
	{
		public static readonly LocalizedText szMainTitle;

		static TextsMain()
		{
			// The title is identical in both languages.
			szMainTitle = new LocalizedText(new string[] {"RoN", "RoN"});
		}
	}
	#endregion
	
	#region TextsMainMenu
	// ------------------------------------------------------------------------
	// Polozky hlavniho menu

	public class TextsMainMenu
	{
		public static readonly LocalizedText szFile;
		/// <summary>
		/// This is a separate object from TextsButtons.szClose, even though it holds the same two
		/// strings.
		/// </summary>
		public static readonly LocalizedText szClose;

		static TextsMainMenu()
		{
			szFile = new LocalizedText(new string[] {"Soubor", "File"});
			szClose = new LocalizedText(new string[] {"Zavřít", "Close"});
		}
	}
	#endregion

	#region TextsStatus
	// ------------------------------------------------------------------------
	// Texty chybovych hlaseni na status lajne hlavniho okna

	public class TextsStatus
	{
		public static readonly LocalizedText szReady;
		public static readonly LocalizedText szCommOpenningError;
		public static readonly LocalizedText szConnecting;
		public static readonly LocalizedText szWriting;
		public static readonly LocalizedText szErrorConnecting;
		public static readonly LocalizedText szReadingDevice;
																																										
		/// <summary>
		/// Several of these texts contain format placeholders. Callers must supply the matching
		/// arguments when they build the final message.
		/// </summary>
		static TextsStatus()
		{
			szReady = new LocalizedText(new string[] {"Připraven", "Ready"});
			szCommOpenningError = new LocalizedText(new string[] {"Chyba otevírání portu!", "Error openning port!"});
			szConnecting = new LocalizedText(new string[] {"Připojuji...", "Connecting..."});
			szWriting = new LocalizedText(new string[] {"Zapisuji...", "Writing..."});
			// Both language variants use exactly one placeholder, {0}, so the same call works
			// whichever language is active.
			szErrorConnecting = new LocalizedText(new string[] {"Zařízení na adrese {0} nelze připojit...", "Unable to connect device on address {0}..."});
			// The {0} placeholder is followed by "s" in the text itself, so the caller passes a
			// plain number of seconds.
			szReadingDevice = new LocalizedText(new string[] {"Obnovovací interval je {0}s...", "Refresh interval is {0}s..."});
		}
	}
	#endregion

	#region TextsCommonErrors
	// ------------------------------------------------------------------------
	// Texty chybovych hlaseni na status lajne hlavniho okna

	public class TextsCommonErrors
	{
		public static readonly LocalizedText szError;
		public static readonly LocalizedText szErrorWrongValue;
		public static readonly LocalizedText szErrorUnableToConnect;
		public static readonly LocalizedText szErrorTooManyDevices;
		public static readonly LocalizedText szErrorWrongSensorSett;
		public static readonly LocalizedText szNotAvailable;

		static TextsCommonErrors()
		{
			szError					= new LocalizedText(new string[] {"Chyba!", "Error!"});
			szErrorWrongValue		= new LocalizedText(new string[] {"Chybná hodnota!", "Wrong value!"});
			szErrorUnableToConnect	= new LocalizedText(new string[] {"Nepodařilo se navázat spojení se zařízením!", "Unable to connect to device!"});
			szErrorTooManyDevices	= new LocalizedText(new string[] {"Příliš mnoho připojených zařízení!", "Too many connected devices!"});
			// Both variants carry two placeholders, {0} for the address and {1} for the port, and
			// every caller must pass both values.
			szErrorWrongSensorSett	= new LocalizedText(new string[] {"Chybné parametry teploměrů zařízení na adrese {0} port {1}! Proveďte znovu nastavení!", "Wrong device temperature sensors parameters (address {0}, port {1}) !"});
			// N/A reads the same in both languages.
			szNotAvailable			= new LocalizedText(new string[] {"N/A", "N/A"});
		}
	}
	#endregion

	#region TextsTipToolHelp
	// ------------------------------------------------------------------------
	// Texty pro napovedu

	public class TextsTipToolHelp
	{
		public static readonly LocalizedText szOffset;
		public static readonly LocalizedText szAddress;
		public static readonly LocalizedText szOverallCost;
		public static readonly LocalizedText szCoef;
		public static readonly LocalizedText szLabels;
		public static readonly LocalizedText szRefresh;

		static TextsTipToolHelp()
		{
			szOffset		= new LocalizedText(new string[] {"Rozdíl vstupní teploty a teploty daného okruhu, pro který je platné měření", "Difference between input and output water temperature"});
			// The 0 to 14 range appears only in this help text; nothing in this file checks an
			// address against it.
			szAddress		= new LocalizedText(new string[] {"Síťová adresa zařízení v rozmezí 0 až 14", "Network device address (range 0-14)"});
			szOverallCost	= new LocalizedText(new string[] {"Celkové náklady, které budou rozpočítány podle naměřených poměrů", "Overall cost to be distributed according to measured parts"});
			szCoef			= new LocalizedText(new string[] {"Koeficient pro modifikaci nákladů", "Costs modification coeficient"});
			szLabels		= new LocalizedText(new string[] {"Orientační názvy jednotlivých okruhů", "Circuit name"});
			szRefresh		= new LocalizedText(new string[] {"Periodické obnovovaní dat (v intervalu nastaveném v menu NASTAVENÍ)", "Periodical data refresh"});
		}
	}
	#endregion
	#endregion

	#region Konstanty, vyctove typy, struktury
	#region stLanguages
	/// <summary>
	/// stLanguages contains only constants. CULTURE_CZ = 0 and CULTURE_EN = 1 line up with the
	/// positions of the Czech and English strings in every array above.
	/// </summary>
	public struct stLanguages
	{
		public const byte CULTURE_CZ = 0;
		public const byte CULTURE_EN = 1;
	}
	#endregion
	#endregion
}
