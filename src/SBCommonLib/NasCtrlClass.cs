using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;
using System.Diagnostics;
using System.Threading;
using System.ServiceProcess;
using System.Management;
using CommonLib;

namespace SBCommonLib
{
    public static class NasCtrlClass
    {
        /// <summary>
        /// The values below match the Win32 system error codes returned by the MPR functions. The
        /// return values of WNetAddConnection2 and WNetUseConnection are compared against them
        /// directly.
        /// </summary>
        public static readonly int NO_ERROR = 0;

        public static readonly int ERROR_ACCESS_DENIED = 5;
        public static readonly int ERROR_ALREADY_ASSIGNED = 85;
        public static readonly int ERROR_BAD_DEVICE = 1200;
        public static readonly int ERROR_BAD_NET_NAME = 67;
        public static readonly int ERROR_BAD_PROVIDER = 1204;
        public static readonly int ERROR_CANCELLED = 1223;
        public static readonly int ERROR_EXTENDED_ERROR = 1208;
        public static readonly int ERROR_INVALID_ADDRESS = 487;
        public static readonly int ERROR_INVALID_PARAMETER = 87;
        public static readonly int ERROR_INVALID_PASSWORD = 86;
        public static readonly int ERROR_INVALID_PASSWORDNAME = 1216;
        public static readonly int ERROR_MORE_DATA = 234;
        public static readonly int ERROR_NO_MORE_ITEMS = 259;
        public static readonly int ERROR_NO_NET_OR_BAD_PATH = 1203;
        public static readonly int ERROR_SESSION_CREDENTIAL_CONFLICT = 1219;
        public static readonly int ERROR_NO_NETWORK = 1222;
        public static readonly int ERROR_BAD_PROFILE = 1206;
        public static readonly int ERROR_CANNOT_OPEN_PROFILE = 1205;
        public static readonly int ERROR_DEVICE_IN_USE = 2404;
        public static readonly int ERROR_NOT_CONNECTED = 2250;
        public static readonly int ERROR_OPEN_FILES = 2401;
        
        public enum RESOURCE_SCOPE : uint
        {
            RESOURCE_CONNECTED = 0x00000001,
            RESOURCE_GLOBALNET = 0x00000002,
            RESOURCE_REMEMBERED = 0x00000003,
            RESOURCE_RECENT = 0x00000004,
            RESOURCE_CONTEXT = 0x00000005
        }
        /// <summary>
        /// Int copies of enum members, for the Int32 fields of the NETRESOURCE class used by the
        /// connection calls.
        /// </summary>
        private const int RESOURCE_CONNECTED = 0x00000001;
        private const int RESOURCE_GLOBALNET = 0x00000002;
        private const int RESOURCE_REMEMBERED = 0x00000003;

        public enum RESOURCE_TYPE : uint
        {
            RESOURCETYPE_ANY = 0x00000000,
            RESOURCETYPE_DISK = 0x00000001,
            RESOURCETYPE_PRINT = 0x00000002,
            RESOURCETYPE_RESERVED = 0x00000008
        }
        private const int RESOURCETYPE_ANY = 0x00000000;
        private const int RESOURCETYPE_DISK = 0x00000001;
        private const int RESOURCETYPE_PRINT = 0x00000002;

        public enum RESOURCE_DISPLAYTYPE : uint
        {
            RESOURCEDISPLAYTYPE_GENERIC = 0x00000000,
            RESOURCEDISPLAYTYPE_DOMAIN = 0x00000001,
            RESOURCEDISPLAYTYPE_SERVER = 0x00000002,
            RESOURCEDISPLAYTYPE_SHARE = 0x00000003,
            RESOURCEDISPLAYTYPE_FILE = 0x00000004,
            RESOURCEDISPLAYTYPE_GROUP = 0x00000005,
            RESOURCEDISPLAYTYPE_NETWORK = 0x00000006,
            RESOURCEDISPLAYTYPE_ROOT = 0x00000007,
            RESOURCEDISPLAYTYPE_SHAREADMIN = 0x00000008,
            RESOURCEDISPLAYTYPE_DIRECTORY = 0x00000009,
            RESOURCEDISPLAYTYPE_TREE = 0x0000000a,
            RESOURCEDISPLAYTYPE_NDSCONTAINER = 0x0000000b
        }
        private const int RESOURCEDISPLAYTYPE_GENERIC = 0x00000000;
        private const int RESOURCEDISPLAYTYPE_DOMAIN = 0x00000001;
        private const int RESOURCEDISPLAYTYPE_SERVER = 0x00000002;
        private const int RESOURCEDISPLAYTYPE_SHARE = 0x00000003;
        private const int RESOURCEDISPLAYTYPE_FILE = 0x00000004;
        private const int RESOURCEDISPLAYTYPE_GROUP = 0x00000005;

