/*
 * Holds shared constants, colors and display strings for the schedule backup code, plus helpers
 * for recorded-time timelines, backup status and holiday schedules. A caller builds
 * IntegrateTimeLine with a callback, passes a SearchTime through SetSearchTime and then calls
 * StartIntegrateTimeline. The record list is filtered by event type, sorted by start time with
 * MergeSort, and merged where intervals overlap or touch; the resulting SearchTime goes to the
 * callback. ScheduleBackupStatus keeps one process-wide status and error code behind a lazily
 * created instance. HolidayScheduleInfo returns the configured holiday schedule or a cached
 * fallback.
 */
using System;
using CommonLib;
using CommonLib.Channels;
using System.Collections.Generic;
using System.Drawing;
using CommonLib.Control;
using System.Diagnostics;


namespace SBCommonLib
{
    public class SBDefine
    {
        public const int SPLIT_TIME = 10; //10분
        public const int TOTAL_EVNET_TYPE = 7;
        public int total;
    }
    public class SBColor
    {
        public static Color _CurrentBrushColor = Color.FromArgb(75, 168, 243);
        public static Color _unBrushColor = Color.FromArgb(77, 77, 77);
        public static Color _OtherBrushColor = Color.FromArgb(139, 150, 159);
        public static Color _HeaderColor = Color.FromArgb(43, 42, 42);
    }
   /// <summary>
   /// Like the other string holders below, each field here is static and stays null until some code
   /// assigns it.
   /// </summary>
   public class StringLoginForm
    {
        public static string LOGIN;
        public static string ID;
        public static string PW;
        public static string CANCEL;
        public static string SELECT_SYSTEM_MANAGER;
    }
    public class StringSelectMgmt
    {
        public static string STAND_ALONE;
        public static string IP;
        public static string PORT;
        public static string CONFIRM;
        public static string SELECTMGMT_TITLE;
        public static string SERVER_INFO;
    }
    /// <summary>
    /// Fields without an initializer stay null until assigned, and the others start with the fixed
    /// text shown, so code reading them has to allow for null.
    /// </summary>
    public class SBStrings
    {
        public static string SB_MAIN_TITLE = "Schedule Backup";

        #region M_FORM
        public static string OPTION = "옵션";
        #endregion // M_FORM

        //MAIN
        /// 상태 카테고리 
        public static string READY = "준비";
        public static string START_BACKUP = "백업 실시";
        public static string CONNECT_DEVICE = "장비 접속";
        public static string RECORDING = "백업 중";
        public static string RECORD_FINISHED = "백업 완료";
        public static string RECORD_END;
        public static string CREATE_FILE;
        public static string RECORD_PAUSED = "백업 중지";
        public static string TOTAL = "Total";
        public static string CURRENT = "Current";
        public static string BACKUP_RETRY = "백업 재시도";
        public static string DELETE;  
        public static string LOG;
        public static string DURATION;

        //backupListitem 
        public static string ERROR_INPUT_FREE_SPACE;
        public static string ERROR_FILE_PATH;

        /// 에러코드에 대한 문자열
        public static string POP_WRONG_ID;
        public static string POP_NOTMATCH_PW;
        public static string POP_USER_CONFLICT;
        public static string ERROR_CONNECT = "접속 불가";
        public static string MSG_PWD_LOCK;
        public static string MSG_PWD_MONTH_CHECK;
        public static string MSG_FAIL_CONNECTION;
        public static string ERROR_PASSWORD_CHANGE;
        public static string BACKUP_STOPPED_DISK_LIMIT;
        public static string BACKUP_NOT_ENOUGH_SPACE;
        public static string NO_RECORDING_AT_TIME;
        public static string ERROR_NO_SEARCH_AUTH;
        public static string ERROR_NO_AUTH_SCHEDULE_BACKUP = "스케줄 백업 권한이 없습니다.";
        public static string ERROR_DEVICE_CONFLICT = "장비가 사용중입니다.";
        public static string EVENT_DEVICE_DISCONNECT;

        /// 상태 표시글.
        public static string SELECT_LANGUAGE;
        public static string WORKING;
        public static string FINISHED;
        public static string WAIT;
        public static string MON;
        public static string TUE;
        public static string WED;
        public static string THU;
        public static string FRI;
        public static string SAT;
        public static string SUN;

        public static string STATUS;

        public static string WARNING;
        public static string EXIT;

        public static string MSG_EMPTY_IP;

