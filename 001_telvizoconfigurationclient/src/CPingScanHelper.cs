using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace telvizo.configuration.client
{
    /// <summary>
    /// Pings the addresses of the discovery wizard's IP range scan. All scan threads share one
    /// instance: each takes the next address from the parent form under its lock, sends an ICMP
    /// echo request (IcmpPacket) over a raw socket and reports a host that answers.
    /// </summary>
    public class CPingScanHelper
    {
        private const int ICMP_ECHO_REQUEST = 8;
        private const int ICMP_ECHO_REPLY = 0;
        private const int PING_DATA_SIZE = 32;
        /// <summary>
        /// Milliseconds to wait for the answer of one address.
        /// </summary>
        private const int PING_TIMEOUT = 1000;

        public frmToolsNetworkDiscovery myParentForm = null;
        private int m_nSequence = 0;

        /// <summary>
        /// Thread body: runs until the address list is used up or the scan is cancelled.
        /// </summary>
        public void HandleThread()
        {
            Socket mySocket = null;
            try
            {
                mySocket = new Socket(AddressFamily.InterNetwork, SocketType.Raw, ProtocolType.Icmp);
                while (true)
                {
                    string szIP = null;
                    lock (myParentForm)
                    {
                        if (!myParentForm.bDoScanning || myParentForm.iIPCurrentIndex >= myParentForm.iIPCounter)
                            break;
                        szIP = myParentForm.szMyIPArray[myParentForm.iIPCurrentIndex];
                        myParentForm.iIPCurrentIndex++;
                    }
                    if (Ping(mySocket, szIP))
                        myParentForm.AddFoundHost(szIP, null);
                    myParentForm.IncrementProgressBar();
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception MyException)
            {
                CMisc.HandleException("CPingScanHelper HandleThread", MyException, false);
            }
            finally
            {
                if (mySocket != null)
                    mySocket.Close();
            }
        }

        /// <summary>
        /// True when an echo reply with this request's identifier and sequence number arrives
        /// within PING_TIMEOUT.
        /// </summary>
        private bool Ping(Socket mySocket, string szIP)
        {
            IcmpPacket myPacket = new IcmpPacket();
            myPacket.Type = ICMP_ECHO_REQUEST;
            myPacket.SubCode = 0;
            myPacket.Identifier = (ushort)Thread.CurrentThread.ManagedThreadId;
            myPacket.SequenceNumber = (ushort)Interlocked.Increment(ref m_nSequence);
            myPacket.Data = new byte[PING_DATA_SIZE];
            byte[] aSend = GetPacketBytes(myPacket);

            mySocket.SendTo(aSend, new IPEndPoint(IPAddress.Parse(szIP), 0));

            byte[] aRecv = new byte[1024];
            DateTime dtEnd = DateTime.Now.AddMilliseconds(PING_TIMEOUT);
            while (true)
            {
                int nLeft = (int)(dtEnd - DateTime.Now).TotalMilliseconds;
                if (nLeft <= 0 || !mySocket.Poll(nLeft * 1000, SelectMode.SelectRead))
                    return false;
                EndPoint myFrom = new IPEndPoint(IPAddress.Any, 0);
                int nRecv = mySocket.ReceiveFrom(aRecv, ref myFrom);
                // A raw IPv4 socket delivers the IP header first; its length is in the low nibble.
                int nIcmp = (aRecv[0] & 0x0F) * 4;
                if (nRecv >= nIcmp + 8 && aRecv[nIcmp] == ICMP_ECHO_REPLY
                    && ReadUShort(aRecv, nIcmp + 4) == myPacket.Identifier
                    && ReadUShort(aRecv, nIcmp + 6) == myPacket.SequenceNumber)
                    return true;
            }
        }

        /// <summary>
        /// The packet in network byte order, with its checksum filled in.
        /// </summary>
        private static byte[] GetPacketBytes(IcmpPacket myPacket)
        {
            byte[] aBytes = new byte[8 + myPacket.Data.Length];
            aBytes[0] = myPacket.Type;
            aBytes[1] = myPacket.SubCode;
            WriteUShort(aBytes, 4, myPacket.Identifier);
            WriteUShort(aBytes, 6, myPacket.SequenceNumber);
            Array.Copy(myPacket.Data, 0, aBytes, 8, myPacket.Data.Length);

            // Internet checksum: one's complement of the one's complement sum of 16 bit words.
            uint nSum = 0;
            for (int i = 0; i < aBytes.Length; i += 2)
                nSum += (uint)((aBytes[i] << 8) | (i + 1 < aBytes.Length ? aBytes[i + 1] : 0));
            while ((nSum >> 16) != 0)
                nSum = (nSum & 0xFFFF) + (nSum >> 16);
            myPacket.CheckSum = (ushort)~nSum;
            WriteUShort(aBytes, 2, myPacket.CheckSum);
            return aBytes;
        }

        private static void WriteUShort(byte[] aBytes, int nPos, ushort nValue)
        {
            aBytes[nPos] = (byte)(nValue >> 8);
            aBytes[nPos + 1] = (byte)nValue;
        }

        private static ushort ReadUShort(byte[] aBytes, int nPos)
        {
            return (ushort)((aBytes[nPos] << 8) | aBytes[nPos + 1]);
        }
    }
}
