/*
 * Runs a TCP listener on fixed port 19372 that creates an XMLConnection for each accepted client
 * and routes its requests to one caller-supplied callback. SBServerMan builds an SBAcceptor,
 * registers it with a NetServerMan and starts listening; each request arrives in MyRequest, which
 * invokes the delegate set by Reg_CallBackFunc directly, so that delegate must be registered
 * before the first request comes in.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace SBCommonLib
{
    public delegate void DeleSBCallBack(SBRequest SBReq);

    public class SBServerMan
    {
        private const ushort nPortNumber = 19372;
        private DeleSBCallBack Dele_SBCallBack;
        private SBAcceptor m_XMLServer;

        public void StartMiniServer()
        {
            m_XMLServer = new SBAcceptor(typeof(XMLConnection), NetworkLib.PROTOCOL_TYPE.TCP, nPortNumber, MyRequest);
            m_ServerMan.AddAcceptor(m_XMLServer);
            m_ServerMan.StartListen();
        }

        public void StopMiniServer()
        {
            m_ServerMan.StopListen();
        }

        /// <summary>
        /// Replaces any earlier callback; only one is kept.
        /// </summary>
        public void Reg_CallBackFunc(DeleSBCallBack dele)
        {
            Dele_SBCallBack = dele;
        }

        void MyRequest(SBRequest SBReq)
        {
            Dele_SBCallBack(SBReq);
        }

        /// <summary>
        /// Returns every XMLConnection session held by the server manager.
        /// </summary>
        public List<NetworkLib.BaseSession> GetSession(UInt32 nSessId)
        {
            return m_ServerMan.GetSessionListWithType(typeof(XMLConnection));
        }
        /// <summary>
        /// Created with the object, so StopMiniServer and GetSession can reach it even before
        /// StartMiniServer.
        /// </summary>
        private NetworkLib.NetServerMan m_ServerMan = new NetworkLib.NetServerMan();
    }

    //-------------------------------------------------------------------------------

    public class SBAcceptor : NetworkLib.BaseAcceptor
    {
        private DeleSBCallBack D_Request;

        private SBAcceptor() { }

        ~SBAcceptor() { }

        public SBAcceptor(Type SessionType, NetworkLib.PROTOCOL_TYPE nPtclType, int nPort,
            DeleSBCallBack _Request)
        {
            Init(SessionType, nPtclType, null, nPort); // Listen Ready....
            D_Request = _Request;
        }

        protected override void OnAccepted(NetworkLib.AcceptInfo Info)
        {
            NetworkLib.BaseSession Session = null;
            try
            {
                // Only XMLConnection is handled; for any other session type the accepted client
                // gets no session.
                if (SessionType == typeof(XMLConnection))
                {
                    byte[] randBytes = new byte[2];
                    using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
                    {
                        rng.GetBytes(randBytes);
                    }

                    Session = new XMLConnection(D_Request, Info.m_Client);
                    // Two random bytes shifted left by 16 are added to the id, filling its upper
                    // 16 bits: random value 0x1234 adds 0x12340000, so id 5 becomes 0x12340005.
                    Session.nSessID += (UInt32)(BitConverter.ToUInt16(randBytes, 0) << 16);

                    AddSession(Session);           // Session Add....
                    // The session is added to the acceptor before its own OnAccepted step runs.
                    Session.OnAccepted();            // object의 Accepted가 완료되면 처리      
                }
            }
            catch (Exception e)
            {
                // On any failure, a half-built session is disposed, or the accepted socket closed
                // when no session was made, and the exception is swallowed.
                if (Session != null)
                {
                    Session.Dispose();
                }
                else
                {
                    Info.m_Client.Close();
                }
            }
        }
    }
}
