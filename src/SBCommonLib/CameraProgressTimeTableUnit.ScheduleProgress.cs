using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml.Serialization;
using CommonLib;

namespace SBCommonLib
{
    // 카메라의 한 csk에 대한 진행률을 정확하게 계산하지 않더라도 대략적인 진행률을 예측하고자 할 때 사용
    public partial class CameraProgressTimeTableUnit
    {
        public CameraProgressTimeTableUnit(string MacAddress, SYSTEM_TIME BackupTime, uint nTrackID, uint nTotalDays, 
            string CamUID, string ScheduleUID, SCHEDULE_PROGRESS_STATE nProgressType, int ExpectMinDt, int ExpectMaxDt)
        {
            m_strMacAddress = MacAddress;
            m_BackupTime = BackupTime;
            m_nTrackID = nTrackID;
            m_nTotalDays = nTotalDays;  // 저장해줄 날수
            // Guid.Parse throws on a null or malformed string, so both UIDs must be valid GUID
            // text or construction fails.
            m_nCamUID = System.Guid.Parse(CamUID);                  // 일치여부 확인 후 다른 카메라면 nTrackID에서 달라지니까 그걸로 판단.
            m_nScheduleID = System.Guid.Parse(ScheduleUID);
            m_nProgressType = nProgressType;   // Backup / Inspect / DeleteOld

            // Expect 시간은 내가 백업시작한 시간을 지정한다.
            m_ExpectMinDt = ExpectMinDt + (BackupTime.Hour * 60) + BackupTime.Minute;
            // Converts the offsets, given in minutes, into minutes since midnight of the backup
            // start, e.g. backup at 02:30 with ExpectMaxDt 90 gives 90 + 150 = 240.
            m_ExpectMaxDt = ExpectMaxDt + (BackupTime.Hour * 60) + BackupTime.Minute;

            m_lstOneDayItem = new List<OneDayItem>();
            // Creates one empty day per stored day; with nTotalDays 0 the list stays empty.
            for (int i = 0; i < nTotalDays; i++)
            {
                m_lstOneDayItem.Add(new OneDayItem());
            }

            // Only backup runs keep an expected window; every other progress type is reset to 0
            // after the shift above.
            if (m_nProgressType != SCHEDULE_PROGRESS_STATE.SP_BACKUP)
            {
                m_ExpectMinDt = 0;
                m_ExpectMaxDt = 0;
            }

            if (nTotalDays > 1)
                Trace.WriteLine(String.Format("{0} {1} ~ {2} EP {3} {4}", nTrackID, DateTime.Now.GetFormattedString()
                    , System.DateTime.Now.AddMinutes(ExpectMaxDt).DateTimeToYYYYMMDDNHHMMSS(), MacAddress, m_nTrackID));
            else
                Trace.WriteLine(String.Format("1 {0} {1} ~ {2} EP {3} {4}", nTrackID, DateTime.Now.GetFormattedString()
                , System.DateTime.Now.AddMinutes(ExpectMaxDt).DateTimeToYYYYMMDDNHHMMSS(), MacAddress, m_nTrackID));
        }

        /// <summary>
        /// Used when loading from XML; fields are filled by ConvProgressTimeTable and the day list
        /// starts empty.
        /// </summary>
        public CameraProgressTimeTableUnit()
        {
            m_lstOneDayItem = new List<OneDayItem>();
        }
        public enum SCHEDULE_PROGRESS_STATE
        {
            SP_NOTHING = 0
            ,SP_BACKUP = 1
            , SP_ANALYZE_GAP = 2
            , SP_CAMERA_INFO = 3
            , SP_ARBITRARY_BACKUP_WORK = 4
            , SP_PLAN_BACKUP_WORK = 5
            , SP_INSPECT = 6
            , SP_DELETE_OLD = 7
            , SP_DELETE_MANUAL = 8
            , SP_SET_EXTRA_CLIP = 9
        };
        // 이 클래스의 인스턴스를 생성할 때는 항상 이 값을 넣어줘야 한다.
        public int m_nHolidayScheduleID;

        public uint m_nTrackID;                  // OneDayItem.TrackIDItem의 key. 

        public SCHEDULE_PROGRESS_STATE m_nProgressType;     // 스케줄진행태 (저장 (Backup), 점검(Inspect), 오래된 씬제거(DeleteOld))


        // 이 클래스의 인스턴스를 생성할 때는 항상 이 값을 넣어줘야 한다.
        public SYSTEM_TIME m_BackupTime;            // m_nProgressType이 BACKUP일 때만 제대로 된 값이 들어감
        /// <summary>
        /// Minutes since midnight: the schedule's offset plus the backup start time, or 0 for
        /// non-backup types.
        /// </summary>
        public int m_ExpectMinDt;                   // 받아오는곳(스케줄 구조체) 단위가 분이다.
        public int m_ExpectMaxDt;                   // 받아오는곳(스케줄 구조체) 단위가 분이다.
    }
}