        public enum RESOURCE_USAGE : uint
        {
            RESOURCEUSAGE_CONNECTABLE = 0x00000001,
            RESOURCEUSAGE_CONTAINER = 0x00000002,
            RESOURCEUSAGE_NOLOCALDEVICE = 0x00000004,
            RESOURCEUSAGE_SIBLING = 0x00000008,
            RESOURCEUSAGE_ATTACHED = 0x00000010,
            RESOURCEUSAGE_ALL =
            (RESOURCEUSAGE_CONNECTABLE | RESOURCEUSAGE_CONTAINER | RESOURCEUSAGE_ATTACHED),
        }
        private const int RESOURCEUSAGE_CONNECTABLE = 0x00000001;
        private const int RESOURCEUSAGE_CONTAINER = 0x00000002;

        private const int CONNECT_INTERACTIVE = 0x00000008;
        private const int CONNECT_PROMPT = 0x00000010;
        private const int CONNECT_REDIRECT = 0x00000080;
        private const int CONNECT_UPDATE_PROFILE = 0x00000001;
        private const int CONNECT_COMMANDLINE = 0x00000800;
        private const int CONNECT_CMD_SAVECRED = 0x00001000;
        private const int CONNECT_LOCALDRIVE = 0x00000100;

        private struct ErrorClass
        {
            public int num;
            public string message;
            public ErrorClass(int num, string message)
            {
                this.num = num;
                this.message = message;
            }
        }

        /// <summary>
        /// Lookup table for getErrorForNumber. The search stops at the first entry with a matching
        /// number, so the second ERROR_EXTENDED_ERROR entry is never reached and changing its text
        /// has no effect.
        /// </summary>
        private static ErrorClass[] ERROR_LIST =
        {
            new ErrorClass(ERROR_ACCESS_DENIED, "Error: Access Denied"),new ErrorClass(ERROR_ALREADY_ASSIGNED, "Error: Already Assigned"),new ErrorClass(ERROR_BAD_DEVICE, "Error: Bad Device"),
            new ErrorClass(ERROR_BAD_NET_NAME, "Error: Bad Net Name"),new ErrorClass(ERROR_BAD_PROVIDER, "Error: Bad Provider"),new ErrorClass(ERROR_CANCELLED, "Error: Cancelled"),
            new ErrorClass(ERROR_EXTENDED_ERROR, "Error: Extended Error"),new ErrorClass(ERROR_INVALID_ADDRESS, "Error: Invalid Address"),new ErrorClass(ERROR_INVALID_PARAMETER, "Error: Invalid Parameter"),
            new ErrorClass(ERROR_INVALID_PASSWORD, "Error: Invalid Password"),new ErrorClass(ERROR_INVALID_PASSWORDNAME, "Error: Invalid PasswordName"),
            new ErrorClass(ERROR_MORE_DATA, "Error: More Data"),new ErrorClass(ERROR_NO_MORE_ITEMS, "Error: No More Items"),new ErrorClass(ERROR_NO_NET_OR_BAD_PATH, "Error: No Net Or Bad Path"),
            new ErrorClass(ERROR_NO_NETWORK, "Error: No Network"),new ErrorClass(ERROR_BAD_PROFILE, "Error: Bad Profile"),new ErrorClass(ERROR_CANNOT_OPEN_PROFILE, "Error: Cannot Open Profile"),
            new ErrorClass(ERROR_DEVICE_IN_USE, "Error: Device In Use"),new ErrorClass(ERROR_EXTENDED_ERROR, "Error: Extended Error"),new ErrorClass(ERROR_NOT_CONNECTED, "Error: Not Connected"),
            new ErrorClass(ERROR_OPEN_FILES, "Error: Open Files"),
            new ErrorClass(ERROR_SESSION_CREDENTIAL_CONFLICT, "Error: Session COnflict")

        };
        /// <summary>
        /// Maps a Win32 networking error code to a short English message. A code not in ERROR_LIST
        /// gives "Error: Unknown, " plus the number, for example "Error: Unknown, 1326", so callers
        /// always get a non-null string.
        /// </summary>
        public static string getErrorForNumber(int errNum)
        {
            foreach (ErrorClass er in ERROR_LIST)
            {
                if (er.num == errNum){
                    return er.message;
                }
            }
            return "Error: Unknown, " + errNum;
        }



        [DllImport("MPR.dll", CharSet = CharSet.Auto)]
        private static extern int WNetEnumResource(IntPtr hEnum, ref int lpcCount, IntPtr lpBuffer, ref int lpBufferSize);

        [DllImport("MPR.dll", CharSet = CharSet.Auto)]
        private static extern int WNetOpenEnum(RESOURCE_SCOPE dwScope, RESOURCE_TYPE dwType, RESOURCE_USAGE dwUsage,
           [In, MarshalAs(UnmanagedType.AsAny)] object lpNetResource, out IntPtr lphEnum);

        [DllImport("MPR.dll", CharSet = CharSet.Auto)]
        private static extern int WNetCloseEnum(IntPtr hEnum);

        /// <summary>
        /// Managed view of the native NETRESOURCE that WNetEnumResource writes into its buffer.
        /// Marshal.PtrToStructure reads it field by field, so the field order and types must stay
        /// as they are.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct NetResource
        {
            public RESOURCE_SCOPE dwScope;
            public RESOURCE_TYPE dwType;
            public RESOURCE_DISPLAYTYPE dwDisplayType;
            public RESOURCE_USAGE dwUsage;

            [MarshalAs(UnmanagedType.LPTStr)]
            public string lpLocalName;

            [MarshalAs(UnmanagedType.LPTStr)]
            public string lpRemoteName;

            [MarshalAs(UnmanagedType.LPTStr)]
            public string lpComment;

            [MarshalAs(UnmanagedType.LPTStr)]
            public string lpProvider;
        }

