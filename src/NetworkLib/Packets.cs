// NetworkLib: written from what SBCommonLib calls of it.
using System;
using System.Net.Sockets;

namespace NetworkLib
{
    public enum PROTOCOL_TYPE
    {
        TCP = 0,
        /// <summary>
        /// The four bytes that open every control packet.
        /// </summary>
        CS_PROTOCOL_DELIMETER1 = 0xA1,
        CS_PROTOCOL_DELIMETER2 = 0xA2,
        CS_PROTOCOL_DELIMETER3 = 0xA3,
        CS_PROTOCOL_DELIMETER4 = 0xA4,
    }

    /// <summary>
    /// Bytes received on a session. Buffer is as long as Length; RecvLength of them are filled.
    /// </summary>
    public class RecvPacket
    {
        private const int DEFAULT_LENGTH = 4096;

        public byte[] Buffer;
        public int RecvLength;
        /// <summary>
        /// Where the first whole packet in Buffer ends, set once it is complete.
        /// </summary>
        public int PacketLength { get; set; }

        public RecvPacket()
        {
            Buffer = new byte[DEFAULT_LENGTH];
        }

        public RecvPacket(byte[] buffer)
        {
            Buffer = buffer;
            RecvLength = buffer.Length;
        }

        /// <summary>
        /// Setting a larger length grows Buffer and keeps what it holds.
        /// </summary>
        public int Length
        {
            get { return Buffer.Length; }
            set { Array.Resize(ref Buffer, value); }
        }
    }

    public class SendPacket : IDisposable
    {
        internal Socket Sock;
        internal byte[] Buffer;

        public SendPacket(Socket sock, byte[] buffer)
        {
            Sock = sock;
            Buffer = buffer;
        }

        public void Dispose()
        {
            Buffer = null;
        }
    }
}
