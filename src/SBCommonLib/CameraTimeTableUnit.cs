/*
 * Holds the per-camera state used while scheduling backups: device identity and address strings,
 * recording status, track control, event types, a progress timetable, an hourly Guid table and
 * daylight-saving values. Most fields are public and are set by other code, and the camera itself
 * is looked up by UID rather than stored.
 */
using System;
using System.Collections.Generic;
using CommonLib;
using CommonLib.Channels;

namespace SBCommonLib
{
	public class CameraTimeTableUnit : BaseObj
	{
		private Camera m_camera;

		private ScheduleInfo m_ScheduleInfo;

		public string m_strDeviceName = "";
		public string m_strDeviceAddress = "";
		public string m_strDevicePort = "";
		public REC_STATUS m_nRecStatus;
		public REC_STATUS m_nRecStatus2;
		public bool m_bDeviceConnected;
		public uint m_nSBBackupListUID;
		public DATE_OF_WEEK m_CurrentDateOfweek = DATE_OF_WEEK.NONE;
		public RecordingStatus m_RecordingStatus = new RecordingStatus();
		public ControlTrackID m_nCtrlTrackID = new ControlTrackID();
		public List<RECORD_TYPE> m_lstEvtType = new List<RECORD_TYPE>();
		public Guid m_nCamUID = Guid.Empty;
		public Guid m_nDeviceUID = Guid.Empty;
		public string m_strMacAddress = "";
		public CameraProgressTimeTableUnit m_ProgressTimeTable;

		public Guid[,] m_arrayDeviceTimeTable;

		public DSTControl m_FuckDST = new DSTControl();

		public string m_strNASIP = "";
		public string m_strTryPeriod = "";
		public string m_strDoNum = "";
		public string m_strTryNum = "";
		public string m_strDateFolderName = "";

		public ScheduleInfo GetScheduleInfo {
			get { return m_ScheduleInfo; }
			set { m_ScheduleInfo = value; }
		}

		public Camera m_Camera {
			// Each read asks DataCenter for the channel with m_nCamUID, so m_nCamUID must be set
			// first; a channel that is not a Camera makes the cast throw.
			get { return (Camera) DataCenter.GetInstance().GetChannel(m_nCamUID); }
			set { m_camera = value; }
		}

		public CameraTimeTableUnit()
		{
			// 24 rows of one column each, with every slot Guid.Empty until it is filled.
			m_arrayDeviceTimeTable = new Guid[24,1];
		}

		~CameraTimeTableUnit()
		{
		}

		#region Inner Class

		public class DSTControl
		{
			public bool m_bIsTodayDST;

			public int m_nDST;
			public int m_nDSTHour = -1;
		}

		#endregion
	}
}
