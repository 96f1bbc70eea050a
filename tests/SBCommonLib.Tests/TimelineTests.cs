/*
 * Tests the timeline merge and the event-type filters. IntegrateTimeLine takes a SearchTime,
 * filters its records through m_EventType, sorts them, joins ranges that touch or overlap, and
 * hands a single result to the callback passed to its constructor. EventType and CompareEventType
 * are also tested alone, for filtering and for equality.
 */
using System;
using System.Collections.Generic;
using CommonLib;
using CommonLib.Control;
using SBCommonLib;
using Xunit;

namespace SBCommonLib.Tests
{
    public class TimelineTests
    {
        /// <summary>
        /// Every record lies within hour 10; the arguments give its start and end minute and
        /// second.
        /// </summary>
        private static SearchTime.Record Rec(int startMinute, int startSecond, int endMinute, int endSecond, RECORD_TYPE type)
        {
            return new SearchTime.Record
            {
                m_tStart = new DateTime(2026, 3, 2, 10, startMinute, startSecond),
                m_tEnd = new DateTime(2026, 3, 2, 10, endMinute, endSecond),
                m_nRecType = type,
            };
        }

        [Fact]
        public void EnabledRecordsAreSortedAndMerged()
        {
            List<SearchTime> results = new List<SearchTime>();
            // Results arrive through this callback rather than as a return value.
            IntegrateTimeLine timeline = new IntegrateTimeLine(results.Add);
            timeline.m_EventType.SetEventType(RECORD_TYPE.RECORD_EVENT_MOTION);
            timeline.m_EventType.SetEventType(RECORD_TYPE.RECORD_EVENT_SOUND);
            SearchTime search = new SearchTime { m_nTrackID = 4 };
            search.m_lstCamUuid.Add(Guid.NewGuid());
            search.m_lstRecData.AddRange(new[]
            {
                Rec(30, 0, 40, 0, RECORD_TYPE.RECORD_EVENT_MOTION),
                Rec(5, 0, 10, 0, RECORD_TYPE.RECORD_EVENT_SENSOR),
                Rec(0, 0, 2, 0, RECORD_TYPE.RECORD_EVENT_EMOTIONAL),
                Rec(35, 0, 45, 0, RECORD_TYPE.RECORD_EVENT_SOUND),
                Rec(2, 1, 3, 0, RECORD_TYPE.RECORD_EVENT_MOTION),
                Rec(50, 0, 51, 0, RECORD_TYPE.RECORD_EVENT_MOTION),
            });

            timeline.SetSearchTime(search);
            timeline.StartIntegrateTimeline();

            SearchTime result = Assert.Single(results);
            Assert.Equal(4, result.m_nTrackID);
            // The track and camera list of the search carry over to the result.
            Assert.Equal(search.m_lstCamUuid, result.m_lstCamUuid);
            Assert.Equal(new[] { "10:00:00-10:03:00", "10:30:00-10:45:00", "10:50:00-10:51:00" },
                result.m_lstRecData.ConvertAll(r => r.m_tStart.ToString("HH:mm:ss") + "-" + r.m_tEnd.ToString("HH:mm:ss")));
        }

        [Fact]
        public void EventFilterAcceptsOnlyEnabledTypes()
        {
            EventType none = new EventType();
            // A new EventType has no type enabled, so it accepts nothing.
            Assert.False(none.IsAbleEventCondition(RECORD_TYPE.RECORD_EVENT_MOTION));

            EventType all = new EventType();
            // Enables every value in enum order from SENSOR through SOUND.
            for (RECORD_TYPE type = RECORD_TYPE.RECORD_EVENT_SENSOR; type <= RECORD_TYPE.RECORD_EVENT_SOUND; type++)
                all.SetEventType(type);
            Assert.True(all.IsAbleEventCondition(RECORD_TYPE.RECORD_EVENT_IV));
        }

        [Fact]
        public void CompareEventTypeMatchesMacCameraAndTypes()
        {
            Guid cam = Guid.NewGuid();
            CompareEventType a = new CompareEventType("mac", cam);
            CompareEventType b = new CompareEventType("mac", cam);
            a.SetEventType(RECORD_TYPE.RECORD_EVENT_MOTION);
            a.SetEventType(RECORD_TYPE.RECORD_EVENT_IV);
            b.SetEventType(RECORD_TYPE.RECORD_EVENT_IV);
            // Same MAC and camera, but different type sets, compare unequal.
            Assert.True(a != b);
            b.SetEventType(RECORD_TYPE.RECORD_EVENT_MOTION);
            // Once both have the same types, in whatever order they were set, they compare equal.
            Assert.True(a == b);

            Assert.False(a == new CompareEventType("other", cam));
            // Two objects with a null MAC never compare equal, even with the same camera.
            Assert.False(new CompareEventType(null, cam) == new CompareEventType(null, cam));
            // Comparing with null gives false for == and true for !=.
            Assert.False(a == null);
            Assert.True(a != null);
        }
    }
}
