/*
 * Sends and receives framed packets with XML bodies over a socket, and reports every result to one
 * callback delegate given at construction. Incoming bytes pass through IsDoneRecvPacket, which
 * checks the four delimiter bytes and the header's body size to decide when a whole packet has
 * arrived. OnReceived then hands the packet to Receive_ScheduleBackup or Receive_ConfMan, chosen
 * by IsScheduleBackup. Those methods read the command from the header, deserialize the UTF-8 XML
 * body where they need it, and turn the result into an SBRequest for the callback. Outgoing
 * requests go through Request_ScheduleBackup or Request_ConfMan, which serialize an
 * SBCommandMsgXml, put a header carrying the body length in front of it, and start an asynchronous
 * send. bIsConnected is set by OnConnected and cleared by OnDisConnected, and both request methods
 * check it first.
 */
using System;
using System.Text;
using System.Net.Sockets;
using System.Runtime.InteropServices;

using NetworkLib;

using XmlLib;
using CommonLib;



namespace SBCommonLib
{
    public class XMLConnection : BaseSession
    {
        /// <summary>
        /// Receives every response and notification this class produces. Both constructors set it
        /// and it is invoked with no null check, so callers must pass a non-null delegate.
        /// </summary>
        private DeleSBCallBack D_OnResponse;

        /// <summary>
        /// Set true only by OnConnected when the error code is zero, and set false by
        /// OnDisConnected. Both request methods return early while it is false.
        /// </summary>
        private bool bIsConnected = false;
        public bool IsConnected
        {
            get
            {
                return bIsConnected;
            }
        }

        /// <summary>
        /// Picks the protocol. When true, received packets go to Receive_ScheduleBackup and
        /// OnConnected pushes the stored language to the callback. When false, they go to
        /// Receive_ConfMan. OnConnected reads it, so it has to be set before connecting.
        /// </summary>
        public bool IsScheduleBackup = true;
        public XMLConnection(DeleSBCallBack D_SBCallBack)
        {
            D_OnResponse = D_SBCallBack;
        }
        /// <summary>
        /// Wraps a socket that is already open by assigning the base m_Sock directly. bIsConnected
        /// stays false until OnConnected runs, so requests are refused until then.
        /// </summary>
        public XMLConnection(DeleSBCallBack D_SBCallBack, Socket Sock)
        {
            D_OnResponse = D_SBCallBack;
            m_Sock = Sock;
        }

        ~XMLConnection()
        {               
        }

        /// <summary>
        /// 소켓 연결
        /// </summary>
        /// <param name="strAddress"></param>
        /// <param name="nPort"></param>
        /// <returns></returns>
        public int Connect(string strAddress, ushort nPort)
        {
            // An empty address returns -1 without reaching the base class, and a null address
            // throws here. In every other case the base Connect result is returned unchanged.
            if (strAddress.Length == 0)
                return -1;
            
            return base.Connect(strAddress, nPort, null);
        }
        /// <summary>
        /// 소켓 접속 해제
        /// </summary>
        public void DisConnect()
        {
            // Closes through the base class. bIsConnected is not cleared here; that happens only
            // in OnDisConnected.
            base.Close();
        }


