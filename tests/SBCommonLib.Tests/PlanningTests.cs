/*
 * Tests the planning side of the library: how CanIRecord turns schedule events and recorded
 * progress into a table of what is left to record, how ScheduleQueue and MediaQueue order their
 * units, and how BackupUnit handles emptiness and copying. Every helper builds times on one fixed
 * day through At, which comes from ProgressTimeTableTests through the static using. Events, null
 * ranges and progress frames are all built here and handed to CanIRecord.SetData, which also trims
 * the BackupUnit list it is given.
 */
using System;
using System.Collections.Generic;
using CommonLib;
using SBCommonLib;
using Xunit;
using static SBCommonLib.Tests.ProgressTimeTableTests;

namespace SBCommonLib.Tests
{
    public class PlanningTests
    {
        /// <summary>
        /// Start and end share the hour argument, so the event never crosses an hour; for example,
        /// Event(10, 0, 0, 0, 59) runs from 10:00:00 to 10:00:59.
        /// </summary>
        private static ManagedScheduleInfo Event(int hour, int minute, int second, int endMinute, int endSecond)
        {
            return new ManagedScheduleInfo
            {
                StartTime = new DateTime(2026, 3, 2, hour, minute, second),
                EndTime = new DateTime(2026, 3, 2, hour, endMinute, endSecond),
            };
        }

        /// <summary>
        /// Wraps a single start/end pair in the list shape that SetNullDateTime takes.
        /// </summary>
        private static List<ManagedSystemTime> Ranges(SYSTEM_TIME start, SYSTEM_TIME end)
        {
            return new List<ManagedSystemTime> { new ManagedSystemTime { StartTime = start, EndTime = end } };
        }

        /// <summary>
        /// Builds a one-day unit with track 3 registered at day index 0 and adds each frame as a
        /// non-DST frame with index 0, so SetData sees exactly these seconds as recorded.
        /// </summary>
        private static CameraProgressTimeTableUnit Progress(params SYSTEM_TIME[] frames)
        {
            CameraProgressTimeTableUnit unit = new CameraProgressTimeTableUnit(1);
            unit.SetTrackID(3, 0);
            foreach (SYSTEM_TIME frame in frames)
                unit.SetDateTime(0, 3, frame, false, 0);
            return unit;
        }

        [Fact]
        public void EventSecondsLessProgressSecondsAreLeftToRecord()
        {
            CameraProgressTimeTableUnit unit = Progress(At(10, 0, 30));
            // The null range covers 10:00:00 to 10:00:10, on top of the recorded frame at
            // 10:00:30.
            unit.SetNullDateTime(0, 3, false, 0, Ranges(At(10, 0, 0), At(10, 0, 10)));
            List<BackupUnit> units = new List<BackupUnit> { new BackupUnit() };
            CanIRecord rec = new CanIRecord();

            // There are two events, one at hour 10 and one at hour 11, and each runs from second 0
            // to 59 of its hour's first minute.
            rec.SetData(new List<ManagedScheduleInfo> { Event(10, 0, 0, 0, 59), Event(11, 0, 0, 0, 59) }, unit, 10, 0, 3, 0, false, units);

            // As asserted, row 0 is false at indices 0 and 9 and true at 10, 30 and 59, and row 1
            // starts false.
            Assert.False(rec.m_bTable[0][0]);
            Assert.False(rec.m_bTable[0][9]);
            Assert.True(rec.m_bTable[0][10]);
            Assert.True(rec.m_bTable[0][30]);
            Assert.True(rec.m_bTable[0][59]);
            Assert.False(rec.m_bTable[1][0]);
            // Something is still left to record, so the single BackupUnit is kept.
            Assert.Single(units);
        }

        [Fact]
        public void NothingLeftToRecordClearsTheUnits()
        {
            CameraProgressTimeTableUnit unit = Progress();
            // The null range covers the whole of hour 10, so the event has nothing left to record.
            unit.SetNullDateTime(0, 3, false, 0, Ranges(At(10, 0, 0), At(10, 59, 59)));
            List<BackupUnit> units = new List<BackupUnit> { new BackupUnit() };

            new CanIRecord().SetData(new List<ManagedScheduleInfo> { Event(10, 0, 0, 59, 59) }, unit, 10, 0, 3, 0, false, units);

            // With nothing left to record, SetData empties the BackupUnit list it was given.
            Assert.Empty(units);
        }

