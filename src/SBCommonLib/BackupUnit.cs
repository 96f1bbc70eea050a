/*
 * Holds recording-backup requests and media time windows in FIFO queues. BackupUnit describes one
 * span of recording to back up, and ScheduleQueue queues those units. ScheduleQueue keeps its own
 * item counter, so HasItems and GetQueueCount read total_itmes rather than the queue, and only its
 * own methods keep the two in step. MediaQueue queues MediaBackupUnit windows, which
 * SetMediaOpenTime builds from a day and whole hours without queueing them. SystemControl1
 * supplies a registry lookup and a fixed-width time formatter.
 */
using CommonLib;
using System;
using System.Collections;
using System.Collections.Generic;

namespace SBCommonLib
{
    public class BackupUnit
    {
        #region Field

        public Guid m_ParentUID;
        public Guid nUID;
        public SYSTEM_TIME startRecTime;
        public SYSTEM_TIME endRecTime;
        public RECORD_FILE_TYPE nBackupType;
        public string strPath;

        public REC_STATUS CurrentRequest;

        public string m_strCameraCHName;
        #endregion

        #region Constructor


        /// <summary>
        /// Leaves both record times at their default values; init resets only the identity, type,
        /// path and request fields.
        /// </summary>
        public BackupUnit()
        {
            init();
        }

        /// <summary>
        /// Sets every field except m_ParentUID and m_strCameraCHName, which keep their defaults,
        /// and does not call init.
        /// </summary>
        public BackupUnit(Guid nUID, SYSTEM_TIME startRecTime, SYSTEM_TIME endRecTime, RECORD_FILE_TYPE nBackupType, string strPath, REC_STATUS CurrentRequest)
        {
           this.nUID = nUID;
            this.startRecTime = startRecTime;
            this.endRecTime = endRecTime;
            this.nBackupType = nBackupType;
            this.strPath = strPath;
            this.CurrentRequest = CurrentRequest;

        }

        #endregion
        #region Open Method
        /// <summary>
        /// MemberwiseClone gives a shallow copy, so reference-typed fields point to the same
        /// objects as in the original.
        /// </summary>
        public BackupUnit Copy()
        {
            return (BackupUnit)this.MemberwiseClone();
        }
        /// <summary>
        /// Resets through init first and then stores the span, so a unit built this way has a null
        /// path and a NONE type but carries times.
        /// </summary>
        public BackupUnit(SYSTEM_TIME startRecTime, SYSTEM_TIME endRecTime)
        {
            init();

            this.startRecTime = startRecTime;
            this.endRecTime = endRecTime;
        }

        /// <summary>
        /// Does not touch startRecTime, endRecTime or m_strCameraCHName, so a reused unit keeps its
        /// old times and channel name.
        /// </summary>
        public void init()
        {
            nUID = Guid.Empty;
            m_ParentUID = Guid.Empty;
            nBackupType = RECORD_FILE_TYPE.NONE;
            strPath = null;
            CurrentRequest = REC_STATUS.NONE;

        }

        /// <summary>
        /// Looks only at the path and the type: a unit with a null path and a type whose underlying
        /// value is zero counts as empty, whatever its times are.
        /// </summary>
        public bool IsEmpty()
        {
            if (strPath == null && nBackupType == 0)
                return true;
            else
                return false;
        }
        #endregion
    }

    public class MediaBackupUnit
    {
        
        public SYSTEM_TIME MediaStartTime;
        public SYSTEM_TIME MediaEndTime;
        public Guid m_nUID;
        public Guid m_nCamUID;
        /// <summary>
        /// Starts at 3600 for every new unit; nothing in this class changes it.
        /// </summary>
        public uint m_nTotalBackupUnitTime = 3600;
        public double m_nRecvBackupUnitTime;
        public bool FlagDuplicateRange;
    }

    public class MediaQueue
    {
        private Queue<MediaBackupUnit> m_MediaBackupUnit;

        public MediaQueue()
        {
            m_MediaBackupUnit = new Queue<MediaBackupUnit>();
        }

        public void Push(MediaBackupUnit mediaBackupUnit)
        {
            m_MediaBackupUnit.Enqueue(mediaBackupUnit);
        }

        /// <summary>
        /// Returns null on an empty queue instead of letting Queue.Dequeue throw, so callers must
        /// test for null.
        /// </summary>
        public MediaBackupUnit Pop()
        {
            
            if (m_MediaBackupUnit.Count > 0)
            {
                return m_MediaBackupUnit.Dequeue();
            }
            return null;
        }

        public int QueueCount()
        {
            return m_MediaBackupUnit.Count;
        }

