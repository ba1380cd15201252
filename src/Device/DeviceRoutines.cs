/*
 * Wraps one bus device, reached by a port and an address, behind read and write calls on one
 * static SerialCommunication object that every instance shares. Getters send a command, take a
 * fixed-length reply as an ArrayList, and turn its bytes into numbers or text; several reverse the
 * reply before picking bytes. RefreshAll runs the temperature, delta and consumption readers on a
 * background thread and hands their arrays to RefreshEvent_handler. The filter methods let callers
 * swap readings the device reports badly for earlier values. The firmware text is read once and
 * cached, and the major-version check parses it.
 */
using System;
using System.Collections;
using System.Threading;
using Lordetec.Communication;


namespace Lordetec.Device
{
    /// <summary>
    /// Class for processing all device procedures
    /// </summary>
    public class DeviceRoutines
    {
        /// <summary>
        /// Arrays come in the layouts built by Consumption_Get, TemperatureDeltas_Get and
        /// Temperatures_Get; delta is null when either delta read fails.
        /// </summary>
        public delegate void OnRefresh(object sender, ulong[] cons, float[] delta, int[] temp);
        /// <summary>
        /// Raised on the background refresh thread, so handlers run off the thread that called
        /// RefreshAll.
        /// </summary>
        public event OnRefresh RefreshEvent_handler;

        private byte bAddress;
        private byte bPort;
        private Thread refreshThread = null;
        /// <summary>
        /// Empty means not yet read; the DeviceVersion property fills it on first use.
        /// </summary>
        private string deviceVersion = "";

        /// <summary>
        /// Static, so all instances share one connection, and Timeout reports the last exchange
        /// made by any of them.
        /// </summary>
        private static SerialCommunication communication = new SerialCommunication();

        /// <summary>
        /// Takes port first, then address, the reverse of CheckDevicePresence.
        /// </summary>
        public DeviceRoutines(byte bPort, byte bAddress)
        {
            this.bAddress = bAddress;
            this.bPort = bPort;
        }

        /// <summary>
        /// Read all consumptions, all temperatures, all deltas
        /// </summary>
        public void RefreshAll()
        {
            // No new thread starts while the previous refresh still runs, so the field always
            // holds the thread that ends itself at the close of RefreshAll_Thread.
            if (refreshThread != null && refreshThread.IsAlive) return;
            refreshThread = new Thread(new ThreadStart(RefreshAll_Thread));
            refreshThread.Name = "refreshThread";
            // A background thread does not keep the process alive if the application exits
            // mid-refresh.
            refreshThread.IsBackground = true;
            refreshThread.Start();
        }

        /// <summary>
        /// Makes three separate sets of bus exchanges in a fixed order: temperatures, deltas, then
        /// consumptions.
        /// </summary>
        private void RefreshAll_Thread()
        {
            int[] temps;
            float[] deltas;
            ulong[] cons;
            temps = Temperatures_Get();
            deltas = TemperatureDeltas_Get();
            cons = Consumption_Get();
            RefreshEvent_handler(this, cons, deltas, temps);
            if (refreshThread != null)
            {
                refreshThread.Abort();
            }
            refreshThread = null;
        }

        /// <summary>
        /// Check if last reading was successful
        /// </summary>
        public bool Timeout
        {
            // Reflects the most recent ReadData or WriteData on the shared connection, whichever
            // instance made it.
            get { return communication.Timeout; }
        }

        /// <summary>
        /// Read all temperatures (increase speed)
        /// </summary>
        public int[] Temperatures_Get()
        {
            // The 8-byte reply holds four 16-bit words in reverse channel order: offset 0 fills
            // temps[3] and offset 6 fills temps[0]. The fifth channel needs its own 2-byte read.
            ArrayList buffer = communication.ReadData(bPort, bAddress, Commands.TEMPERATURE_1, 8);
            ArrayList temp5_buffer = communication.ReadData(bPort, bAddress, Commands.TEMPERATURE_5, 2);
            // A channel whose read returns null stays 0, which FilterTemperatures treats as
            // invalid.
            int[] temps = new int[5];
            if (buffer != null)
            {
                temps[3] = Helpers.Conversions.ToWord(buffer, 0);
                temps[2] = Helpers.Conversions.ToWord(buffer, 2);
                temps[1] = Helpers.Conversions.ToWord(buffer, 4);
                temps[0] = Helpers.Conversions.ToWord(buffer, 6);
            }
            if (temp5_buffer != null)
            {
                temps[4] = Helpers.Conversions.ToWord(temp5_buffer, 0);
            }
            return temps;
        }

