// NetworkLib: written from what SBCommonLib calls of it.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace NetworkLib
{
    public class AcceptInfo
    {
        public Socket m_Client;
    }

    /// <summary>
    /// Listens on one port and hands each accepted socket to OnAccepted, which makes a session of
    /// SessionType and lists it with AddSession. A session leaves the list when it disconnects.
    /// </summary>
    public abstract class BaseAcceptor
    {
        private TcpListener m_Listener;
        private IPAddress m_Address;
        private int m_nPort;
        private readonly List<BaseSession> m_lstSession = new List<BaseSession>();

        public Type SessionType { get; private set; }

        /// <summary>
        /// A null address listens on every local address.
        /// </summary>
        protected void Init(Type sessionType, PROTOCOL_TYPE nPtclType, string strAddress, int nPort)
        {
            SessionType = sessionType;
            m_Address = strAddress == null ? IPAddress.Any : IPAddress.Parse(strAddress);
            m_nPort = nPort;
        }

        protected void AddSession(BaseSession session)
        {
            lock (m_lstSession)
            {
                m_lstSession.Add(session);
            }
            session.OnRemoved = RemoveSession;
        }

        private void RemoveSession(BaseSession session)
        {
            lock (m_lstSession)
            {
                m_lstSession.Remove(session);
            }
        }

        internal List<BaseSession> GetSessionList()
        {
            lock (m_lstSession)
            {
                return new List<BaseSession>(m_lstSession);
            }
        }

        protected abstract void OnAccepted(AcceptInfo info);

        internal void StartListen()
        {
            m_Listener = new TcpListener(m_Address, m_nPort);
            m_Listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            m_Listener.Start();
            TcpListener listener = m_Listener;
            Thread thread = new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        OnAccepted(new AcceptInfo { m_Client = listener.AcceptSocket() });
                    }
                }
                catch (Exception)
                {
                }
            });
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Stops listening and closes every session.
        /// </summary>
        internal void StopListen()
        {
            if (m_Listener != null)
                m_Listener.Stop();
            foreach (BaseSession session in GetSessionList())
            {
                session.Close();
            }
        }
    }

    /// <summary>
    /// Runs acceptors; StopListen stops and drops them, so a new acceptor may take the port.
    /// </summary>
    public class NetServerMan
    {
        private readonly List<BaseAcceptor> m_lstAcceptor = new List<BaseAcceptor>();

        public void AddAcceptor(BaseAcceptor acceptor)
        {
            m_lstAcceptor.Add(acceptor);
        }

        public void StartListen()
        {
            foreach (BaseAcceptor acceptor in m_lstAcceptor)
            {
                acceptor.StartListen();
            }
        }

        public void StopListen()
        {
            foreach (BaseAcceptor acceptor in m_lstAcceptor)
            {
                acceptor.StopListen();
            }
            m_lstAcceptor.Clear();
        }

        public List<BaseSession> GetSessionListWithType(Type sessionType)
        {
            List<BaseSession> lstSession = new List<BaseSession>();
            foreach (BaseAcceptor acceptor in m_lstAcceptor)
            {
                if (acceptor.SessionType == sessionType)
                    lstSession.AddRange(acceptor.GetSessionList());
            }
            return lstSession;
        }
    }
}
