using UnityEngine;
using Xunit;

// The day's popup queue that StructureMgr.StartTown runs once the town's buildings stand (the Town scene is not
// written, so the test runs the queue itself): AttendancePanel shows the program /main sent, the checked days marked.
[Collection("engine")]
public class AttendanceTests
{
    [Fact]
    public void TheDaysQueueShowsTheProgramWithTheCheckedDaysMarked()
    {
        Town.Enter();
        NetData.AttendData attend = Immortal<NetData>.instance.AttendsList[0];
        // The login checked today in: the new account's program counts one day.
        Assert.Equal(1, attend.attend_cnt);
        PlayerPrefs.DeleteKey("last_check_dt");

        Immortal<UIMgr>.instance.CheckingPopupQueue(true);
        PlayerLoop.RunFrames(10);

        AttendancePanel panel = UIMgr.GetUI("AttendancePanel").GetComponent<AttendancePanel>();
        DailyCheckLowData.DataInfo program = LowDataMgr.GetIndexDailyData(attend.attend_id);
        Assert.Equal(LowDataMgr.GetLocale(101).title, panel.TitleLabel.text);
        Assert.Equal(program.maxday, panel.Grid.transform.childCount);
        for (int day = 0; day < program.maxday; day++)
            Assert.Equal(day < attend.attend_cnt, panel.Grid.transform.GetChild(day).GetComponent<AttendanceObj>().ClearPanel.activeSelf);
        Assert.Equal("Gold x500", panel.Grid.transform.GetChild(0).GetComponent<AttendanceObj>().CountLabel.text);

        // Once a day: the queue does not show it again.
        UICamera.Click(panel.CloseButton);
        PlayerLoop.RunFrames(5);
        Assert.Null(UIMgr.GetUI("AttendancePanel"));
        Immortal<UIMgr>.instance.CheckingPopupQueue(true);
        PlayerLoop.RunFrames(5);
        Assert.Null(UIMgr.GetUI("AttendancePanel"));
    }

    // A /main reply that brings the day's program without any attack deck still replaces the program.
    [Fact]
    public void AMainReplyWithoutAttackDecksStillBringsTheProgram()
    {
        Town.Enter();
        NetData.AttendData attend = Immortal<NetData>.instance.AttendsList[0];
        int days = attend.attend_cnt + 1;
        string lists = "\"user_pcs\":[],\"user_items\":[],\"user_builds\":[],\"user_collections\":[],\"user_materials\":[],\"user_stages\":[],"
            + "\"user_build_trains\":[],\"user_raids\":[],\"user_quests\":[],\"daily_ticket\":[],";
        using (var server = new FakeGameServer(FakeGameServer.Ok("\"account_info\":{},\"account_device\":{},\"user_main_info\":{}," + lists
            + "\"attends\":[{\"attend_id\":" + attend.attend_id + ",\"attend_type\":" + attend.attend_type + ",\"attend_cnt\":" + days + "}]")))
            NetworkTests.Send(server, cb => Singleton<WebSender>.instance.P_MAIN(cb));
        Assert.Equal(days, Immortal<NetData>.instance.AttendsList[0].attend_cnt);
    }
}