        /// <summary>
        /// Read all consumptions (increase speed)
        /// </summary>
        public ulong[] Consumption_Get()
        {
            // Each register is its own 8-byte request, converted as a whole; a failed read leaves
            // that slot 0, which FilterConsumptions keeps as a real value.
            ulong[] cons = new ulong[4];
            ArrayList buffer = communication.ReadData(bPort, bAddress, Commands.CONSUMPTION_1, 8);
            if (buffer != null)
            {
                cons[0] = Helpers.Conversions.ConsumptionToInt(buffer);
            }
            buffer = communication.ReadData(bPort, bAddress, Commands.CONSUMPTION_2, 8);
            if (buffer != null)
            {
                cons[1] = Helpers.Conversions.ConsumptionToInt(buffer);
            }
            buffer = communication.ReadData(bPort, bAddress, Commands.CONSUMPTION_3, 8);
            if (buffer != null)
            {
                cons[2] = Helpers.Conversions.ConsumptionToInt(buffer);
            }
            buffer = communication.ReadData(bPort, bAddress, Commands.CONSUMPTION_4, 8);
            if (buffer != null)
            {
                cons[3] = Helpers.Conversions.ConsumptionToInt(buffer);
            }
            return cons;
        }

        /// <summary>
        /// Get device info
        /// </summary>
        public cntDevice.stDeviceInfo DeviceInfo_Get()
        {
            cntDevice.stDeviceInfo devInfo = new cntDevice.stDeviceInfo();
            // One try after a 10 ms pause, then up to three retries each after 10 ms, so at most
            // four reads.
            Thread.Sleep(10);
            ArrayList buffer = communication.ReadData(bPort, bAddress, Commands.GET_INFO, 8);
            if (buffer == null)
            {
                for (int i = 0; i < 3; i++)
                {
                    Thread.Sleep(10);
                    buffer = communication.ReadData(bPort, bAddress, Commands.GET_INFO, 8);
                    if (buffer != null)
                        break;
                }

            }
            if (buffer != null)
            {
                // In an 8-byte reply, position 2 after reversal is position 5 before it, the same
                // slot DeviceInfo_Set changes.
                buffer.Reverse();
                devInfo.bSensors = Helpers.Conversions.ToByte(buffer, 2);
            }
            return devInfo;
        }

        /// <summary>
        /// Set device info
        /// </summary>
        public bool DeviceInfo_Set(byte bSenzorCount)
        {
            // Read-modify-write: the current info block is fetched once, without retry, so only
            // the sensor count changes.
            ArrayList buffer = communication.ReadData(bPort, bAddress, Commands.GET_INFO, 8);
            if (buffer == null)
                return false;
            // Sets the raw, unreversed index; a reply shorter than six elements makes this throw
            // ArgumentOutOfRangeException.
            buffer[5] = bSenzorCount;
            buffer.Reverse();
            return communication.WriteData(bPort, bAddress, Commands.GET_INFO, (byte[])buffer.ToArray(typeof(byte)));
        }

        /// <summary>
        /// Erase all consumption registers
        /// </summary>
        public bool Consumptions_Erase()
        {
            // Eight zero bytes go to each register in turn; stopping at the first failure leaves
            // earlier registers already cleared.
            byte[] buff = new byte[8];
            if (!communication.WriteData(bPort, bAddress, Commands.CONSUMPTION_1, buff))
                return false;
            if (!communication.WriteData(bPort, bAddress, Commands.CONSUMPTION_2, buff))
                return false;
            if (!communication.WriteData(bPort, bAddress, Commands.CONSUMPTION_3, buff))
                return false;
            if (!communication.WriteData(bPort, bAddress, Commands.CONSUMPTION_4, buff))
                return false;
            return true;
        }


        /// <summary>
        /// Set device bus address
        /// </summary>
        public bool DeviceAddress_Set(byte bAddress)
        {
            // Sent to the current address with the new one in the high nibble: 3 becomes 48
            // (0x30). Only 0 to 15 fit, since 16 * 16 wraps to 0 in the byte cast. This instance
            // keeps using its old address afterwards.
            return communication.WriteData(bPort, this.bAddress, Commands.DEV_ADDRESS, (byte)(bAddress * 16));
        }

