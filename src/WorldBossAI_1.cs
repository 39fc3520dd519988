/*
 * Drives a world boss's attacks. SetPatternData registers three patterns, and SetGameData loads
 * pattern values, pooled effects, animation clips, sounds and five hidden helper NPCs.
 * RePlayUpdate counts each pattern's timer down; when it expires, it runs the pattern's callback
 * or queues it, and ActivePattern or ActiveRandomPattern then starts a coroutine. Each coroutine
 * sets ActionLive, puts the boss in the event state, plays an animation and spawns effects, then
 * clears ActionLive and returns the boss to Idle. Lightning strikes run as separate coroutines and
 * can outlast the pattern that started them.
 */
using System.Collections;
using UnityEngine;

public class WorldBossAI_1 : RaidBossAIBase
{
    /// <summary>
    /// Row 8010101 of the world boss pattern table. Its value2, value3 and value4 multiply the
    /// boss's Atk for the lightning, area and barrage damage.
    /// </summary>
    private WorldBossLowData.PatternValueInfo _PatternValueInfo;
    /// <summary>
    /// Helpers spawned hidden in SetGameData. Each summon reveals the first one and removes it from
    /// the list, so there are at most five summons.
    /// </summary>
    private System.Collections.Generic.List<Unit> SpawnUnits = new System.Collections.Generic.List<Unit>();

    /// <summary>
    /// Index 0 is used by the summon, 1 by the lightning cast, 2 by the area attack, and 3 and 4 by
    /// the start and end of the barrage.
    /// </summary>
    private string[] AniNames = new string[]
    {
        "zeus_pt_01",
        "zeus_pt_02",
        "zeus_pt_03",
        "zeus_pt_04",
        "zeus_pt_05"
    };

    public override void SetPatternData()
    {
        // Call indexes 1 and 2 go to ActivePattern and index 3 to ActiveRandomPattern. The other
        // arguments are passed as they stand.
        AddPattern(new PatternData(1.0f, false, true, 15.0f, ActivePattern, 1));
        AddPattern(new PatternData(1.0f, false, true, 50.0f, ActivePattern, 2));
        AddPattern(new PatternData(1.0f, false, true, 30.0f, ActiveRandomPattern, 3));
    }

    public override void SetGameData()
    {
        _PatternValueInfo = LowDataMgr.GetWorldBossPatternData(8010101);


        // The effect pool is pre-filled: 10 copies of Fx_zeus_pt_02_02, 6 each of Fx_zeus_pt_03
        // and Fx_zeus_pt_03_01, and 1 of each other effect.
        G_GameInfo._GameInfo.FillSpawnPool(G_GameInfo._GameInfo.effectPool, "Fx_zeus_pt_01", 1);
        G_GameInfo._GameInfo.FillSpawnPool(G_GameInfo._GameInfo.effectPool, "Fx_zeus_pt_01_01", 1);
        G_GameInfo._GameInfo.FillSpawnPool(G_GameInfo._GameInfo.effectPool, "Fx_zeus_pt_02", 1);
        G_GameInfo._GameInfo.FillSpawnPool(G_GameInfo._GameInfo.effectPool, "Fx_zeus_pt_02_01", 1);
        G_GameInfo._GameInfo.FillSpawnPool(G_GameInfo._GameInfo.effectPool, "Fx_zeus_pt_02_02", 10);
        G_GameInfo._GameInfo.FillSpawnPool(G_GameInfo._GameInfo.effectPool, "Fx_zeus_pt_03", 6);
        G_GameInfo._GameInfo.FillSpawnPool(G_GameInfo._GameInfo.effectPool, "Fx_zeus_pt_03_01", 6);
        G_GameInfo._GameInfo.FillSpawnPool(G_GameInfo._GameInfo.effectPool, "Fx_zeus_pt_03_02", 1);
        G_GameInfo._GameInfo.FillSpawnPool(G_GameInfo._GameInfo.effectPool, "Fx_zeus_pt_04", 1);
        G_GameInfo._GameInfo.FillSpawnPool(G_GameInfo._GameInfo.effectPool, "Fx_zeus_pt_05", 1);

        AssetbundleLoader.AddAnimationClip(RaidBoss.Animator.Animation, AniNames);
        // Spawns five 8010102 NPCs at the origin and deactivates each one at once, so a summon
        // only has to reveal one.
        for(int i = 0; i < 5; ++i)
        {
            SpawnUnits.Add(G_GameInfo.GameInfo.SpawnNpc(8010102, eTeamType.Team2, 0, Vector3.zero).GetComponent<Unit>());
            SpawnUnits[i].gameObject.SetActive(false);
        }

        SoundHelper.SetSoundLoad(30001);
        SoundHelper.SetSoundLoad(30002);
        SoundHelper.SetSoundLoad(30003);
        SoundHelper.SetSoundLoad(30004);
        SoundHelper.SetSoundLoad(30005);
        SoundHelper.SetSoundLoad(30006);
        SoundHelper.SetSoundLoad(30007);
    }

