// CommonLib: written from what SBCommonLib calls of it.
using System;
using System.Collections.Generic;

namespace CommonLib.Control
{
    public delegate void FunctionPointerlecData(SearchTime search);

    /// <summary>
    /// One search over recorded data: what was asked for, and the recorded spans found.
    /// </summary>
    public class SearchTime
    {
        public class Record
        {
            public DateTime m_tStart;
            public DateTime m_tEnd;
            public RECORD_TYPE m_nRecType;
        }

        public Guid Uuid;
        public Guid ParentUuid;
        public List<Guid> m_lstCamUuid = new List<Guid>();
        public bool[] m_aCalendar;
        public uint m_nIVEvtType;
        public RECORD_TYPE m_nRecType;
        public int m_nStreamType;
        public int m_nTrackID;
        public DateTime m_tStart;
        public DateTime m_tEnd;
        public List<Record> m_lstRecData = new List<Record>();
    }
}