        /// 1개의 패킷이 완성되었는지를 검사
        protected override bool IsDoneRecvPacket(RecvPacket packet)
        {
            // Called with the bytes gathered so far. It returns true once the header plus
            // nBodySize body bytes are present, and false while more bytes must arrive or the data
            // is rejected. The header size comes from the marshalled struct layout, so it is also
            // the offset where the body starts.
            int nHeaderSize = Marshal.SizeOf(typeof(CommonLib.Network.CS_HEADER_PACKET));
            if (packet.RecvLength < nHeaderSize)
                return false; // 헤더크기보다 작으면 보낸데이타 부족.
            try
            {
                // The header is parsed from the start of the buffer. This is only valid because
                // the length check above guarantees that a full header is there.
                CommonLib.Network.CS_HEADER_PACKET header = CommonLib.Network.CS_HEADER_PACKET.Read_BytesToHeader(packet.Buffer);
                //수신한 패킷의 헤더 delimeter확인
                if (header.delimeter[0] != ((byte)PROTOCOL_TYPE.CS_PROTOCOL_DELIMETER1)
                    || header.delimeter[1] != ((byte)PROTOCOL_TYPE.CS_PROTOCOL_DELIMETER2)
                    || header.delimeter[2] != ((byte)PROTOCOL_TYPE.CS_PROTOCOL_DELIMETER3)
                    || header.delimeter[3] != ((byte)PROTOCOL_TYPE.CS_PROTOCOL_DELIMETER4))
                {
                    //서버에 연결이 끊어 지기전 기존에 접속되어 있던 룸에 클라이언트가 쏘던(SERVER CONNECTION MODEL)
                    //사프먼가 전송하던 패킷을 수신하여 연결을 종료 하게 됨
                    this.Close();
                    // Any delimiter mismatch closes this connection and reports the packet as
                    // incomplete, so no bad framing reaches OnReceived.
                    return false;
                }
                // For example, with header size H and nBodySize 120, a packet needs H+120 bytes.
                // If RecvLength is H+50, the expected Length is raised to H+120 (never lowered)
                // and receiving continues.
                if (packet.RecvLength < nHeaderSize + header.nBodySize)
                {
                    if (packet.Length < nHeaderSize + header.nBodySize)
                    {
                        packet.Length = nHeaderSize + header.nBodySize;
                    }
                    return false; // 아직 본문까지 안왔다. 계속 받아야해.	
                }
                // Marks where this packet ends in the buffer. The receive methods read exactly
                // nBodySize bytes after the header.
                packet.PacketLength = nHeaderSize + header.nBodySize;
                return true;
            }
            catch (Exception e)
            {
                // An exception while parsing counts as incomplete. Unlike a bad delimiter, it
                // leaves the connection open.
                return false;
            }
        }

        /// 메시지 송신을 완료했을때 수신
        public override void OnSent(SendPacket packet)
        {
            // The send packet is disposed as soon as sending completes, so a SendPacket handed to
            // BeginSend must not be used again.
            packet.Dispose();
        }

        /// <summary>
        /// Takes no action when the send buffer is blocked.
        /// </summary>
        public override void  OnBlockSendBuffer()
        {
 	        
        }

        /// 연결되었때 수신
        public override void OnConnected(int nErrCode, object state)
        {
            // A non-zero error code leaves bIsConnected false and skips the language notification.
            if (nErrCode != 0)
                return;
            bIsConnected = true;

            if (IsScheduleBackup)
            {
                // Reads the COMMON/Language registry value. A value of 0 is turned into 1 before
                // it is cast to LANGUAGE_TYPE.
                int recentLanguage = CommonLib.CommUtil.GetRegIntValueEx("COMMON", "Language");
                if (recentLanguage == 0)
                    recentLanguage = 1;

                // Sets the shared Language instance first. The callback then receives
                // CHANGE_LANGUAGE with the same number in m_nResType.
                Language.GetInstance().SetLanguage(((LANGUAGE_TYPE)recentLanguage));
                SBRequest sbRequest = new SBRequest();
                sbRequest.m_nCmdType = SB_CMD_TYPE.CHANGE_LANGUAGE;
                sbRequest.m_nResType = recentLanguage;
                D_OnResponse(sbRequest);
            }

            Console.WriteLine("OnConnected 연결됨");
        }

        /// 접속이 끊길때 수신
        public override void OnDisConnected()
        {
            bIsConnected = false;
            Console.WriteLine("OnDisConnected 연결 해제됨");
        }

        /// 패킷수신
        public override void OnReceived(RecvPacket packet)
        {
            // Routes by the IsScheduleBackup flag at the moment each packet arrives.
            if (IsScheduleBackup)
                Receive_ScheduleBackup(packet);
            else
                Receive_ConfMan(packet);
        }

