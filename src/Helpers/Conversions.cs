/*
 * Turns reply byte lists into numbers, and byte lists into spaced hex text and back. Number
 * readers use BitConverter's byte order, and most of them return 0 when the list is too short.
 */
using System;
using System.Collections;

namespace Lordetec.Helpers
{
    public class Conversions
    {
        public static float ToSingle(ArrayList baInput, byte bIndex)
        {
            return BitConverter.ToSingle((byte[])baInput.ToArray(typeof(byte)), bIndex);
        }

        public static int ToWord(ArrayList baInput, byte bIndex)
        {
            // The value is signed, so FF FF gives -1.
            if (baInput.Count < bIndex+2)
            {//nor enough
                return 0;
            }
            return BitConverter.ToInt16((byte[])baInput.ToArray(typeof(byte)), bIndex);
        }

        public static ulong ConsumptionToInt(ArrayList baInput)
        {
            if (baInput.Count < 8)
            {//nor enough
                return 0;
            }
            // Skips two bytes and reads the next six as an unsigned 48-bit count, zero-padded to
            // eight bytes.
            byte[] baCounter = (byte[])baInput.GetRange(2, 6).ToArray(typeof(byte));
            byte[] baPadded = new byte[8];
            Buffer.BlockCopy(baCounter, 0, baPadded, 0, baCounter.Length);
            return BitConverter.ToUInt64(baPadded, 0);
        }

        public static byte ToByte(ArrayList baInput, byte bIndex)
        {
            if (baInput.Count <= bIndex)
            {//nor enough
                return 0;
            }
            return (byte)(baInput[bIndex]);
        }

        public static string ByteArrToString(ArrayList input)
        {
            System.Text.StringBuilder szOutput = new System.Text.StringBuilder();
            foreach(byte b in input) {
                // {0x0A, 0xFF} gives "0A FF ", with a trailing space.
                szOutput.Append(b.ToString("X2"));
                szOutput.Append(" ");
            }
            return szOutput.ToString();
        }
        
        public static ArrayList StrToByteArr(string input)
        {
            // Dropping empty tokens lets ByteArrToString's trailing space parse back cleanly.
            string[] szaTokens = input.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            ArrayList array = new ArrayList();
            foreach(string szToken in szaTokens) {
                array.Add(byte.Parse(szToken, System.Globalization.NumberStyles.HexNumber));
            }
            return array;
        }
        
    }
}
