/*
 * Tests CameraProgressTimeTableUnit, a table kept per day and per track, with one progress list
 * for each hour of the day plus an optional extra DST slot. Each list holds start/end ranges of
 * recorded seconds. The tests cover frame lookup, track registration, how frames extend or open
 * ranges, merging of null ranges, routing to the DST slot, and the expected-time window set by the
 * full constructor. At fixes the calendar day, and Slot reads one hour's list for the first track
 * of a day.
 */
using System;
using System.Collections.Generic;
using CommonLib;
using SBCommonLib;
using Xunit;

namespace SBCommonLib.Tests
{
    public class ProgressTimeTableTests
    {
        /// <summary>
        /// This is internal so that PlanningTests can use it through a static import; the last
        /// SYSTEM_TIME field is always 0.
        /// </summary>
        internal static SYSTEM_TIME At(int hour, int minute, int second)
        {
            return new SYSTEM_TIME(2026, 3, 2, hour, minute, second, 0);
        }

        private static List<CameraProgressTimeTableUnit.DailyItem.HourlyItem.ProgressItem> Slot(CameraProgressTimeTableUnit unit, int day, int slot)
        {
            // Reads only track index 0 of the day, so each test registers the track it checks as
            // the first one.
            return unit.m_lstOneDayItem[day].m_lstTrackIDItem[0].m_DailyItem.m_lstHourlyItem[slot].m_lstProgressItem;
        }

        [Fact]
        public void RecordedFramesAreFoundAsBackedUp()
        {
            CameraProgressTimeTableUnit unit = new CameraProgressTimeTableUnit(2);
            // Registers track 3 on day index 1 of a two-day unit; the frames below go to that day.
            unit.SetTrackID(3, 1);
            unit.SetDateTime(1, 3, At(10, 15, 7), false, 0);
            unit.SetDateTime(1, 3, At(10, 15, 8), false, 0);
            unit.SetDateTime(1, 3, At(10, 15, 9), false, 0);

            Assert.True(unit.IsBackupedTime(1, 3, At(10, 15, 8)));
            // 10:15:10 is one second past the last frame, and it is not found.
            Assert.False(unit.IsBackupedTime(1, 3, At(10, 15, 10)));
            // The same time on another day index, or for another track, is not found either.
            Assert.False(unit.IsBackupedTime(0, 3, At(10, 15, 8)));
            Assert.False(unit.IsBackupedTime(1, 4, At(10, 15, 8)));
        }

        [Fact]
        public void TracksReplaceThePlaceholderOnceAndAreNotRepeated()
        {
            CameraProgressTimeTableUnit unit = new CameraProgressTimeTableUnit(1);
            // A new unit starts with a placeholder track -1 that already has 24 hourly slots.
            Assert.Equal(-1, unit.m_lstOneDayItem[0].m_lstTrackIDItem[0].m_nTrackID);
            Assert.Equal(24, unit.m_lstOneDayItem[0].m_lstTrackIDItem[0].m_DailyItem.m_lstHourlyItem.Count);

            // The first real track replaces the placeholder, a new id is added after it, and a
            // repeated id adds nothing.
            unit.SetTrackID(3, 0);
            unit.SetTrackID(5, 0);
            unit.SetTrackID(3, 0);

            Assert.Equal(new[] { 3, 5 }, unit.m_lstOneDayItem[0].m_lstTrackIDItem.ConvertAll(t => t.m_nTrackID));
            // InitProgress resets the day to the single -1 placeholder.
            unit.InitProgress();
            Assert.Equal(-1, Assert.Single(unit.m_lstOneDayItem[0].m_lstTrackIDItem).m_nTrackID);
        }

        [Fact]
        public void FramesExtendARangeOrOpenANewOne()
        {
            CameraProgressTimeTableUnit unit = new CameraProgressTimeTableUnit(1);
            unit.SetTrackID(3, 0);
            unit.SetDateTime(0, 3, At(10, 0, 0), false, 0);
            // There is a five-minute gap after 10:00:00, so this frame opens a second range.
            unit.SetDateTime(0, 3, At(10, 5, 0), false, 0);
            // 10:05:01 and 10:05:02 each follow the range end by one second, so they extend it;
            // the repeated 10:05:01 lies inside and changes nothing.
            unit.SetDateTime(0, 3, At(10, 5, 1), false, 0);
            unit.SetDateTime(0, 3, At(10, 5, 2), false, 0);
            unit.SetDateTime(0, 3, At(10, 5, 1), false, 0);

            var slot = Slot(unit, 0, 10);
            Assert.Equal(2, slot.Count);
            // The lone frame gives a range whose start and end are both 10:00:00.
            Assert.Equal(At(10, 0, 0), slot[0].dtEnd);
            Assert.Equal(At(10, 5, 0), slot[1].dtStart);
            Assert.Equal(At(10, 5, 2), slot[1].dtEnd);
        }

