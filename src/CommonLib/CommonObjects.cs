// CommonLib: written from what SBCommonLib calls of it.
using System;
using System.Collections.Generic;
using CommonLib.Channels;

namespace CommonLib
{
    /// <summary>
    /// One row of a status display. All five fields are plain strings and stay null unless set.
    /// </summary>
    public class SBStatusList
    {
        public string m_strCameraName;
        public string m_strListName;
        public string m_strSchedule;
        public string m_strStatus;
        public string m_strLoginStatus;
    }

    public class SBBackupList
    {
        public uint m_nBackupListUID;
        public string m_strBackupLocation;
    }

    public class RequestObj
    {
        /// <summary>
        /// CS_HEADER_PACKET.SetHeader turns this type into the command of the packet header.
        /// </summary>
        public REQ_TYPE m_nReqType;

        public RequestObj(REQ_TYPE nReqType)
        {
            m_nReqType = nReqType;
        }
    }

    public class EventObj
    {
    }

    public class MediaObj
    {
    }

    public class BaseObj
    {
    }

    /// <summary>
    /// The process-wide store of configurations and channels, found by their Guid.
    /// </summary>
    public class DataCenter
    {
        /// <summary>
        /// Created once, when the class is first used, and returned by every GetInstance call.
        /// </summary>
        private static readonly DataCenter instance = new DataCenter();
        /// <summary>
        /// AddObject and GetConfig both lock this dictionary, and GetChannel goes through
        /// GetConfig, so every access is serialised.
        /// </summary>
        private readonly Dictionary<Guid, BaseObj> m_dicObject = new Dictionary<Guid, BaseObj>();

        public static DataCenter GetInstance()
        {
            return instance;
        }

        public void AddObject(Guid uuid, BaseObj obj)
        {
            lock (m_dicObject)
            {
                // The indexer replaces an object already stored under the same uuid, where Add
                // would throw.
                m_dicObject[uuid] = obj;
            }
        }

        /// <summary>
        /// Null when nothing is stored under uuid.
        /// </summary>
        public BaseObj GetConfig(Guid uuid)
        {
            lock (m_dicObject)
            {
                BaseObj obj;
                m_dicObject.TryGetValue(uuid, out obj);
                return obj;
            }
        }

        public Camera GetChannel(Guid uuid)
        {
            // Null both when nothing is stored under uuid and when the stored object is not a
            // Camera.
            return GetConfig(uuid) as Camera;
        }
    }

    public class Language
    {
        private static readonly Language instance = new Language();

        /// <summary>
        /// Holds the zero value of LANGUAGE_TYPE until SetLanguage is first called.
        /// </summary>
        public LANGUAGE_TYPE CurrentLanguage { get; private set; }

        public static Language GetInstance()
        {
            return instance;
        }

        public void SetLanguage(LANGUAGE_TYPE nLanguage)
        {
            CurrentLanguage = nLanguage;
        }
    }
}