        /// <summary>
        /// Lists remembered disk connections, keyed by local name such as "Z:". A null argument
        /// enumerates from the top level. Returns null only when WNetOpenEnum fails.
        /// </summary>
        private static Dictionary<string, NetResource> WNetResource(object resource)
        {
            Dictionary<string, NetResource> dic = new Dictionary<string, NetResource>();

            IntPtr enumHandle = new IntPtr();
            IntPtr buffer = IntPtr.Zero;
            try
            {
                int retVal = WNetOpenEnum(RESOURCE_SCOPE.RESOURCE_REMEMBERED,
                    RESOURCE_TYPE.RESOURCETYPE_DISK,
                    RESOURCE_USAGE.RESOURCEUSAGE_ALL,
                    resource,
                    out enumHandle);

                // Here the enumeration could not be opened. Callers must treat a null result as
                // "no list", not as an empty list.
                if (retVal != 0)
                {
                    return null;
                }

                // A count of -1 asks for as many entries as fit. bufferSize is passed by ref and
                // may be overwritten, so both are reset before every call.
                int count = -1;
                int bufferSize = 16384;

                buffer = Marshal.AllocHGlobal(bufferSize);
                retVal = WNetEnumResource(enumHandle, ref count, buffer, ref bufferSize);
                
                // The loop keeps going while a call succeeds or still reports entries. Once the
                // enumeration runs out, the next call returns a non-zero code with count 0, which
                // ends the loop.
                while (retVal == 0 || count > 0)
                {
                    long offset = buffer.ToInt64();
                    for (int i = 0; i < count; i++)
                    {
                        NetResource netResource = (NetResource)Marshal.PtrToStructure(new IntPtr(offset), typeof(NetResource));
                        
                        // Container entries are enumerated recursively, but the recursive call's
                        // dictionary is discarded and never merged into this one.
                        if (RESOURCEUSAGE_CONTAINER == ((int)netResource.dwUsage & RESOURCEUSAGE_CONTAINER))
                        {
                            WNetResource(netResource);
                        }
                        offset += Marshal.SizeOf(netResource);
                        // Dictionary.Add throws on a duplicate or null local name. The exception
                        // is swallowed by the catch below, and the entries collected so far are
                        // returned.
                        dic.Add(netResource.lpLocalName, netResource);
                    }
                    count = -1;
                    bufferSize = 16384;
                    retVal = WNetEnumResource(enumHandle, ref count, buffer, ref bufferSize);
                }
            }
            catch (Exception) {}
            finally
            {
                // Runs on every exit, so a throw inside the loop frees the buffer and handle too.
                Marshal.FreeHGlobal(buffer);
                if (enumHandle != IntPtr.Zero)
                    WNetCloseEnum(enumHandle);
            }

            return dic;
        }
        /// <summary>
        /// Top-level enumeration of remembered disk connections; see the overload above for null
        /// and partial results.
        /// </summary>
        public static Dictionary<string, NetResource> WNetResource()
        {
            return WNetResource(null);
        }


        [DllImport("Mpr.dll")]
        private static extern int WNetUseConnection(
            IntPtr hwndOwner,
            NETRESOURCE lpNetResource,
            string lpPassword,
            string lpUserID,
            Int32 dwFlags,
            string lpAccessName,
            string lpBufferSize,
            string lpResult
        );


        [StructLayoutAttribute(LayoutKind.Sequential)]
        class NETRESOURCE
        {
            public Int32 dwScope = 0;
            public Int32 dwType = 0;
            public Int32 dwDisplayType = 0;
            public Int32 dwUsage = 0;
            public string lpLocalName = "";
            public string lpRemoteName = "";
            public string lpComment = "";
            public string lpProvider = "";
        }

        [DllImport("Mpr.dll")]
        private static extern Int32 WNetCancelConnection2(
            string lpName,
            Int32 dwFlags,
            bool fForce
        );

        [DllImport("mpr.dll")]
        private static extern uint WNetGetConnection(string lpLocalName, StringBuilder lpRemoteName, ref int lpnLength);

