using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// The start, in-process, once per test run: the server stand-in (kept until the run ends), then the start object
// until the town shows. Tests of the jobs go on from the town and leave the game there.
public static class Town
{
    static int serverPort;
    static Process server;

    // What VillagePanel showed when the town was first entered.
    public static string FirstNickname, FirstGold;

    // The nicknames the new guest accounts picked on the login screen, the last one last.
    public static int Nicknames;
    public static string Nickname { get { return "Tester" + Nicknames; } }

    // The game server's address the start gave; tests that point the game at their own listener leave it (and the
    // game clock, which each reply sets) changed.
    static string gameServerUrl;

    // Before any request is made: the updater address in JsonLoader reaches the stand-in through http_proxy,
    // loopback addresses (the stand-in's game server, the tests' own listeners) go direct; a clean persistent folder.
    [ModuleInitializer]
    internal static void PointTheGameAtThisMachine()
    {
        serverPort = FreePort();
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + serverPort);
        Environment.SetEnvironmentVariable("no_proxy", "127.0.0.1,localhost");
        string persistent = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", persistent);
    }

    // A free loopback port, for the server stand-in and its chat server.
    static int FreePort()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    static void StartServer()
    {
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(dir.FullName, "stubs", "Server", "Server.csproj"))) dir = dir.Parent;
        string dll = Path.Combine(dir.FullName, "stubs", "Server", "bin", "Debug", "net10.0", "Server.dll");
        server = Process.Start(new ProcessStartInfo("dotnet", "\"" + dll + "\" --port " + serverPort + " --chat 127.0.0.1:" + FreePort()) { RedirectStandardOutput = true, UseShellExecute = false });
        server.OutputDataReceived += (s, e) => { };
        server.BeginOutputReadLine();
        AppDomain.CurrentDomain.ProcessExit += (s, e) => { try { server.Kill(); } catch (InvalidOperationException) { } };
        for (int i = 0; i < 100; i++)
        {
            try { using (var c = new TcpClient("127.0.0.1", serverPort)) return; }
            catch (SocketException) { System.Threading.Thread.Sleep(100); }
        }
        throw new Exception("the server stand-in did not start");
    }

    // Starts the game the first time; each call returns with VillagePanel shown, signed in as a new guest
    // (the game's own way back to the login: no guest id, GO_LOGIN), so each test starts from data/account.json.
    public static void Enter()
    {
        if (server == null)
        {
            StartServer();
            new GameObject("GameMain").AddComponent<GameMain>();
            PickNickname();
            PlayerLoop.RunFrames(30);
            var village = UIMgr.GetUI("VillagePanel").GetComponent<VillagePanel>();
            FirstNickname = village.NicknameLbl.text;
            FirstGold = village.GoldLbl.text;
            gameServerUrl = Auth.ActionUrl;
            return;
        }
        if (Auth.ActionUrl != gameServerUrl)
        {
            // The reply of the test's listener set the game clock too: a reply of the stand-in sets it back.
            Auth.SetActionUrl(gameServerUrl);
            bool answered = false;
            Singleton<WebSender>.instance.P_GET_XIGNCODE_SEED(reply => answered = true);
            Assert.True(PlayerLoop.RunUntil(() => answered, 600));
        }
        PlayerPrefs.SetString("GuestID", string.Empty);
        Immortal<SceneManager>.instance.ActionEvent(_ACTION.GO_LOGIN);
        Assert.True(PlayerLoop.RunUntil(() => UIMgr.GetUI("LoginPanel") != null && UIMgr.GetUI("LoginPanel").activeInHierarchy, 600));
        Click("LoginPanel", "GuestLoginBtn", 1);
        PickNickname();
        // The town's own setup goes on for some frames after its screen shows.
        PlayerLoop.RunFrames(60);
    }

    // Back in the town of the same account (after a mode's result): its screen shows again and settles.
    public static void Back()
    {
        Assert.True(PlayerLoop.RunUntil(() => UIMgr.GetUI("VillagePanel") != null && UIMgr.GetUI("VillagePanel").activeInHierarchy, 3000));
        PlayerLoop.RunFrames(60);
    }

    // A new account picks its nickname before the town; then the town shows.
    static void PickNickname()
    {
        System.Func<bool> asked = () => UIMgr.GetUI("LoginPanel") != null && UIMgr.GetUI("LoginPanel").GetComponent<LoginPanel>().NickGroup.activeSelf;
        Assert.True(PlayerLoop.RunUntil(() => UIMgr.GetUI("VillagePanel") != null || asked(), 3000));
        if (asked())
        {
            Nicknames++;
            UIMgr.GetUI("LoginPanel").GetComponent<LoginPanel>().NickInput.value = Nickname;
            Click("LoginPanel", "NickGroup/NickOkBtn", 1);
        }
        Assert.True(PlayerLoop.RunUntil(() => UIMgr.GetUI("VillagePanel") != null, 3000));
    }

    // Clicks an object by its path inside an open panel, as the player's `click PANEL/PATH` does, then lets the
    // game settle for the given frames.
    public static void Click(string panel, string path, int frames = 60)
    {
        GameObject root = UIMgr.GetUI(panel);
        Assert.NotNull(root);
        Transform target = root.transform.Find(path);
        Assert.NotNull(target);
        UICamera.Click(target.gameObject);
        PlayerLoop.RunFrames(frames);
    }

    // The panel is open, active and done with its late setup.
    public static bool Shown(string panel)
    {
        GameObject go = UIMgr.GetUI(panel);
        return go != null && go.activeInHierarchy && go.GetComponent<UIBasePanel>().LateInitLode;
    }

    // A stage's result screen (StageStarViewPanel) is open and done with its late setup.
    public static bool ResultShown()
    {
        GameObject panel = UIMgr.GetUI("StageStarViewPanel");
        return panel != null && panel.GetComponent<UIBasePanel>().LateInitLode;
    }

    // The account's guild is deleted, so the next test's account is in none.
    public static void DeleteGuild()
    {
        bool deleted = false;
        Singleton<WebSender>.instance.P_GUILD_DELETE((res) => deleted = true);
        Assert.True(PlayerLoop.RunUntil(() => deleted, 300));
    }

    // Clicks the unit's cell in the panel's unit list (UnitManagerPanel's unless another is named).
    public static void ChooseUnit(uint gsn, string panel = "UnitManagerPanel")
    {
        foreach (UnitkeepInvenContent cell in UIMgr.GetUI(panel).GetComponentsInChildren<UnitkeepInvenContent>())
            if (cell.SlotData != null && cell.SlotData.unitData.pc_gsn == gsn) UICamera.Click(cell.gameObject);
        PlayerLoop.RunFrames(5);
    }
}
