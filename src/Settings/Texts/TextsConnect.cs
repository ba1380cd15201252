/*
 * Localized captions and messages for the connect dialog and the connecting notice; each
 * LocalizedText is built from a two-element array with the Czech string first and the English one
 * second.
 */
using Lordetec.Common;

namespace Lordetec.Settings.Texts
{
	/// <summary>
	/// Summary description for TextsConnect.
	/// </summary>
	public class TextsConnect
	{
		public TextsConnect()
		{}

		public static readonly LocalizedText szWindowTitle = new LocalizedText(
			new string[] {"Připojit", "Connect"}
			);
		public static readonly LocalizedText szComPort = new LocalizedText(
			new string[] {"Kom. port:", "Com port:"}
			);
		public static readonly LocalizedText szAddress = new LocalizedText(
			new string[] {"Adresa:", "Address:"}
			);
		/// <summary>
		/// Placeholder {0} takes the address and {1} the port number, which follows the literal
		/// "COM"; FConnectDevice passes them in that order.
		/// </summary>
		public static readonly LocalizedText szOccupiedAddress = new LocalizedText(
			new string[] {"Kombinace adresy {0} a portu COM{1} je již obsazena.",
							"Address {0} and port COM{1} combination is already occupied!"}
			);
		public static readonly LocalizedText szWaitConnecting = new LocalizedText(
			new string[] {"Prosím čekejte, připojuji zařízení...", "Connecting devices, please wait..."}
			);
	}
}
