using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// The start, in-process: the start object against the server stand-in until the town is entered.
[Collection("engine")]
public class StartTests
{
    static int serverPort;

    // Before any request is made: the updater address in JsonLoader reaches the stand-in through http_proxy,
    // loopback addresses (the stand-in's game server, the tests' own listeners) go direct; a clean persistent folder.
    [ModuleInitializer]
    internal static void PointTheGameAtThisMachine()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        serverPort = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + serverPort);
        Environment.SetEnvironmentVariable("no_proxy", "127.0.0.1,localhost");
        string persistent = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", persistent);
    }

    static Process StartServer()
    {
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(dir.FullName, "stubs", "Server", "Server.csproj"))) dir = dir.Parent;
        string dll = Path.Combine(dir.FullName, "stubs", "Server", "bin", "Debug", "net10.0", "Server.dll");
        var server = Process.Start(new ProcessStartInfo("dotnet", "\"" + dll + "\" --port " + serverPort) { RedirectStandardOutput = true, UseShellExecute = false });
        server.OutputDataReceived += (s, e) => { };
        server.BeginOutputReadLine();
        for (int i = 0; i < 100; i++)
        {
            try { using (var c = new TcpClient("127.0.0.1", serverPort)) return server; }
            catch (SocketException) { System.Threading.Thread.Sleep(100); }
        }
        throw new Exception("the server stand-in did not start");
    }

    [Fact]
    public void TheStartObjectLogsInAsAGuestAndEntersTheTown()
    {
        using (var server = StartServer())
        {
            try
            {
                new GameObject("GameMain").AddComponent<GameMain>();
                Assert.True(PlayerLoop.RunUntil(() => UIMgr.GetUI("VillagePanel") != null, 3000));
                PlayerLoop.RunFrames(30);
                Assert.Equal("Town", Application.loadedLevelName);
                Assert.False(string.IsNullOrEmpty(PlayerPrefs.GetString("GuestID")));
                // The new guest account is data/account.json's new_account.
                var village = UIMgr.GetUI("VillagePanel").GetComponent<VillagePanel>();
                Assert.Equal("Guest", village.NicknameLbl.text);
                Assert.Equal(1000.ToString("N0"), village.GoldLbl.text);
            }
            finally { server.Kill(); }
        }
    }
}