        /// <summary>
        /// MemberwiseClone copies only the reference to the inner queue, so the copy and the
        /// original share the same items until InsertFrontQueue on either one replaces that object.
        /// </summary>
        public MediaQueue Copy()
        {
            return (MediaQueue)this.MemberwiseClone();
        }

        public void QueueClear()
        {
            m_MediaBackupUnit.Clear();
        }

        public bool HasItems()
        {
            if (m_MediaBackupUnit.Count == 0)
                return false;

            return true;
        }

        /// <summary>
        /// Queue has no push-front, so a new queue is built with Item first and the old contents
        /// drained behind it in order, and the field then points to the new queue. Example: queue
        /// A,B plus Item X gives X,A,B. The cost grows with the queue's length.
        /// </summary>
        public void InsertFrontQueue(MediaBackupUnit Item)
        {
            Queue<MediaBackupUnit> newMediaQueue = new Queue<MediaBackupUnit>();


            newMediaQueue.Enqueue(Item);

            while (m_MediaBackupUnit.Count!=0)
            {
                newMediaQueue.Enqueue(m_MediaBackupUnit.Dequeue());
            }

            m_MediaBackupUnit = newMediaQueue;

        }

        /// <summary>
        /// Builds a window on the given date from whole hours but does not enqueue it; the start is
        /// always StartTime:00:00 with StartTime_Dst.
        /// </summary>
        public MediaBackupUnit SetMediaOpenTime(DateTime dayOfYear, int StartTime, int EndTime, int StartTime_Dst, int EndTime_Dst, Guid DeviceUID, Guid CamUID)
        {

            MediaBackupUnit mediaItem = new MediaBackupUnit();
            mediaItem.MediaStartTime = new SYSTEM_TIME(dayOfYear.Year, dayOfYear.Month, dayOfYear.Day, StartTime, 0, 0, StartTime_Dst);

            // An EndTime of 24 becomes 23:59:59 on the same day, so 22 to 24 gives
            // 22:00:00–23:59:59. Equal start and end cover that single hour, so 5 and 5 gives
            // 05:00:00–05:59:59 with StartTime_Dst. Otherwise the end is EndTime:00:00.
            if (EndTime == 24)
                mediaItem.MediaEndTime = new SYSTEM_TIME(dayOfYear.Year, dayOfYear.Month, dayOfYear.Day, 23, 59, 59, EndTime_Dst);
            else if (StartTime == EndTime)
                mediaItem.MediaEndTime = new SYSTEM_TIME(dayOfYear.Year, dayOfYear.Month, dayOfYear.Day, StartTime, 59, 59, StartTime_Dst);
            else
                mediaItem.MediaEndTime = new SYSTEM_TIME(dayOfYear.Year, dayOfYear.Month, dayOfYear.Day, EndTime, 0, 0, EndTime_Dst);

            mediaItem.m_nUID = DeviceUID;
            mediaItem.m_nCamUID = CamUID;

            return mediaItem;
            
        }
    }
    
    public class ScheduleQueue
    {
        private Queue<BackupUnit> m_queueBackupUnit;

        public Guid m_nParentUID;
        public Guid m_nCurrentDeviceUID;

        /// <summary>
        /// Count kept beside the queue; every method that changes the queue must also update this
        /// value.
        /// </summary>
        int total_itmes;

        public REC_STATUS CurrentStatus;
        public SortedList m_ListCameraCH;

        public MediaQueue m_MediaQueue;
        public List<CanIRecord> m_CanIRecord = new List<CanIRecord>();
        

        public ScheduleQueue()
        {
            if (m_queueBackupUnit == null)
            {
                m_queueBackupUnit = new Queue<BackupUnit>();
                total_itmes = 0;
            }

            if (m_ListCameraCH == null)
            {
                m_ListCameraCH = new SortedList();
            }

            m_nCurrentDeviceUID = Guid.Empty;
            m_MediaQueue = new MediaQueue();

            // Creates 25 CanIRecord entries; Init resets each existing entry rather than
            // rebuilding the list.
            for (int i = 0; i < 25; i++)
            {
                m_CanIRecord.Add(new CanIRecord()); 
            }


        }

        /// <summary>
        /// Empties the current queue, then adopts the caller's queue object itself rather than a
        /// copy, and recounts. Any change the caller later makes to that object bypasses
        /// total_itmes.
        /// </summary>
        public void SetQueue(Queue<BackupUnit> _m_Queue)
        {
            m_queueBackupUnit.Clear();
            m_queueBackupUnit = _m_Queue;
            total_itmes = m_queueBackupUnit.Count;
        }


        ~ScheduleQueue()
        {
            m_queueBackupUnit.Clear();
            m_MediaQueue.QueueClear();

        }

