/*
 * Keeps the shared static list of backup lists and builds backup folder paths from it. Lookups
 * lock _lock and fall back to a new, empty SBBackupList when no UID matches, so GetBackupLocation
 * always has an object to read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommonLib;
using SBCommonLib;

namespace SBCommonLib
{
	public class SBBackupListInfo
	{
		private static object _lock = new object();
		public static List<SBBackupList> m_lstBackupList = new List<SBBackupList>();

		public SBBackupListInfo()
		{
		}

		public static SBBackupList GetSbBackupList(uint uid)
		{
			lock (_lock)
			{
				for (var i = 0; i < m_lstBackupList.Count; i++)
				{
					if (m_lstBackupList[i].m_nBackupListUID == uid)
					{
						return m_lstBackupList[i];
					}
				}
			}
			return new SBBackupList();
		}

		public static string GetSafeFilename(string filename)
		{
			// Replaces each invalid file-name character with '_', so "a/b" becomes "a_b".
			return (String.Join("_", filename.Split(System.IO.Path.GetInvalidFileNameChars())));
		}

		public static string GetBackupLocation(CameraTimeTableUnit ttunit, bool bAddDayFolder, double dGapDays)
		{
			var pSBBackupList = SBBackupListInfo.GetSbBackupList(ttunit.m_nSBBackupListUID);

			var staticString = GetSafeFilename(ttunit.m_strDeviceName);
			var categoryString = GetSafeFilename(ttunit.m_Camera.Name);
			var temp = pSBBackupList.m_strBackupLocation + "\\" + staticString + "_" + categoryString;
			DateTime dtOrigianl = DateTime.Now;
			DateTime dtSymbolized = dtOrigianl.AddDays(dGapDays);

			// Adds a folder named by the year, two-digit month and two-digit day of now shifted by
			// dGapDays, so -1 names the previous day.
			if (bAddDayFolder)
				temp += "\\" + dtSymbolized.Year + dtSymbolized.Month.ToString("00") + dtSymbolized.Day.ToString("00");
			return temp;
		}
	}
}
