// REPLACEMENT for the JH.CommBase serial library, which no package registry serves.
// It holds only the members that src/Serial.cs uses. The serial line of port COMn is a
// loopback TCP connection whose endpoint comes from the environment variable COMBASE_COMn,
// e.g. COMBASE_COM1=127.0.0.1:9601; without it the port counts as missing and Open throws.
// The handshake settings are kept, but there is no wire for them to act on.
using System;
using System.Net.Sockets;
using System.Threading;

namespace JH.CommBase
{
    public abstract class CommBase : IDisposable
    {
        /// <summary>
        /// How an output line (RTS, DTR) is driven.
        /// </summary>
        public enum HSOutput
        {
            handshake,
            gate
        }

        /// <summary>
        /// Port settings handed to Open.
        /// </summary>
        public class CommBaseSettings
        {
            public string port = "COM1";
            public int baudRate = 9600;
            public HSOutput useRTS = HSOutput.handshake;
            public HSOutput useDTR = HSOutput.handshake;
        }

        private TcpClient client = null;
        private NetworkStream stream = null;

        /// <summary>
        /// Connects the port named in the settings and starts handing received bytes to
        /// OnRxChar; throws when the port cannot be opened.
        /// </summary>
        protected bool Open(CommBaseSettings settings)
        {
            string szPort = settings.port.TrimEnd(':').ToUpper();
            string szEndpoint = Environment.GetEnvironmentVariable("COMBASE_" + szPort);
            if (szEndpoint == null)
            {
                throw new InvalidOperationException("Port " + szPort + " is not available");
            }
            string[] szaEndpoint = szEndpoint.Split(':');
            client = new TcpClient();
            client.NoDelay = true;
            client.Connect(szaEndpoint[0], int.Parse(szaEndpoint[1]));
            stream = client.GetStream();

            Thread rxThread = new Thread(new ParameterizedThreadStart(ReceiveThread));
            rxThread.Name = "CommBase receive";
            rxThread.IsBackground = true;
            rxThread.Start(stream);
            return true;
        }

        private void ReceiveThread(object oStream)
        {
            NetworkStream rxStream = (NetworkStream)oStream;
            byte[] baBuffer = new byte[256];
            try
            {
                int iCount;
                while ((iCount = rxStream.Read(baBuffer, 0, baBuffer.Length)) > 0)
                {
                    for (int i = 0; i < iCount; i++)
                    {
                        OnRxChar(baBuffer[i]);
                    }
                }
            }
            catch (Exception)
            {
                // The port was closed.
            }
        }

        /// <summary>
        /// Writes the bytes to the line.
        /// </summary>
        protected void Send(byte[] toSend)
        {
            stream.Write(toSend, 0, toSend.Length);
        }

        /// <summary>
        /// Called from the receive thread for every byte that arrives.
        /// </summary>
        protected virtual void OnRxChar(byte ch)
        {
        }

        /// <summary>
        /// Closes the port.
        /// </summary>
        public void Dispose()
        {
            if (client != null)
            {
                client.Close();
                client = null;
                stream = null;
            }
        }
    }
}
