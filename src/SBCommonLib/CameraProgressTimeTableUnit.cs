/*
 * Records, per day slot and per track, which parts of each hour of frames have been backed up, as
 * lists of inclusive start–end ranges. The tree runs day slot, then track, then 24 hour buckets (a
 * 25th can be appended for a DST hour), then ranges. The constructor builds m_nTotalDays day
 * slots, each holding a placeholder track -1. SetTrackID must register a track before SetDateTime
 * or SetNullDateTime can store anything, since both return silently when the track is absent.
 * SetDateTime grows ranges one frame at a time, SetNullDateTime merges a batch of ranges, and
 * IsBackupedTime checks whether a frame time falls inside a stored range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommonLib;

namespace SBCommonLib
{
    public partial class CameraProgressTimeTableUnit
    {
        public Guid m_nScheduleID = Guid.Empty;
        public string m_strMacAddress = "";
        public Guid m_nCamUID = Guid.Empty;
        public Guid m_nCamUuID = Guid.Empty;
        public uint m_nTotalDays;

        /// <summary>
        /// Indexed by the DateOfWeek argument of every method, so valid indices run from 0 to
        /// m_nTotalDays - 1.
        /// </summary>
        public List<OneDayItem> m_lstOneDayItem = new List<OneDayItem>();

        public CameraProgressTimeTableUnit(uint nTotalDay)
        {
            m_nTotalDays = nTotalDay;
            InitProgress();
        }
        private int m_nLastFrameSecond = 0;
        /// <summary>
        /// Finds the first track with the given id in that day slot, then checks only the bucket at
        /// the frame's wHour, so ranges filed in bucket 24 are never consulted here. Bounds are
        /// inclusive: a range 10:00:00–10:00:05 answers true at both ends. Returns false if the
        /// track was never registered.
        /// </summary>
        public bool IsBackupedTime(int DateOfWeek, int nTrackID, SYSTEM_TIME frameTime)
        {
            int nHour = frameTime.wHour;
            OneDayItem tempOneDay = m_lstOneDayItem[DateOfWeek];
            TrackIDItem tempTrackInfo = null;

            for (int i = 0; i < tempOneDay.m_lstTrackIDItem.Count; i++)
            {
                if (tempOneDay.m_lstTrackIDItem[i].m_nTrackID == nTrackID)
                {
                    tempTrackInfo = tempOneDay.m_lstTrackIDItem[i];
                    break;
                }
            }

            if (tempTrackInfo == null)
                return false;

            for (int i = 0; i < tempTrackInfo.m_DailyItem.m_lstHourlyItem[nHour].m_lstProgressItem.Count; i++)
            {
                DailyItem.HourlyItem.ProgressItem ltempProgressItem = tempTrackInfo.m_DailyItem.m_lstHourlyItem[nHour].m_lstProgressItem[i];
                if( frameTime >= ltempProgressItem.dtStart && frameTime <= ltempProgressItem.dtEnd)
                {
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Merges a whole batch of ranges into one hour bucket. The bucket is chosen from list[0]
        /// alone, so every range in list is stored under the first range's start hour.
        /// </summary>
        public void SetNullDateTime(int DateOfWeek, int nTrackID, bool bTodayIsDST, int nDST, List<ManagedSystemTime> list)
        {
            if (list.Count == 0)
                return;

            DailyItem.HourlyItem tHourlyItem = null;
            int i;
            for (i = 0; i < m_lstOneDayItem[DateOfWeek].m_lstTrackIDItem.Count; i++)
            {
                if (m_lstOneDayItem[DateOfWeek].m_lstTrackIDItem[i].m_nTrackID == nTrackID)
                {

                    // On a DST day with nDST equal to 0, bucket 24 is used; it exists only after
                    // AddDSTZeroOneDayItem has appended it for this track, and list indexing
                    // throws otherwise. In every other case the bucket is the first range's start
                    // hour.
                    if (bTodayIsDST)
                    {
                        if (nDST == 0)
                        {
                            tHourlyItem = m_lstOneDayItem[DateOfWeek].m_lstTrackIDItem[i].m_DailyItem.m_lstHourlyItem[24];
                            break;
                        }
                        else
                        {
                            tHourlyItem = m_lstOneDayItem[DateOfWeek].m_lstTrackIDItem[i].m_DailyItem.m_lstHourlyItem[list[0].StartTime.wHour];
                            break;
                        }
                         
                    }
                    else
                    {
                        tHourlyItem = m_lstOneDayItem[DateOfWeek].m_lstTrackIDItem[i].m_DailyItem.m_lstHourlyItem[list[0].StartTime.wHour];
                        break;
                    }
                }
            }

            // An unknown track means nothing is stored.
            if (tHourlyItem == null)
                return;

            //[1] Fetch original timetable from HourlyItem
            List<ManagedSystemTime> lstOriginalFrameTime = new List<ManagedSystemTime>();

            for (int j = 0; j < tHourlyItem.m_lstProgressItem.Count; j++)
            {
                ManagedSystemTime t = new ManagedSystemTime();
                t.StartTime = tHourlyItem.m_lstProgressItem[j].dtStart;
                t.EndTime = tHourlyItem.m_lstProgressItem[j].dtEnd;

                lstOriginalFrameTime.Add(t);
            }

            //[2] Add new timetable from list(function parameter)
            for (int j = 0; j < list.Count; j++)
            {
                lstOriginalFrameTime.Add(list[j]);
            }

            //[3] Arrange timetable
        
            IntegrateSystemTime.Integrate(lstOriginalFrameTime, list[0].StartTime);

            //[4] Refill timetable in HourlyItem
            tHourlyItem.m_lstProgressItem.Clear();
            // Whatever Integrate leaves in lstOriginalFrameTime, after receiving the existing and
            // new ranges together with the first new start time, becomes the bucket's new range
            // list. The old ProgressItem objects are discarded, not updated.
            for (int j = 0; j < lstOriginalFrameTime.Count; j++)
            {
                DailyItem.HourlyItem.ProgressItem pi = new DailyItem.HourlyItem.ProgressItem();
                pi.dtStart = lstOriginalFrameTime[j].StartTime;
                pi.dtEnd = lstOriginalFrameTime[j].EndTime;

                tHourlyItem.m_lstProgressItem.Add(pi);

            }
        }
        /// <summary>
        /// Records one frame time into an hour bucket chosen as in SetNullDateTime, but from the
        /// frame's own hour. Ranges are matched by time of day only, and one frame extends a range
        /// by at most one second. Frames that arrive out of order therefore start new ranges, and
        /// neighbouring ranges are not merged here.
        /// </summary>
        public void SetDateTime(int DateOfWeek, int nTrackID, SYSTEM_TIME frameTime, bool bTodayIsDST, int nDST)
        {
            SYSTEM_TIME objTime = frameTime;
            DailyItem.HourlyItem tHourlyItem = null;
            int i;
            for (i = 0; i < m_lstOneDayItem[DateOfWeek].m_lstTrackIDItem.Count; i++)
            {
                if (m_lstOneDayItem[DateOfWeek].m_lstTrackIDItem[i].m_nTrackID == nTrackID)
                {
                    
                    if (bTodayIsDST)
                    {
                        if (nDST == 0)
                        {
                            tHourlyItem = m_lstOneDayItem[DateOfWeek].m_lstTrackIDItem[i].m_DailyItem.m_lstHourlyItem[24];
                            break;
                        }
                        else
                        {
                            tHourlyItem = m_lstOneDayItem[DateOfWeek].m_lstTrackIDItem[i].m_DailyItem.m_lstHourlyItem[objTime.wHour];
                            break;
                        }
                       
                    }
                    else
                    {
                        tHourlyItem = m_lstOneDayItem[DateOfWeek].m_lstTrackIDItem[i].m_DailyItem.m_lstHourlyItem[objTime.wHour];
                        break;
                    }
                }
            }

            if (tHourlyItem == null)
                return;
            if (objTime.wSecond != m_nLastFrameSecond)
            {
                m_nLastFrameSecond = objTime.wSecond;
            }

            bool bExist = false;
            

            // The first frame in a bucket becomes a single-point range.
            if (tHourlyItem.m_lstProgressItem.Count == 0)
            {
                DailyItem.HourlyItem.ProgressItem pi1 = new DailyItem.HourlyItem.ProgressItem();
                pi1.dtStart = frameTime;
                pi1.dtEnd = frameTime;

                tHourlyItem.m_lstProgressItem.Add(pi1);
                return;
            }

            // The first pass looks for a range that starts at the frame's time or one second
            // before it. The start's date fields take the frame's date. The end moves to the frame
            // only if it is in the frame's hour and equals the frame or lies one second before it.
            // Example: range 10:00:00–10:00:00 and frame 10:00:01 match on both, giving
            // 10:00:00–10:00:01.
            for (i = 0; i < tHourlyItem.m_lstProgressItem.Count; i++)
            {
                if (tHourlyItem.m_lstProgressItem[i].dtStart.TimeOfDay == objTime.TimeOfDay || tHourlyItem.m_lstProgressItem[i].dtStart.AddSeconds(1).TimeOfDay == objTime.TimeOfDay)
                {
                    tHourlyItem.m_lstProgressItem[i].dtStart.wYear = objTime.wYear;
                    tHourlyItem.m_lstProgressItem[i].dtStart.wMonth = objTime.wMonth;
                    tHourlyItem.m_lstProgressItem[i].dtStart.wDay = objTime.wDay;
                    if (tHourlyItem.m_lstProgressItem[i].dtEnd.wHour == objTime.wHour)
                    {
                        if(tHourlyItem.m_lstProgressItem[i].dtEnd.TimeOfDay == objTime.TimeOfDay || tHourlyItem.m_lstProgressItem[i].dtEnd.AddSeconds(1).TimeOfDay == objTime.TimeOfDay)
                        {
                            tHourlyItem.m_lstProgressItem[i].dtEnd = frameTime;
                        }
                    }
                    

                    bExist = true;
                    return;
                }
            }

            // The second pass grows a range that ends at the frame's time or one second before it.
            // Example: 10:00:00–10:00:05 with frame 10:00:06 becomes 10:00:00–10:00:06, while a
            // repeated 10:00:05 leaves the end where it was.
            for(i=0;i<tHourlyItem.m_lstProgressItem.Count;i++)
            {
                if (tHourlyItem.m_lstProgressItem[i].dtEnd.TimeOfDay==objTime.TimeOfDay||tHourlyItem.m_lstProgressItem[i].dtEnd.AddSeconds(1).TimeOfDay==objTime.TimeOfDay)
                {
                    tHourlyItem.m_lstProgressItem[i].dtStart.wYear = objTime.wYear;
                    tHourlyItem.m_lstProgressItem[i].dtStart.wMonth = objTime.wMonth;
                    tHourlyItem.m_lstProgressItem[i].dtStart.wDay = objTime.wDay;
                    if (tHourlyItem.m_lstProgressItem[i].dtEnd.wHour == objTime.wHour)
                        tHourlyItem.m_lstProgressItem[i].dtEnd = frameTime;
                    bExist = true;
                    return;
                }
            }

            // A frame already inside a range adds nothing. Any other frame, such as 10:00:08 after
            // a range ending at 10:00:05, becomes a new single-point range.
            for(i=0;i<tHourlyItem.m_lstProgressItem.Count;i++)
            {
                if (tHourlyItem.m_lstProgressItem[i].dtStart.TimeOfDay <= objTime.TimeOfDay &&
                    objTime.TimeOfDay <= tHourlyItem.m_lstProgressItem[i].dtEnd.TimeOfDay)
                {
                    bExist = true;
                    break;
                }
            }

            if (!bExist)
            {
                DailyItem.HourlyItem.ProgressItem pi = new DailyItem.HourlyItem.ProgressItem();
                pi.dtStart = frameTime;
                pi.dtEnd = frameTime;
                tHourlyItem.m_lstProgressItem.Add(pi);
            }
        }

        /// <summary>
        /// Does nothing if the track is already present. If a day slot still holds only the
        /// placeholder -1 from InitProgress, that placeholder is relabelled, so the first real
        /// track reuses its 24 buckets. Later tracks get a fresh TrackIDItem appended.
        /// </summary>
        public void SetTrackID(int nTrackID, int DateOfWeek)
        {
            int i;
            for (i = 0; i < m_lstOneDayItem[DateOfWeek].m_lstTrackIDItem.Count; i++)
            {
                if (m_lstOneDayItem[DateOfWeek].m_lstTrackIDItem[i].m_nTrackID == nTrackID)
                    return;
            }

            if (m_lstOneDayItem[DateOfWeek].m_lstTrackIDItem.Count == 1 && m_lstOneDayItem[DateOfWeek].m_lstTrackIDItem[0].m_nTrackID == -1)
            {
                m_lstOneDayItem[DateOfWeek].m_lstTrackIDItem[0].m_nTrackID = nTrackID;
                return;
            }
            TrackIDItem trackIDItem = new TrackIDItem(nTrackID);
            m_lstOneDayItem[DateOfWeek].m_lstTrackIDItem.Add(trackIDItem);
        }

        public void DeleteAllOneDayItem()
        {
            m_lstOneDayItem.Clear();
        }
        /// <summary>
        /// Appends one extra bucket labelled nDSTHour at index 24, but only while the track has
        /// exactly 24 buckets, so repeated calls add it at most once. Does nothing for an unknown
        /// track.
        /// </summary>
        public void AddDSTZeroOneDayItem(int DateOfWeek, int TrackID, int nDSTHour)
        {
            for (int i = 0; i < m_lstOneDayItem[DateOfWeek].m_lstTrackIDItem.Count; i++)
            {
                if (m_lstOneDayItem[DateOfWeek].m_lstTrackIDItem[i].m_nTrackID == TrackID)
                {
                    DailyItem.HourlyItem Hi = new DailyItem.HourlyItem();
                    Hi.m_nHour = nDSTHour;
                    if (m_lstOneDayItem[DateOfWeek].m_lstTrackIDItem[i].m_DailyItem.m_lstHourlyItem.Count == 24)
                        m_lstOneDayItem[DateOfWeek].m_lstTrackIDItem[i].m_DailyItem.m_lstHourlyItem.Add(Hi);
                    return;
                }
            }
        }
        /// <summary>
        /// Discards all stored tracks and ranges, then rebuilds m_nTotalDays day slots, each
        /// holding one placeholder track -1.
        /// </summary>
        public void InitProgress()
        {
            DeleteAllOneDayItem();

            for (int i = 0; i < m_nTotalDays; i++)
            {
                OneDayItem tOneDayItem = new OneDayItem(-1);
                m_lstOneDayItem.Add(tOneDayItem);
            }
        }
        #region Nested Class

        #region OneDayItem
        public class OneDayItem
        {
            public List<TrackIDItem> m_lstTrackIDItem = new List<TrackIDItem>();

            /// <summary>
            /// Leaves the track list empty, unlike the other constructor.
            /// </summary>
            public OneDayItem() { }
            public OneDayItem(int TrackID)
            {
                TrackIDItem item = new TrackIDItem(TrackID);
                m_lstTrackIDItem.Add(item);
            }
            ~OneDayItem() { }
        }
        #endregion

        #region TrackIDItem

        public class TrackIDItem
        {
            public int m_nTrackID;
            public DailyItem m_DailyItem = new DailyItem();

            private TrackIDItem() { }
            /// <summary>
            /// Each track gets its own DailyItem with 24 empty buckets.
            /// </summary>
            public TrackIDItem(int nTrackID)
            {
                m_nTrackID = nTrackID;
            }
            ~TrackIDItem() { }
        }
        #endregion

        #region DailyItem
        public class DailyItem
        {
            public List<HourlyItem> m_lstHourlyItem = new List<HourlyItem>();

            /// <summary>
            /// Bucket index equals m_nHour for hours 0 to 23, and the outer class indexes this list
            /// by wHour relying on that.
            /// </summary>
            public DailyItem()
            {
                for (int nHour = 0; nHour < 24; nHour++)
                {
                    HourlyItem tHourlyItem = new HourlyItem();
                    tHourlyItem.m_nHour = nHour;
                    m_lstHourlyItem.Add(tHourlyItem);
                }
            }
            ~DailyItem() { }

            /// <summary>
            /// Removes every bucket, including any DST bucket; the outer class's hour lookups index
            /// this list directly.
            /// </summary>
            public void ClearHourly()
            {
                m_lstHourlyItem.Clear();
            }
            #region HourlyItem

            public class HourlyItem
            {
                public int m_nHour;
                public List<ProgressItem> m_lstProgressItem = new List<ProgressItem>();

                public void Clear()
                {
                    m_lstProgressItem.Clear();
                }

                #region Progress Item

                /// <summary>
                /// One inclusive backed-up span. The outer class compares its ends by time of day
                /// when extending it, and by full SYSTEM_TIME comparison in IsBackupedTime.
                /// </summary>
                public class ProgressItem
                {
                    public SYSTEM_TIME dtStart;
                    public SYSTEM_TIME dtEnd;
                }
                #endregion
            }
            #endregion
        }
        #endregion

        #endregion
    }
}