        /// <summary>
        /// Builds a unit for one device covering a full hour, from minute 0 to 59:59, with its file
        /// type and status set to NONE.
        /// </summary>
        private static BackupUnit Unit(Guid device, int hour)
        {
            return new BackupUnit(device, At(hour, 0, 0), At(hour, 59, 59), RECORD_FILE_TYPE.NONE, "path", REC_STATUS.NONE);
        }

        [Fact]
        public void ScheduleQueueKeepsBackupOrder()
        {
            Guid first = Guid.NewGuid(), second = Guid.NewGuid(), front = Guid.NewGuid();
            ScheduleQueue queue = new ScheduleQueue();
            queue.PushBackupUnit(Unit(first, 1));
            queue.PushBackupUnit(Unit(second, 2));
            // The null push adds nothing, which is why the count below is 3 and not 4.
            queue.PushBackupUnit(null);
            // InsertFrontQueue puts this unit ahead of the ones already pushed, so it is popped
            // first.
            queue.InsertFrontQueue(Unit(front, 2));

            Assert.Equal(3, queue.GetQueueCount());
            Assert.True(queue.IsRemainCameraUID(second));
            Assert.Equal(front, queue.PopBackupUnit().nUID);

            // At this point the units for first (hour 1) and second (hour 2) remain; after
            // QueueClear(2) only second is left.
            queue.QueueClear(2);
            Assert.Equal(1, queue.GetQueueCount());
            Assert.False(queue.IsRemainCameraUID(first));
            Assert.Equal(second, queue.PopBackupUnit().nUID);
            Assert.False(queue.HasItems());
            Assert.Null(queue.PopBackupUnit());
            // The queue holds 25 CanIRecord entries no matter how many units it has been given.
            Assert.Equal(25, queue.m_CanIRecord.Count);
        }

        [Fact]
        public void MediaQueueOpensWholeHours()
        {
            MediaQueue queue = new MediaQueue();
            DateTime day = new DateTime(2026, 3, 2);
            // When start and end hour are the same, the unit runs to 59:59 of that hour.
            MediaBackupUnit sameHour = queue.SetMediaOpenTime(day, 5, 5, 0, 0, Guid.Empty, Guid.Empty);
            // An end hour of 24 closes at 23:59:59 of the same day, and the trailing argument 1
            // shows up as the last SYSTEM_TIME field.
            MediaBackupUnit toMidnight = queue.SetMediaOpenTime(day, 22, 24, 0, 1, Guid.Empty, Guid.Empty);
            // When the hours differ, start and end fall on the whole hours given, 05:00:00 and
            // 07:00:00.
            MediaBackupUnit span = queue.SetMediaOpenTime(day, 5, 7, 0, 0, Guid.Empty, Guid.Empty);

            Assert.Equal(new SYSTEM_TIME(2026, 3, 2, 5, 59, 59, 0), sameHour.MediaEndTime);
            Assert.Equal(new SYSTEM_TIME(2026, 3, 2, 23, 59, 59, 1), toMidnight.MediaEndTime);
            Assert.Equal(new SYSTEM_TIME(2026, 3, 2, 5, 0, 0, 0), span.MediaStartTime);
            Assert.Equal(new SYSTEM_TIME(2026, 3, 2, 7, 0, 0, 0), span.MediaEndTime);

            queue.Push(sameHour);
            queue.Push(toMidnight);
            // Front insertion wins over the two earlier pushes; after that, pops follow push
            // order.
            queue.InsertFrontQueue(span);
            Assert.Same(span, queue.Pop());
            Assert.Same(sameHour, queue.Pop());
            Assert.True(queue.HasItems());
            // QueueClear drops toMidnight, which was still waiting in the queue.
            queue.QueueClear();
            Assert.Null(queue.Pop());
        }

        [Fact]
        public void BackupUnitIsEmptyAfterInitAndCopiesByValue()
        {
            // The two-argument constructor sets only the times, and that counts as empty.
            BackupUnit unit = new BackupUnit(At(1, 0, 0), At(1, 59, 59));
            Assert.True(unit.IsEmpty());
            // A unit with Guid.Empty but with its type, path and status set is not empty, so
            // emptiness does not depend only on the device id.
            Assert.False(Unit(Guid.Empty, 1).IsEmpty());

            // The copy owns its own SYSTEM_TIME values: changing the copy's hour leaves the source
            // unchanged.
            BackupUnit copy = unit.Copy();
            copy.startRecTime.wHour = 2;
            Assert.Equal(1, unit.startRecTime.wHour);
        }
    }
}