        public static string BACKUP_SUCCESS_TIME = "백업 성공 횟수";
        public static string APPLY = "적용";
    }
   
    public class StringOption
    {
        public static string AUTO_DELETE_SETTING;
        public static string MIN_FREE_SPACE;
        public static string BACKUPFILE_AUTO_DELETE_DURATION;
        public static string FILE_OVERWRITE;
        public static string BACKUP_FILE_LOCATION;
        public static string AUTO_START_OS_BOOTED;
        public static string AUTO_START_SET;
        public static string AUTO_START_UNSET;
        public static string BACKUP_TYPE;
        public static string SENSOR;
        public static string MOTION;
        public static string CONTI;
        public static string VIDEO_LOSS;
        public static string IV;
        public static string MANUALLY;
        public static string AUDIO_DETECT;
        public static string BACKUP_FILE_TYPE;
        public static string SEC;
        public static string AVI;
        public static string OK;
        public static string CANCEL;
        public static string DAYS;
        public static string FORCE_CONNECT;
        public static string HARDISK_ONLY;
        public static string IGNORE_APPLY;
        public static string FORCE_CONNECT_DESCRIPTION;
    }
    public class StringSchedule
    {
        public static string CHANNEL_SELECT;
        public static string SELECT_BACKUP_DATA_TIME;
        public static string BACKUP_TIME_TABLE;
        public static string START_BACKUP;
        public static string STOP_BACKUP;
        public static string ALL;
    }
    public class StringLog
    {
        public static string NO;
        public static string DEVICE;
        public static string EVENT_OCCURING_TIME;
        public static string STATUS;
        public static string RESULT;
        public static string CHANNEL;
        public static string LOG_CLEAR;
    }

    /// <summary>
    /// Sorts SearchTime.Record lists by m_tStart with a top-down recursive merge sort and keeps no
    /// state between calls.
    /// </summary>
    public class MergeSort
    {
        public MergeSort() { }

        /// <summary>
        /// Returns a new sorted list and leaves m unchanged, because the halves are copied before
        /// recursing. Example with starts [3, 1, 2]: mid is 1, so left is [3] and right is [1, 2];
        /// right's halves [1] and [2] are already in order and are appended; then 3 &gt; 1, so
        /// merge yields [1, 2, 3]. A null m throws at m.Count.
        /// </summary>
        public List<SearchTime.Record> mergesort(List<SearchTime.Record> m)
        {
            List<SearchTime.Record> left = new List<SearchTime.Record>();
            List<SearchTime.Record> right = new List<SearchTime.Record>();
            List<SearchTime.Record> result = new List<SearchTime.Record>();

            // Zero or one record is already sorted, and a copy is returned so the caller never
            // shares the input list.
            if (m.Count <= 1) {
                left.Clear();
                for (int i = 0; i < m.Count; i++)
                    left.Add(m[i]);
                return left;
            }

            int mid = m.Count / 2;

            for (int i = 0; i < mid; i++)
                left.Add(m[i]);
            for (int i = mid; i < m.Count; i++)
                right.Add(m[i]);

            left = mergesort(left);
            right = mergesort(right);

            // If the left half's last start is no later than the right half's first, the halves
            // are joined without an element-by-element merge. Both halves are non-empty here
            // because m has at least two records, so both index lookups are valid.
            if (left[left.Count - 1].m_tStart <= right[0].m_tStart)
                return _append(left, right);
            else
            {
                result = merge(left, right);
                return result;
            }
        }

        /// <summary>
        /// Builds a new list of a followed by b; neither input is changed.
        /// </summary>
        private List<SearchTime.Record> _append(List<SearchTime.Record> a, List<SearchTime.Record> b)
        {
            List<SearchTime.Record> r = new List<SearchTime.Record>(a);
            foreach (var i in b)
                r.Add(i);
            return r;
        }

        /// <summary>
        /// Empties both a and b while filling result, which works because they are the fresh lists
        /// returned by the recursive calls. The strict &lt; takes the record from b first when
        /// start times are equal, so records with equal starts may change order.
        /// </summary>
        private List<SearchTime.Record> merge(List<SearchTime.Record> a, List<SearchTime.Record> b)
        {
            List<SearchTime.Record> result = new List<SearchTime.Record>();
            while (a.Count > 0 && b.Count > 0)
            {
                if (a[0].m_tStart < b[0].m_tStart)
                {
                    result.Add(a[0]);
                    a.RemoveAt(0);
                }
                else {
                    result.Add(b[0]);
                    b.RemoveAt(0);
                }
            }
            while(a.Count > 0)
            {
                result.Add(a[0]);
                a.RemoveAt(0);
            }
            while (b.Count > 0)
            {
                result.Add(b[0]);
                b.RemoveAt(0);
            }
            return result;
        }
    }