        /// <summary>
        /// Get device bus address
        /// </summary>
        public byte DeviceAddress_Get()
        {
            // One retry if the first read fails.
            ArrayList buffer = communication.ReadData(bPort, bAddress, Commands.DEV_ADDRESS, 8);
            if (buffer == null)
                buffer = communication.ReadData(bPort, bAddress, Commands.DEV_ADDRESS, 8);
            if (buffer == null)
                return 0;
            else
            {
                buffer.Reverse();
                // The last raw byte, divided by 16, undoes DeviceAddress_Set: 48 / 16 = 3. A
                // failed read also returns 0, so 0 is ambiguous.
                return (byte)((byte)buffer[0] / 16);
            }
        }

        /// <summary>
        /// A 16-bit delta sum divided by its sample count, then by 10: a word of 250 over 5 samples
        /// gives 250 / 5 / 10 = 5.0. Zero samples gives infinity, or NaN when the delta is also 0,
        /// since the division is in float.
        /// </summary>
        private float TemperatureDelta_Compute(ArrayList buffer, byte bDeltaOffset, byte bSamplesOffset)
        {
            int delta = Helpers.Conversions.ToWord(buffer, bDeltaOffset);
            byte samples = Helpers.Conversions.ToByte(buffer, bSamplesOffset);
            return delta / (float)samples / 10f;
        }

        /// <summary>
        /// compute temperature deltas and populate the appropriate array
        /// </summary>
        public float[] TemperatureDeltas_Get()
        {
            ArrayList buffer;
            float[] deltas = new float[4];
            // Each reply covers two channels: offsets 0 and 2 give the higher index, 4 and 6 the
            // lower. Unlike Temperatures_Get, any failed or short read discards the whole array.
            buffer = communication.ReadData(bPort, bAddress, Commands.TEMP_DELTA_1, 8);
            if (buffer == null || buffer.Count < 8)
                return null;
            deltas[1] = this.TemperatureDelta_Compute(buffer, 0, 2);
            deltas[0] = this.TemperatureDelta_Compute(buffer, 4, 6);
            buffer = communication.ReadData(bPort, bAddress, Commands.TEMP_DELTA_3, 8);
            if (buffer == null || buffer.Count < 8)
                return null;
            deltas[3] = this.TemperatureDelta_Compute(buffer, 0, 2);
            deltas[2] = this.TemperatureDelta_Compute(buffer, 4, 6);
            return deltas;
        }

        /// <summary>
        /// Filter temperature values by comparing them with old valid values
        /// -1, 0 and 511 are generated ba the device's bugs
        /// </summary>
        public int[] FilterTemperatures(int[] oldTemps, int[] newTemps)
        {
            // Matches arrays by index, so oldTemps must be at least as long as newTemps. Old {215,
            // 220} with new {0, 223} gives {215, 223}.
            int[] filter_output = new int[newTemps.Length];
            for (int i = 0; i < newTemps.Length; i++)
            {
                if (newTemps[i] == -1
                    || newTemps[i] == 0
                    || newTemps[i] == 511)
                {
                    filter_output[i] = oldTemps[i];
                }
                else
                {
                    filter_output[i] = newTemps[i];
                }
            }
            return filter_output;
        }

        /// <summary>
        /// Filter consumprion values by comparing them with old valid values
        /// </summary>
        public ulong[] FilterConsumptions(ulong[] oldCons, ulong[] newCons)
        {
            // Only 65535 (0xFFFF) and 255 (0xFF) fall back to the old value; 0 passes through.
            ulong[] filter_output = new ulong[newCons.Length];
            for (int i = 0; i < newCons.Length; i++)
            {
                if (newCons[i] == 0xFFFF || newCons[i] == 0xFF)
                {
                    filter_output[i] = oldCons[i];
                }
                else
                {
                    filter_output[i] = newCons[i];
                }
            }
            return filter_output;
        }



        public bool DeviceVersion_IsNew
        {
            get
            {
                // Goes through the cached DeviceVersion, so only the first use touches the bus.
                return DeviceVersionMajor_Get() >= 3;
            }
        }

        public string DeviceVersion
        {
            get
            {
                // Any non-empty result is kept, including a failure text, so later calls do not
                // read again.
                if (deviceVersion == "")
                {
                    deviceVersion = this.DeviceVersion_Get();
                }
                return deviceVersion;

            }
        }

