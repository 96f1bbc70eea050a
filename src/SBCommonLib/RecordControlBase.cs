/*
 * Runs a per-camera recorder base around one pump thread that drains two queues: request/event
 * messages and media frames. PushMessage enqueues only RequestObj or EventObj instances while
 * m_bGoFlag is true. PushMedobj may block its caller, polling every 100 ms while the media queue
 * holds 50 or more frames, until room appears or StopMsgQueue sets the terminate flag. Each pump
 * pass takes at most one message and one frame and hands them to the OnResponse, OnEvent and
 * OnMedia handlers that subclasses implement. A separate index cycles through m_lstTTUnit and
 * copies the selected unit's camera id into m_nCamUID.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using CommonLib;

namespace SBCommonLib
{
    /// <summary>
    /// Subclasses supply the release and service start/stop hooks and the three handlers that run
    /// on the pump thread.
    /// </summary>
    public abstract class RecordControlBase
    {
        public abstract void Relase();
        public abstract void StartService();
        public abstract void StopService();

        //------------------------------------------------------------
        const int LIMIT_MEDIA_QUEUE_COUNT = 50;
        //------------------------------------------------------------

        protected Guid m_nCamUID = Guid.Empty;
        /// <summary>
        /// True while a producer is waiting inside ProcessMediaObject for room in the media queue;
        /// exposed through IsHoldingMedia.
        /// </summary>
        private bool m_bHolding = false;
        /// <summary>
        /// Set by StopMsgQueue and cleared by StartMsgQueue; while set, ProcessMediaObject drops
        /// incoming frames and releases any producer that is waiting.
        /// </summary>
        protected bool m_bHoldingTerminate = false;
        /// <summary>
        /// Position in m_lstTTUnit of the unit TTUnit returns.
        /// </summary>
        private int m_nCamTTUnitInex = 0;
        
        protected uint m_nMediaID = 0;
        //------------------------------------------------------------
        protected List<CameraTimeTableUnit> m_lstTTUnit = new List<CameraTimeTableUnit>();
        //------------------------------------------------------------
        protected Queue<object> m_MsgQueue = new Queue<object>();                   // pop, push Queue
        private Object _lockMsgQueue = new Object();
        //------------------------------------------------------------
        protected Queue<MediaObj> m_MedQueue = new Queue<MediaObj>(); // pop , push Queue
        private Object _lockMedQueue = new Object();
        //------------------------------------------------------------
        private Thread m_th;
        /// <summary>
        /// Loop condition of the pump thread; clearing it ends the loop after the current pass.
        /// </summary>
        protected bool m_bRun = true;
        //------------------------------------------------------------
        protected bool m_bGoFlag = true;                        // Does stop event process..?
        /// <summary>
        /// When false, the pump still dequeues frames but discards them without calling OnMedia.
        /// </summary>
        protected bool m_bHandleMediaObj = true;
        /// <summary>
        /// Holds the frame taken in the current pump pass and is reset to null at the end of each
        /// pass.
        /// </summary>
        protected object m_Objmed = null;
        //------------------------------------------------------------

        public RecordControlBase()
        {
            m_bRun = true;
        }

        ~RecordControlBase()
        {
        }

        public int TTUnitIndex
        {
            get { return m_nCamTTUnitInex; }
        }

        public CameraTimeTableUnit TTUnit
        {
            // The List indexer throws ArgumentOutOfRangeException when m_lstTTUnit is empty.
            get { return m_lstTTUnit[m_nCamTTUnitInex]; }
        }

        /// <summary>
        /// Advances with wraparound and reinitialises the new unit's recording status; returns
        /// false only when the index ends where it began, i.e. a single unit (0 to 1 wraps back to
        /// 0), while with three units index 2 wraps to 0 and returns true.
        /// </summary>
        public bool IncreaseTTUnitIndex()
        {
            int oldValue = m_nCamTTUnitInex;
            m_nCamTTUnitInex++;

            if (m_nCamTTUnitInex == m_lstTTUnit.Count)
            {
                m_nCamTTUnitInex = 0;
            }

            m_nCamUID = TTUnit.m_nCamUID;
            TTUnit.m_RecordingStatus.Init();

            if (oldValue == m_nCamTTUnitInex)
                return false;

            return true;
        }

        /// <summary>
        /// Returns to the first unit and resets its recording status; the list must hold at least
        /// one unit.
        /// </summary>
        public void InitTTUnitIndex()
        {
            m_nCamTTUnitInex = 0;
            m_nCamUID = TTUnit.m_nCamUID;
            TTUnit.m_RecordingStatus.Init();
        }

        public Guid CamUID
        {
            get
            {
                return m_nCamUID;
            }
        }

        protected UInt32 GetNextSeqID()
        {
            return CommonLib.CommUtil.GetNextSeqID();
        }

        protected bool IsHoldingMedia
        {
            get
            {
                return m_bHolding;
            }
        }


        //using MsgQueue Pump.
        protected void StartMsgQueue()
        {
            // Stopping first ends any earlier pump thread and empties both queues before a new
            // thread starts; errors from that step are ignored.
            try { StopMsgQueue(); }
            catch (Exception e)
            {
            }

            // Clearing the terminate flag lets producers enqueue frames again.
            m_bHoldingTerminate = false;
            m_bRun = true;
            m_th = new Thread(new ThreadStart(Thread_PumpMsg));
            m_th.Start();
        }

        protected void StopMsgQueue()
        {
            // Stop the loop and release waiting producers first; the short sleep gives them time
            // to leave ProcessMediaObject.
            m_bRun = false;
            m_bHoldingTerminate = true;
            Thread.Sleep(10);

            try
            {
                if (m_th != null && m_th.IsAlive)
                {
                    // Waits up to 2 seconds, then aborts the thread and waits without a limit.
                    if (m_th.Join(2000) == false)
                    {
                        if (m_th.IsAlive)
                        {
                            m_th.Abort();
                            m_th.Join();
                        }
                    }
                }
            }
            catch (Exception e)
            {
            }
            finally
            {
                // Runs even if joining fails, so pending messages and frames are always discarded;
                // a console line is printed when frames were still queued.
                m_th = null;
                lock (_lockMsgQueue)
                {
                    m_MsgQueue.Clear();
                }
                lock (_lockMedQueue)
                {
                    if (m_MedQueue.Count > 0)
                    {
                        Console.WriteLine("----------------------------------------MedQueue 안에 뭔가 들어 있고 끝냈음..!");
                    }
                    m_MedQueue.Clear();
                }
            }
        }

        /// <summary>
        /// The check uses exact type equality, so subclasses of RequestObj or EventObj and any
        /// other object are silently dropped.
        /// </summary>
        public void PushMessage(object msg)
        {
            // Response가 없다.
            if (msg.GetType() == typeof(RequestObj) || msg.GetType() == typeof(EventObj))
            {
                lock (_lockMsgQueue)
                {
                    // While m_bGoFlag is false, incoming messages are discarded.
                    if (m_bGoFlag == true)
                    {
                        m_MsgQueue.Enqueue(msg);
                    }
                }
            }
        }

        /// <summary>
        /// Runs on the caller's thread and may block there while the media queue is full.
        /// </summary>
        public void PushMedobj(MediaObj obj)
        {
            ProcessMediaObject(obj);
        }

        protected void ProcessMediaObject(MediaObj MedObj)
        {
            if (m_bHoldingTerminate)
            {
                return;
            }

            // Backpressure: the producer loops, logging and sleeping 100 ms, until the pump
            // removes a frame; a stop request ends the wait and drops the frame.
            if (!IsAblePushMedQueue)
            {
                while (true)
                {
                    m_bHolding = true;
                    if (m_bHoldingTerminate)
                    {
                        m_bHolding = false;
                        return;
                    }
                    Console.WriteLine("Queue가 가득 찼긔 ~ㅠㅠㅠㅠㅠㅠ " + this.TTUnit.m_strDeviceName + " " + this.TTUnit.m_nDeviceUID);
                    if (IsAblePushMedQueue) break;
                    Thread.Sleep(100);
                }
            }
            
            m_bHolding = false;
            lock (_lockMedQueue)
            {
                m_MedQueue.Enqueue(MedObj);
            }
        }

        /// <summary>
        /// True while fewer than 50 frames are queued.
        /// </summary>
        private bool IsAblePushMedQueue
        {
            get
            {
                lock (_lockMedQueue)
                {
                    if (m_MedQueue.Count >= LIMIT_MEDIA_QUEUE_COUNT)
                    {
                        return false;
                    }
                    return true;
                }
            }
        }

        protected abstract void OnResponse(RequestObj ReqObj);
        protected abstract void OnEvent(EventObj EvtObj);
        protected abstract int OnMedia(MediaObj MedObj);

        private void Thread_PumpMsg()
        {
            object msg = null;
            try
            {
                while (m_bRun)
                {
                    // Each pass sleeps 2 ms, then takes at most one item from each queue, so each
                    // queue drains by one item per pass.
                    Thread.Sleep(2);
                    lock (_lockMsgQueue)
                    {
                        if (m_MsgQueue.Count > 0)
                        {
                            msg = m_MsgQueue.Dequeue();
                        }
                    }
                    
                    lock (_lockMedQueue)
                    {
                        if (m_MedQueue.Count > 0)
                        {
                            m_Objmed = m_MedQueue.Dequeue();
                        }
                    }

                    // The message from this pass is handled before the frame, both by exact type
                    // match.
                    if (msg != null)
                    {
                        if (msg.GetType() == typeof(RequestObj))
                        {
                            OnResponse((RequestObj)msg);
                        }
                        else if (msg.GetType() == typeof(EventObj))
                        {
                            OnEvent((EventObj)msg);
                        }
                    }

                    if (m_Objmed != null)
                    {
                        if (m_Objmed.GetType() == typeof(MediaObj))
                        {
                            if (m_bHandleMediaObj)
                            {
                                OnMedia((MediaObj)m_Objmed);
                            }
                        }
                    }
                    msg = null;
                    m_Objmed = null;
                }
            }
            catch
            {
                // An exception from a handler ends this thread; the message or frame in hand is
                // dropped before a fresh pump thread, if still running, replaces it.
                m_Objmed = null;
                if (m_bRun)
                {
                    m_th = new Thread(new ThreadStart(Thread_PumpMsg));
                    m_th.Start();
                }
            }
            finally
            {
                lock (_lockMedQueue)
                {
                    msg = null;
                }
            }
        }
    }
}
