// CommonLib: written from what SBCommonLib calls of it.
using System;
using System.Threading;
using Microsoft.Win32;

namespace CommonLib
{
    /// <summary>
    /// Settings kept in the registry under HKEY_CURRENT_USER\Software\SBCommonLib. A path such as
    /// "ScheduleBackup\Path" names the key, then the value in it. Under Mono this is Mono's own
    /// registry, kept in files.
    /// </summary>
    public static class CommUtil
    {
        private const string ROOT_KEY = "Software\\SBCommonLib";
        private static int m_nSeqID = 0;

        private static void SplitPath(string strPath, out string strKey, out string strName)
        {
            int nIndex = strPath.LastIndexOf('\\');
            strKey = ROOT_KEY + "\\" + strPath.Substring(0, nIndex);
            strName = strPath.Substring(nIndex + 1);
        }

        /// <summary>
        /// False when the key or the value does not exist.
        /// </summary>
        public static bool GetRegValue(string strPath, ref string strValue)
        {
            string strKey, strName;
            SplitPath(strPath, out strKey, out strName);
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(strKey))
            {
                object value = key == null ? null : key.GetValue(strName);
                if (value == null)
                    return false;
                strValue = value.ToString();
                return true;
            }
        }

        /// <summary>
        /// 0 when the value does not exist.
        /// </summary>
        public static int GetRegIntValueEx(string strKey, string strName)
        {
            string strValue = null;
            if (!GetRegValue(strKey + "\\" + strName, ref strValue))
                return 0;
            return Convert.ToInt32(strValue);
        }

        public static void SetRegValue(string strPath, object value)
        {
            string strKey, strName;
            SplitPath(strPath, out strKey, out strName);
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(strKey))
            {
                key.SetValue(strName, value);
            }
        }

        public static uint GetNextSeqID()
        {
            return (uint)Interlocked.Increment(ref m_nSeqID);
        }
    }
}
