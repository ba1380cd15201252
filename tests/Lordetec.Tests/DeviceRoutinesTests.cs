/*
 * Calls DeviceRoutines and SerialCommunication directly on the bus of BusFixture. It reads what
 * the unit at port 1, address 1 holds, writes registers and checks the bytes through Memory, and
 * covers units that give no reply and replies that fail decoding. Address 2 answers with older
 * firmware, address 9 never answers, and port 2 has no line. Memory(0) holds the registers of
 * address 1.
 */
using System.Collections;
using Lordetec.Communication;
using Lordetec.Device;
using Xunit;

namespace Lordetec.Tests
{
    /// <summary>
    /// DeviceRoutines and SerialCommunication against the unit stand-in.
    /// </summary>
    public class DeviceRoutinesTests : BusFixture
    {
        [Fact]
        public void Reads_GiveWhatTheUnitHolds()
        {
            DeviceRoutines device = new DeviceRoutines(1, 1);

            // Temperatures come in tenths of a degree and the first is the inlet, so 650 is 65.0
            // °C.
            Assert.Equal(new int[] { 650, 523, 487, 451, 416 }, device.Temperatures_Get());
            Assert.Equal(new ulong[] { 123456, 98765, 54321, 2345 }, device.Consumption_Get());
            Assert.Equal(new float[] { 12.3f, 9.8f, 7.5f, 5.0f }, device.TemperatureDeltas_Get());
            Assert.Equal("Firmware: v3.1", device.DeviceVersion);
            Assert.True(device.DeviceVersion_IsNew);
            Assert.Equal(5, device.DeviceInfo_Get().bSensors);
            // The offset comes back as text; the stored byte for 2.5 is 225 under the rule shown
            // with the write below.
            Assert.Equal("2.5", device.Offset_Get());
            Assert.Equal(1, device.DeviceAddress_Get());
            Assert.Equal(new ArrayList { 1UL, 2UL, 3UL, 4UL, 5UL }, device.SensorsID_Get());
            Assert.Equal(3, device.DeviceErrors_Get());
            Assert.False(device.Timeout);

            DeviceRoutines oldDevice = new DeviceRoutines(1, 2);
            Assert.Equal(2, oldDevice.DeviceVersionMajor_Get());
            Assert.False(oldDevice.DeviceVersion_IsNew);
        }

        [Fact]
        public void Writes_ChangeTheUnitMemory()
        {
            DeviceRoutines device = new DeviceRoutines(1, 1);

            // -1.5 is stored as 185 at register 0x08, which fits (offset + 20) × 10.
            Assert.True(device.Offset_Set(-1.5f));
            // The ID is stored big-endian in the eight bytes from 0x58.
            Assert.True(device.SensorID_Set(Commands.SENSOR_2, 0x0022CCDDEEFF8899UL));
            Assert.True(device.DeviceInfo_Set(3));
            Assert.True(device.Consumptions_Erase());
            Assert.Equal(185, Memory(0)[0x08]);
            Assert.Equal(3, Memory(0)[0x0A]);
            Assert.Equal(new byte[] { 0x00, 0x22, 0xCC, 0xDD, 0xEE, 0xFF, 0x88, 0x99 }, Memory(0, 0x58, 8));
            // Erasing zeroes all 32 consumption bytes from 0x20.
            Assert.Equal(new byte[32], Memory(0, 0x20, 32));

            // The address sits in the high nibble of register 0, so 5 gives 0x50. The unit then
            // answers at address 5.
            Assert.True(device.DeviceAddress_Set(5));
            Assert.Equal(0x50, Memory(0)[0]);
            Assert.Equal(5, new DeviceRoutines(1, 5).DeviceAddress_Get());
        }

        [Fact]
        public void SilentUnit_GivesNullWithTimeout_UntilAReplyCompletes()
        {
            SerialCommunication communication = new SerialCommunication();

            // A read that gets no reply sets Timeout, and the next completed read clears it.
            Assert.Null(communication.ReadData(1, 9, Commands.TEMPERATURE_1, 8));
            Assert.True(communication.Timeout);
            Assert.NotNull(communication.ReadData(1, 1, Commands.TEMPERATURE_1, 8));
            Assert.False(communication.Timeout);
            // A port with no line behind it fails the same way.
            Assert.False(communication.WriteData(2, 1, Commands.TEMP_OFFSET, 200));
            Assert.True(communication.Timeout);

            // A silent unit still yields a DeviceRoutines whose getters fall back to defaults: a
            // not-available version, major 0 and one zero ID per slot, five in all.
            Assert.False(DeviceRoutines.CheckDevicePresence(9, 1));
            DeviceRoutines silent = new DeviceRoutines(1, 9);
            Assert.Equal(TextsCommonErrors.szNotAvailable, (string)silent.DeviceVersion);
            Assert.Equal(0, silent.DeviceVersionMajor_Get());
            Assert.False(silent.DeviceInfo_Set(4));
            Assert.Equal(new ArrayList { 0UL, 0UL, 0UL, 0UL, 0UL }, silent.SensorsID_Get());
        }

        [Fact]
        public void Reply_WithBadChecksumOrStartByte_IsRefused()
        {
            // The last byte is the XOR of the five before it: 0x02 ^ 0x16 ^ 0x15 ^ 0x01 ^ 0x02 =
            // 0x02.
            ArrayList reply = new ArrayList { (byte)0x02, (byte)0x16, (byte)0x15, (byte)0x01, (byte)0x02, (byte)0x00 };
            reply[5] = (byte)(0x02 ^ 0x16 ^ 0x15 ^ 0x01 ^ 0x02);
            Assert.Equal(new ArrayList { (byte)0x02, (byte)0x01 }, ProtocolBuilder.DecodeProtocol(reply));

            // Changing a byte without recomputing the checksum makes DecodeProtocol return null.
            reply[4] = (byte)0x03;
            Assert.Null(ProtocolBuilder.DecodeProtocol(reply));
            // A start byte of 0x06 is refused even with a matching checksum, here 0x06.
            reply[0] = (byte)0x06;
            reply[4] = (byte)0x02;
            reply[5] = (byte)(0x06 ^ 0x16 ^ 0x15 ^ 0x01 ^ 0x02);
            Assert.Null(ProtocolBuilder.DecodeProtocol(reply));
        }
    }
}
