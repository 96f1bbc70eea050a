// A caller's part: the settings and progress files, then one status request over the control
// protocol, printing what each callback receives.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using CommonLib;
using CommonLib.XMLDataBaseLib.XMLElements;
using SBCommonLib;

class Program
{
    /// <summary>
    /// Prints the command type, the result type, the session and the row count of a request, then
    /// one line for each status row.
    /// </summary>
    static void Print(string who, SBRequest req)
    {
        Console.WriteLine("{0} callback: {1} value {2} session {3} rows {4}", who, req.m_nCmdType, req.m_nResType, req.m_nSessionID, req.m_SBStatusList.Count);
        foreach (SBStatusList row in req.m_SBStatusList)
            Console.WriteLine("  {0} | {1} | {2} | {3}", row.m_strCameraName, row.m_strListName, row.m_strSchedule, row.m_strStatus);
    }

    static void Main()
    {
        string folder = Path.Combine(Path.GetTempPath(), "sb-example-" + Guid.NewGuid());
        // Directory.CreateDirectory also creates every missing parent, so this makes the unique
        // folder and its System subfolder in one call.
        Directory.CreateDirectory(Path.Combine(folder, "System"));
        CommUtil.SetRegValue("ScheduleBackup\\Path", folder);

        XMLControls controls = new XMLControls();
        XMLBackupUnit unit = new XMLBackupUnit();
        // The XMLBackupUnit constructor already added "UID" as "0". Setting it through the
        // OrderedDictionary indexer replaces that entry in place and keeps its position ahead of
        // the other fields.
        unit.m_listXMLElement["UID"] = "7";
        controls.AddBackupUnit(unit);
        Console.WriteLine("backup units: " + string.Join(", ", controls.GetUIDS()));

        CameraProgressTimeTableUnit progress = new CameraProgressTimeTableUnit("00:11:22:33:44:55", new SYSTEM_TIME(2026, 3, 2, 2, 30, 0, 0), 1, 1,
            Guid.NewGuid().ToString(), Guid.NewGuid().ToString(), CameraProgressTimeTableUnit.SCHEDULE_PROGRESS_STATE.SP_BACKUP, 0, 60);
        progress.InitProgress();
        progress.SetTrackID(1, 0);
        progress.SetDateTime(0, 1, new SYSTEM_TIME(2026, 3, 2, 2, 30, 0, 0), false, 0);
        controls.SaveAmazingTimeTableXML(new List<CameraProgressTimeTableUnit> { progress });
        // Looks up the saved unit by the same MAC address and camera UID that were given to the
        // constructor above.
        CameraProgressTimeTableUnit reloaded = controls.GetCameraProgressTimeTableUnit(progress.m_strMacAddress, progress.m_nCamUID);
        Console.WriteLine("progress reloaded: 02:30:00 backed up = " + reloaded.IsBackupedTime(0, 1, new SYSTEM_TIME(2026, 3, 2, 2, 30, 0, 0)));

        SBServerMan server = new SBServerMan();
        server.Reg_CallBackFunc(req => Print("service", req));
        server.StartMiniServer();

        XMLConnection manager = new XMLConnection(req => Print("manager", req));
        manager.IsScheduleBackup = false;
        manager.Connect("127.0.0.1", 19372);
        manager.Request_ConfMan(new SBRequest { m_nCmdType = SB_CMD_TYPE.DISPLAY_STATUS, m_nResType = 1 });
        // Accepting and receiving run on background threads, so this pause lets the connection be
        // accepted and the first request be handled before the server's sessions are read below.
        Thread.Sleep(500);

        SBRequest status = new SBRequest { m_nCmdType = SB_CMD_TYPE.DISPLAY_STATUS };
        status.m_SBStatusList.Add(new SBStatusList { m_strCameraName = "Gate", m_strListName = "Daily", m_strSchedule = "Mon", m_strStatus = "Working" });
        status.m_SBStatusList.Add(new SBStatusList { m_strCameraName = "Yard", m_strListName = "Night", m_strSchedule = "Sun", m_strStatus = "Wait" });
        ((XMLConnection)server.GetSession(0)[0]).Request_ScheduleBackup(status);
        // Gives the manager's receive thread time to take the status reply and run its callback
        // before the connection is closed.
        Thread.Sleep(500);

        manager.DisConnect();
        server.StopMiniServer();
        // Closing a socket ends its receive loop on another thread; the pause lets those threads
        // finish their disconnect handling before the folder is removed.
        Thread.Sleep(200);
        CommUtil.SetRegValue("ScheduleBackup\\Path", "");
        // The recursive delete also removes the files written under the folder, such as the
        // progress table saved above.
        Directory.Delete(folder, true);
    }
}