    public override void ActivePattern(PatternData _PatternData)
    {
        base.ActivePattern(_PatternData);

        // Index 1 starts the lightning cast. Index 2 starts a summon only while a hidden helper
        // remains, so after five summons that pattern does nothing.
        if (_PatternData.CallIdx == 1)
            StartCoroutine(PattenUpdate_1());
        else if (_PatternData.CallIdx == 2 && SpawnUnits.Count > 0)
            StartCoroutine(PattenUpdate_2());
    }

    public override IEnumerator RePlayUpdate()
    {
        while (true)
        {
            yield return null;

            // Timers freeze completely while a pattern is running, while the leader is missing, or
            // after the game has ended. An expired timer is reset to its saved value; patterns
            // flagged BossStatusCheck go into ActiveQueue instead of running at once.
            if (0 < RePlayLists.Count)
            {
                if (ActionLive)
                    continue;
                if (G_GameInfo.PlayerController.Leader == null)
                    continue;
                if (G_GameInfo._GameInfo.isEnd)
                    continue;
                for (int i = 0; i < RePlayLists.Count; ++i)
                {
                    RePlayLists[i].TimeValue -= Time.deltaTime;
                    if (RePlayLists[i].TimeValue <= 0.0f)
                    {
                        RePlayLists[i].TimeValue = RePlayLists[i].SaveTimeValue;
                        if (RePlayLists[i].BossStatusCheck)
                            ActiveQueue.Enqueue(RePlayLists[i]);
                        else
                            RePlayLists[i].CB(RePlayLists[i]);
                    }
                }
            }
        }
    }

    private IEnumerator PattenUpdate_1()
    {
         // ActionLive blocks the timers only for the 1.8 s cast. The lightning it starts keeps
         // striking on its own after the boss is back in Idle.
         ActionLive = true;

        RaidBoss.ChangeState(UnitState.Evnet, true);
        RaidBoss.Animator.Animation.CrossFade(AniNames[1], 0.5f);

        yield return new WaitForSeconds(1.8f);

        StartCoroutine(CreateLightning(_PatternValueInfo.value2));

        ActionLive = false;
        RaidBoss.ChangeState(UnitState.Idle, true);
    }

    /// <summary>
    /// Picks a NavMesh point near the leader and shows a warning effect. After 1.5 s it adds a
    /// strike effect, and 0.5 s later it removes the warning and starts the damage cycle, which
    /// repeats until loopcount runs out. With the default 99999, one started lightning keeps
    /// repeating its damage cycle.
    /// </summary>
    private IEnumerator CreateLightning(float dam, int loopcount = 99999)
    {
        // The centre is read once, so later strikes stay where the leader stood when the coroutine
        // started.
        Vector3 CenterPos = G_GameInfo.PlayerController.Leader.transform.position;
        NavMeshHit hit;

        while (true)
        {
            // The offset is (3, 0, 3) plus a random point within 8, flattened to the ground and
            // sampled within 15. Sampling repeats until every coordinate is finite, which is how a
            // failed sample shows up.
            Vector3 randomDir = Vector3.one * 3 + (UnityEngine.Random.insideUnitSphere * 8);
            randomDir.y = 0;
            NavMesh.SamplePosition(randomDir + CenterPos, out hit, 15, 1);

            if (float.IsInfinity(hit.position.x))
                continue;
            if (float.IsInfinity(hit.position.y))
                continue;
            if (float.IsInfinity(hit.position.z))
                continue;
            break;
        }

        GameObject Effect_1 = null;
        SpawnEffect("Fx_zeus_pt_02", null, null, delegate(Transform effect)
        {
            effect.transform.position = hit.position;
            Effect_1 = effect.gameObject;
        });

        yield return new WaitForSeconds(1.5f);
        
        GameObject Effect_2 = null;
        SpawnEffect("Fx_zeus_pt_02_01", null, null, delegate(Transform effect)
        {
            effect.transform.position = hit.position;
            Effect_2 = effect.gameObject;
            SoundHelper.PlaySfxSound(30006);
        });

        yield return new WaitForSeconds(0.5f);

        if (Effect_1 != null)
            UseEffectClear(Effect_1);

        GameObject EffectObj;
        while (true)
        {
            EffectObj = null;
            // Each cycle spawns a fresh effect and waits 5.5 s. If the effect spawned, it calls
            // AllPlayerTakeDamage with Atk times dam and 6.3, then clears the effect 1.5 s later,
            // so a full cycle takes 7 s.
            SpawnEffect("Fx_zeus_pt_02_02", null, null, delegate(Transform effect)
            {
                effect.transform.position = hit.position;
                EffectObj = effect.gameObject;
                SoundHelper.PlaySfxSound(30007);
            });

            yield return new WaitForSeconds(5.5f);

            if (EffectObj != null)
            {
                AllPlayerTakeDamage(RaidBoss.CharInfo.Atk * dam, EffectObj, 6.3f);
                yield return new WaitForSeconds(1.5f);
                UseEffectClear(EffectObj);
            }

            --loopcount;
            if (loopcount <= 0)
                break;
        }

        if (Effect_2 != null)
            UseEffectClear(Effect_2);
    }