        /// <summary>
        /// Returns true when driveName is not mapped or is mapped to this machine. Otherwise it
        /// returns false and writes the remote path to IPBasedLocation. driveName must be at least
        /// 2 characters.
        /// </summary>
        public static bool IsLocalDrive(string driveName, ref String IPBasedLocation)
        {
            bool bret = true;

            // Only the "X:" part is used, so "D:\backup\daily" is looked up as "D:".
            driveName = driveName.Substring(0, 2);

            const int MAX_LENGTH = 256;
            const int DBLSLASH_POS = 2;

            int capacity = MAX_LENGTH;
            StringBuilder sb = new StringBuilder(capacity);
            WNetGetConnection(driveName, sb, ref capacity);
            // An empty buffer means no connection was reported for the drive. In that case the
            // result stays true and IPBasedLocation is left untouched.
            if (sb.Length > 0)
            {
                String sbvalue = sb.ToString();
                String[] directorytoken;
                // Splitting "\\nas01\share\dir" gives "", "", "nas01", "share", "dir". Index 2 is
                // always the host name.
                directorytoken = sbvalue.Split('\\');
                if (System.Environment.MachineName == directorytoken[2])
                {
                    bret = true;
                }
                else
                {
                    IPBasedLocation = "";
                    // Rebuilds the path from the host onward, giving "\\nas01\share\dir" again.
                    for (int i = DBLSLASH_POS;i < directorytoken.Length; i++)
                    {
                        if (i == DBLSLASH_POS)
                        {
                            IPBasedLocation = IPBasedLocation + "\\\\" + directorytoken[i];
                        }
                        else
                        {
                            IPBasedLocation = IPBasedLocation + "\\" + directorytoken[i];
                        }
                    }

                    bret = false;
                }
            }
            return bret;
        }

        /// <summary>
        /// @fn     private static int connectToRemote(string remoteUNC, string username, string password, ref string strMadeDrive)
        /// @brief  지정한 드라이브명에 의해 해당 NAS 폴더에서 드라이브를 생성함
        /// @param  remoteUNC       [in] md box NAS IP
        /// @param  username        [in] md box에서 설정한 계정
        /// @param  password        [in] md box에서 설정한 비밀번호
        /// @param  strMadeDrive    [out] 드라이브 연결에 성공할 편 연결된 드라이브명
        /// @return                 [out] 성공적 연결(0), 연결실패(-1)
        /// @details none
        /// </summary>
        private static int connectToRemote(string remoteUNC, string username, string password, ref string strMadeDrive) { return connectToRemote(remoteUNC, username, password, false, ref strMadeDrive); }
        /// <summary>
        /// Maps ip to a drive with the given credentials. An empty strDrive connects with no local
        /// drive letter, and "ANY" picks the first free letter. The return value is the raw Win32
        /// code, 0 on success.
        /// </summary>
        public static int AddConnection2(string ip, string strDrive, string strID, string strPW, ref string strMadeDrive)
        {
            NETRESOURCE nr = new NETRESOURCE();
            nr.dwType = RESOURCETYPE_DISK;

            nr.lpRemoteName = ip;
            if (strDrive == "")
            {
                nr.lpLocalName = "";
            }
            else if (strDrive == "ANY")
            {
                nr.lpLocalName = GetNextDriveName();
            }
            else
            {
                nr.lpLocalName = strDrive;
            }

            // strMadeDrive is set before the connection is attempted, so it holds the requested
            // name even if the call fails.
            strMadeDrive = nr.lpLocalName;

            nr.lpProvider = null;
            int ret = WNetAddConnection2(nr, strPW, strID, 0);

            return ret;
        }

        [DllImport("mpr.dll")]
        private static extern int WNetAddConnection2(NETRESOURCE lpNetResource, string lpPassword, string lpUserID, Int32 dwFlags);

        /// <summary>
        /// Maps remoteUNC to strLocationDrive. Returns -1 for an empty drive name; otherwise it
        /// returns the Win32 code.
        /// </summary>
        private static int MakeNasDrive(string remoteUNC, string username, string password, string strLocationDrive)
        {
            NETRESOURCE nr = new NETRESOURCE();
            nr.dwType = RESOURCETYPE_DISK;
            nr.lpRemoteName = remoteUNC;
            nr.lpLocalName = strLocationDrive;

            if (nr.lpLocalName == "")
            {
                return -1;
            }

            int ret = WNetUseConnection(IntPtr.Zero, nr, password, username, 0, null, null, null);

            if (ret == NO_ERROR)
            {
                return NO_ERROR;
            }
            return ret;
        }

        /// <summary>
        /// @fn     private static int connectToRemote(string remoteUNC, string username, string password, bool promptUser, ref string strMadeDrive)
        /// @brief  지정한 드라이브명에 의해 해당 NAS 폴더에서 드라이브를 생성함
        /// @param  remoteUNC       [in] md box NAS IP
        /// @param  username        [in] md box에서 설정한 계정
        /// @param  password        [in] md box에서 설정한 비밀번호
        /// @param  promptUser      [in] 연결위치 지정여부
        /// @param  strMadeDrive    [out] 드라이브 연결에 성공할 편 연결된 드라이브명
        /// @return                 [out] 성공적 연결(0), 연결실패(-1)
        /// @details none
        /// </summary>
        private static int connectToRemote(string remoteUNC, string username, string password, bool promptUser, ref string strMadeDrive)
        {
            // Connects remoteUNC to the first free drive letter. Returns -1 when no letter is
            // free, 0 on success, or the Win32 code on failure.
            NETRESOURCE nr = new NETRESOURCE();
            nr.dwType = RESOURCETYPE_DISK;
            nr.lpRemoteName = remoteUNC;
            nr.lpLocalName = GetNextDriveName();

            if (nr.lpLocalName == "")
            {
                return -1;
            }

            int ret;
            if (promptUser)
            {
                // These flags allow the system to ask the user for credentials.
                ret = WNetUseConnection(IntPtr.Zero, nr, password, username, CONNECT_INTERACTIVE | CONNECT_PROMPT, null, null, null);
            }
            else
            {
                ret = WNetUseConnection(IntPtr.Zero, nr, password, username, 0, null, null, null);
            }
            if (ret == NO_ERROR)
            {
                // strMadeDrive changes only on success. On failure the caller's value is left as
                // it was.
                strMadeDrive = nr.lpLocalName;
                return NO_ERROR;
            }
            return ret;
        }

