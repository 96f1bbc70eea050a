/*
 * Builds a 60×60 table for one hour that marks each minute and second in which event recording is
 * allowed. SetData marks the seconds covered by event schedules that start in that hour, then
 * takes away the seconds already covered by the track's progress timetable items, and what is left
 * goes into m_bTable[minute][second]. If no second is left, the caller's backup list is cleared.
 * SetData resets the table first, so one instance can be reused hour after hour.
 */
using System.Collections.Generic;
using CommonLib;

namespace SBCommonLib
{
	public class CanIRecord
	{
		public int m_nHour;

		public bool[][] m_bTable = new bool[60][];
		public int dst;
		public int nTrackID = -1;

		// 언제 rec해야 되는지에 대한 테이블을 생성한다...
		public CanIRecord()
		{
			Init();
		}

		~CanIRecord()
		{
		}

		public void Init()
		{
			// Allocates any missing row and sets all 3600 cells to false.
			for (var i = 0; i < 60; i++)
			{
				for (var j = 0; j < 60; j++)
				{
					if (m_bTable[i] == null)
					{
						m_bTable[i] = new bool[60];
					}
					m_bTable[i][j] = false;
				}
			}
		}

		/// <summary>
		/// 언제 rec해야 되는지에 대한 table 생성...
		/// </summary>
		/// 
		/// <param name="scinfo">
		/// Rec Event Schedule unit.
		/// </param>
		/// 
		/// <param name="TTUnit" >
		/// time table unit. 
		/// </param>
		/// 
		/// <param name="nHour" >
		/// 0 ~ 23
		/// </param>
		/// 
		/// <param name="DateOfWeek" >
		/// enum type
		/// </param>
		public void SetData(
						  List<ManagedScheduleInfo> scinfo, CameraProgressTimeTableUnit TTUnit,
						  int nHour, int DateOfWeek, int TrackID, int dst, bool is24,
						  List<BackupUnit> lstBackupUnit
			)
		{
			Init();

			this.dst = dst;

			var bCurrentHourx = new bool[60 * 60];
			var bEventHourx = new bool[60 * 60];

			for (var tMinSec = 0; tMinSec < 60 * 60; tMinSec++)
			{
				bCurrentHourx[tMinSec] = false;
				bEventHourx[tMinSec] = false;
			}

			// event된 것은 항상 prog보다 우선순위가 높다.
			for (var i = 0; i < scinfo.Count; i++)
			{
				// Only schedules whose start falls in nHour count, and the end is inclusive:
				// 10:05:00–10:05:30 marks seconds 300 to 330, while an end minute earlier than the
				// start marks nothing.
				if (scinfo[i].StartTime.Hour == nHour)
				{
					var tStartMinSec = scinfo[i].StartTime.Minute * 60 + scinfo[i].StartTime.Second;
					var tEndMinSec = scinfo[i].EndTime.Minute * 60 + scinfo[i].EndTime.Second;

					for (var tMinSec = tStartMinSec; tMinSec <= tEndMinSec; tMinSec++)
					{
						bEventHourx[tMinSec] = true;
					}
				}
			}

			// With is24 the hourly list is read at index 24 instead of nHour, after nHour has
			// already been used for the event pass.
			if (is24) nHour = 24;

			for (var i = 0; i < TTUnit.m_lstOneDayItem[DateOfWeek].m_lstTrackIDItem.Count; i++)
			{
				if (TTUnit.m_lstOneDayItem[DateOfWeek].m_lstTrackIDItem[i].m_nTrackID == TrackID)
				{
					for (var j = 0;
					     j < TTUnit.m_lstOneDayItem[DateOfWeek].m_lstTrackIDItem[i].m_DailyItem.m_lstHourlyItem[nHour].m_lstProgressItem.Count;
					     j++)
					{
						var dtStart = TTUnit.m_lstOneDayItem[DateOfWeek].m_lstTrackIDItem[i].m_DailyItem.m_lstHourlyItem[nHour].
							m_lstProgressItem[j].dtStart.ToDateTime();
						var dtEnd = TTUnit.m_lstOneDayItem[DateOfWeek].m_lstTrackIDItem[i].m_DailyItem.m_lstHourlyItem[nHour].m_lstProgressItem[j].
							dtEnd.ToDateTime();

						var dtDiff = dtEnd - dtStart;
						var diffSeconds = (int)dtDiff.TotalSeconds;

						var tStartMinSec = dtStart.Minute * 60 + dtStart.Second;

						// An item ending at :59:59 includes its last second, so 00:00–59:59 marks
						// 0 to 3599. Otherwise the end is exclusive, so an item from minute 10 to
						// minute 30 marks 600 to 1799.
						if (dtEnd.Minute == 59 && dtEnd.Second == 59)
						{
							for (var k = tStartMinSec; k <= tStartMinSec + diffSeconds; k++)
							{
								bCurrentHourx[k] = true;
							}
						}
						else
						{
							for (var k = tStartMinSec; k < tStartMinSec + diffSeconds; k++)
							{
								bCurrentHourx[k] = true;
							}
						}
					}
				}
			}

			var bCanIRecord = false;
			// event된 것 중에 prog된 것을 제외한 부분만 CanIRecord!!!!
			for (var tMinSec = 0; tMinSec < 60 * 60; tMinSec++)
			{
				if (bEventHourx[tMinSec] == true && bCurrentHourx[tMinSec] == false)
				{
					var tMin = tMinSec / 60;
					var tSec = tMinSec % 60;
					m_bTable[tMin][tSec] = true;
					bCanIRecord = true;
				}
			}

			if (bCanIRecord == false)
			{
				lstBackupUnit.Clear();
			}
		}
	}
}
