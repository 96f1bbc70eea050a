/*
 * Runs a real SBServerMan on loopback and connects an XMLConnection to it as the managing program.
 * Every callback from the service side goes into m_ServiceCalls, and every callback from the
 * manager side goes into m_ManagerCalls, so a test can wait on either queue. The tests check how
 * requests are routed in both directions, how packets are framed across split or merged reads,
 * what the error returns are, and how disconnects behave. The stored language value is set to 2
 * for each test and put back to 0 in Dispose.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using CommonLib;
using CommonLib.Network;
using SBCommonLib;
using XmlLib;
using Xunit;

namespace SBCommonLib.Tests
{
    /// <summary>
    /// The service hosts SBServerMan on 19372; the managing program connects an XMLConnection to
    /// 127.0.0.1. Every test here uses that port, so they run one after another in this class.
    /// </summary>
    public class ProtocolTests : IDisposable
    {
        private const ushort PORT = 19372;
        /// <summary>
        /// Filled by the server's callback as requests arrive from any accepted session.
        /// </summary>
        private readonly BlockingCollection<SBRequest> m_ServiceCalls = new BlockingCollection<SBRequest>();
        /// <summary>
        /// Filled by the manager connection's own callback, for example with status sent back from
        /// the service.
        /// </summary>
        private readonly BlockingCollection<SBRequest> m_ManagerCalls = new BlockingCollection<SBRequest>();
        private readonly SBServerMan m_Server = new SBServerMan();
        private readonly XMLConnection m_Manager;

        public ProtocolTests()
        {
            // The value must be stored before a session is accepted, because the accepted session
            // reports it as its first callback.
            CommUtil.SetRegValue("COMMON\\Language", 2);
            // The callback is registered before StartMiniServer, so calls from the first session
            // land in m_ServiceCalls.
            m_Server.Reg_CallBackFunc(m_ServiceCalls.Add);
            m_Server.StartMiniServer();
            m_Manager = new XMLConnection(m_ManagerCalls.Add);
            // False marks this end as the manager; BytesPastTheBodyAreNotRead shows that the flag
            // changes how a status packet is read.
            m_Manager.IsScheduleBackup = false;
        }

        public void Dispose()
        {
            // The manager disconnects before the server stops; the shared language value is then
            // set back to 0.
            m_Manager.DisConnect();
            m_Server.StopMiniServer();
            CommUtil.SetRegValue("COMMON\\Language", 0);
        }

        private static SBRequest Next(BlockingCollection<SBRequest> calls)
        {
            SBRequest req;
            // Waits up to 5 seconds and fails the test with a message if nothing arrives.
            Assert.True(calls.TryTake(out req, 5000), "no callback came");
            return req;
        }

        private static SBRequest Request(SB_CMD_TYPE cmd, int value)
        {
            // The value travels in m_nResType, which the service side reports back unchanged for
            // the commands that carry one.
            return new SBRequest { m_nCmdType = cmd, m_nResType = value };
        }

        /// <summary>
        /// Connects the managing program; the accepted session reports the stored language first.
        /// </summary>
        private XMLConnection ConnectManager()
        {
            // Connect returns 0 on success.
            Assert.Equal(0, m_Manager.Connect("127.0.0.1", PORT));
            SBRequest language = Next(m_ServiceCalls);
            Assert.Equal(SB_CMD_TYPE.CHANGE_LANGUAGE, language.m_nCmdType);
            Assert.Equal(2, language.m_nResType);
            // Receiving the language also switches the Language singleton to 2.
            Assert.Equal(2, (int)Language.GetInstance().CurrentLanguage);
            List<NetworkLib.BaseSession> sessions = m_Server.GetSession(0);
            Assert.Single(sessions);
            // The server's single session is the service end of this connection, and tests use it
            // to send toward the manager.
            return (XMLConnection)sessions[0];
        }

        private static byte[] Packet(REQ_TYPE reqType, SBCommandMsgXml msg)
        {
            // The serialized body length goes into the header, and the header bytes come first,
            // followed by the body.
            byte[] body = XMLSerializeManager.SerializeObject(msg);
            CS_HEADER_PACKET header = new CS_HEADER_PACKET();
            header.SetHeader(0, CS_PACKET_TYPE.PROTOCOL_TYPE_REQUEST, new RequestObj(reqType), body.Length);
            return CS_HEADER_PACKET.Binary_StructuresToBytes(header, body);
        }

        [Fact]
        public void EveryManagerRequestReachesTheServiceCallback()
        {
            ConnectManager();
            // Connecting triggers no callback on the manager side.
            Assert.Empty(m_ManagerCalls);

            foreach (SB_CMD_TYPE cmd in new[] { SB_CMD_TYPE.APPLY_BACKUP_LIST, SB_CMD_TYPE.DISPLAY_STATUS, SB_CMD_TYPE.STOP_DISPLAY_STATUS,
                SB_CMD_TYPE.INIT_SCHEDULE_BACKUP, SB_CMD_TYPE.CHANGE_LANGUAGE, SB_CMD_TYPE.CHANGE_DEVICE_NAME })
            {
                Assert.Equal((int)CONFMAN_ERR.SUCCESS, m_Manager.Request_ConfMan(Request(cmd, 9)));
            }

            // APPLY_BACKUP_LIST gives two callbacks: APPLY_BACKUP_LIST with 0, then
            // CHANGE_DEVICE_NAME with 9. This is why seven calls come in for six requests.
            SB_CMD_TYPE[] expected = { SB_CMD_TYPE.APPLY_BACKUP_LIST, SB_CMD_TYPE.CHANGE_DEVICE_NAME, SB_CMD_TYPE.DISPLAY_STATUS,
                SB_CMD_TYPE.STOP_DISPLAY_STATUS, SB_CMD_TYPE.INIT_SCHEDULE_BACKUP, SB_CMD_TYPE.CHANGE_LANGUAGE, SB_CMD_TYPE.CHANGE_DEVICE_NAME };
            // Only the language and device-name callbacks carry the 9 that was sent; the others
            // arrive with 0.
            int[] values = { 0, 9, 0, 0, 0, 9, 9 };
            for (int i = 0; i < expected.Length; i++)
            {
                SBRequest req = Next(m_ServiceCalls);
                Assert.Equal(expected[i], req.m_nCmdType);
                Assert.Equal(values[i], req.m_nResType);
            }
        }

        [Fact]
        public void ServiceAnswersStatusOnTheAcceptedSession()
        {
            XMLConnection session = ConnectManager();
            SBRequest status = new SBRequest { m_nCmdType = SB_CMD_TYPE.DISPLAY_STATUS };
            status.m_SBStatusList.Add(new SBStatusList { m_strCameraName = "Gate", m_strListName = "Daily", m_strSchedule = "Mon", m_strStatus = "Working", m_strLoginStatus = "OK" });
            status.m_SBStatusList.Add(new SBStatusList { m_strCameraName = "Yard", m_strListName = "Night", m_strSchedule = "Sun", m_strStatus = "Wait", m_strLoginStatus = "Fail" });

            // Sent from the service's session, this reaches the manager callback.
            Assert.Equal((int)CONFMAN_ERR.SUCCESS, session.Request_ScheduleBackup(status));

            SBRequest answer = Next(m_ManagerCalls);
            Assert.Equal(SB_CMD_TYPE.DISPLAY_STATUS, answer.m_nCmdType);
            // The answer is tagged with the id of the session it came through, and the two entries
            // keep their order and fields.
            Assert.Equal(session.nSessID, answer.m_nSessionID);
            Assert.Equal(2, answer.m_SBStatusList.Count);
            Assert.Equal("Gate", answer.m_SBStatusList[0].m_strCameraName);
            Assert.Equal("Fail", answer.m_SBStatusList[1].m_strLoginStatus);
            Assert.Equal("Night", answer.m_SBStatusList[1].m_strListName);
        }

        [Fact]
        public void PacketsAreFramedWhateverTheReadsCarry()
        {
            // The raw socket below gets a session of its own, and with the stored value 0 its
            // first callback carries 1.
            CommUtil.SetRegValue("COMMON\\Language", 0);
            using (Socket raw = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
            {
                raw.Connect(IPAddress.Loopback, PORT);
                Assert.Equal(1, Next(m_ServiceCalls).m_nResType);

                byte[] apply = Packet(REQ_TYPE.REQ_LOGIN, new SBCommandMsgXml());
                byte[] init = Packet(REQ_TYPE.REQ_INIT_BACKUP, new SBCommandMsgXml());
                byte[] both = new byte[apply.Length + init.Length];
                apply.CopyTo(both, 0);
                init.CopyTo(both, apply.Length);
                // Two packets in one send come out as two callbacks in order, and REQ_LOGIN
                // arrives as APPLY_BACKUP_LIST.
                raw.Send(both);
                Assert.Equal(SB_CMD_TYPE.APPLY_BACKUP_LIST, Next(m_ServiceCalls).m_nCmdType);
                Assert.Equal(SB_CMD_TYPE.INIT_SCHEDULE_BACKUP, Next(m_ServiceCalls).m_nCmdType);

                byte[] language = Packet(REQ_TYPE.REQ_CHANGE_LANGUAGE, new SBCommandMsgXml { SBResType = 4 });
                // The packet is split after 10 bytes, with a pause between the two sends; it is
                // joined back into one CHANGE_LANGUAGE callback carrying 4, with no extra calls.
                raw.Send(language, 0, 10, SocketFlags.None);
                Thread.Sleep(200);
                raw.Send(language, 10, language.Length - 10, SocketFlags.None);
                SBRequest req = Next(m_ServiceCalls);
                Assert.Equal(SB_CMD_TYPE.CHANGE_LANGUAGE, req.m_nCmdType);
                Assert.Equal(4, req.m_nResType);
                Assert.Empty(m_ServiceCalls);

                byte[] wrong = Packet(REQ_TYPE.REQ_INIT_BACKUP, new SBCommandMsgXml());
                // Zeroing the first header byte makes the packet invalid.
                wrong[0] = 0;
                raw.Send(wrong);
                raw.ReceiveTimeout = 5000;
                // The server closes the connection, so Receive returns 0 within the 5-second
                // timeout, and nothing reaches the callback.
                Assert.Equal(0, raw.Receive(new byte[16]));
                Assert.Empty(m_ServiceCalls);
            }
        }

        [Fact]
        public void BytesPastTheBodyAreNotRead()
        {
            foreach (bool bScheduleBackup in new[] { false, true })
            {
                // The status packet is followed in the buffer by the first bytes of the next one.
                byte[] packet = Packet(REQ_TYPE.REQ_GET_STATUS, new SBCommandMsgXml());
                // Copies 40 bytes of a second packet after the complete status packet, in the same
                // received buffer.
                byte[] both = new byte[packet.Length + 40];
                packet.CopyTo(both, 0);
                Array.Copy(Packet(REQ_TYPE.REQ_INIT_BACKUP, new SBCommandMsgXml()), 0, both, packet.Length, 40);
                m_Manager.IsScheduleBackup = bScheduleBackup;
                // The buffer is fed straight to OnReceived, with no socket involved.
                m_Manager.OnReceived(new NetworkLib.RecvPacket(both));
                // With IsScheduleBackup set, the same status packet comes out as
                // CHANGE_DEVICE_NAME instead of DISPLAY_STATUS.
                Assert.Equal(bScheduleBackup ? SB_CMD_TYPE.CHANGE_DEVICE_NAME : SB_CMD_TYPE.DISPLAY_STATUS, Next(m_ManagerCalls).m_nCmdType);
            }
        }

        [Fact]
        public void RequestsThatCannotBeSentSayWhy()
        {
            // Before any connection, the request returns 0.
            Assert.Equal(0, m_Manager.Request_ConfMan(Request(SB_CMD_TYPE.APPLY_BACKUP_LIST, 0)));
            XMLConnection session = ConnectManager();

            // An unlisted command value is rejected with INPUT_STRING_ERROR.
            Assert.Equal((int)CONFMAN_ERR.INPUT_STRING_ERROR, m_Manager.Request_ConfMan(Request((SB_CMD_TYPE)2, 0)));
            // A manager-side command sent from the service's session is rejected in the same way.
            Assert.Equal((int)CONFMAN_ERR.INPUT_STRING_ERROR, session.Request_ScheduleBackup(Request(SB_CMD_TYPE.APPLY_BACKUP_LIST, 0)));
        }

        private static void WaitUntilDisconnected(params XMLConnection[] connections)
        {
            // Polls up to 50 times at 100 ms, so about 5 seconds, until every connection reports
            // it is disconnected.
            for (int i = 0; i < 50 && Array.Exists(connections, c => c.IsConnected); i++)
                Thread.Sleep(100);
            Assert.DoesNotContain(connections, c => c.IsConnected);
        }

        [Fact]
        public void DisconnectAndStopEndCleanly()
        {
            XMLConnection session = ConnectManager();
            // A disconnect from the manager also drops the service session, and the server forgets
            // it.
            m_Manager.DisConnect();
            WaitUntilDisconnected(m_Manager, session);
            Assert.Empty(m_Server.GetSession(0));

            session = ConnectManager();
            // Stopping the server drops both ends.
            m_Server.StopMiniServer();
            WaitUntilDisconnected(m_Manager, session);
            // Binding a listener to PORT shows that the stopped server has released the port.
            TcpListener listener = new TcpListener(IPAddress.Loopback, PORT);
            listener.Start();
            listener.Stop();
            // The server is restarted so that Dispose has a running server to stop.
            m_Server.StartMiniServer();
        }
    }
}