    /// <summary>
    /// Turns the record list of one SearchTime into a sorted, merged timeline and reports it
    /// through the callback given at construction. Results are counted against PlannedCnt, so the
    /// final pass and the callback run once per run.
    /// </summary>
    public class IntegrateTimeLine
    {
        private class TimelineStruct
        {
            public int numberOfThread;
            public List<SearchTime.Record> m_lecData = new List<SearchTime.Record>();
        }

        /// <summary>
        /// Batch size, used only to work out the planned batch count in StartIntegrateTimeline.
        /// </summary>
        private const int DIVIDE_NUMBER = 500;

        FunctionPointerlecData callback;
        SearchTime ori;

        /// <summary>
        /// Guards GetResultCnt and TotalResult while batch results are added in GetResult.
        /// </summary>
        object _lock = new object();

        /// <summary>
        /// PlannedCnt is the number of GetResult calls that must arrive before the final merge
        /// runs, and GetResultCnt counts the arrivals.
        /// </summary>
        private int PlannedCnt;
        private int GetResultCnt;

        /// <summary>
        /// One SearchTime is reused for every run: init clears its lists, and the callback receives
        /// this same instance, so a later run overwrites data a callback may still hold.
        /// </summary>
        private SearchTime search = new SearchTime();

        private List<SearchTime.Record> TotalResult = new List<SearchTime.Record>();

        public EventType m_EventType = new EventType();

        private MergeSort m_MergeSort = new MergeSort();


        /// <summary>
        /// Hidden, so outside code has to supply a callback.
        /// </summary>
        private IntegrateTimeLine() { }
        public IntegrateTimeLine(FunctionPointerlecData _FA) 
        {
            callback = _FA;
        }
        ~IntegrateTimeLine(){}

        /// <summary>
        /// Resets the counters and clears TotalResult and the reused search lists so nothing from
        /// the previous run carries into the next. It runs before any field is copied from ori.
        /// </summary>
        private void init()
        {
            #region set PlannedCnt(# of thread)
            PlannedCnt = 0;

            lock (_lock)
            {
                GetResultCnt = 0;
            }
            #endregion set PlannedCnt
            
            TotalResult.Clear();
            search.m_lstRecData.Clear();
            search.m_lstCamUuid.Clear();
        }
        /// <summary>
        /// Only stores the reference. Nothing runs until StartIntegrateTimeline, which returns at
        /// once if this was never called or was given null.
        /// </summary>
        public void SetSearchTime(SearchTime ori)
        {
            this.ori = ori;
        }
        /// <summary>
        /// Copies the query fields of ori into search, then integrates ori's record list on the
        /// calling thread; with a single planned batch the callback is invoked before this method
        /// returns.
        /// </summary>
        public void StartIntegrateTimeline()
        {
            if (ori == null) return;
           
            init();

            search.m_aCalendar = ori.m_aCalendar;
            for (int i = 0; i < ori.m_lstCamUuid.Count; i++)
            {
                search.m_lstCamUuid.Add(ori.m_lstCamUuid[i]);
            }

            search.m_nIVEvtType = ori.m_nIVEvtType;
            search.ParentUuid = ori.ParentUuid;
            search.m_nRecType = ori.m_nRecType;
            search.m_nStreamType = ori.m_nStreamType;
            search.m_nTrackID = ori.m_nTrackID;
            search.Uuid = ori.Uuid;
            search.m_tEnd = ori.m_tEnd;
            search.m_tStart = ori.m_tStart;

            // Takes the ceiling of the record count divided by DIVIDE_NUMBER. For example, 1200
            // records give 2 full batches with 200 left over, so the result is 3.
            PlannedCnt = ori.m_lstRecData.Count / DIVIDE_NUMBER;
            int left = ori.m_lstRecData.Count - PlannedCnt * DIVIDE_NUMBER;
            if (left > 0)
            {
                PlannedCnt++;
            }
            // Everything goes as one batch, so the single StartIntegrate call below is the only
            // GetResult the final pass waits for.
            PlannedCnt = 1;
            TimelineStruct _TimelineStruct = new TimelineStruct();
            // The struct holds ori's own list object, so filtering and merging rewrite
            // ori.m_lstRecData in place as well as feeding the result.
            _TimelineStruct.m_lecData = ori.m_lstRecData;

            StartIntegrate(_TimelineStruct);
        }