        [Fact]
        public void NullRangesMergeWithTheSlot()
        {
            CameraProgressTimeTableUnit unit = new CameraProgressTimeTableUnit(1);
            unit.SetTrackID(3, 0);
            unit.SetDateTime(0, 3, At(10, 20, 0), false, 0);
            List<ManagedSystemTime> ranges = new List<ManagedSystemTime>
            {
                new ManagedSystemTime { StartTime = At(10, 10, 0), EndTime = At(10, 19, 59) },
                new ManagedSystemTime { StartTime = At(10, 40, 0), EndTime = At(10, 30, 0) },
                new ManagedSystemTime { StartTime = At(10, 35, 0), EndTime = At(10, 45, 0) },
            };

            unit.SetNullDateTime(0, 3, false, 0, ranges);

            var slot = Slot(unit, 0, 10);
            Assert.Equal(2, slot.Count);
            Assert.Equal(At(10, 10, 0), slot[0].dtStart);
            Assert.Equal(At(10, 20, 0), slot[0].dtEnd);
            Assert.Equal(At(10, 30, 0), slot[1].dtStart);
            Assert.Equal(At(10, 45, 0), slot[1].dtEnd);
        }

        [Fact]
        public void DaylightSavingFramesGoToTheExtraSlot()
        {
            CameraProgressTimeTableUnit unit = new CameraProgressTimeTableUnit(1);
            unit.SetTrackID(3, 0);
            unit.AddDSTZeroOneDayItem(0, 3, 2);
            // The second call adds no further slot, as the count of 25 below shows, and the extra
            // slot carries hour 2.
            unit.AddDSTZeroOneDayItem(0, 3, 2);
            Assert.Equal(25, unit.m_lstOneDayItem[0].m_lstTrackIDItem[0].m_DailyItem.m_lstHourlyItem.Count);
            Assert.Equal(2, unit.m_lstOneDayItem[0].m_lstTrackIDItem[0].m_DailyItem.m_lstHourlyItem[24].m_nHour);

            // A DST frame with index 0 goes to the extra slot 24.
            unit.SetDateTime(0, 3, At(2, 30, 0), true, 0);
            // The same DST flag with index 1 goes to the regular hour-2 slot.
            unit.SetDateTime(0, 3, At(2, 31, 0), true, 1);

            Assert.Equal(At(2, 30, 0), Assert.Single(Slot(unit, 0, 24)).dtStart);
            Assert.Equal(At(2, 31, 0), Assert.Single(Slot(unit, 0, 2)).dtStart);
            // IsBackupedTime takes no DST argument and reports 02:30:00 as not backed up, even
            // though slot 24 holds it.
            Assert.False(unit.IsBackupedTime(0, 3, At(2, 30, 0)));
        }

        [Fact]
        public void ExpectedWindowCountsFromTheBackupStart()
        {
            SYSTEM_TIME start = At(2, 30, 0);
            string cam = Guid.NewGuid().ToString(), schedule = Guid.NewGuid().ToString();
            CameraProgressTimeTableUnit backup = new CameraProgressTimeTableUnit("mac", start, 3, 2, cam, schedule,
                CameraProgressTimeTableUnit.SCHEDULE_PROGRESS_STATE.SP_BACKUP, 10, 90);
            CameraProgressTimeTableUnit inspect = new CameraProgressTimeTableUnit("mac", start, 3, 2, cam, schedule,
                CameraProgressTimeTableUnit.SCHEDULE_PROGRESS_STATE.SP_INSPECT, 10, 90);

            // The asserted values match the start's 150 minutes past midnight (2 × 60 + 30) plus
            // 10 and plus 90.
            Assert.Equal(160, backup.m_ExpectMinDt);
            Assert.Equal(240, backup.m_ExpectMaxDt);
            Assert.Equal(2, backup.m_lstOneDayItem.Count);
            // With SP_INSPECT the window stays at 0 on both ends.
            Assert.Equal(0, inspect.m_ExpectMinDt);
            Assert.Equal(0, inspect.m_ExpectMaxDt);
        }
    }
}