        /// <summary>
        /// Get device firmware version
        /// </summary>
        public string DeviceVersion_Get()
        {
            // After reversal, elements 2 and 3 are raw bytes 5 and 4, placed into the firmware
            // text as major and minor.
            ArrayList buffer = communication.ReadData(bPort, bAddress, Commands.FIRMWARE_VERSION, 8);
            if (buffer == null || buffer.Count < 8)
                return TextsCommonErrors.szNotAvailable;
            else
            {
                buffer.Reverse();
                return string.Format(Texts.TextsDevice.szFirmWare, buffer[2], buffer[3]);
            }
        }


        /// <summary>
        /// Returns number - device major version
        /// </summary>
        public int DeviceVersionMajor_Get()
        {
            // "Firmware: v3.1" gives 3; the not-available text gives 0.
            string ver = DeviceVersion.Split(new Char[] { '.' })[0];
            int iMajor;
            // With no 'v', LastIndexOf returns -1, so the whole part is parsed; when TryParse
            // fails, iMajor is 0.
            int.TryParse(ver.Substring(ver.LastIndexOf('v') + 1), out iMajor);
            return iMajor;
        }

        /// <summary>
        /// Get device comunication error count
        /// </summary>
        public int DeviceErrors_Get()
        {
            // Returns -1 when the read fails, so it differs from a real count of 0.
            ArrayList buffer = communication.ReadData(bPort, bAddress, Commands.ERROR_COUNT, 1);
            if (buffer == null)
                return -1;
            else
            {
                // Unboxing needs the element to be a byte.
                return (byte)buffer[0];
            }
        }

        /// <summary>
        /// Get device temperature offset
        /// </summary>
        public string Offset_Get()
        {
            ArrayList buffer = communication.ReadData(bPort, bAddress, Commands.TEMP_OFFSET, 8);
            if (buffer == null)
                return TextsCommonErrors.szNotAvailable;
            else
            {
                buffer.Reverse();
                byte bData = Helpers.Conversions.ToByte(buffer, 0);
                // Undoes Offset_Set: with OFFSET_RESOLUTION written as R, a stored byte of R + 15
                // reads as 1.5. The text follows the current culture's decimal separator.
                return Convert.ToString((double)(bData - constants.OFFSET_RESOLUTION) / 10.0);
            }
        }

        /// <summary>
        /// Set device temperature offset
        /// </summary>
        public bool Offset_Set(float fOffset)
        {
            // Tenths are truncated toward zero, so 1.57 becomes 15 before R is added. Results
            // outside 0 to 255 wrap in the byte cast.
            byte bData = (byte)((int)(fOffset * 10d) + constants.OFFSET_RESOLUTION);
            return communication.WriteData(bPort, bAddress, Commands.TEMP_OFFSET, bData);
        }

        /// <summary>
        /// Check if the device is attached to the line
        /// </summary>
        public static bool CheckDevicePresence(byte bAddress, byte bPort)
        {
            // Static, so it uses its arguments rather than fields. A single GET_INFO reply of any
            // content counts as presence.
            ArrayList buffer = communication.ReadData(bPort, bAddress, Commands.GET_INFO, 8);
            return (buffer != null);
        }

        /// <summary>
        /// Read sensor IDs
        /// </summary>
        public ArrayList SensorsID_Get()
        {
            ArrayList buffer;
            ArrayList IDs = new ArrayList();
            for (byte i = 0; i < 5; i++)
            {
                // Five sensors are read in SensorsPool order, and each 8-byte reply is turned into
                // one 64-bit ID. A sensor whose read fails stays 0, as a failed channel does in
                // Temperatures_Get.
                buffer = communication.ReadData(bPort, bAddress, Commands.SensorsPool[i], 8);
                // Store results
                IDs.Add(buffer == null ? 0UL : BitConverter.ToUInt64((byte[])buffer.ToArray(typeof(byte)), 0));
            }
            // Items are boxed ulong values, so callers must unbox them as ulong.
            return IDs;
        }

        public bool SensorID_Set(byte bMemAddress, ulong ID)
        {
            // The ID's bytes are reversed from the machine's order before writing, so on a
            // little-endian host the most significant byte goes first.
            byte[] id = BitConverter.GetBytes(ID);
            Array.Reverse(id);
            return communication.WriteData(bPort, bAddress, bMemAddress, id);
        }

    }
}
