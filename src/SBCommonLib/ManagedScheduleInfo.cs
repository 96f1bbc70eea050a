/*
 * Holds one schedule window; CanIRecord.SetData reads its hour, minute and second.
 */
using System;
using CommonLib;
using CommonLib.Channels;

namespace SBCommonLib
{
	public class ManagedScheduleInfo
	{
		public DateTime StartTime;
		public DateTime EndTime;

		public ManagedScheduleInfo()
		{
		}

		~ManagedScheduleInfo()
		{
		}
	}
}