    private IEnumerator PattenUpdate_2()
    {
        // Shows a HUD message and pulls the camera out to 36. After 1.6 s it samples a point
        // within 8 of the boss, offset by (5, 0, 5) plus a random point within 5.
        Singleton<EventListner>.instance.TriggerEvent("HUD_RAIDMSG", "제우스가 허큘리스를 소환합니다");
         ActionLive = true;

        RaidBoss.ChangeState(UnitState.Evnet, true);
        RaidBoss.Animator.Animation.CrossFade(AniNames[0], 0.5f);

        Immortal<CameraManager>.instance.RtsCamera.Distance = 36.0f;

        yield return new WaitForSeconds(1.6f);

        Vector3 CenterPos = RaidBoss.transform.position;
        NavMeshHit hit;

        while (true)
        {
            Vector3 randomDir = Vector3.one * 5 + (UnityEngine.Random.insideUnitSphere * 5);
            randomDir.y = 0;
            NavMesh.SamplePosition(randomDir + CenterPos, out hit, 8, 1);

            if (float.IsInfinity(hit.position.x))
                continue;
            if (float.IsInfinity(hit.position.y))
                continue;
            if (float.IsInfinity(hit.position.z))
                continue;
            break;
        }

        // The helper is activated with its model hidden, then moved, resized, given its skill data
        // and set up with a Skill_AI. Two frames pass before the summon effect reveals it.
        SpawnUnits[0].gameObject.SetActive(true);
        SpawnUnits[0].Model.Main.SetActive(false);
        SpawnUnits[0].transform.position = hit.position;
        SpawnUnits[0].ReComputeComponents(new Vector3(SpawnUnits[0].Radius, SpawnUnits[0].Height, SpawnUnits[0].Radius));
        SpawnUnits[0].SkillCtlr.SetSkillData();
        SpawnUnits[0].skill_AI = gameObject.AddComponent<Skill_AI>();
        SpawnUnits[0].skill_AI.Setup(SpawnUnits[0]);

        yield return null;
        yield return null;

        SpawnEffect("Fx_zeus_pt_01_01", null, null, delegate(Transform effect)
        {
            effect.transform.position = SpawnUnits[0].transform.position;
            SpawnUnits[0].Model.Main.SetActive(true);
            SpawnUnits[0].StaticState(false, 0.1f);
            // The helper leaves the list only here, inside the effect callback. ActivePattern's
            // count check relies on this removal to stop summons.
            SpawnUnits.RemoveAt(0);
        });

        yield return new WaitForSeconds(1.0f);

        ActionLive = false;
        RaidBoss.ChangeState(UnitState.Idle, true);

        Immortal<CameraManager>.instance.RtsCamera.Distance = G_GameInfo._GameInfo.CameraDisValue;
        yield return null;
    }

    public override void ActiveRandomPattern(PatternData _PatternData)
    {
        base.ActiveRandomPattern(_PatternData);

        // Random.Range(0, 3) returns 0, 1 or 2, so the barrage runs about one time in three and
        // the area attack the other two.
        if (Random.Range(0, 3) == 0)
            StartCoroutine(PattenUpdate_4());
        else
            StartCoroutine(PattenUpdate_3());
    }

