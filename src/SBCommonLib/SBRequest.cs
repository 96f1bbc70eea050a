/*
 * Carries a command type, a result type value and a session ID, plus a list of status entries that
 * starts empty and non-null.
 */
using CommonLib;
using System.Collections.Generic;

namespace SBCommonLib
{
    public class SBRequest
    {
        #region Public

        public SB_CMD_TYPE m_nCmdType;
        public int m_nResType;
        public uint m_nSessionID;

        public List<SBStatusList> m_SBStatusList = new List<SBStatusList>();

        public SBRequest() { }
        ~SBRequest() { }

        #endregion Public
    }
}