        public void Init()
        {
            //Free all queue Item
            m_queueBackupUnit.Clear();
            m_nParentUID = Guid.Empty;
            total_itmes = 0;
            m_ListCameraCH.Clear();
            CurrentStatus = REC_STATUS.NONE;
            m_nCurrentDeviceUID = Guid.Empty;
            m_MediaQueue.QueueClear();

            for (int i = 0; i < m_CanIRecord.Count; i++)
            {
                m_CanIRecord[i].Init();
            }
        }

        /// <summary>
        /// Null units are ignored, so the count moves only when an item is really enqueued.
        /// </summary>
        public void PushBackupUnit(BackupUnit _backupunit)
        {
            if (_backupunit != null)
            {
                m_queueBackupUnit.Enqueue(_backupunit);
                total_itmes++;
            }
        }

        /// <summary>
        /// Returns null when empty; the counter drops only when an item is actually dequeued, so
        /// this method never takes it below zero.
        /// </summary>
        public BackupUnit PopBackupUnit()
        {
            if (m_queueBackupUnit.Count > 0)
            {
                total_itmes--;
                return m_queueBackupUnit.Dequeue();
            }
            return null;
        }

        /// <summary>
        /// Uses the same rebuild as MediaQueue.InsertFrontQueue: the unit goes first, the rest
        /// follow in order, and total_itmes is recounted from the new queue. Unlike PushBackupUnit,
        /// this also enqueues a null unit.
        /// </summary>
        public void InsertFrontQueue(BackupUnit backupunit)
        {
            Queue<BackupUnit> newschedulequeue = new Queue<BackupUnit>();


            newschedulequeue.Enqueue(backupunit);

            while (m_queueBackupUnit.Count != 0)
            {
                newschedulequeue.Enqueue(m_queueBackupUnit.Dequeue());
            }

            m_queueBackupUnit = newschedulequeue;
            total_itmes = m_queueBackupUnit.Count;
        }

        public bool HasItems()
        {
            if (total_itmes == 0) return false;

            return true;
        }

        /// <summary>
        /// Accepts every record type; the argument is never examined.
        /// </summary>
        public bool IsAbleEventCondition(RECORD_TYPE _RECORD_TYPE)
        {
           
            return true;
        }

        public int GetQueueCount()
        {
            return total_itmes;
        }

        /// <summary>
        /// Locks on the queue object currently held in the field while scanning, and returns true
        /// at the first unit whose nUID equals the given id.
        /// </summary>
        public bool IsRemainCameraUID(Guid m_nDeviceUID)
        {
            lock (m_queueBackupUnit)
            {
                foreach (BackupUnit backupInfo in m_queueBackupUnit)
                {
                    if (backupInfo.nUID == m_nDeviceUID)
                        return true;
                }
            }
            return false;
        }

        public void QueueClear()
        {
            m_queueBackupUnit.Clear();
            total_itmes = 0;
        }

        /// <summary>
        /// Keeps only units whose start hour equals hour, in their original order, then passes the
        /// filtered queue to SetQueue, which clears the old queue and recounts. Example: units
        /// starting at hours 2, 3 and 3 with hour 3 leave two items.
        /// </summary>
        public void QueueClear(int hour)
        {
            Queue<BackupUnit> m_SchedulequeueBackupUnit = new Queue<BackupUnit>();
            foreach (BackupUnit item in  m_queueBackupUnit)
            {
                if (item.startRecTime.wHour == hour)
                {
                    m_SchedulequeueBackupUnit.Enqueue(item);
                }
            }
            SetQueue(m_SchedulequeueBackupUnit);
        }

        
    }

    public class SystemControl1
    {
        /// <summary>
        /// Joins the two parts with a backslash, so "A" and "B" become A\B, before calling
        /// CommUtil.GetRegValue. A false result from that call yields an empty string, never null.
        /// </summary>
        public static string GetRegValue(string strName, string strValue)
        {
            string strRet = "";
            string strRegValue = strName + "\\" + strValue;
            if (CommUtil.GetRegValue(strRegValue, ref strRet) == false)
            {
                return "";
            }
            return strRet;

        }


        /// <summary>
        /// Formats the time as year-month-day hour:minute:second, with a zero-padded four-digit
        /// year and two-digit other fields; hour 5, minute 7, second 9 print as 05:07:09. parm is
        /// only read.
        /// </summary>
        public static string GetString(ref SYSTEM_TIME parm)
        {
            string strReturn;

            
                strReturn = string.Format("{0:d04}-{1:d02}-{2:d02} {3:d02}:{4:d02}:{5:d02}",
                                            parm.wYear, parm.wMonth, parm.wDay,
                                            parm.wHour, parm.wMinute, parm.wSecond);
            

            return strReturn;
        } //GetString()

    }
}
