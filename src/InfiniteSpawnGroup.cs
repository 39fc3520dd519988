/*
 * Turns a wiped-out spawn group into a request for the next wave. A Dead event checks every unit
 * registered under groupNo, and if all are dead it calls OnEvent again with AllDead, which sends
 * NextWave to the game info object. SpawnNpcs re-enables the component and runs Execute to spawn
 * again.
 */
using System.Collections.Generic;
using UnityEngine;

public class InfiniteSpawnGroup : SpawnGroup
{
    public override void Init(GameObject _mainAgent, bool preload = false)
    {
        Ready(null);
        mainAgent = _mainAgent;
    }

    protected override void OnEvent(object obj)
    {
        SpawnEventArgs e = obj as SpawnEventArgs;
        if (e == null)
            return;
        switch (e.eventType)
        {
            case eEvent.Dead:
                if (G_GameInfo.CharacterMgr.unitGroupDic.ContainsKey(groupNo))
                {
                    List<Unit> units = G_GameInfo.CharacterMgr.unitGroupDic[groupNo];
                    // TrueForAll returns true for an empty list, so a registered group with no
                    // units also counts as all dead.
                    bool allDead = units.TrueForAll(unit => unit.CharInfo.IsDead);
                    if (allDead)
                    {
                        OnEvent(new SpawnEventArgs()
                        {
                            sender = this,
                            eventType = eEvent.AllDead
                        });
                    }
                }
                break;

            case eEvent.AllDead:
                if (null != G_GameInfo.GameInfo)
                    G_GameInfo.GameInfo.SendMessage("NextWave", SendMessageOptions.RequireReceiver);
                break;
        }
    }

    public void SpawnNpcs()
    {
        enabled = true;
        Execute();
    }
}
