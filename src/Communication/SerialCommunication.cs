/*
 * Runs one request-reply exchange per call over a serial port. ReadData and WriteData take this
 * instance's monitor, open the port, call SendAndReceiveData and close the port again, so calls on
 * one instance run one at a time on a fresh connection. SendAndReceiveData sends a frame, polls
 * until the reply is complete, resends on silence and records in Timeout whether it gave up.
 */
using System;
using System.Collections;
using System.IO.Ports;
using System.Threading;

namespace Lordetec.Communication
{
    public class SerialCommunication
    {
        /*States enum for controller operation
        */
        public struct stOperation
        {
            /// <summary>
            /// BuildProtocol shifts these into bit 2 of the frame's operation byte.
            /// </summary>
            public const byte OPERATION_WRITE = 0x00;
            public const byte OPERATION_READ = 0x01;
        }
        /// <summary>
        /// True after the last exchange ran out of retries or threw, false after a complete reply.
        /// </summary>
        public bool Timeout
        {
            get
            {
                return timeout;
            }
        }
        private Serial serial = null;
        private bool timeout = false;

        public SerialCommunication()
        {
        }

        public bool OpenPort(byte bPort)
        {
            try
            {
                if (serial == null)
                {
                    // Creates the port only when none is open, so port 3 opens "COM3"; a throwing
                    // constructor yields false.
                    serial = new Serial("COM" + bPort.ToString(), constants.saSpeedPool[stSpeeds.SPEED_9600]);
                }
                return true;

            }
            catch
            {
                return false;
            }
        }

        public void ClosePort()
        {
            if (serial != null)
            {
                serial.Dispose();
                // Nulling the field lets the next OpenPort create a new connection.
                serial = null;
            }
        }

        private bool DataCompletitionCheck(ArrayList inBuffer, byte bOperType)
        {
            switch (bOperType)
            {
                /* We are about to do Read operation */
                case stOperation.OPERATION_READ:
                    // A read is complete once the buffered byte count equals the length nibble; a
                    // nibble of 7 completes at exactly seven bytes.
                    if (inBuffer.Count <= commConstants.bCommunicationMsgLengthPlacement) return false;
                    byte bLengthAddress = Convert.ToByte(inBuffer[commConstants.bCommunicationMsgLengthPlacement]);
                    return (ProtocolBuilder.GetMsgLength(bLengthAddress) == inBuffer.Count);

                /* We are about to do Write operation  */
                case stOperation.OPERATION_WRITE:
                    return (Convert.ToByte(inBuffer[0]) == Commands.ACK);
            }
            return false;
        }

        public ArrayList ReadData(byte bPort, byte bDeviceAddress, byte bOperAddress, byte bDataLength)
        {
            Monitor.Enter(this);
            // The result is ignored; on failure SendAndReceiveData hits the null port, catches the
            // exception and returns null with Timeout set.
            OpenPort(bPort);

            ArrayList arRetVal = SendAndReceiveData(null, bDataLength, bDeviceAddress, bOperAddress, stOperation.OPERATION_READ);
            ClosePort();

            Monitor.Exit(this);
            return arRetVal;
        }

        public bool WriteData(byte bPort, byte bDeviceAddress, byte bOperAddress, byte[] baData)
        {
            if (baData == null) return false;

            Monitor.Enter(this);
            OpenPort(bPort);

            ArrayList arRetVal = SendAndReceiveData(baData, (byte)baData.Length, bDeviceAddress, bOperAddress, stOperation.OPERATION_WRITE);
            ClosePort();

            Monitor.Exit(this);
                
            // Non-null only when an ACK arrived before the retries ran out.
            return (arRetVal != null);
        }

        public bool WriteData(byte bPort, byte bDeviceAddress, byte bOperAddress, byte bData)
        {
            byte[] baData = { bData };

            Monitor.Enter(this);
            OpenPort(bPort);

            ArrayList arRetVal = SendAndReceiveData(baData, 1, bDeviceAddress, bOperAddress, stOperation.OPERATION_WRITE);
            ClosePort();

            Monitor.Exit(this);

            return (arRetVal != null);
        }

        public ArrayList SendAndReceiveData(byte[] abData, byte bDataLength, byte bDeviceAddress, byte bOperAddress, byte bOperType)
        {
            ArrayList inBuffer = new ArrayList();
            byte[] baMsg = ProtocolBuilder.BuildProtocol(abData, bDataLength, bDeviceAddress, bOperAddress, bOperType);
            try
            {
                serial.send = baMsg;

                bool blComplete = false;
                byte bRetransCount = 0;
                int iWaitTimeout = 0;
                do
                {
                    if (serial.InBufferCount >= 1)
                    {
                        // Drains the bytes the receive side collected since the last poll.
                        inBuffer.AddRange(serial.received);
                    }
                    if (inBuffer.Count >= 1)
                    {
                        blComplete = DataCompletitionCheck(inBuffer, bOperType);
                    }
                    // Each poll cycle counts towards the timeout; after bCommunicationRetransmit+1
                    // resends with no complete reply, null is returned and Timeout is set.
                    if (++iWaitTimeout > commConstants.bCommunicationTimeout)
                    {
                        iWaitTimeout = 0;
                        timeout = (bRetransCount > commConstants.bCommunicationRetransmit);
                        if (timeout) return null;
                        bRetransCount++;
                        // Dropping the partial reply keeps stale bytes from mixing with the reply
                        // to the resent frame.
                        inBuffer.Clear();
                        serial.send = baMsg;
                    }

                    // DoEvents keeps the calling thread's window messages flowing while it waits.
                    // The sleep spaces the polls, so each attempt lasts about
                    // bCommunicationTimeout sleep intervals.
                    System.Windows.Forms.Application.DoEvents();
                    Thread.Sleep(commConstants.sTimeoutInterval);
                }
                while (!blComplete);
                timeout = false;

                if (bOperType == stOperation.OPERATION_READ)
                {
                    // DecodeProtocol may still return null for a bad start byte or checksum,
                    // leaving Timeout false.
                    return (ProtocolBuilder.DecodeProtocol(inBuffer));
                }
                else
                {
                    return inBuffer;
                }
            }
            catch
            {
                timeout = true;
                return null;
            }

        }
    }
}
