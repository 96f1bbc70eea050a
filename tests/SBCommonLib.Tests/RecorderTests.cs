/*
 * Tests the pieces a caller builds its recorder on: the message pump in RecordControlBase, the
 * cycling through time-table units, ControlTrackID track bookkeeping, backup-location naming, the
 * holiday schedule lookup and the network error text. The Recorder subclass only records what the
 * base class hands to its handlers, in Handled, so the tests can check what was dispatched and in
 * what order. The location and holiday tests write to static stores, DataCenter and
 * SBBackupListInfo.m_lstBackupList, which keep their contents between tests.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using CommonLib;
using CommonLib.Channels;
using SBCommonLib;
using Xunit;

namespace SBCommonLib.Tests
{
    public class RecorderTests
    {
        /// <summary>
        /// A caller's recorder, as the library's caller hands one in.
        /// </summary>
        private class Recorder : RecordControlBase
        {
            /// <summary>
            /// Receives every request, event and media object the base class dispatches, in the
            /// order each was handled.
            /// </summary>
            public readonly BlockingCollection<object> Handled = new BlockingCollection<object>();

            public Recorder(int nUnits)
            {
                // Each unit gets a new camera id, so CamUID and TTUnit can be told apart.
                for (int i = 0; i < nUnits; i++)
                    m_lstTTUnit.Add(new CameraTimeTableUnit { m_nCamUID = Guid.NewGuid() });
            }

            public override void Relase() { }
            /// <summary>
            /// Starting and stopping the service only starts and stops the base class message
            /// queue.
            /// </summary>
            public override void StartService() { StartMsgQueue(); }
            public override void StopService() { StopMsgQueue(); }
            protected override void OnResponse(RequestObj ReqObj) { Handled.Add(ReqObj); }
            protected override void OnEvent(EventObj EvtObj) { Handled.Add(EvtObj); }
            protected override int OnMedia(MediaObj MedObj) { Handled.Add(MedObj); return 0; }
        }

        [Fact]
        public void PumpHandsMessagesToTheRecorderInOrder()
        {
            Recorder recorder = new Recorder(1);
            recorder.StartService();
            RequestObj first = new RequestObj(REQ_TYPE.REQ_GET_STATUS);
            EventObj second = new EventObj();
            RequestObj third = new RequestObj(REQ_TYPE.REQ_LOGIN);
            MediaObj media = new MediaObj();

            recorder.PushMessage(first);
            // A string is not a message type the pump dispatches, which is why only four items
            // arrive.
            recorder.PushMessage("ignored");
            recorder.PushMessage(second);
            recorder.PushMessage(third);
            // Media is pushed by a separate path, so its position relative to the other three
            // items is not checked.
            recorder.PushMedobj(media);

            List<object> handled = new List<object>();
            object item;
            // Stops after four items, or when 5 seconds pass without one.
            while (handled.Count < 4 && recorder.Handled.TryTake(out item, 5000))
                handled.Add(item);
            recorder.StopService();

            Assert.Equal(4, handled.Count);
            Assert.Contains(media, handled);
            handled.Remove(media);
            // With the media removed, the requests and the event come out in push order.
            Assert.Equal(new object[] { first, second, third }, handled);
            Assert.Empty(recorder.Handled);
        }

        [Fact]
        public void TTUnitIndexCycles()
        {
            Recorder recorder = new Recorder(3);
            recorder.InitTTUnitIndex();
            // After InitTTUnitIndex, CamUID reads from the current unit.
            Assert.Equal(recorder.TTUnit.m_nCamUID, recorder.CamUID);
            List<int> order = new List<int>();
            for (int i = 0; i < 3; i++)
            {
                Assert.True(recorder.IncreaseTTUnitIndex());
                order.Add(recorder.TTUnitIndex);
            }
            // With three units the index wraps from 2 back to 0, and each step returns true.
            Assert.Equal(new[] { 1, 2, 0 }, order);

            Recorder single = new Recorder(1);
            // A single unit has nowhere to move, so the call returns false.
            Assert.False(single.IncreaseTTUnitIndex());
        }

        [Fact]
        public void TrackControlListsPendingAndTotalTracks()
        {
            ControlTrackID tracks = new ControlTrackID();
            tracks.AddTotalTrackList(1);
            tracks.AddTrackList(1);
            // With only track 1 added, the current id and both copies read as -1.
            Assert.Equal(-1, tracks.GetCurrentTrackID());
            Assert.Equal(new List<int> { -1 }, tracks.CopyTrackID());
            Assert.Equal(new List<int> { -1 }, tracks.CopyTotalTrackID());

            tracks.AddTotalTrackList(3);
            tracks.AddTrackList(3);
            // Once a second track is added, the real ids show, starting with the first one added.
            Assert.Equal(1, tracks.GetCurrentTrackID());
            // Each id is followed by '#', including the last.
            Assert.Equal("1#3#", tracks.GetTokenableTrackID());
            // Removes the current track, so track 3 becomes current.
            tracks.RemoveTrackID();
            Assert.Equal(3, tracks.GetCurrentTrackID());
            Assert.Equal(1, tracks.GetTrackIndex());
            Assert.Equal(new List<int> { 3 }, tracks.CopyTrackID());
            // Removing a pending track leaves the total list as it was.
            Assert.Equal("1#3#", tracks.GetTokenableTotalTrackID());

            tracks.RemoveTrackID();
            Assert.False(tracks.HasTrackID());
            // With no pending tracks left, the index reads -1.
            Assert.Equal(-1, tracks.GetTrackIndex());
            tracks.ClearTrackList();
            // ClearTrackList also empties the total list, which gives an empty token string.
            Assert.Equal("", tracks.GetTokenableTotalTrackID());
        }

        [Fact]
        public void BackupLocationNamesDeviceCameraAndDay()
        {
            CameraTimeTableUnit unit = new CameraTimeTableUnit { m_nCamUID = Guid.NewGuid(), m_strDeviceName = "NVR/1", m_nSBBackupListUID = 77 };
            DataCenter.GetInstance().AddObject(unit.m_nCamUID, new Camera { Name = "Front/Door" });
            SBBackupListInfo.m_lstBackupList.Add(new SBBackupList { m_nBackupListUID = 77, m_strBackupLocation = "D:\\Backup" });
            // A day in January of next year keeps the day offset positive.
            DateTime fifthOfJanuary = new DateTime(DateTime.Now.Year + 1, 1, 5, 12, 0, 0);

            // The folder name joins device and camera names with '_', and each '/' in them becomes
            // '_'.
            Assert.Equal("D:\\Backup\\NVR_1_Front_Door", SBBackupListInfo.GetBackupLocation(unit, false, 0));
            // With the day flag set, the date now plus the given number of days is appended as a
            // folder named in yyyyMMdd form.
            Assert.Equal("D:\\Backup\\NVR_1_Front_Door\\" + fifthOfJanuary.Year + "0105",
                SBBackupListInfo.GetBackupLocation(unit, true, (fifthOfJanuary - DateTime.Now).TotalDays));
            // An unknown list id still returns an object, whose location is null.
            Assert.Null(SBBackupListInfo.GetSbBackupList(78).m_strBackupLocation);
        }

        [Fact]
        public void HolidayScheduleComesFromTheStoreOrADefault()
        {
            HolidayScheduleInfo.m_nHolidayUuID = Guid.NewGuid();
            // No schedule is stored under the new id, so the getter builds a default whose cycle
            // is SATURDAY.
            ScheduleInfo fallback = HolidayScheduleInfo.GetHolidayScheduleInfo;
            Assert.Equal(ScheduleInfo.TIME_CYCLE.SATURDAY, fallback.m_nTimeCycle);
            // A second read returns the same default instance rather than building a new one.
            Assert.Same(fallback, HolidayScheduleInfo.GetHolidayScheduleInfo);

            ScheduleInfo stored = new ScheduleInfo();
            DataCenter.GetInstance().AddObject(HolidayScheduleInfo.m_nHolidayUuID, stored);
            // Once DataCenter holds a schedule under the id, that stored object is returned in
            // place of the default.
            Assert.Same(stored, HolidayScheduleInfo.GetHolidayScheduleInfo);
        }

        [Fact]
        public void NetworkErrorsHaveText()
        {
            // A known code maps to its fixed message.
            Assert.Equal("Error: Invalid Password", NasCtrlClass.getErrorForNumber(86));
            // An unknown code falls back to "Error: Unknown, " followed by the number.
            Assert.Equal("Error: Unknown, 1326", NasCtrlClass.getErrorForNumber(1326));
        }
    }
}
