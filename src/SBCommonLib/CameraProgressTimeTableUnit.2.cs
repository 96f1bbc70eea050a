using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml.Serialization;
using CommonLib;

namespace SBCommonLib
{
    // 카메라의 한 csk에 대한 진행률을 정확하게 계산하지 않더라도 대략적인 진행률을 예측하고자 할 때 사용
    public class CameraProgressTimeTableUnit
    {
        // Track 별로 1일을 1분단위로 쪼갠 구조체
        public class TrackIDItem
        {
            /// <summary>
            /// Starts with 24 empty hourly slots, which ConvProgressTimeTable replaces when the XML
            /// carries hourly data.
            /// </summary>
            public TrackIDItem(uint nTrackID)
            {
                m_nTrackID = nTrackID;
                m_DailyItem = new DailyItem();
            }

            public uint m_nTrackID;
            public DailyItem m_DailyItem;        // Value: 어제 TrackID의 1분단위 1440분 진행정보
        }

        // 하루(24시간) : 각각의 1분에 대해 저장.
        public class DailyItem
        {
            // 시간당(hourly) : 몇시 몇분에서 몇시 몇분까지. 60분  
            // count에 따라 몇분에 진행했었는지 파악 가능.
            public class HourlyItem
            {
                // 하나의 track에 들어있는, 1분간의 진행 정보.
                // 2개의(시작,끝) 정보.
                public class ProgressItem
                {
                    public SYSTEM_TIME dtStart;            // 유저 Progress 기본 상태 - Section 의 시작시간
                    public SYSTEM_TIME dtEnd;               // 유저 Progress 기본 상태 - Section 의 종료시간
                }

                public HourlyItem()
                {
                    m_lstProgressItem = new List<ProgressItem>();
                }

                public void Clear()
                {
                    m_lstProgressItem.Clear();
                }

                public List<ProgressItem> m_lstProgressItem;  // 분단위의 정보 <- 시간(?)은... 딱 1분간. 진행의 시작과 종류가 몇초 몇분 몇시에 했는데 계속 진행중이었는지.
                public int m_nHour;
            }

            /// <summary>
            /// Pre-fills 24 hourly slots, one per hour; m_nHour is left at 0 in each, so the slot's
            /// list index is the hour unless m_nHour is set.
            /// </summary>
            public DailyItem()
            {
                m_lstHourlyItem = new List<HourlyItem>();
                for (int i = 0; i < 24; i++)
                {
                    m_lstHourlyItem.Add(new HourlyItem());
                }
            }

            /// <summary>
            /// Empties the list entirely, dropping the 24 default slots, so a caller can rebuild it
            /// from stored hours in their own order.
            /// </summary>
            public void ClearHourly()
            {
                m_lstHourlyItem.Clear();
            }

            public List<HourlyItem> m_lstHourlyItem; // 하루 24시간동안 진행되었던 Track들의 정보.
        }


        // 요일 : track id를 통해 auto에 물린 스케줄이 무엇인지 알 수 있음. 모든 동작의 단위는 TrackID이다.
        public class OneDayItem
        {
            public OneDayItem()
            {
                m_lstTrackIDItem = new List<TrackIDItem>();
            }
            public List<TrackIDItem> m_lstTrackIDItem;  // 하루동안의 모든 TrackID.
        }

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
                    , System.DateTime.Now.AddMinutes((double)ExpectMaxDt).DateTimeToYYYYMMDDNHHMMSS(), MacAddress, m_nTrackID));
            else
                Trace.WriteLine(String.Format("1 {0} {1} ~ {2} EP {3} {4}", nTrackID, DateTime.Now.GetFormattedString()
                , System.DateTime.Now.AddMinutes((double)ExpectMaxDt).DateTimeToYYYYMMDDNHHMMSS(), MacAddress, m_nTrackID));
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
        public string m_strMacAddress;
        public System.Guid m_nCamUID;
        public System.Guid m_nScheduleID;
        public int m_nHolidayScheduleID;

        public uint m_nTrackID;                  // OneDayItem.TrackIDItem의 key. 

        public SCHEDULE_PROGRESS_STATE m_nProgressType;     // 스케줄진행태 (저장 (Backup), 점검(Inspect), 오래된 씬제거(DeleteOld))

        public List<OneDayItem> m_lstOneDayItem;            // OneDayItem이 모여서 전체 시간

        public uint m_nTotalDays;                           // 1일치 정보에 대한 카운터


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
