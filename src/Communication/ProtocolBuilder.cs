/*
 * Builds request frames and checks and unpacks reply frames. A request has a 0x01 start byte, an
 * address-and-length byte, a register-operation-size byte, the data and a trailing XOR checksum. A
 * reply is accepted only with a 0x02 start byte and a matching checksum.
 */
using System;
using System.Collections;

namespace Lordetec.Communication 
{
    public class ProtocolBuilder
    {
        /*TYPE 1 MSG 
            #bStart#bLength_address#bOperation_Address#Data_Length#Data#1baCheckSum
                     */

        private static byte DataLength_coder(byte bDataLength)
        {
            // Sizes 1, 2, 4 and 8 become codes 0 to 3; any other size is encoded as 0, the same as
            // one byte.
            switch (bDataLength)
            {
                case 1:
                    return 0;
                case 2:
                    return 1;
                case 4:
                    return 2;
                case 8:
                    return 3;
                default:
                    return 0;
            }
        }

        private static byte DataLength_decoder(byte bInput)
        {
            // Only the two lowest bits hold the size code, so 0x12 decodes to 4.
            switch (bInput & 0x03)
            {
                case 0:
                    return 1;
                case 1:
                    return 2;
                case 2:
                    return 4;
                case 3:
                    return 8;
                default:
                    return 0;
            }
        }

        public static byte GetMsgLength(byte input)
        {
            // The low nibble holds the total frame length, checksum included.
            return (byte)(input & 0x0F);
        }

        public static byte GetMsgAddress(byte input)
        {
            return (byte)((input & 0xF0)>> 4);
        }
            
        public static byte[] BuildProtocol(byte[] baData, byte bDataLength, byte bAddress, byte bMemAddress, byte bOperation)
        {
            byte bLength = 0;
            if(baData!=null) {
                bLength = (byte)baData.Length;
            }
            byte[] baOutput = new byte[commConstants.bCommunicationOverHead + bLength];

            baOutput[0] = 0x01;
            baOutput[1] = (byte)((bAddress << 4) | baOutput.Length); //data length + numbers of protocol bytes
            // The operation lands in bit 2 and the size code in bits 0-1, so register 0x10 read
            // with 2 bytes gives 0x10|0x04|0x01 = 0x15.
            baOutput[2] = (byte)(bMemAddress | (bOperation << 2) | DataLength_coder(bDataLength)); //which data
            
            if(baData!=null) {
                Buffer.BlockCopy(baData, 0, baOutput, 3, baData.Length);
            }
            return AddChecksum(baOutput);
        }

        /// <summary>
        /// Count is tested first, so an empty list never reaches CheckChecksum's read of the last
        /// byte.
        /// </summary>
        public static ArrayList DecodeProtocol(ArrayList input) 
        {
            /* #bStart#bLength_address#bOperation_Address#Data_Length#Data#1baCheckSum
                         */
          
            if( (input.Count > commConstants.bCommunicationMsgConfigPlacement)&& 
                CheckChecksum(input) && 
                ((byte)(input[0]) == 0x02))
            {
                byte bConfig = (byte)(input[commConstants.bCommunicationMsgConfigPlacement]);
                // Takes the decoded number of data bytes that follow the configuration byte, then
                // reverses them so the last wire byte comes first.
                ArrayList tmpArray = new ArrayList(input.GetRange( commConstants.bCommunicationMsgConfigPlacement + 1, DataLength_decoder(bConfig)));
                tmpArray.Reverse();
                return tmpArray;
            }
            return null;
        }

        private static bool CheckChecksum(ArrayList input)
        {
            if (input == null) return false;
            byte calculatedChecksum = 0;
            
            for (byte i = 0; i < input.Count - 1; i++) //check all bytes except the last one, because last one is checksum
            {
                calculatedChecksum ^= Convert.ToByte(input[i]);
            }
            
            if (calculatedChecksum != Convert.ToByte(input[input.Count - 1])) return false; 
            
            return true;
        }

        private static byte[] AddChecksum(byte[] baInput)
        {
            byte calculatedChecksum = 0;
            // The still-zero checksum slot is XORed too, which leaves the XOR of the other bytes
            // unchanged before it is stored there.
            for (byte i = 0; i < (byte)baInput.Length; i++)
            {
                calculatedChecksum ^=baInput[i];
            }
            baInput[baInput.Length-1] = calculatedChecksum;
            return baInput;
        }
    }
}