        /// <summary>
        /// Tries to fold ori into the merged interval Result and returns true if it did. False
        /// means the two are apart, and the caller keeps ori as a new interval. Only Result's times
        /// are changed.
        /// </summary>
        private bool CompareRecord(SearchTime.Record Result, SearchTime.Record ori)
        {
            bool result = false;
            // When Result starts no earlier than ori and inside ori's span, Result takes ori's
            // start and the later of the two ends.
            if (Result.m_tStart >= ori.m_tStart)
            {
                if (Result.m_tStart <= ori.m_tEnd)
                {
                    Result.m_tStart = ori.m_tStart;

                    if (ori.m_tEnd > Result.m_tEnd)
                    {
                        Result.m_tEnd = ori.m_tEnd;
                    }

                    result = true;
                }
            }
            else if (Result.m_tEnd >= ori.m_tStart)
            {
                // Result started first and reaches ori's start, so the two overlap, and Result's
                // end moves out when ori ends later. For example, 10:00–10:05 with 10:03–10:08
                // becomes 10:00–10:08.
                if (ori.m_tEnd <= Result.m_tEnd)
                {
                    result = true;
                }
                else
                {
                    Result.m_tEnd = ori.m_tEnd;
                    result = true;
                }
            }
            else if (ori.m_tStart == (Result.m_tEnd.AddSeconds(1)))     //event continued
            {
                // ori begins exactly one second after Result ends, so the two are joined into one
                // continuous span. For example, 10:00:00–10:05:00 and 10:05:01–10:07:00 become
                // 10:00:00–10:07:00.
                Result.m_tEnd = ori.m_tEnd;
                result = true;
            }

            return result;
        }
        /// <summary>
        /// Anything that is not a TimelineStruct still counts as one result with no records, so the
        /// planned count can still be reached.
        /// </summary>
        private void StartIntegrate(object ori1)
        {
            TimelineStruct detail = ori1 as TimelineStruct;
            if (detail == null)
            {
                GetResult(null);
                return;
            }

            try
            {
                DoIntegrateTimeLine(ref detail.m_lecData);
            }
            catch (Exception e)
            {
                // On failure the batch contributes no records rather than a half-processed list.
                Trace.WriteLine("[Exception] " + detail.numberOfThread + " " + e.Message);
                detail.m_lecData.Clear();

            }
            finally
            {
                // Runs on success and on failure alike, so GetResultCnt always advances.
                GetResult(detail.m_lecData);
            }
        }
        /// <summary>
        /// Rewrites ori in place in three passes: it drops records whose m_nRecType fails
        /// m_EventType, sorts by start time, then merges overlapping or touching intervals. Each
        /// pass clears ori and refills it, so the caller's list object ends up holding the result.
        /// </summary>
        private void DoIntegrateTimeLine(ref List<SearchTime.Record> ori)
        {
            List<SearchTime.Record> tmpList = new List<SearchTime.Record>();
            
            for (int i = 0; i < ori.Count; i++)
                if (m_EventType.IsAbleEventCondition(ori[i].m_nRecType)) 
                    tmpList.Add(ori[i]);
            
            ori.Clear();

            for (int i = 0; i < tmpList.Count; i++)
                ori.Add(tmpList[i]);
            tmpList.Clear();
            tmpList = m_MergeSort.mergesort(ori);
            ori.Clear();
            for (int i = 0; i < tmpList.Count; i++)
                ori.Add(tmpList[i]);
            tmpList.Clear();
            // This check runs only in debug builds and confirms the sort left start times in
            // non-decreasing order.
            for (int i = 1; i < ori.Count; i++)
            {
                if (ori[i - 1].m_tStart > ori[i].m_tStart)
                {
                    Debug.Assert(false);
                }
            }

            bool result = false;
            // Each record is offered to the merged intervals in order, and the first one for which
            // CompareRecord returns true takes it; if none does, the record is appended as a new
            // interval.
            for (int i = 0; i < ori.Count; i++)
            {
                result = false;
                if (tmpList.Count == 0)
                    tmpList.Add(ori[i]);
                else
                {
                    for (int j = 0; j < tmpList.Count; j++)
                    {
                        result = CompareRecord(tmpList[j], ori[i]);
                        if (result)
                            break;
                    }
                    if (!result)
                        tmpList.Add(ori[i]);
                }
            }
            ori.Clear();
            for (int i = 0; i < tmpList.Count; i++)
                ori.Add(tmpList[i]);
        }
        /// <summary>
        /// Collects one batch under _lock. Once the number of arrivals equals PlannedCnt, it merges
        /// all collected records again, copies them into search.m_lstRecData and invokes the
        /// callback. A null result is counted but adds nothing.
        /// </summary>
        private void GetResult(List<SearchTime.Record> result)
        {
            bool resReult = false;

            lock (_lock)
            {
                GetResultCnt++;

                if (result != null)
                {
                    for (int i = 0; i < result.Count; i++)
                    {
                        TotalResult.Add(result[i]);
                    }
                }

                if (GetResultCnt == PlannedCnt)
                {
                    resReult = true;
                }
            }

            // Only the call that made the count match gets here. Its pass over TotalResult repeats
            // filtering, sorting and merging across all batches, outside the lock.
            if (resReult)
            {
                DoIntegrateTimeLine(ref TotalResult);

                search.m_lstRecData.Clear();
                for (int i = 0; i < TotalResult.Count; i++)
                {
                    search.m_lstRecData.Add(TotalResult[i]);
                }

                callback(search);
            }
        }
    }

