using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Skills and buffs in a stage: the units use their skills (SkillTables rows) by themselves, the skills' abilities
// hit or buff the units they reach, and the buffs change stats, stun, tick and show on the HUD.
[Collection("engine")]
public class SkillTests
{
    static Transform LeaderBuff(string icon)
    {
        GameObject hud = UIMgr.GetUI("InGame/InGameHUDPanel");
        return hud != null ? hud.transform.Find("PartyInfo/Leader/BuffListPanel/" + icon) : null;
    }

    [Fact]
    public void UnitsUseTheirSkillsInAStageAndTheAttackBuffShowsOnTheHud()
    {
        Town.Enter();
        Town.Click("VillagePanel", "VillageMenu/BattleBtn");
        Town.Click("MapSelectPanel", "MainPanel/MapList/Grid/Map1");
        Town.Click("Stage/SelStagePanel", "Grid/Stage101");
        Town.Click("Ready/ReadyPanel", "CharList/UnitList/ScrollView/Grid/UnitkeepInvenContent0");
        Town.Click("Ready/ReadyPanel", "CharList/UnitList/ScrollView/Grid/UnitkeepInvenContent1");
        Town.Click("Ready/ReadyPanel", "SingleStartBtn");
        Town.Click("Friend/FriendTakePanel", "NoFriendBtn", 1);
        Assert.True(PlayerLoop.RunUntil(() => G_GameInfo.GameInfo != null && G_GameInfo.GameInfo.GameLive, 600));
        List<Pc> units = G_GameInfo.PlayerController.Units;
        Pc crier = units.Find(pc => pc.syncData.LowID == 620);

        // The battle cry (its party's attack up for 8 s) is used by itself and starts its 12 s cool time.
        Assert.True(PlayerLoop.RunUntil(() => LeaderBuff("Buff_AttackUp") != null, 600));
        Assert.True(crier.SkillCtlr.SkillList[0].CoolTime > 0f);
        Assert.Equal(0.3f, G_GameInfo.PlayerController.Leader.CharInfo.GetBuffValue(BuffType.Attack));
        Assert.Equal("8", LeaderBuff("Buff_AttackUp").Find("Time").GetComponent<UILabel>().text);

        Assert.True(PlayerLoop.RunUntil(Town.ResultShown, 6000));
        Town.Click("StageStarViewPanel", "TownBtn", 1);
        Town.Enter();
    }

    [Fact]
    public void AbilitiesReachTheirTargetsAndBuffsStackTickStunAndPierce()
    {
        Town.Enter();
        DataManager.SetEquipedUnit(GAME_MODE.SINGLE, 0, 1);
        FriendTakePanel.StartGame(ReadyPanel.eReadyState.Single, 101, string.Empty, new List<uint>());
        Assert.True(PlayerLoop.RunUntil(() => G_GameInfo.GameInfo != null && G_GameInfo.GameInfo.GameLive, 600));
        SingleGameInfo game = (SingleGameInfo)G_GameInfo.GameInfo;
        Pc pc = game.FindOwnerPlayerController().Units[0];
        Npc[] foes = new Npc[3];
        for (int i = 0; i < foes.Length; i++)
            foes[i] = game.SpawnNpc(9001, eTeamType.Team2, 0, new Vector3(60f + i * 1.2f, 0f, 60f)).GetComponent<Npc>();

        // The cleave reaches the two foes nearest its target within 3, each for 1.5 times the attack after defence.
        SkillTablesLowData.AbilityInfo cleave = LowDataMgr.GetSkillAbilities(610, 1)[0];
        Assert.Equal(new[] { foes[0], foes[1] }, SkillState.FindTargets(pc, cleave, foes[0]));
        int hit = GK_DamageCalculator.CalcDamage(pc, foes[1], pc.CharInfo.Atk * 1.5f, false, eAttackType.Range);
        SkillState.ApplyAbility(pc, cleave, foes[0]);
        Assert.Equal(300 - hit, foes[1].hp);
        Assert.Equal(300, foes[2].hp);

        // Attack up raises the attack; one of its row at a time, while poison holds two.
        float atk = pc.CharInfo.Atk;
        pc.AddBuff(LowDataMgr.GetSkillBuff(1), pc);
        pc.AddBuff(LowDataMgr.GetSkillBuff(1), pc);
        Assert.Single(pc.CharInfo.Buffs);
        Assert.True(pc.CharInfo.Atk > atk);
        for (int i = 0; i < 3; i++)
            foes[2].AddBuff(LowDataMgr.GetSkillBuff(3), pc);
        Assert.Equal(2, foes[2].CharInfo.Buffs.Count);

        // Poison ticks each second for a fifth of the caster's attack per buff, then runs out.
        int hp = foes[2].hp;
        PlayerLoop.RunUntil(() => foes[2].hp < hp, 100);
        Assert.Equal(hp - 2 * Mathf.CeilToInt(pc.CharInfo.Atk * 0.2f), foes[2].hp);
        Assert.True(PlayerLoop.RunUntil(() => foes[2].CharInfo.Buffs.Count == 0, 300));

        // A stun holds the unit in its stun state for its 2 s, then it acts again.
        foes[0].AddBuff(LowDataMgr.GetSkillBuff(4), pc);
        Assert.True(PlayerLoop.RunUntil(() => foes[0].CurrentState == UnitState.Stun, 10));
        Assert.False(foes[0].SetEvasion());
        Assert.True(PlayerLoop.RunUntil(() => !foes[0].IsStun, 200));
        PlayerLoop.RunFrames(2);
        Assert.NotEqual(UnitState.Stun, foes[0].CurrentState);

        // The AI uses a skill that needs its target only once the target is within the action's range.
        pc.SkillCtlr.ResetSkill();
        pc.SetTarget(foes[1].GetInstanceID());
        PlayerLoop.RunFrames(2);
        Assert.True(pc.SkillCtlr.IsAbleSkill(0));
        pc.cachedTransform.position = foes[1].cachedTransform.position + new Vector3(0f, 0f, -1.5f);
        Assert.True(PlayerLoop.RunUntil(() => !pc.SkillCtlr.IsAbleSkill(0), 5));

        // An ignore-defence buff makes the damage rule skip the target's defence; a fallen unit loses its buffs.
        pc.AddBuff(new SkillTablesLowData.BuffInfo { Indx = 99, buffType = (byte)BuffType.IgnoreDef, factorRate = 1f, durationTime = 5f }, pc);
        Assert.Equal(100, GK_DamageCalculator.CalcDamage(pc, foes[1], 100f, false, eAttackType.Range));
        pc.TakeDamage(foes[1], 1f, 100000f, eAttackType.Range);
        Assert.Empty(pc.CharInfo.Buffs);

        game.ForcedGameEnd();
        Assert.True(PlayerLoop.RunUntil(Town.ResultShown, 600));
        Town.Click("StageStarViewPanel", "TownBtn", 1);
        Town.Enter();
    }
}
