/*
 * Tests XMLControls, which reads and writes the backup-unit settings file
 * ScheduleBackup_System.xml and the progress file ScheduleBackup_ProgressTTUnit.xml in the System
 * folder under the path stored at ScheduleBackup\Path. Each test writes that path to the registry
 * in the constructor and clears it in Dispose, so every XMLControls built during a test reads and
 * writes the same temporary folder. The tests cover creating the settings file, adding, renaming,
 * updating and deleting units, unreadable or missing settings, and saving and reloading progress
 * timetables.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using CommonLib;
using CommonLib.XMLDataBaseLib.XMLElements;
using SBCommonLib;
using Xunit;

namespace SBCommonLib.Tests
{
    /// <summary>
    /// A caller stores its data folder under ScheduleBackup\Path; the files live in its System folder.
    /// </summary>
    public class XMLControlsTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own temporary folder.
        /// </summary>
        private readonly string m_strFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private readonly string m_strSettings;

        public XMLControlsTests()
        {
            Directory.CreateDirectory(Path.Combine(m_strFolder, "System"));
            m_strSettings = Path.Combine(m_strFolder, "System", "ScheduleBackup_System.xml");
            // XMLControls finds its folder through this registry value, so it must be set before
            // any XMLControls is built.
            CommUtil.SetRegValue("ScheduleBackup\\Path", m_strFolder);
        }

        public void Dispose()
        {
            CommUtil.SetRegValue("ScheduleBackup\\Path", "");
            Directory.Delete(m_strFolder, true);
        }

        /// <summary>
        /// Sets the UID and the Monday entry, and adds one last-success camera element for each
        /// camera id.
        /// </summary>
        private static XMLBackupUnit Unit(string uid, string mon, params string[] cameras)
        {
            XMLBackupUnit unit = new XMLBackupUnit();
            unit.m_listXMLElement["UID"] = uid;
            unit.m_XMLWeekTimeTable.m_listXMLElement[XMLWeekTimeTable.Field.Mon] = mon;
            foreach (string camera in cameras)
            {
                XMLCHLastSuccessCameras last = new XMLCHLastSuccessCameras();
                last.m_listXMLElement[XMLCHLastSuccessCameras.Field.CamUID] = camera;
                unit.m_listXMLCHLastSuccessCameras.Add(last);
            }
            return unit;
        }

        [Fact]
        public void SettingsFileKeepsBackupUnits()
        {
            XMLControls controls = new XMLControls();
            // The first XMLControls creates the file, and the new file already lists UID 0.
            Assert.True(controls.IsCreateInitXml);
            Assert.Equal(new List<uint> { 0 }, controls.GetUIDS());
            // A second XMLControls finds the existing file and creates nothing.
            Assert.False(new XMLControls().IsCreateInitXml);

            controls.AddBackupUnit(Unit("11", "11", "cam-a"));
            controls.AddBackupUnit(Unit("12", "11#12", "cam-b", "cam-c"));

            Assert.Equal(new List<uint> { 0, 11, 12 }, controls.GetUIDS());
            // The week table reads as the day values joined from Monday to Sunday, with each empty
            // day shown as 0.
            Assert.Equal("11#12000000", controls.GetElement("XMLWeekTimeTable", "12"));
            XmlNodeList nodes = controls.GetXmlNodeList("12");
            // Node 0 holds the UID; node 2 holds the last-success cameras, two of them here.
            Assert.Equal("12", nodes[0].InnerText);
            Assert.Equal(2, nodes[2].ChildNodes.Count);
            // An unknown UID gives null rather than an empty list.
            Assert.Null(controls.GetXmlNodeList("13"));
        }

        [Fact]
        public void UpdatesAndDeletesChangeOnlyTheNamedUnit()
        {
            XMLControls controls = new XMLControls();
            controls.AddBackupUnit(Unit("11", "11", "cam-a"));
            controls.AddBackupUnit(Unit("12", "11#112", "cam-b"));

            // Renames unit 12 to 13; the other units keep their UIDs.
            controls.UpdateTimeTable_Element("UID", "13", "12");
            Assert.Equal(new List<uint> { 0, 11, 13 }, controls.GetUIDS());

            XMLWeekTimeTable week = new XMLWeekTimeTable();
            week.m_listXMLElement[XMLWeekTimeTable.Field.Sun] = "11";
            // Replaces the week table of unit 11 only; unit 13 keeps its own.
            controls.UpdateTimeTable_SubNode("XMLWeekTimeTable", week, "11");
            Assert.Equal("00000011", controls.GetElement("XMLWeekTimeTable", "11"));
            Assert.Equal("11#112000000", controls.GetElement("XMLWeekTimeTable", "13"));

            XMLCHLastSuccessCameras last = new XMLCHLastSuccessCameras();
            last.m_listXMLElement[XMLCHLastSuccessCameras.Field.CamUID] = "cam-z";
            List<XMLCHLastSuccessCameras> cameras = new List<XMLCHLastSuccessCameras> { last };
            // Replaces the camera list of unit 13 only; unit 11 still lists cam-a.
            controls.UpdateChLastSuccessCameras(ref cameras, "13");
            Assert.Equal("cam-z", controls.GetElement("XMLCHLastSuccessCameras", "13"));
            Assert.Equal("cam-a", controls.GetElement("XMLCHLastSuccessCameras", "11"));

            controls.DeleteSubXMLBackupUnit("11");
            Assert.Equal(new List<uint> { 0, 13 }, controls.GetUIDS());
            // After unit 11 is deleted, the leading 11 in unit 13's Monday entry reads 0, while
            // 112 stays.
            Assert.Equal("0#112000000", controls.GetElement("XMLWeekTimeTable", "13"));

            // Unit 13 is kept, and its camera element now reads as an empty string.
            controls.DeleteLastSuccessCameras("13");
            Assert.Equal("", controls.GetElement("XMLCHLastSuccessCameras", "13"));

            // DeleteAll also removes the UID 0 entry, which leaves an empty list.
            controls.DeleteAll();
            Assert.Empty(controls.GetUIDS());
        }

        [Fact]
        public void UnreadableOrUnnamedSettingsFile()
        {
            // The settings file holds text that is not XML.
            File.WriteAllText(m_strSettings, "not xml");
            XMLControls controls = new XMLControls();
            // Even then, IsCreateInitXml is false, while GetUIDS reads {0}.
            Assert.False(controls.IsCreateInitXml);
            Assert.Equal(new List<uint> { 0 }, controls.GetUIDS());

            // With no stored path there is no folder, so no file is created and GetUIDS returns
            // null.
            CommUtil.SetRegValue("ScheduleBackup\\Path", "");
            File.Delete(m_strSettings);
            controls = new XMLControls();
            Assert.False(controls.IsCreateInitXml);
            Assert.Null(controls.GetUIDS());
            Assert.False(File.Exists(m_strSettings));
        }

        private static CameraProgressTimeTableUnit Progress(string mac, int track, int hour)
        {
            // Builds a two-day backup unit starting at 02:30, so its window is 160 to 240.
            CameraProgressTimeTableUnit unit = new CameraProgressTimeTableUnit(mac, new SYSTEM_TIME(2026, 3, 2, 2, 30, 0, 0), (uint)track, 2,
                Guid.NewGuid().ToString(), Guid.NewGuid().ToString(), CameraProgressTimeTableUnit.SCHEDULE_PROGRESS_STATE.SP_BACKUP, 10, 90);
            unit.InitProgress();
            unit.m_nHolidayScheduleID = 7;
            // The track goes to day index 1, after InitProgress has reset both days to the -1
            // placeholder.
            unit.SetTrackID(track, 1);
            unit.SetDateTime(1, track, new SYSTEM_TIME(2026, 3, 2, hour, 5, 0, 0), false, 0);
            // 05:01 follows 05:00 by one second and joins its range; 40:00 opens a second range,
            // which gives the two ranges checked below.
            unit.SetDateTime(1, track, new SYSTEM_TIME(2026, 3, 2, hour, 5, 1, 0), false, 0);
            unit.SetDateTime(1, track, new SYSTEM_TIME(2026, 3, 2, hour, 40, 0, 0), false, 0);
            return unit;
        }

        /// <summary>
        /// Checks what survives a save and reload: identity fields, the window, the holiday id, the
        /// track on day 1 and each hour's ranges. Day 0 comes back with only its -1 placeholder.
        /// </summary>
        private static void AssertSame(CameraProgressTimeTableUnit expected, CameraProgressTimeTableUnit actual)
        {
            Assert.Equal(expected.m_strMacAddress, actual.m_strMacAddress);
            Assert.Equal(expected.m_nCamUID, actual.m_nCamUID);
            Assert.Equal(expected.m_nScheduleID, actual.m_nScheduleID);
            Assert.Equal(expected.m_nTotalDays, actual.m_nTotalDays);
            Assert.Equal(expected.m_BackupTime, actual.m_BackupTime);
            Assert.Equal(160, actual.m_ExpectMinDt);
            Assert.Equal(240, actual.m_ExpectMaxDt);
            Assert.Equal(7, actual.m_nHolidayScheduleID);
            Assert.Equal(2, actual.m_lstOneDayItem.Count);
            CameraProgressTimeTableUnit.TrackIDItem track = actual.m_lstOneDayItem[1].m_lstTrackIDItem[0];
            Assert.Equal(expected.m_lstOneDayItem[1].m_lstTrackIDItem[0].m_nTrackID, track.m_nTrackID);
            Assert.Equal(-1, actual.m_lstOneDayItem[0].m_lstTrackIDItem[0].m_nTrackID);
            for (int hour = 0; hour < 24; hour++)
            {
                var expectedItems = expected.m_lstOneDayItem[1].m_lstTrackIDItem[0].m_DailyItem.m_lstHourlyItem[hour].m_lstProgressItem;
                var actualItems = track.m_DailyItem.m_lstHourlyItem[hour].m_lstProgressItem;
                Assert.Equal(hour, track.m_DailyItem.m_lstHourlyItem[hour].m_nHour);
                Assert.Equal(expectedItems.Count, actualItems.Count);
                for (int i = 0; i < expectedItems.Count; i++)
                {
                    Assert.Equal(expectedItems[i].dtStart, actualItems[i].dtStart);
                    Assert.Equal(expectedItems[i].dtEnd, actualItems[i].dtEnd);
                }
            }
        }

        [Fact]
        public void ProgressFileKeepsTimetables()
        {
            XMLControls controls = new XMLControls();
            CameraProgressTimeTableUnit first = Progress("00:11:22:33:44:55", 3, 4);
            CameraProgressTimeTableUnit second = Progress("00:11:22:33:44:66", 5, 22);
            Assert.Equal(2, first.m_lstOneDayItem[1].m_lstTrackIDItem[0].m_DailyItem.m_lstHourlyItem[4].m_lstProgressItem.Count);

            // Writes both units to the progress file, which the lines below read back.
            controls.SaveAmazingTimeTableXML(new List<CameraProgressTimeTableUnit> { first, second });

            Assert.True(File.Exists(Path.Combine(m_strFolder, "System", "ScheduleBackup_ProgressTTUnit.xml")));
            // A lookup by MAC and camera id returns a rebuilt unit that matches the one saved.
            AssertSame(second, controls.GetCameraProgressTimeTableUnit(second.m_strMacAddress, second.m_nCamUID));
            List<CameraProgressTimeTableUnit> all = controls.GetCameraProgressTimeTableUnit();
            Assert.Equal(2, all.Count);
            // Loading all units returns them in the order they were saved.
            AssertSame(first, all[0]);
            // A MAC that matches no saved unit gives null.
            Assert.Null(controls.GetCameraProgressTimeTableUnit("00:00:00:00:00:00", first.m_nCamUID));

            controls.DeleteAmazingTimeTableXML();
            Assert.False(File.Exists(Path.Combine(m_strFolder, "System", "ScheduleBackup_ProgressTTUnit.xml")));
            // Once the file is deleted, loading all units returns null rather than an empty list.
            Assert.Null(controls.GetCameraProgressTimeTableUnit());
        }
    }
}