        /// <summary>
        /// @fn     public static int CreateNasDrive(string strIP, string strID, string strPW, ref string strDrive, string strLocationDrvie, bool bMakeLocation)
        /// @brief  드라이브 연결
        /// @param  strIP               [in] md box NAS IP
        /// @param  strID               [in] md box에서 설정한 계정
        /// @param  strPW               [in] md box에서 설정한 비밀번호
        /// @param  strDrive            [out] 드라이브 연결에 성공할 편 연결된 드라이브명
        /// @param  strLocationDrvie    [in] 지정 드라이브명
        /// @param  bMakeLocation       [in] 지정된 드라이브 생성여부
        /// @return                     [out] 성공적 연결(0), 연결실패(-1)
        /// @details none
        /// </summary>
        static object _Lock = new object();
        /// <summary>
        /// Maps strIP either to strLocationDrvie, when that name is non-empty and bMakeLocation is
        /// set, or to the next free letter. Only the second path writes the chosen letter back into
        /// strDrive.
        /// </summary>
        public static int CreateNasDrive(string strIP, string strID, string strPW, ref string strDrive, string strLocationDrvie, bool bMakeLocation)
        {
            // The lock serializes choosing a free letter and connecting to it within this process.
            // Without it, two concurrent callers could pick the same letter.
            lock (_Lock)
            {
                int nRet = 0;
                if ((strLocationDrvie.Length > 0) && (bMakeLocation != false))
                {
                    string strMadeDrive = "";
                    nRet = AddConnection2(strIP, strLocationDrvie, strID, strPW, ref strMadeDrive);
                }
                else
                {
                    nRet = connectToRemote(strIP, strID, strPW, ref strDrive);
                }
                return nRet;
            }
        }

        /// <summary>
        /// @fn     public static string DisconnectRemote(string remoteUNC)
        /// @brief  드라이브 삭제
        /// @param  remoteUNC   드라이브명
        /// @return             none
        /// @details none
        /// </summary>
        public static string DisconnectRemote(string remoteUNC)
        {
            // Always returns null. Deletion errors are not reported.
            DeleteNetUsetExecute(remoteUNC);
            return null;
        }

        /// <summary>
        /// @fn     public static List<string> GetNetworkDrive()
        /// @brief  생성된 NAS 드라이브 목록 획득
        /// @param  none
        /// @return List<string> 네트워크 드라이브 목록(a-z)
        /// @details gateway에 설정된 대상드라이브 외 모든 네트워크 드라이브를 조회하기 위해 사용한다.
        /// </summary>
        public static List<string> GetNetworkDrive()
        {
            // Returns remembered network drive names in upper case, such as "Z:". A failed
            // enumeration gives an empty list, never null.
            Dictionary<string, NetResource> dicRemote = WNetResource();
            List<string> listRemote = dicRemote == null ? null : dicRemote.Select(v => v.Key).ToList<string>();

            List<string> listNetworkDrive = new List<string>();
            if (dicRemote == null) return listNetworkDrive;
            if (listRemote == null) return listNetworkDrive;

            for (int i = 0; i < listRemote.Count; i++) listNetworkDrive.Add(listRemote[i].ToUpper());

            dicRemote.Clear();
            dicRemote = null;

            listRemote.Clear();
            listRemote = null;

            return listNetworkDrive;
        }