    /// <summary>
    /// A single process-wide holder for the backup status and a system manager error code, which
    /// starts at 0.
    /// </summary>
    public sealed class ScheduleBackupStatus
    {
        private ScheduleBackupStatus() { }

        private static readonly object _lock = new object();
        private static ScheduleBackupStatus instance = null;

        private int nSystemManagerError = 0;

        private SCHEDULE_BACKUP_STATUS status;
        
        public static ScheduleBackupStatus Instance
        {
            get
            {
                // The outer test skips the lock once the instance exists, and the inner test keeps
                // two threads that both saw null from creating two instances.
                if (instance == null)
                {
                    lock (_lock)
                    {
                        if (instance == null)
                            instance = new ScheduleBackupStatus();
                    }

                }
                
                return instance;        
            }
        }

        /// <summary>
        /// The setters and getters take no lock; each one only stores or reads its field.
        /// </summary>
        public void SetStatus(SCHEDULE_BACKUP_STATUS status)
        {
            this.status = status;
        }   

        public SCHEDULE_BACKUP_STATUS GetStatus()
        {
            return this.status;
        }
        public void SetSystemManagerErrorCode(int n)
        {
            this.nSystemManagerError = n;
        }
        public int GetSystemManagerErrorCode()
        {
            return this.nSystemManagerError;
        }
    }


    /// <summary>
    /// Counters for waiting, working and finished items, plus a progress value kept as text.
    /// </summary>
    public class RecordingStatus
    {
        public int m_nWait;
        public string m_nProcess = "0";
        public int m_nWorking = 1;
        public int m_nFinished;

        /// <summary>
        /// Sets every counter to 0 and m_nProcess to "0". A fresh instance differs only in
        /// m_nWorking, which starts at 1.
        /// </summary>
        public void Init()
        {
            m_nWait = 0;
            m_nWorking = 0;
            m_nFinished = 0;
            m_nProcess = "0";
        }
    }

    /// <summary>
    /// Resolves the holiday schedule from configuration using the static m_nHolidayUuID, and falls
    /// back to a locally built schedule.
    /// </summary>
    public class HolidayScheduleInfo
    {
        public static Guid m_nHolidayUuID = Guid.Empty;
        public static ScheduleInfo m_HolidayScheduleInfo = null;

        public static ScheduleInfo GetHolidayScheduleInfo
        {
            get
            {
                // The lookup runs on every read and is not cached. If the found object is not a
                // ScheduleInfo, the as cast makes the property return null.
                BaseObj baseobj = DataCenter.GetInstance().GetConfig(m_nHolidayUuID);
                if (baseobj != null)
                    return baseobj as ScheduleInfo;

                // The fallback is created once with a SATURDAY time cycle, and the same instance
                // is returned after that.
                if (m_HolidayScheduleInfo == null)
                {
                    m_HolidayScheduleInfo = new ScheduleInfo();
                    m_HolidayScheduleInfo.m_nTimeCycle = ScheduleInfo.TIME_CYCLE.SATURDAY;
                }
                return m_HolidayScheduleInfo;
            }
        }
    }
}