        /// <summary>
        /// Acts only on RESPONSE_STATUS; any other command is ignored. The body is decoded as UTF-8
        /// from the header-size offset for nBodySize bytes, which matches the framing fixed in
        /// IsDoneRecvPacket.
        /// </summary>
        public void Receive_ConfMan(RecvPacket packet)
        {
            // 명령별 패킷 수신 처리
            CommonLib.Network.CS_HEADER_PACKET header = CommonLib.Network.CS_HEADER_PACKET.Read_BytesToHeader(packet.Buffer);
            int nOffset = Marshal.SizeOf(header);
            string message = Encoding.UTF8.GetString(packet.Buffer, nOffset, header.nBodySize);

            if (header.nCommand == (UInt32)CommonLib.Network.CS_PACKET_CMD.RESPONSE_STATUS)         // DISPLAY_STATUS 
            {
                SBCommandMsgXml SBCommandMsgXmlObj = XMLSerializeManager.DeserializeObject<SBCommandMsgXml>(message);
                // If the XML cannot be deserialized, the packet is dropped and the callback is not
                // invoked.
                if (SBCommandMsgXmlObj == null)
                {
                    return;
                }

                SBRequest SBResponse = new SBRequest();
                SBResponse.m_nCmdType = SB_CMD_TYPE.DISPLAY_STATUS;
                // The session ID from the XML is passed on here. The status branch of
                // Receive_ScheduleBackup does not set it.
                SBResponse.m_nSessionID = SBCommandMsgXmlObj.SessionID;

                // If the list is null, the callback still receives DISPLAY_STATUS, but with no
                // entries added.
                if (SBCommandMsgXmlObj.SBStatusListXML != null)
                {
                    for (int i = 0; i < SBCommandMsgXmlObj.SBStatusListXML.Length; i++)
                    {
                        SBStatusList SBStatusListItem = new SBStatusList();
                        // Each XML entry is copied field by field into a new SBStatusList, keeping
                        // the order the server sent.
                        SBStatusListItem.m_strCameraName = SBCommandMsgXmlObj.SBStatusListXML[i].CameraName;
                        SBStatusListItem.m_strListName = SBCommandMsgXmlObj.SBStatusListXML[i].ListName;
                        SBStatusListItem.m_strSchedule = SBCommandMsgXmlObj.SBStatusListXML[i].Schedule;
                        SBStatusListItem.m_strStatus = SBCommandMsgXmlObj.SBStatusListXML[i].Status;
                        SBStatusListItem.m_strLoginStatus = SBCommandMsgXmlObj.SBStatusListXML[i].LoginStatus;

                        SBResponse.m_SBStatusList.Add(SBStatusListItem);
                    }
                }

                D_OnResponse(SBResponse);
            }
        }

