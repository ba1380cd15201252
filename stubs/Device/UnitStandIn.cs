// STAND-IN for the heat-cost meter units on one RS-485 bus; no real unit is on this machine.
// Started as: mono UnitStandIn.exe <tcp-port> <unit-file>...
// It listens on 127.0.0.1 (the line that stubs/CommBase connects as COMn) and answers the
// frames that src/Communication/ProtocolBuilder.cs builds:
//   request: 0x01, address << 4 | frame length, memory address | operation << 2 | size code,
//            data bytes, XOR checksum (operation 1 reads, 0 writes; size code 0-3 is 1, 2, 4, 8)
//   read:    0x02, address << 4 | reply length, the same config byte, the memory bytes, checksum
//   write:   the data bytes are stored at the memory address and ACK 0x06 is sent back
// Each unit file holds one unit's 256-byte memory as hex text; its bus address is
// memory[0] >> 4. The files are read at each request and written back after a write. A frame
// for an address that no unit has, or with a bad checksum, gets no reply.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace UnitStandIn
{
    public class Bus
    {
        private static readonly object fileLock = new object();

        public static void Main(string[] args)
        {
            string[] szaFiles = new string[args.Length - 1];
            Array.Copy(args, 1, szaFiles, 0, szaFiles.Length);
            int iPort = Start(int.Parse(args[0]), szaFiles);
            Console.WriteLine("Units answering on 127.0.0.1:" + iPort);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Starts listening on the loopback port (0 picks a free one) and returns the port.
        /// </summary>
        public static int Start(int iPort, params string[] szaFiles)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, iPort);
            listener.Start();
            Thread acceptThread = new Thread(delegate()
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    Thread lineThread = new Thread(delegate() { Serve(client, szaFiles); });
                    lineThread.IsBackground = true;
                    lineThread.Start();
                }
            });
            acceptThread.IsBackground = true;
            acceptThread.Start();
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        private static void Serve(TcpClient client, string[] szaFiles)
        {
            using (client)
            {
                NetworkStream stream = client.GetStream();
                List<byte> line = new List<byte>();
                byte[] baBuffer = new byte[256];
                int iCount;
                while ((iCount = stream.Read(baBuffer, 0, baBuffer.Length)) > 0)
                {
                    for (int i = 0; i < iCount; i++)
                    {
                        line.Add(baBuffer[i]);
                    }
                    while (line.Count > 1)
                    {
                        int iLength = line[1] & 0x0F;
                        if (line[0] != 0x01 || iLength < 4)
                        {
                            line.RemoveAt(0);
                            continue;
                        }
                        if (line.Count < iLength)
                        {
                            break;
                        }
                        byte[] baReply = Answer(line.GetRange(0, iLength).ToArray(), szaFiles);
                        line.RemoveRange(0, iLength);
                        if (baReply != null)
                        {
                            stream.Write(baReply, 0, baReply.Length);
                        }
                    }
                }
            }
        }

        private static byte Checksum(byte[] baFrame)
        {
            byte bChecksum = 0;
            for (int i = 0; i < baFrame.Length - 1; i++)
            {
                bChecksum ^= baFrame[i];
            }
            return bChecksum;
        }

        private static byte[] Answer(byte[] baRequest, string[] szaFiles)
        {
            if (Checksum(baRequest) != baRequest[baRequest.Length - 1])
            {
                return null;
            }
            int iAddress = baRequest[1] >> 4;
            byte bConfig = baRequest[2];
            int iMemAddress = bConfig & 0xF8;
            lock (fileLock)
            {
                foreach (string szFile in szaFiles)
                {
                    byte[] baMemory = Load(szFile);
                    if (baMemory[0] >> 4 != iAddress)
                    {
                        continue;
                    }
                    if ((bConfig & 0x04) == 0)
                    {
                        Array.Copy(baRequest, 3, baMemory, iMemAddress, baRequest.Length - 4);
                        Save(szFile, baMemory);
                        return new byte[] { 0x06 };
                    }
                    int iSize = 1 << (bConfig & 0x03);
                    byte[] baReply = new byte[4 + iSize];
                    baReply[0] = 0x02;
                    baReply[1] = (byte)(iAddress << 4 | baReply.Length);
                    baReply[2] = bConfig;
                    Array.Copy(baMemory, iMemAddress, baReply, 3, iSize);
                    baReply[baReply.Length - 1] = Checksum(baReply);
                    return baReply;
                }
            }
            return null;
        }

        public static byte[] Load(string szFile)
        {
            string[] szaBytes = File.ReadAllText(szFile).Split(new char[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            byte[] baMemory = new byte[256];
            for (int i = 0; i < baMemory.Length; i++)
            {
                baMemory[i] = Convert.ToByte(szaBytes[i], 16);
            }
            return baMemory;
        }

        public static void Save(string szFile, byte[] baMemory)
        {
            StringBuilder sbText = new StringBuilder();
            for (int i = 0; i < baMemory.Length; i++)
            {
                sbText.Append(baMemory[i].ToString("X2"));
                sbText.Append(i % 16 == 15 ? "\n" : " ");
            }
            File.WriteAllText(szFile, sbText.ToString());
        }
    }
}
