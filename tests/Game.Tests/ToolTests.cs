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
    public void TheConverterWritesEachTableAndUploadsItToTheServer()
    {
        Town.Enter();
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(dir.FullName, "data", "account.json"))) dir = dir.Parent;
        string lastTable = Path.Combine(dir.FullName, "data", "Config_Data_Binary.json");
        string script = Path.GetTempFileName();
        File.WriteAllText(script, "click gui:AllConverter\nquit\n");
        DateTime before = DateTime.UtcNow.AddSeconds(-1);

        var start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(dir.FullName, "stubs", "Player", "bin", "Debug", "net10.0", "Player.dll") + "\" LowDataConverterState --script \"" + script + "\"")
        { RedirectStandardOutput = true, UseShellExecute = false };
        start.Environment["GAME_PERSISTENT_PATH"] = Path.Combine(Path.GetTempPath(), "game-tool-" + Guid.NewGuid().ToString("N"));
        using (var player = Process.Start(start))
        {
            string output = player.StandardOutput.ReadToEnd();
            player.WaitForExit();
            Assert.Contains("upload done Config_Data_Binary.json", output);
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
}
