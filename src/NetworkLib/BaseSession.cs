// NetworkLib: written from what SBCommonLib calls of it.
using System;
using System.Net.Sockets;
using System.Threading;

namespace NetworkLib
{
    /// <summary>
    /// One TCP connection. A connect or an accept ends in OnConnected; then a thread reads,
    /// asks IsDoneRecvPacket after every read, and hands each whole packet to OnReceived. A closed
    /// peer, a failed read or Close ends the thread in OnDisConnected.
    /// </summary>
    public abstract class BaseSession : IDisposable
    {
        private static int m_nLastSessID = 0;

        protected Socket m_Sock;
        protected uint m_nSessID;
        private readonly object m_SendLock = new object();
        internal Action<BaseSession> OnRemoved;

        protected BaseSession()
        {
            // The low 16 bits tell sessions apart; the acceptor may add bits above them.
            m_nSessID = (uint)(Interlocked.Increment(ref m_nLastSessID) & 0xFFFF);
        }

        public uint nSessID
        {
            get { return m_nSessID; }
            set { m_nSessID = value; }
        }

        /// <summary>
        /// 0 once connected, else the socket error code, which OnConnected is also given.
        /// </summary>
        public int Connect(string strAddress, int nPort, object state)
        {
            try
            {
                m_Sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                m_Sock.Connect(strAddress, nPort);
            }
            catch (SocketException e)
            {
                OnConnected(e.ErrorCode, state);
                return e.ErrorCode;
            }
            Start(state);
            return 0;
        }

        /// <summary>
        /// Called by the acceptor once it has listed this session.
        /// </summary>
        public void OnAccepted()
        {
            Start(null);
        }

        private void Start(object state)
        {
            OnConnected(0, state);
            Thread thread = new Thread(ReceiveLoop);
            thread.IsBackground = true;
            thread.Start();
        }

        public void Close()
        {
            if (m_Sock != null)
                m_Sock.Close();
        }

        /// <summary>
        /// Closes the session and takes it off its acceptor's list.
        /// </summary>
        public void Dispose()
        {
            Close();
            if (OnRemoved != null)
                OnRemoved(this);
        }

        /// <summary>
        /// Sends the whole packet, then calls OnSent. When bNotifyBlock is set and the socket cannot
        /// take more data at once, OnBlockSendBuffer is called before the send waits for room. A
        /// failed send closes the session.
        /// </summary>
        public void BeginSend(SendPacket packet, bool bNotifyBlock)
        {
            try
            {
                lock (m_SendLock)
                {
                    if (bNotifyBlock && !packet.Sock.Poll(0, SelectMode.SelectWrite))
                        OnBlockSendBuffer();
                    packet.Sock.Send(packet.Buffer);
                }
            }
            catch (Exception)
            {
                Close();
                return;
            }
            OnSent(packet);
        }

        private void ReceiveLoop()
        {
            RecvPacket packet = new RecvPacket();
            try
            {
                while (true)
                {
                    int nRead = m_Sock.Receive(packet.Buffer, packet.RecvLength, packet.Buffer.Length - packet.RecvLength, SocketFlags.None);
                    if (nRead <= 0)
                        break;
                    packet.RecvLength += nRead;

                    while (IsDoneRecvPacket(packet))
                    {
                        byte[] whole = new byte[packet.PacketLength];
                        Array.Copy(packet.Buffer, whole, whole.Length);
                        RecvPacket rest = new RecvPacket();
                        rest.RecvLength = packet.RecvLength - whole.Length;
                        rest.Length = Math.Max(rest.Length, rest.RecvLength);
                        Array.Copy(packet.Buffer, whole.Length, rest.Buffer, 0, rest.RecvLength);
                        packet = rest;

                        OnReceived(new RecvPacket(whole));
                    }
                }
            }
            catch (Exception)
            {
            }
            Close();
            if (OnRemoved != null)
                OnRemoved(this);
            OnDisConnected();
        }

        protected abstract bool IsDoneRecvPacket(RecvPacket packet);
        public abstract void OnSent(SendPacket packet);
        public abstract void OnBlockSendBuffer();
        public abstract void OnConnected(int nErrCode, object state);
        public abstract void OnDisConnected();
        public abstract void OnReceived(RecvPacket packet);
    }
}