        /// <summary>
        /// @fn     public static REC_STATUS IsCorrectAccount( string strIP,  string strID,  string strPW, string strDrive, ref int nRet )
        /// @brief  NAS 계정정보 일치여부판단
        /// @param  strIP           [in] md box NAS IP
        /// @param  strID           [in] md box에서 설정한 계정
        /// @param  strPW           [in] md box에서 설정한 비밀번호
        /// @param  strDrive        [in] 지정된 드라이브명
        /// @param  nRet            [in,out] 사용되지 않음
        /// @return REC_STATUS      [out] 투신된 오류비트(REC_STATUS 참조)
        /// @details none
        /// </summary>
        public static REC_STATUS IsCorrectAccount(
            string strIP,
            string strID,
            string strPW,
            string strDrive,
            ref int nRet)
        {
            // Checks the credentials by actually creating a mapping. nRet is neither read nor
            // written.
            string strMadeDrive = "";
            String[] pathList = {
                strDrive,
                strIP
            };
            // Diagnostic output only. ResolveToUNC throws for empty, relative or unknown paths,
            // and the message is printed instead.
            foreach (String path in pathList) {
                try {
                    Console.WriteLine(string.Format("{0} = {1}", path, ResolveToUNC(path)));
                }
                catch (Exception ex) {
                    Console.WriteLine(string.Format("{0} = {1}", path, ex.Message));
                }
            }
           
            // With an empty location and false, this always goes through connectToRemote. On
            // success, strDrive is replaced by the letter that was mapped.
            int nCreateRet = CreateNasDrive(strIP, strID, strPW, ref strDrive, "", false);
            // A credential conflict with an existing session, or -1 when no drive letter is free,
            // leads to one retry. The retry removes the mapping named by strDrive and then maps
            // that same name directly.
            if ((nCreateRet == ERROR_SESSION_CREDENTIAL_CONFLICT) || (nCreateRet == -1))
            {
                DeleteNetUsetExecute(strDrive);
                nCreateRet = AddConnection2(strIP, strDrive, strID, strPW, ref strMadeDrive);
                if (nCreateRet == 0)
                {
                    // On this path the mapping made by the retry stays in place.
                    return REC_STATUS.NONE;
                }
                else
                {
                    DeleteNetUsetExecute(strIP);
                    return REC_STATUS.ERROR_INVALID_PASSWORD;
                }
            }
            else if (nCreateRet == NO_ERROR)
            {
                // On a plain success, the test mapping is removed again before returning.
                DeleteNetUsetExecute(strDrive);
                return REC_STATUS.NONE;
            }
            else if (nCreateRet == ERROR_INVALID_PASSWORD || nCreateRet == ERROR_INVALID_PASSWORDNAME || nCreateRet == 1326)
            {
                return REC_STATUS.ERROR_INVALID_PASSWORD;
            }
            return REC_STATUS.ERROR_CANNOT_CREATE_NAS_DRIVE;
        }

        /// <summary>
        /// @fn     public static void DeleteNetUsetExecute(string strDrive)
        /// @brief  지정된 NAS 드라이브 삭제
        /// @param  strDrive        [in] 지정된 드라이브명
        /// @return none
        /// @details none
        /// </summary>
        public static void DeleteNetUsetExecute(string strDrive)
        {
            // Removes a mapping by running "net use <name> /delete /YES". /YES answers the
            // confirmation prompt that appears when files are open.
            Process process = new Process();
            process.StartInfo.FileName = "net.exe";
            process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            // Double quotes are removed so the name stays a single quoted argument. Null is
            // treated as "".
            process.StartInfo.Arguments = "use \"" + (strDrive ?? "").Replace("\"", "") + "\" /delete /YES";
            process.Start();
            // The caller continues once the command has ended; its exit code is not read.
            process.WaitForExit();
            process.Dispose();
        }

        /// <summary>
        /// @fn     public static string GetWindowServiceName(string strServiceName)
        /// @brief  윈도우 서비스명으로 윈도우 계정이름 획득
        /// @param  strServiceName          [in] 지정된 서비스명
        /// @return string                  [out] 지정된 서비스명에 등록된 계정명
        /// @details none
        /// </summary>
        public static string GetWindowServiceName(string strServiceName)
        {
            // Returns the logon account of a service. "LocalSystem" is returned as "", the same
            // convention SetWindowAccount uses in reverse. Any WMI failure also returns "".
            System.Management.ManagementPath mPath = null;
            System.Management.ManagementObject mObj = null;
            try
            {
                mPath = new System.Management.ManagementPath(string.Format("Win32_Service.Name='{0}'", strServiceName));
                if (mPath != null)
                {
                    mObj = new System.Management.ManagementObject(mPath);
                    string strName = mObj["StartName"].ToString();
                    if (strName == "LocalSystem")
                    {
                        strName = "";
                    }
                    return strName;
                }
            }
            catch (Exception)
            {
                return "";
            }
            finally
            {
                if (mPath != null)
                {
                    mObj.Dispose();
                }
            }
            return "";
        }

