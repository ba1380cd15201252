/*
 * Collects the byte codes used on the serial link as static readonly fields, which cannot serve as
 * switch case labels. SerialCommunication compares ACK with the first reply byte of a write.
 */
namespace Lordetec.Communication
{
    public class Commands
    {
        public static readonly byte ACK = 0x06;

        public static readonly byte DEV_ADDRESS = 0x00;
        public static readonly byte TEMP_OFFSET = 0x08;

        /// <summary>
        /// Several names share a value, such as DEV_ADDRESS and FIRMWARE_VERSION at 0x00 and
        /// TEMP_OFFSET and GET_INFO at 0x08, so a value alone does not identify its name.
        /// </summary>
        public static readonly byte FIRMWARE_VERSION = 0x00;
        public static readonly byte GET_INFO = 0x08;

        public static readonly byte SENSOR_COUNT = 0x0A;

        public static readonly byte TEMPERATURE_1 = 0x10;
        public static readonly byte TEMPERATURE_5 = 0x18;

        public static readonly byte CONSUMPTION_1 = 0x20;
        public static readonly byte CONSUMPTION_2 = 0x28;
        public static readonly byte CONSUMPTION_3 = 0x30;
        public static readonly byte CONSUMPTION_4 = 0x38;
        
        public static readonly byte TEMP_DELTA_1 = 0xF0;
        public static readonly byte TEMP_DELTA_2 = 0xF4;
        public static readonly byte TEMP_DELTA_3 = 0xF8;
        public static readonly byte TEMP_DELTA_4 = 0xFC;


        public static readonly byte SENSOR_1 = 0x50;
        public static readonly byte SENSOR_2 = 0x58;
        public static readonly byte SENSOR_3 = 0x60;
        public static readonly byte SENSOR_4 = 0x68;
        public static readonly byte SENSOR_5 = 0x70;

        public static readonly byte ERROR_COUNT = 0xE0;

        /// <summary>
        /// Indexes 0 to 4 follow sensor order, so SensorsPool[2] is SENSOR_3.
        /// </summary>
        public static readonly byte[] SensorsPool = {SENSOR_1, SENSOR_2, SENSOR_3, SENSOR_4, SENSOR_5};
    }
}
