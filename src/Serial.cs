using JH.CommBase;
using System.Collections;

namespace Lordetec
{
    public class Serial : JH.CommBase.CommBase
    {
        private static CommBaseTermSettings settings;
        
        /// <summary>
        /// Filled by OnRxChar as bytes arrive and emptied by received.
        /// </summary>
        private ArrayList inBuffer = new ArrayList();

        public Serial(string szPort, int iBaudRate)
        {
            // create settings object
            settings = new CommBaseTermSettings();
			
            // set underlying CommBase parameters
            settings.baudRate = iBaudRate;
            settings.port = szPort;
            // RTS works as a gate and DTR as handshake, as the controller link expects.
            settings.useRTS = JH.CommBase.CommBase.HSOutput.gate;
            settings.useDTR = JH.CommBase.CommBase.HSOutput.handshake;

            // Opens the port inside the constructor, so a failure here comes from object creation.
            Open(settings);
        }


        public byte[] send
        {
            set
            {
                this.Send(value);
            }
        }

        /// <summary>
        /// Returns the bytes received so far and clears the buffer, so each byte is handed out
        /// once. OnRxChar runs on the receiving thread, so both hold the buffer's lock.
        /// </summary>
        public ArrayList received
        {
            get
            {
                lock (inBuffer)
                {
                    ArrayList received = new ArrayList(inBuffer);
                    inBuffer.Clear();
                    return received;
                }
            }
        }

        public int InBufferCount
        {
            get
            {
                return inBuffer.Count;
            }
        }

        /// <summary>
        /// Called for every received byte; the byte is appended to inBuffer.
        /// </summary>
        protected override void OnRxChar(byte c)
        {
            lock (inBuffer)
            {
                inBuffer.Add(c);
            }
        }


        #region CommBaseTermSettings class

        /// <summary>
        /// Specializes CommBaseSettings object for use in CommBaseTerm
        /// </summary>
        private class CommBaseTermSettings : JH.CommBase.CommBase.CommBaseSettings
        {
        }

        #endregion
    }
}
