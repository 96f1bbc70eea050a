// CommonLib: written from what SBCommonLib calls of it.
using System;
using System.Runtime.InteropServices;
using NetworkLib;

namespace CommonLib.Network
{
    public enum CS_PACKET_TYPE : uint
    {
        PROTOCOL_TYPE_REQUEST = 1,
    }

    /// <summary>
    /// Each command has the same number as its SB_CMD_TYPE counterpart: 1, 3, 4, 5, 6 and 7.
    /// </summary>
    public enum CS_PACKET_CMD : uint
    {
        REQUEST_APPLY_BACKUPLIST = 1,
        RESPONSE_STATUS = 3,
        REQUEST_STOP_GET_STATUS = 4,
        REQUEST_INIT_SCHEDULE_BACKUP = 5,
        REQUEST_CHANGE_LANGUAGE = 6,
        REQUEST_CHANGE_DEVICE_NAME = 7,
    }

    /// <summary>
    /// The fixed-size header in front of every control packet; nBodySize bytes of body follow it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CS_HEADER_PACKET
    {
        /// <summary>
        /// ByValArray with SizeConst 4 writes the array inline as four bytes. With Pack = 1 there
        /// is no padding, so the header takes 4 + 4 × 4 = 20 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] delimeter;
        public uint nSessionID;
        public uint nType;
        public uint nCommand;
        public int nBodySize;

        /// <summary>
        /// Fills the header for a request; the command follows the request's type.
        /// </summary>
        public void SetHeader(uint nSession, CS_PACKET_TYPE nPacketType, RequestObj reqObj, int nBodyLength)
        {
            // The four delimiter members of PROTOCOL_TYPE fill the opening bytes in order, each
            // cast to a byte.
            delimeter = new byte[] { (byte)PROTOCOL_TYPE.CS_PROTOCOL_DELIMETER1, (byte)PROTOCOL_TYPE.CS_PROTOCOL_DELIMETER2,
                (byte)PROTOCOL_TYPE.CS_PROTOCOL_DELIMETER3, (byte)PROTOCOL_TYPE.CS_PROTOCOL_DELIMETER4 };
            nSessionID = nSession;
            nType = (uint)nPacketType;
            // The command is not passed in; ToCommand derives it from the request's type.
            nCommand = (uint)ToCommand(reqObj.m_nReqType);
            nBodySize = nBodyLength;
        }

        /// <summary>
        /// Maps each request type to its command. For example, REQ_GET_STATUS gives RESPONSE_STATUS
        /// (3), and REQ_LOGIN gives REQUEST_APPLY_BACKUPLIST (1).
        /// </summary>
        private static CS_PACKET_CMD ToCommand(REQ_TYPE nReqType)
        {
            switch (nReqType)
            {
                case REQ_TYPE.REQ_LOGIN: return CS_PACKET_CMD.REQUEST_APPLY_BACKUPLIST;
                case REQ_TYPE.REQ_GET_STATUS: return CS_PACKET_CMD.RESPONSE_STATUS;
                case REQ_TYPE.REQ_STOP_GET_STATUS: return CS_PACKET_CMD.REQUEST_STOP_GET_STATUS;
                case REQ_TYPE.REQ_INIT_BACKUP: return CS_PACKET_CMD.REQUEST_INIT_SCHEDULE_BACKUP;
                case REQ_TYPE.REQ_CHANGE_LANGUAGE: return CS_PACKET_CMD.REQUEST_CHANGE_LANGUAGE;
                // REQ_CHANGE_DISPLAY_NAME, and any value not listed above, falls through to
                // REQUEST_CHANGE_DEVICE_NAME (7).
                case REQ_TYPE.REQ_CHANGE_DISPLAY_NAME:
                default: return CS_PACKET_CMD.REQUEST_CHANGE_DEVICE_NAME;
            }
        }

        /// <summary>
        /// Reads the header from the start of buffer, which must hold at least a whole header.
        /// </summary>
        public static CS_HEADER_PACKET Read_BytesToHeader(byte[] buffer)
        {
            // Pinning keeps the garbage collector from moving the array while the marshaller reads
            // through its address. The finally block frees the handle even if marshalling throws.
            GCHandle handle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            try
            {
                return (CS_HEADER_PACKET)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(CS_HEADER_PACKET));
            }
            finally
            {
                handle.Free();
            }
        }

        /// <summary>
        /// The packet is the header's marshalled bytes followed by the body. For example, a 12-byte
        /// body gives a 32-byte packet with the body starting at offset 20.
        /// </summary>
        public static byte[] Binary_StructuresToBytes(CS_HEADER_PACKET header, byte[] body)
        {
            int nHeaderSize = Marshal.SizeOf(typeof(CS_HEADER_PACKET));
            byte[] packet = new byte[nHeaderSize + body.Length];
            GCHandle handle = GCHandle.Alloc(packet, GCHandleType.Pinned);
            try
            {
                // False, because the new zeroed array holds no earlier structure whose fields
                // would need freeing.
                Marshal.StructureToPtr(header, handle.AddrOfPinnedObject(), false);
            }
            finally
            {
                handle.Free();
            }
            Buffer.BlockCopy(body, 0, packet, nHeaderSize, body.Length);
            return packet;
        }
    }
}
