using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

// The makers' tools, as their scenes start them.
[Collection("engine")]
public class ToolTests
{
    // The tool's scene is its own program: the player starts it by class name, against the tests' server stand-in.
    [Fact]
    public void TheConverterWritesEachTableAndUploadsItToTheServerAndItsStageButtonOpensTheQuestsSuccess()
    {
        Town.Enter();
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(dir.FullName, "data", "account.json"))) dir = dir.Parent;
        string lastTable = Path.Combine(dir.FullName, "data", "Config_Data_Binary.json");
        string script = Path.GetTempFileName();
        File.WriteAllText(script, "click gui:0\nclick StageSuccessPanel/OkBtn\nclick gui:AllConverter\nquit\n");
        DateTime before = DateTime.UtcNow.AddSeconds(-1);

        var start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(dir.FullName, "stubs", "Player", "bin", "Debug", "net10.0", "Player.dll") + "\" LowDataConverterState --script \"" + script + "\"")
        { RedirectStandardOutput = true, UseShellExecute = false };
        start.Environment["GAME_PERSISTENT_PATH"] = Path.Combine(Path.GetTempPath(), "game-tool-" + Guid.NewGuid().ToString("N"));
        using (var player = Process.Start(start))
        {
            string output = player.StandardOutput.ReadToEnd();
            player.WaitForExit();
            Assert.Contains("upload done Config_Data_Binary.json", output);
            Assert.Contains("panel opened: StageSuccessPanel", output);
            Assert.Contains("panel closed: StageSuccessPanel", output);
        }
        Assert.True(File.GetLastWriteTimeUtc(lastTable) > before);
    }

    [Fact]
    public void TheDailyTicketResetReachesNetData()
    {
        Town.Enter();
        bool done = false;
        Singleton<WebSender>.instance.P_DAILYTICKET_RESET_TEST((uint)DailyTicketType.WorldBoss, 4, r => done = true);
        Assert.True(PlayerLoop.RunUntil(() => done, 600));
        Assert.Equal(4, Immortal<NetData>.instance.dailyTicketDic[DailyTicketType.WorldBoss].daily_ticket_cnt);
    }

    // The simulation scene, in this process: a unit loaded by id from the LOAD field moves and uses its skill by keys,
    // attacks the target npc by its basic attack button and then by its own AI once UNIT AUTOMODE is on.
    [Fact]
    public void TheSimulationSpawnsAUnitByIdAndItAttacksTheTarget()
    {
        Town.Enter();
        GameObject scene = new GameObject("UnitSimulation");
        scene.AddComponent<UnitSimulation>();
        Assert.True(PlayerLoop.RunUntil(() => SimulationGameInfo.IsDone, 60));
        GUI.Type(1, "610");
        PlayerLoop.RunFrames(1);
        GUI.Click("LOAD");
        PlayerLoop.RunFrames(1);
        Unit unit = G_GameInfo.GameInfo.FindOwnerPlayerController().Leader;
        Unit target = G_GameInfo.CharacterMgr.allTeamDic[1][0];
        Assert.Equal(610u, ((Pc)unit).syncData.LowID);
        // The skill info panel beside it names the unit's skill and describes it.
        LocaleLowData.DataInfo skill = LowDataMgr.GetLocale(LowDataMgr.GetSkillActions(610, 6, false)[0].name);
        Assert.Equal(skill.title, UIMgr.GetUI("SkillInfoPanel").transform.Find("Center/SkillListObj_1/NameLabel").GetComponent<UILabel>().text);
        Assert.Equal(skill.desc, UIMgr.GetUI("SkillInfoPanel").transform.Find("Center/SkillListObj_1/InfoLabel").GetComponent<UILabel>().text);

        // Its keys move it and use its skill: the tool lists the skill and its hit, and the skill's button its level rows.
        Vector3 at = unit.transform.position;
        Input.pressed = KeyCode.W;
        PlayerLoop.RunFrames(1);
        Input.pressed = KeyCode.U;
        PlayerLoop.RunFrames(1);
        Input.pressed = null;
        Assert.NotEqual(at, unit.transform.position);
        Assert.Contains("Cleave", UnitSimulation.UseSkillNames);
        Assert.Contains(GUI.drawn, d => d.Contains("skill 1 -> "));
        GUI.Click("Cleave(Cam 0)");
        PlayerLoop.RunFrames(1);
        Assert.Contains(GUI.drawn, d => d.Contains("스킬레벨 : 2"));

        GUI.Click("1번평타");
        PlayerLoop.RunFrames(1);
        Assert.Equal(UnitState.ManualAttack, unit.CurrentState);

        int hp = target.CharInfo.Hp;
        GUI.Click("UNIT AUTOMODE : False");
        Assert.True(PlayerLoop.RunUntil(() => target.CharInfo.Hp < hp, 900));

        // Back to town, as a scene change clears the tool's objects.
        Immortal<SceneManager>.instance.ActionEvent(_ACTION.GO_TOWN);
        Assert.True(PlayerLoop.RunUntil(() => G_GameInfo.GameInfo == null && UIMgr.GetUI("VillagePanel") != null, 600));
    }
}