        /// <summary>
        /// Dispatches on header.nCommand, and unlisted commands are ignored. The APPLY_BACKUP_LIST
        /// and INIT_SCHEDULE_BACKUP branches never read the decoded body. The other branches drop
        /// the packet without a callback when deserialization returns null.
        /// </summary>
        public void Receive_ScheduleBackup(RecvPacket packet)
        {
            // 명령별 패킷 수신 처리
            CommonLib.Network.CS_HEADER_PACKET header = CommonLib.Network.CS_HEADER_PACKET.Read_BytesToHeader(packet.Buffer);
            int nOffset = Marshal.SizeOf(header);
            // The XML text is the nBodySize bytes after the header; anything past them is not read.
            string message = Encoding.UTF8.GetString(packet.Buffer, nOffset, header.nBodySize);

            // SCHEDULE_BACKUP  ========================================================================================
            if (header.nCommand == (UInt32)CommonLib.Network.CS_PACKET_CMD.REQUEST_APPLY_BACKUPLIST)    //APPLY_BACKUP_LIST            // 1 : APPLY_BACKUP_LIST
            {
                /// 3-1. 등록여부확인 요청 성공 ///
                SBRequest SBCallBack = new SBRequest();
                // Only the command type is reported; no result data is passed on.
                SBCallBack.m_nCmdType = SB_CMD_TYPE.APPLY_BACKUP_LIST;
                D_OnResponse(SBCallBack);
            }
            else if (header.nCommand == (UInt32)CommonLib.Network.CS_PACKET_CMD.REQUEST_INIT_SCHEDULE_BACKUP)   //INIT_SCHEDULE_BACKUP          // 5 : INIT_SCHEDULE_BACKUP
            {
                /// 3-2. 객체 생성 요청 성공 ///
                SBRequest SBCallBack = new SBRequest();
                // As with APPLY_BACKUP_LIST, the callback receives just the command type.
                SBCallBack.m_nCmdType = SB_CMD_TYPE.INIT_SCHEDULE_BACKUP;
                D_OnResponse(SBCallBack);
            }
            else if (header.nCommand == (UInt32)CommonLib.Network.CS_PACKET_CMD.RESPONSE_STATUS)            //DISPLAY_STATUS            // 3 : DISPLAY_STATUS
            {
                /// 3-3. 상태 출력 요청 응답 수신
                SBCommandMsgXml SBCommandMsgXmlObj = XMLSerializeManager.DeserializeObject<SBCommandMsgXml>(message);
                // A malformed status body produces neither of the two callbacks below.
                if (SBCommandMsgXmlObj == null)
                {
                    return;
                }

                SBRequest SBResponse = new SBRequest();
                SBResponse.m_nCmdType = SB_CMD_TYPE.DISPLAY_STATUS;

                // A status response produces two callbacks in a fixed order. First comes
                // CHANGE_DEVICE_NAME carrying SBResType, then DISPLAY_STATUS with the list. A
                // handler therefore sees the device-name value before the status rows.
                SBRequest SBCallBack = new SBRequest();
                SBCallBack.m_nCmdType = SB_CMD_TYPE.CHANGE_DEVICE_NAME;
                // SBResType is unsigned and is cast to int without a range check. In the default
                // unchecked context, values above int.MaxValue become negative.
                SBCallBack.m_nResType = (int)SBCommandMsgXmlObj.SBResType;
                D_OnResponse(SBCallBack);

                // If the list is null, DISPLAY_STATUS is still raised, with no entries added.
                if (SBCommandMsgXmlObj.SBStatusListXML != null)
                {
                    for (int i = 0; i < SBCommandMsgXmlObj.SBStatusListXML.Length; i++)
                    {
                        SBStatusList SBStatusListItem = new SBStatusList();
                        SBStatusListItem.m_strCameraName = SBCommandMsgXmlObj.SBStatusListXML[i].CameraName;
                        SBStatusListItem.m_strListName = SBCommandMsgXmlObj.SBStatusListXML[i].ListName;
                        SBStatusListItem.m_strSchedule = SBCommandMsgXmlObj.SBStatusListXML[i].Schedule;
                        SBStatusListItem.m_strStatus = SBCommandMsgXmlObj.SBStatusListXML[i].Status;
                        SBStatusListItem.m_strLoginStatus = SBCommandMsgXmlObj.SBStatusListXML[i].LoginStatus;

                        SBResponse.m_SBStatusList.Add(SBStatusListItem);
                    }
                }

                // Unlike Receive_ConfMan, this response carries no session ID.
                D_OnResponse(SBResponse);
            }
            else if (header.nCommand == (UInt32)CommonLib.Network.CS_PACKET_CMD.REQUEST_STOP_GET_STATUS)    //STOP_DISPLAY_STATUS           // 4 : STOP_DISPLAY_STATUS
            {
                /// 3-4. 상태 출력 Thread 종료 요청 응답 수신 ///
                SBCommandMsgXml SBCommandMsgXmlObj = XMLSerializeManager.DeserializeObject<SBCommandMsgXml>(message);
                // The body is deserialized only to confirm that it is valid XML of the expected
                // type. None of its fields reach the callback.
                if (SBCommandMsgXmlObj == null)
                {
                    return;
                }

                SBRequest SBCallBack = new SBRequest();
                SBCallBack.m_nCmdType = SB_CMD_TYPE.STOP_DISPLAY_STATUS;
                D_OnResponse(SBCallBack);
            }
            else if (header.nCommand == (UInt32)CommonLib.Network.CS_PACKET_CMD.REQUEST_CHANGE_LANGUAGE)    //CHANGE_LANGUAGE           // 6 : CHANGE_LANGUAGE
            {
                /// 3-5. 언어 변경 요청 응답 수신 ///
                SBCommandMsgXml SBCommandMsgXmlObj = XMLSerializeManager.DeserializeObject<SBCommandMsgXml>(message);
                if (SBCommandMsgXmlObj == null)
                {
                    return;
                }

                SBRequest SBCallBack = new SBRequest();
                SBCallBack.m_nCmdType = SB_CMD_TYPE.CHANGE_LANGUAGE;
                // The language number returned by the server goes into m_nResType, cast from
                // unsigned to int.
                SBCallBack.m_nResType = (int)SBCommandMsgXmlObj.SBResType;
                D_OnResponse(SBCallBack);
            }
            else if (header.nCommand == (UInt32)CommonLib.Network.CS_PACKET_CMD.REQUEST_CHANGE_DEVICE_NAME)    //CHANGE_DEVICE_NAME (CHANGE_DISPLAY_NAME)  // 7 : CHANGE_DEVICE_NAME
            {
                /// 3-6. 장치 이름 변경 요청 응답 수신 ///
                SBCommandMsgXml SBCommandMsgXmlObj = XMLSerializeManager.DeserializeObject<SBCommandMsgXml>(message);
                if (SBCommandMsgXmlObj == null)
                {
                    return;
                }

                SBRequest SBCallBack = new SBRequest();
                SBCallBack.m_nCmdType = SB_CMD_TYPE.CHANGE_DEVICE_NAME;
                // Same shape as the language branch, but reported as CHANGE_DEVICE_NAME with the
                // server's SBResType.
                SBCallBack.m_nResType = (int)SBCommandMsgXmlObj.SBResType;
                D_OnResponse(SBCallBack);
            }
        }
        /// <summary>
        /// ScheduleBackup 요청
        /// </summary>
        /// <param name="SBRequest"></param>
        /// <returns></returns>
        public int Request_ScheduleBackup(SBRequest SBRequest)
        {
            // Returns 0 before any packet is built while bIsConnected is false.
            if (!bIsConnected)                    //연결이 아직 안된 상태.... 이런일은 없겠지만 여튼 체크
                return 0;

            byte[] send = null;
            SendPacket mPacket = null;

            if (!IsConnected)
            {
                return (int)CONFMAN_ERR.ERR_REQUEST_FAILED;
            }
            try
            {
                /// 4. Request 요청 ///
                if (SBRequest.m_nCmdType == SB_CMD_TYPE.DISPLAY_STATUS)
                {
                    /// 4-3. 상태 출력 요청 ///
                    CommonLib.Network.CS_HEADER_PACKET headerReq = new CommonLib.Network.CS_HEADER_PACKET();

                    // Only DISPLAY_STATUS is handled here. SBResType is fixed at 3 whatever the
                    // request's m_nResType is, the XML carries m_nSessID, and the header's session
                    // argument is 0.
                    SBCommandMsgXml SBCommandMsgXmlReq = new SBCommandMsgXml();
                    SBCommandMsgXmlReq.SBReqType = (UInt32)SB_CMD_TYPE.DISPLAY_STATUS;
                    SBCommandMsgXmlReq.SBResType = 3;
                    SBCommandMsgXmlReq.SessionID = m_nSessID;

                    // A new SBCommandMsgXml has no list yet, so an array the size of the request's
                    // status list is created. An empty list gives a zero-length array.
                    if (SBCommandMsgXmlReq.SBStatusListXML == null)
                    {
                        SBCommandMsgXmlReq.SBStatusListXML = new SBStatusListXML[SBRequest.m_SBStatusList.Count];
                    }
                    for (int i = 0; i < SBRequest.m_SBStatusList.Count; i++)
                    {
                        SBStatusListXML SBStatusListXMLItem = new SBStatusListXML();
                        SBStatusListXMLItem.CameraName = SBRequest.m_SBStatusList[i].m_strCameraName;
                        SBStatusListXMLItem.ListName = SBRequest.m_SBStatusList[i].m_strListName;
                        SBStatusListXMLItem.Schedule = SBRequest.m_SBStatusList[i].m_strSchedule;
                        SBStatusListXMLItem.Status = SBRequest.m_SBStatusList[i].m_strStatus;
                        SBStatusListXMLItem.LoginStatus = SBRequest.m_SBStatusList[i].m_strLoginStatus;

                        // Entries are copied by index, so the array order matches m_SBStatusList.
                        SBCommandMsgXmlReq.SBStatusListXML[i] = SBStatusListXMLItem;
                    }

                    // The body is serialized before the header is filled, because SetHeader needs
                    // its byte length. IsDoneRecvPacket frames packets by that same nBodySize
                    // field.
                    CommonLib.RequestObj requestObj = new CommonLib.RequestObj(CommonLib.REQ_TYPE.REQ_GET_STATUS);
                    byte[] body = XMLSerializeManager.SerializeObject<SBCommandMsgXml>(SBCommandMsgXmlReq);

                    headerReq.SetHeader(0, CommonLib.Network.CS_PACKET_TYPE.PROTOCOL_TYPE_REQUEST, requestObj, body.Length);
                    // Joins the header struct bytes and the body into one buffer for sending.
                    send = CommonLib.Network.CS_HEADER_PACKET.Binary_StructuresToBytes(headerReq, body);
                }
                else
                {
                    // Every other command type is refused with INPUT_STRING_ERROR before anything
                    // is sent.
                    return (int)CONFMAN_ERR.INPUT_STRING_ERROR;
                }
                if (send == null)
                {
                    return (int)CONFMAN_ERR.INPUT_STRING_ERROR;
                }

                mPacket = new SendPacket(m_Sock, send);
                // Starts an asynchronous send, and the packet is disposed later in OnSent. SUCCESS
                // below means only that the send was started, not that it was delivered.
                BeginSend(mPacket, true);
            }
            catch
            {
                // Any exception while building the packet or starting the send becomes
                // UNKNOWN_ERROR.
                return (int)CONFMAN_ERR.UNKNOWN_ERROR;
            }
            return (int)CONFMAN_ERR.SUCCESS;
        }