        /// <summary>
        /// @fn     public static bool SetWindowAccount(string strServiceName, string strID, string strPW)
        /// @brief  윈도우 서비스명으로 윈도우 서비스 계정 DOMAIN\계정으로 설정
        /// @param  strServiceName          [in] 지정된 서비스명
        /// @param  strID                   [in] 윈도우 서비스명에 등록할 계정명
        /// @param  strPW                   [in] 윈도우 서비스명에 등록한 계정의 비밀번호
        /// @return bool                    [out] 계정 변경 및 서비스 시작 성공여부
        /// @details none
        /// </summary>
        public static bool SetWindowAccount(string strServiceName, string strID, string strPW)
        {
            
            try
            {
                // The IsOverWrite registry flag is true while the service is being reconfigured.
                // The finally block sets it back to false on every exit path, including
                // exceptions.
                CommUtil.SetRegValue("ScheduleBackup\\IsOverWrite", true);
                // The stop result is not checked. Change is attempted even if the service did not
                // stop within the wait.
                bool bret = StopWin32Service(strServiceName);

                int result = 0;
                var serviceName = string.Format("Win32_Service.Name='{0}'", strServiceName);
                using (var mPath = new System.Management.ManagementObject(new System.Management.ManagementPath(serviceName)))
                {
                    // Win32_Service.Change takes 11 arguments, and null entries leave those
                    // settings unchanged. Index 5 is DesktopInteract, index 6 StartName and index
                    // 7 StartPassword.
                    object[] wmiParams = new object[11];

                    if (strID == "")
                    {
                        strID = "LocalSystem";
                        strPW = "";
                    }
                    else 
                    {
                        if (strID.IndexOf(@"\") < 0)
                        {
                            // An account with no domain part is qualified with the local machine,
                            // so "backup" becomes ".\backup".
                            strID = "." + @"\" + strID;
                        }
                    }
                    
                    wmiParams[5] = false;
                    wmiParams[6] = strID;
                    wmiParams[7] = strPW;
                    
                    //InvokeMethod function 호출해서 계정 변경
                    object retVal = mPath.InvokeMethod("Change", wmiParams);
                    // Change returns 0 on success. Any other code makes the method return false
                    // without restarting the service.
                    int.TryParse(retVal.ToString(), out result);
                }
                if (result != 0)
                {
                    return false;
                }
                bret = StartWin32Service(strServiceName);
                CommUtil.SetRegValue("ScheduleBackup\\IsOverWrite", false);
                return bret;
            }
            catch
            {
            }
            finally
            {
                CommUtil.SetRegValue("ScheduleBackup\\IsOverWrite", false);
            }
            return false;
        }

        /// <summary>
        /// @fn     public static bool StartWin32Service(string strServiceName)
        /// @brief  윈도우 서비스 시작
        /// @param  strServiceName          [in] 지정된 서비스명
        /// @return bool                    [out] 서비스 시작 성공여부
        /// @details none
        /// </summary>
        public static bool StartWin32Service(string strServiceName)
        {
            // Starts the service if it is Stopped or StopPending. Any other state counts as
            // success without doing anything.
            System.ServiceProcess.ServiceController sc = new System.ServiceProcess.ServiceController(strServiceName);
            int loopCount = 0;
            try
            {
                if (sc.Status.Equals(System.ServiceProcess.ServiceControllerStatus.Stopped) ||
                    sc.Status.Equals(System.ServiceProcess.ServiceControllerStatus.StopPending))
                {
                    sc.Start();
                    // Polls 10 times at 100 ms intervals, so the service has about one second to
                    // reach Running. A slower start returns false even though the start may still
                    // complete.
                    while (loopCount < 10)
                    {
                        if (sc.Status.Equals(System.ServiceProcess.ServiceControllerStatus.Running))
                        {
                            sc.Dispose();
                            return true;
                        }
                        Thread.Sleep(100);
                        sc.Refresh();
                        loopCount++;
                    }
                }
                else
                {
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                if (sc != null)
                {
                    sc.Dispose();
                    sc.Refresh();
                }
                sc = null;
            }
            return false;
        }

        /// <summary>
        /// @fn     public static bool StopWin32Service(string strServiceName)
        /// @brief  윈도우 서비스 정지
        /// @param  strServiceName          [in] 지정된 서비스명
        /// @return bool                    [out] 서비스 정지 성공여부
        /// @details none
        /// </summary>
        public static bool StopWin32Service(string strServiceName)
        {
            // Stops the service unless it is already Stopped or StopPending, both of which count
            // as success.
            ServiceController sc = new ServiceController(strServiceName);
            int loopCount = 0;
            try
            {
                if ((!sc.Status.Equals(System.ServiceProcess.ServiceControllerStatus.Stopped)) &&
                    (!sc.Status.Equals(System.ServiceProcess.ServiceControllerStatus.StopPending)))
                {
                    sc.Stop();
                    // Waits about one second, 10 polls at 100 ms, for Stopped. Otherwise it
                    // returns false.
                    while (loopCount < 10)
                    {
                        if (sc.Status.Equals(System.ServiceProcess.ServiceControllerStatus.Stopped))
                        {
                            return true;
                        }
                        Thread.Sleep(100);
                        sc.Refresh();
                        loopCount++;
                    }
                }
                else
                {
                    return true;
                }
            }
            catch
            {
                return false;
            }
            finally
            {
                if (sc != null)
                {
                    sc.Dispose();
                    sc.Refresh();
                }
                sc = null;
            }
            return false;
        }

        static volatile List<string> m_lstMadeDrive = new List<string>();
        /// <summary>
        /// @fn     private static string GetNextDriveName()
        /// @brief  드라이브 미 생성된 드라이브명 획득
        /// @param  none
        /// @return string          [out] 사용되지 않은 드라이브명 
        /// @details none
        /// </summary>
        private static string GetNextDriveName()
        {
            // Returns the first unused letter from A: to Z:, without a trailing backslash, for
            // example "E:". Returns "" when all 26 letters are taken.
            DriveInfo[] di = DriveInfo.GetDrives();
            List<string> lstDrive = new List<string>();

            for (int i = 0; i < 26; i++)
            {
                lstDrive.Add(char.ConvertFromUtf32(i + 0x41) + ":\\");
            }

            // DriveInfo names have the form "C:\", which is why the candidate list is built in the
            // same form.
            foreach (var v in di)
            {
                if (lstDrive.Contains(v.Name))
                {
                    lstDrive.Remove(v.Name);
                }
            }

            // Remembered network mappings are excluded too, because a mapping that is currently
            // disconnected may not appear in GetDrives. Their "Z:" names become "Z:\" so they
            // match the candidates.
            List<string> lstRealDriver = GetNetworkDrive();
            for (int i = 0; i < lstRealDriver.Count; i++)
            {
                lstRealDriver[i] = lstRealDriver[i].Replace(":", @":\");
                if (lstDrive.Contains(lstRealDriver[i]))
                {
                    lstDrive.Remove(lstRealDriver[i]);
                }
            }

            if (lstDrive.Count > 0)
            {
                return lstDrive[0].Replace(@"\", "");
            }
            return "";
        }

        /// <summary>
        /// Turns a rooted local path into its network form when its drive is mapped. For example,
        /// "Z:\backup\a.bak" with Z: mapped to "\\nas\share" becomes "\\nas\share\backup\a.bak".
        /// Paths on local drives and UNC paths are returned unchanged.
        /// </summary>
        public static string ResolveToUNC(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                throw new ArgumentNullException("The path argument was null or whitespace.");
            }

            if (!Path.IsPathRooted(path))
            {
                throw new ArgumentException(string.Format("The path '{0}' was not a rooted path and ResolveToUNC does not support relative paths.", path));
            }

            // if this is already a UNC path just return it as-is
            if (path.StartsWith(@"\\"))
            {
                return path;
            }

            // get just the portion of the path that is the drive letter
            // Must include the path separator because combining c: with \\server\share results in \\server\sharec:
            // whereas combining c:\ with \\server\share results in \\server\share\.
            string possibleDriveLetter = ResolveToRootUNC(path);
            // For a local drive the root is "C:\", which the path already starts with, so the path
            // is returned as given.
            if (path.StartsWith(possibleDriveLetter))
            {
                return path;
            }
            else
            {
                // Every occurrence of the drive text is replaced, not only the leading one.
                return path.Replace(GetDriveLetter(path), possibleDriveLetter);
            }
        }

        /// <summary>
        /// Returns the share root for a mapped drive, such as "\\nas\share", or "C:\" for a local
        /// drive, looked up through WMI Win32_LogicalDisk. A UNC input returns its directory root.
        /// </summary>
        public static string ResolveToRootUNC(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                throw new ArgumentNullException("The path argument was null or whitespace.");
            }

            if (!Path.IsPathRooted(path))
            {
                throw new ArgumentException(string.Format("The path '{0}' was not a rooted path and ResolveToRootUNC does not support relative paths.", path));
            }

            if (path.StartsWith(@"\\"))
            {
                // this is a UNC path already!
                return Directory.GetDirectoryRoot(path);
            }

            string driveLetter = GetDriveLetter(path);
            using (ManagementObject logicalDisk = new ManagementObject())
            {
                logicalDisk.Path = new ManagementPath(string.Format("Win32_LogicalDisk='{0}'", driveLetter));
                DriveType driveType = (DriveType)(uint)logicalDisk["DriveType"];
                // only return the ProviderName if this is a network drive
                string uncRootPath = Convert.ToString(logicalDisk["ProviderName"]);
                if (driveType == DriveType.Network)
                {
                    return uncRootPath;
                }
                else
                {
                    return driveLetter + Path.DirectorySeparatorChar;
                }
            }
        }

        /// <summary>
        /// True for UNC paths and for drives that WMI reports as network drives.
        /// </summary>
        public static bool isNetworkDrive(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                throw new ArgumentNullException("The path argument was null or whitespace.");
            }

            if (!Path.IsPathRooted(path))
            {
                throw new ArgumentException(string.Format("The path '{0}' was not a rooted path and ResolveToRootUNC does not support relative paths.", path));
            }

            if (path.StartsWith(@"\\"))
            {
                // this is a UNC path already!
                return true;
            }

            string driveLetter = GetDriveLetter(path);
            using (ManagementObject logicalDisk = new ManagementObject())
            {

                logicalDisk.Path = new ManagementPath(string.Format("Win32_LogicalDisk='{0}'", driveLetter));
                DriveType driveType = (DriveType)(uint)logicalDisk["DriveType"];

                return driveType == DriveType.Network;
            }
        }
        /// <summary>
        /// Getting the drive letter from a rooted path is a little more complicated than just character 0 for specific circumstances.
        /// If the path does not start with a drive then throw an exception because GetDriveLetter does not support UNC paths
        /// Finally use the directory root and strip off any \ from the result to get just the drive letter portion of the path
        /// </summary>
        public static string GetDriveLetter(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                throw new ArgumentNullException("The path argument was null or whitespace.");
            }

            if (!Path.IsPathRooted(path))
            {
                throw new ArgumentException(string.Format("The path '{0}' was not a rooted path and GetDriveLetter does not support relative paths.", path));
            }

            if (path.StartsWith(@"\\"))
            {
                throw new ArgumentException("A UNC path was passed to GetDriveLetter");
            }

            // "C:\a\b" has the root "C:\", and removing the separator leaves "C:".
            string tmp = Directory.GetDirectoryRoot(path);
            return tmp.Replace(Path.DirectorySeparatorChar + "", "");
        }
    }
}
