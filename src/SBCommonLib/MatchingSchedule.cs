/*
 * Holds a ScheduleInfo with a device UID and three integer list positions, as plain public fields
 * with no logic.
 */
using System;
using CommonLib.Channels;

namespace SBCommonLib
{
	public class MatchingSchedule
	{
		
		public UInt32 m_nDeviceUID;
		public int m_nBackupListIndex;
		public int m_nAssignTableIndex;
		public int m_nScheduleListIndex;

		public ScheduleInfo m_ScheduleInfo;

		public MatchingSchedule()
		{
		}

		~MatchingSchedule()
		{
		}
	}
}