        /// <summary>
        /// ConfMan 요청
        /// </summary>
        /// <param name="SBRequest"></param>
        /// <returns></returns>
        public int Request_ConfMan(SBRequest SBRequest)
        {
            // Returns 0 early while bIsConnected is false, the same as Request_ScheduleBackup.
            if (!bIsConnected)                    //연결이 아직 안된 상태.... 이런일은 없겠지만 여튼 체크
                return 0;

            byte[] send = null;
            SendPacket mPacket = null;

            if (!IsConnected)
            {
                return (int)CONFMAN_ERR.ERR_REQUEST_FAILED;
            }
            try
            {
                /// 4. Request 요청 ///
                if (SBRequest.m_nCmdType == SB_CMD_TYPE.APPLY_BACKUP_LIST)
                {
                    /// 4-1. 등록여부확인 요청 ///
                    //BACKUP 적용 패킷

                    CommonLib.Network.CS_HEADER_PACKET headerReq = new CommonLib.Network.CS_HEADER_PACKET();

                    SBCommandMsgXml SBCommandMsgXmlReq = new SBCommandMsgXml();
                    // APPLY_BACKUP_LIST sends only the request type, with no session ID in the XML
                    // and 0 as the header session argument.
                    SBCommandMsgXmlReq.SBReqType = (UInt32)SBRequest.m_nCmdType;

                    // This command is sent under REQ_TYPE.REQ_LOGIN.
                    CommonLib.RequestObj requestObj = new CommonLib.RequestObj(CommonLib.REQ_TYPE.REQ_LOGIN);
                    byte[] body = XMLSerializeManager.SerializeObject<SBCommandMsgXml>(SBCommandMsgXmlReq);

                    headerReq.SetHeader(0, CommonLib.Network.CS_PACKET_TYPE.PROTOCOL_TYPE_REQUEST, requestObj, body.Length);
                    send = CommonLib.Network.CS_HEADER_PACKET.Binary_StructuresToBytes(headerReq, body);
                }
                else if (SBRequest.m_nCmdType == SB_CMD_TYPE.DISPLAY_STATUS)
                {
                    /// 4-3. 상태 출력 요청 ///
                    CommonLib.Network.CS_HEADER_PACKET headerReq = new CommonLib.Network.CS_HEADER_PACKET();

                    SBCommandMsgXml SBCommandMsgXmlReq = new SBCommandMsgXml();
                    // DISPLAY_STATUS passes the caller's m_nResType through. The XML takes nSessID
                    // and the header takes m_nSessID.
                    SBCommandMsgXmlReq.SBReqType = (UInt32)SBRequest.m_nCmdType;
                    // m_nResType is cast from int to UInt32, so a negative value is sent as a
                    // large unsigned number.
                    SBCommandMsgXmlReq.SBResType = (UInt32)SBRequest.m_nResType;
                    SBCommandMsgXmlReq.SessionID = nSessID;

                    CommonLib.RequestObj requestObj = new CommonLib.RequestObj(CommonLib.REQ_TYPE.REQ_GET_STATUS);
                    byte[] body = XMLSerializeManager.SerializeObject<SBCommandMsgXml>(SBCommandMsgXmlReq);

                    headerReq.SetHeader(m_nSessID, CommonLib.Network.CS_PACKET_TYPE.PROTOCOL_TYPE_REQUEST, requestObj, body.Length);
                    send = CommonLib.Network.CS_HEADER_PACKET.Binary_StructuresToBytes(headerReq, body);
                }
                else if (SBRequest.m_nCmdType == SB_CMD_TYPE.STOP_DISPLAY_STATUS)
                {
                    /// 4-4. 상태 출력 Thread 종료 요청 ///
                    CommonLib.Network.CS_HEADER_PACKET headerReq = new CommonLib.Network.CS_HEADER_PACKET();

                    // STOP_DISPLAY_STATUS carries no SBResType, only the request type and session
                    // ID.
                    SBCommandMsgXml SBCommandMsgXmlReq = new SBCommandMsgXml();
                    SBCommandMsgXmlReq.SBReqType = (UInt32)SBRequest.m_nCmdType;
                    SBCommandMsgXmlReq.SessionID = nSessID;

                    CommonLib.RequestObj requestObj = new CommonLib.RequestObj(CommonLib.REQ_TYPE.REQ_STOP_GET_STATUS);
                    byte[] body = XMLSerializeManager.SerializeObject<SBCommandMsgXml>(SBCommandMsgXmlReq);

                    headerReq.SetHeader(m_nSessID, CommonLib.Network.CS_PACKET_TYPE.PROTOCOL_TYPE_REQUEST, requestObj, body.Length);
                    send = CommonLib.Network.CS_HEADER_PACKET.Binary_StructuresToBytes(headerReq, body);
                }
                else if (SBRequest.m_nCmdType == SB_CMD_TYPE.INIT_SCHEDULE_BACKUP)
                {
                    /// 4-5. 객체 생성 요청 ///
                    CommonLib.Network.CS_HEADER_PACKET headerReq = new CommonLib.Network.CS_HEADER_PACKET();

                    // INIT_SCHEDULE_BACKUP likewise sends only the request type and session ID,
                    // under REQ_INIT_BACKUP.
                    SBCommandMsgXml SBCommandMsgXmlReq = new SBCommandMsgXml();
                    SBCommandMsgXmlReq.SBReqType = (UInt32)SBRequest.m_nCmdType;
                    SBCommandMsgXmlReq.SessionID = nSessID;

                    CommonLib.RequestObj requestObj = new CommonLib.RequestObj(CommonLib.REQ_TYPE.REQ_INIT_BACKUP);
                    byte[] body = XMLSerializeManager.SerializeObject<SBCommandMsgXml>(SBCommandMsgXmlReq);

                    headerReq.SetHeader(m_nSessID, CommonLib.Network.CS_PACKET_TYPE.PROTOCOL_TYPE_REQUEST, requestObj, body.Length);
                    send = CommonLib.Network.CS_HEADER_PACKET.Binary_StructuresToBytes(headerReq, body);
                }
                else if (SBRequest.m_nCmdType == SB_CMD_TYPE.CHANGE_LANGUAGE)
                {
                    /// 4-6. 언어 변경 요청 ///
                    CommonLib.Network.CS_HEADER_PACKET headerReq = new CommonLib.Network.CS_HEADER_PACKET();

                    SBCommandMsgXml SBCommandMsgXmlReq = new SBCommandMsgXml();
                    SBCommandMsgXmlReq.SBReqType = (UInt32)SBRequest.m_nCmdType;
                    // For CHANGE_LANGUAGE, the caller's m_nResType carries the language number.
                    SBCommandMsgXmlReq.SBResType = (UInt32)SBRequest.m_nResType;
                    SBCommandMsgXmlReq.SessionID = nSessID;

                    CommonLib.RequestObj requestObj = new CommonLib.RequestObj(CommonLib.REQ_TYPE.REQ_CHANGE_LANGUAGE);
                    byte[] body = XMLSerializeManager.SerializeObject<SBCommandMsgXml>(SBCommandMsgXmlReq);

                    headerReq.SetHeader(m_nSessID, CommonLib.Network.CS_PACKET_TYPE.PROTOCOL_TYPE_REQUEST, requestObj, body.Length);
                    send = CommonLib.Network.CS_HEADER_PACKET.Binary_StructuresToBytes(headerReq, body);
                }
                else if (SBRequest.m_nCmdType == SB_CMD_TYPE.CHANGE_DEVICE_NAME)
                {
                    /// 4-7. 장치 이름 변경 요청 ///
                    CommonLib.Network.CS_HEADER_PACKET headerReq = new CommonLib.Network.CS_HEADER_PACKET();

                    SBCommandMsgXml SBCommandMsgXmlReq = new SBCommandMsgXml();
                    SBCommandMsgXmlReq.SBReqType = (UInt32)SBRequest.m_nCmdType;
                    // For CHANGE_DEVICE_NAME, m_nResType is the only value sent. The header type
                    // is REQ_CHANGE_DISPLAY_NAME.
                    SBCommandMsgXmlReq.SBResType = (UInt32)SBRequest.m_nResType;
                    SBCommandMsgXmlReq.SessionID = nSessID;

                    CommonLib.RequestObj requestObj = new CommonLib.RequestObj(CommonLib.REQ_TYPE.REQ_CHANGE_DISPLAY_NAME);
                    byte[] body = XMLSerializeManager.SerializeObject<SBCommandMsgXml>(SBCommandMsgXmlReq);

                    headerReq.SetHeader(m_nSessID, CommonLib.Network.CS_PACKET_TYPE.PROTOCOL_TYPE_REQUEST, requestObj, body.Length);
                    send = CommonLib.Network.CS_HEADER_PACKET.Binary_StructuresToBytes(headerReq, body);
                }
                else
                {
                    // Any command type not listed above returns INPUT_STRING_ERROR and sends
                    // nothing.
                    return (int)CONFMAN_ERR.INPUT_STRING_ERROR;
                }
                // Checked after every branch, so a serializer that produced no bytes stops the
                // send.
                if (send == null)
                {
                    return (int)CONFMAN_ERR.INPUT_STRING_ERROR;
                }

                mPacket = new SendPacket(m_Sock, send);
                // Same send path as Request_ScheduleBackup: the packet is disposed in OnSent after
                // the send completes.
                BeginSend(mPacket, true);
            }
            catch
            {
                // An exception from building the XML or starting the send becomes UNKNOWN_ERROR.
                return (int)CONFMAN_ERR.UNKNOWN_ERROR;
            }
            return (int)CONFMAN_ERR.SUCCESS;
        }
        
     }
 
}
