/*
 * Checks the game's data tables and NetData's unit store against the real files in data/. Each
 * test finds that folder by walking up from the test binary's directory. The table tests put raw
 * file contents into JsonLoader's caches, run the game's own loading code, and compare the result
 * with known values or with the files themselves. The JSON test saves the shared globals it
 * changes (the loader's JSON cache, GameDefine.LowDataBinaryLoad and the current culture) and puts
 * them back in a finally block. Tests in the "engine" collection run one at a time against the
 * same singletons.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

// The tables in data/ loaded through JsonLoader's and LowDataMgr's own code, and NetData's rules the reply models use.
[Collection("engine")]
public class DataTests
{
    /// <summary>
    /// Climbs one parent at a time from the test assembly's directory until a directory holds data.
    /// If no ancestor has one, dir becomes null and reading FullName throws.
    /// </summary>
    static string DataFolder()
    {
        var dir = new DirectoryInfo(System.AppContext.BaseDirectory);
        while (!Directory.Exists(Path.Combine(dir.FullName, "data"))) dir = dir.Parent;
        return Path.Combine(dir.FullName, "data");
    }

    [Fact]
    public void DownloadedTableFilesLoadIntoLowDataMgr()
    {
        var loader = Singleton<JsonLoader>.instance;
        // Only the *_Binary.json files are cached, as raw bytes keyed by bare file name.
        foreach (var file in Directory.GetFiles(DataFolder(), "*_Binary.json"))
            loader.LoadedProtoDatas[Path.GetFileName(file)] = File.ReadAllBytes(file);
        // With LowDataBinaryLoad and NotAssetLoad set, the load reads from the cached bytes. The
        // assertion right after LoadLowDataALL needs the end callback to have run before that call
        // returns.
        GameDefine.LowDataBinaryLoad = true;
        bool loaded = false;
        Immortal<LowDataMgr>.instance.NotAssetLoad = true;
        Immortal<LowDataMgr>.instance.LowdataLoadEndCB = () => loaded = true;

        Immortal<LowDataMgr>.instance.LoadLowDataALL(null);
        // Clearing the byte cache keeps these tables out of LoadedProtoDatas for the tests that
        // follow.
        loader.LoadedProtoDatas.Clear();

        Assert.True(loaded);
        Assert.Equal("Log out", LowDataMgr.GetLocale(8016).title);
        Assert.Equal(100101u, LowDataMgr.GetBuildData(1001).stringId);
        Assert.Equal(40f, LowDataMgr.GetConfigValue("EnterPoint_Energy_Max"));
        // An id that is absent from the unit table gives null rather than an exception.
        Assert.Null(LowDataMgr.GetUnitData(999999));
    }

    // The server stand-in pays a quest's claim from account.json's quest_rewards.
    [Fact]
    public void EachQuestHasItsReward()
    {
        // Every questId_ui in Quest_Data.json must appear as a string key in account.json's
        // quest_rewards object. The failure message names the quest that has no reward.
        var rewards = System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(Path.Combine(DataFolder(), "account.json")))["quest_rewards"].AsObject();
        foreach (var quest in System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(Path.Combine(DataFolder(), "Quest_Data.json"))).AsArray())
            Assert.True(rewards.ContainsKey(quest["questId_ui"].ToString()), "quest " + quest["questId_ui"]);
    }

    [Fact]
    public void UnitsAreAddedReplacedAndRemovedByGsn()
    {
        var net = Immortal<NetData>.instance;
        // The first add uses the default argument and stores exp 0. The second add passes false,
        // which leaves the stored unit with gsn 7 untouched, so exp stays 0.
        net.AddUnitData(new NetData.UnitData { pc_gsn = 7, pc_id = 610, pc_exp = 0 });
        net.AddUnitData(new NetData.UnitData { pc_gsn = 7, pc_id = 610, pc_exp = 300 }, false);
        Assert.Equal(0u, net.GetUnitData(7).pc_exp);

        // Adding the same gsn again without false replaces the stored unit, so exp becomes 300.
        net.AddUnitData(new NetData.UnitData { pc_gsn = 7, pc_id = 610, pc_exp = 300 });
        Assert.Equal(300u, net.GetUnitData(7).pc_exp);

        net.RemoveUnitData(7);
        Assert.Null(net.GetUnitData(7));
    }

    // The makers' converter reads the tables' rows (JSON mode): a fraction keeps its point on a device whose locale
    // writes a comma.
    [Fact]
    public void TableRowsReadOnACommaLocaleKeepTheirFractions()
    {
        var loader = Singleton<JsonLoader>.instance;
        // A copy of the JSON cache, so the finally block can restore it whole and drop the four AI
        // files added here.
        var before = new Dictionary<string, string>(loader.LoadedJsonDatas);
        foreach (string name in new[] { "AI_BehaviorAi.json", "AI_AnnihilationAi.json", "AI_PassiveAi.json", "AI_Action.json" })
            loader.LoadedJsonDatas[name] = File.ReadAllText(Path.Combine(DataFolder(), name));
        CultureInfo culture = CultureInfo.CurrentCulture;
        bool binary = GameDefine.LowDataBinaryLoad;
        var ai = new AILowData();
        try
        {
            // de-DE writes one and a half as 1,5. A parser that follows the current culture would
            // misread the tables' fractional fields.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            // Forces the JSON path instead of the binary one.
            GameDefine.LowDataBinaryLoad = false;
            ai.LoadLowData();
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
            GameDefine.LowDataBinaryLoad = binary;
            loader.LoadedJsonDatas = before;
        }
        // The expected value is the first row's value01_f, parsed by System.Text.Json, which does
        // not depend on the culture. It is compared with what AILowData read under de-DE.
        var row = System.Text.Json.JsonDocument.Parse(File.ReadAllText(Path.Combine(DataFolder(), "AI_BehaviorAi.json"))).RootElement[0];
        Assert.Equal(row.GetProperty("value01_f").GetSingle(), ai.BehaviorAiInfoList[0].value01);
    }
}