    private IEnumerator PattenUpdate_3()
    {
        Singleton<EventListner>.instance.TriggerEvent("HUD_RAIDMSG", "전체 공격을 시전합니다. 보호지역으로 이동하세요");
         // NotTargeting and ActionLive are both set for the whole area attack and cleared together
         // at the end.
         ActionLive = NotTargeting = true;
        
        RaidBoss.ChangeState(UnitState.Evnet, true);
        RaidBoss.Animator.Animation.CrossFade(AniNames[2], 0.5f);

        Immortal<CameraManager>.instance.RtsCamera.Distance = 42;

        SpawnEffect("Fx_zeus_pt_03", null, null, delegate(Transform effect)
        {
            effect.transform.position = RaidBoss.transform.position;
        });
        // The safe zone is sampled within 30 of (-130, 0, 0), offset by (10, 0, 10) plus a random
        // point within 20.
        Vector3 center = new Vector3(-130, 0,0);
        NavMeshHit hit;

        while (true)
        {
            Vector3 randomDir = Vector3.one * 10 + (UnityEngine.Random.insideUnitSphere * 20);
            randomDir.y = 0;
            NavMesh.SamplePosition(randomDir + center, out hit, 30, 1);

            if (float.IsInfinity(hit.position.x))
                continue;
            if (float.IsInfinity(hit.position.y))
                continue;
            if (float.IsInfinity(hit.position.z))
                continue;
            break;
        }

        GameObject ShieldEffect = null;
        SpawnEffect("Fx_zeus_pt_03_02", null, null, delegate(Transform effect)
        {
            effect.transform.position = hit.position;
            ShieldEffect = effect.gameObject;
        });

        yield return new WaitForSeconds(4.6f);

        SpawnEffect("Fx_zeus_pt_03_01", null, null, delegate(Transform effect)
        {
            effect.transform.position = RaidBoss.transform.position;
        });


        // After 4.6 s, every living Team1 unit farther than 7.3 from the safe zone takes Atk times
        // value3, or 1.9 times that while in the Evasion state. For example, Atk 1000 and value3 2
        // give 2000, or 3800 while evading. If the zone effect never spawned, nobody is hit.
        if (ShieldEffect != null)
        {
            System.Collections.Generic.List<Unit> lists = G_GameInfo.CharacterMgr.AliveList(eTeamType.Team1);
            float dam = RaidBoss.CharInfo.Atk;

            for(int i = 0; i < lists.Count; ++i)
            {
                if (Vector3.Distance(lists[i].transform.position, ShieldEffect.transform.position) > 7.3f)
                {
                    if (lists[i].CurrentState == UnitState.Evasion)
                        PlayerTakeDamage(lists[i], dam * _PatternValueInfo.value3 * 1.9f);
                    else
                        PlayerTakeDamage(lists[i], dam * _PatternValueInfo.value3);
                }
            }
        }

        yield return new WaitForSeconds(0.5f);

        if (ShieldEffect != null)
            UseEffectClear(ShieldEffect);

        NotTargeting = ActionLive = false;

        RaidBoss.ChangeState(UnitState.Idle, true);
        Immortal<CameraManager>.instance.RtsCamera.Distance = G_GameInfo._GameInfo.CameraDisValue;
        yield return null;
    }
    private IEnumerator PattenUpdate_4()
    {
         ActionLive = true;
        RaidBoss.ChangeState(UnitState.Evnet, true);

        Immortal<CameraManager>.instance.RtsCamera.Distance = 42;

        RaidBoss.Animator.Animation.CrossFade(AniNames[3], 0.5f);

        yield return new WaitForSeconds(1.5f);

        // Starts eight single-cycle lightnings 0.5 s apart, each centred on wherever the leader is
        // when it starts and dealing Atk times value4. Each one's damage comes about 7.5 s after
        // it starts, well after the boss returns to Idle 1.5 s after the last start.
        for(int i = 0; i < 8; ++i)
       {
           StartCoroutine(CreateLightning(_PatternValueInfo.value4,1));
           yield return new WaitForSeconds(0.5f);
       }

        RaidBoss.Animator.Animation.CrossFade(AniNames[4], 0.5f);

        yield return new WaitForSeconds(1.0f);

        ActionLive = false;
        RaidBoss.ChangeState(UnitState.Idle, true);

        // Restores the camera distance from the game's CameraDisValue, which pattern 4 had set to
        // 42.
        Immortal<CameraManager>.instance.RtsCamera.Distance = G_GameInfo._GameInfo.CameraDisValue;
    }
}
