using CommonLib;
using CommonLib.XMLDataBaseLib.XMLElements;
using System;
using System.Net.NetworkInformation;
using System.Xml;
using System.Xml.Serialization;

namespace SBCommonLib
{
    /// <summary>
    /// Serialized shape of one camera's expected-progress timetable, nested as day, then track,
    /// then hour, then start/end entries; it is the on-disk form of CameraProgressTimeTableUnit.
    /// </summary>
    [XmlRoot("CAMERA_PROGRESS_TIMETABLE")]
    public class CameraProgressTimeTableXML
    {
        [XmlElement("MAC_ADDRESS")]
        public string MacAddress { get; set; }
        [XmlElement("CAM_UID")]
        public string CamUID { get; set; }
        [XmlElement("SCHEDULE_UID")]
        public string ScheduleUID { get; set; }
        [XmlElement("TOTAL_DAYS")]
        public uint nTotalDays { get; set; }    // 저장해줄 날수
        [XmlElement("TIME")]
        public SYSTEM_TIME BackupTime { get; set; }
        [XmlElement("EXPECT_MIN_TIME")]
        public int ExpectMinDt { get; set; }
        [XmlElement("EXPECT_MAX_TIME")]
        public int ExpectMaxDt { get; set; }
        [XmlElement("HOLIDAY_UID")]
        public int HolidayUID { get; set; }
        /// <summary>
        /// One entry per stored day; null when the XML has no ONE_DAY_ITEM elements, which the
        /// loader treats as no days.
        /// </summary>
        [XmlElement("ONE_DAY_ITEM")]
        public OneDayItemXML[] OneDayItemXML { get; set; }    // 한 스케줄에 대한 정보
    };



    [Serializable]  // 일자 . TrackManager의 data를 xml로 저장할때 사용하는 Serialization Class이다.
    [XmlRoot("ONE_DAY_ITEM")]
    public class OneDayItemXML
    {
        [XmlElement("TRACKID_ITEM")]
        public TrackIDItemXML[] TrackIDItemXML { get; set; }   // 한 일자에 대한 track정보
    };

    [Serializable]  // 일자 > 트랙 . TrackManager의 data를 xml로 저장할때 사용하는 Serialization Class이다.
    [XmlRoot("TRACKID_ITEM")]
    public class TrackIDItemXML
    {
        [XmlElement("TRACKID")]
        public int TrackID { get; set; }   // Key : TRACK ID
        /// <summary>
        /// May be null after deserialization; the loader then keeps the 24 empty hours that a new
        /// TrackIDItem starts with.
        /// </summary>
        [XmlElement("DAILY_ITEM")]
        public DailyItemXML DailyItemXML { get; set; }   // Value : TRACK ID당 하루(1440분)의 정보
    };

    [Serializable]  // 일자 > 트랙 > 분단위 리스트. TrackManager의 data를 xml로 저장할때 사용하는 Serialization Class이다.
    public class DailyItemXML
    {
        [XmlElement("HOURLY_ITEM")]
        public HourlyItemXML[] HourlyItemXML { get; set; }      // 24개의  아이템
    };

    [Serializable]  // 일자 > 트랙 > 분단위 리스트. TrackManager의 data를 xml로 저장할때 사용하는 Serialization Class이다.
    [XmlRoot("HOURLY_ITEM")]
    public class HourlyItemXML
    {
        [XmlElement("HOUR")]
        public int Hour { get; set; }
        [XmlElement("PROGRESS_ITEM")]
        public ProgressItemXML[] ProgressItemXML { get; set; }     //progress 리스트
    };

    [Serializable]  // 일자 > 트랙 > 분단위 리스트. TrackManager의 data를 xml로 저장할때 사용하는 Serialization Class이다.
    [XmlRoot("PROGRESS_ITEM")]
    public class ProgressItemXML
    {
        [XmlElement("SYSTEM_TIME_START")]
        public string SYSTEM_TIME_START { get; set; }
        [XmlElement("SYSTEM_TIME_END")]
        public string SYSTEM_TIME_END { get; set; }
    };

    // 전체 백업 스케줄러에 대하여 일정 주기마다 statistics analysis를 하여 저장해야 할 데이터
    [XmlRoot("CAMERA_PROGRESS_TIMETABLE_ELEMENTS")]
    public class TotalCameraProgressXML
    {
        /// <summary>
        /// Root wrapper written to and read from the timetable file as a whole; each entry is
        /// matched by MAC address and camera UID.
        /// </summary>
        [XmlElement("CAMERA_PROGRESS_TIMETABLE")]
        public CameraProgressTimeTableXML[] CameraProgressTimeTableXML { get; set; }
    }
}
