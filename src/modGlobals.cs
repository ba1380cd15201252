/*
 * Global static values shared across the program: serial communication parameters, user
 * preferences that FSettings edits and stores, and layout sizes for the main window. Several
 * fields are plain static rather than readonly and change at run time; bActiveLanguage,
 * bRefreshTime and szCurrency are overwritten when settings are saved.
 */
namespace Lordetec
{
	/// <summary>
	/// The values 0 and 1 match the positions of 9600 and 19200 in constants.saSpeedPool.
	/// </summary>
	public struct stSpeeds
	{
		public static byte SPEED_9600 = 0;
		public static byte SPEED_19200 = 1;
	}

	public class commConstants
	{
		public static byte bCommunicationTimeout = 10;
		public static byte bCommunicationRetransmit = 3;
		public static short sTimeoutInterval = 50;
		public static byte bMaxMessageLength = 250;
		public static byte bCommunicationOverHead = 4;		// velikost veškeré režie v jednom rámci
		public static byte bCommunicationInputOverhead = 3;
		public static byte bCommunicationMsgLengthPlacement = 1;
		public static byte bCommunicationMsgConfigPlacement = 2;

		/// <summary>
		/// FConnectDevice accepts addresses from 0 up to this value inclusive.
		/// </summary>
		public static byte MAX_ADDRESS_NUMBER = 15;
		public static readonly byte ADDRESS_BROADCAST = 15;
	}

	public class constants
	{
		public static short[] saSpeedPool = new short[]{9600, 19200};
		public static readonly string RegistryLanguage = "Language";
		public static readonly string RegistryRefresh = "Refresh";
		public static readonly string RegistryCurrency = "Currency";
		public static readonly string RegistryConnectedDev  = "Devices";

		public static byte bActiveLanguage = 0;
		public static readonly byte MIN_REFRESH_TIME = 5;
		public static readonly byte DEFAULT_REFRESH_TIME = 15;
		/// <summary>
		/// Starts at MIN_REFRESH_TIME, 5, not at DEFAULT_REFRESH_TIME, 15.
		/// </summary>
		public static byte bRefreshTime = constants.MIN_REFRESH_TIME;
		public static string szCurrency = "Kč";

		public static readonly byte OFFSET_RESOLUTION = 200;	// vzájemné odstupy měření
	}

	public class placeConst
	{
		public static readonly int DEVICE_CNT_WIDTH = 270;
		public static readonly int DEVICE_CNT_HEIGHT = 350;
		public static readonly byte MAX_DEVICES_IN_ROW = 3;
		public static readonly int SPACE_1X = 5;
		public static readonly byte MAX_CONNECTED_DEVICES = 6;
		/// <summary>
		/// Works out to 270 + 5 + 5 = 280 wide and, below, 350 + 50 = 400 high.
		/// </summary>
		public static readonly int APPLICATION_WIDTH = DEVICE_CNT_WIDTH + SPACE_1X + 5;
		public static readonly int APPLICATION_HEIGHT = DEVICE_CNT_HEIGHT + 50;
	}
}
