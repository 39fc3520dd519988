/*
 * Drives a battle trap from a table row passed to Setup, using the first boss unit as the source
 * of its damage. The trap type picks the mode. Type 1 waits for the first team-0 unit to enter the
 * trap's own trigger. Type 2 spawns one lasting effect whose colliders hurt on stay every reDelay.
 * Any other type spawns an effect every reDelay seconds, plays the animation, and removes the
 * effect after 5 seconds. Effect colliders get a ForwardTriggerEvent whose callback deals damage
 * equal to the target's MaxHp times the table damage (1000 × 0.1 = 100), plus an optional push.
 */
#pragma warning disable 618
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Vector3 = UnityEngine.Vector3;
using PathologicalGames;

public class TrapBase : MonoBehaviour
{
    private TrapColliderLink TrapLink;
    public bool Live = false;
    private TrapLowData.DataInfo TrapData = null;
    private Unit BossUnit = null;
    /// <summary>
    /// Set on the first qualifying entry and never cleared here, so a type 1 trap fires once.
    /// </summary>
    private bool OnTriggerCheck = false;

    void Start()
    {
        // Keeps the animation and its events running when the trap is off screen.
        this.animation.cullingType = AnimationCullingType.AlwaysAnimate;
    }

    public void Setup( TrapLowData.DataInfo data)
    {
        TrapData = data;
        // The first boss in the character manager. The damage callbacks skip hitting when it is
        // null or dead.
        BossUnit = G_GameInfo.CharacterMgr.allTypeDic[UnitType.Boss][0];
        // Animation events pass a sound id. It plays only when the leader is within 23 units on
        // the ground plane (heights zeroed) and the game has not ended.
        gameObject.AddComponent<AniEvent>().callBack = ( idx) => {
            if (G_GameInfo.PlayerController.Leader != null)
            {
                Vector3 playerPos = G_GameInfo.PlayerController.Leader.cachedTransform.position;
                Vector3 trapPos = this.transform.position;
                playerPos.y = trapPos.y = 0;

                float dis = Vector3.Distance(playerPos, trapPos);
                if (dis <= 23f)
                {
                    if (G_GameInfo._GameInfo != null && !G_GameInfo._GameInfo.isEnd)
                    {
                        SoundHelper.PlaySfxSound((uint)idx, 1.5f);
                    }
                }
            }
        };

        if (TrapData.trapType == 1)
        {

        }
        else if( TrapData.trapType == 2)
        {
            StartCoroutine(TrapEffectUpdate());
        }
        else
        {
            StartCoroutine(TrapAniUpdate());

        }
    }

    IEnumerator TrapAniUpdate()
    {
        // One WaitForSeconds object is reused for every cycle.
        WaitForSeconds wait = new WaitForSeconds(TrapData.reDelay);
        while (true)
        {
            // The animation plays inside the spawn callback. It still plays when the effect name
            // is 0, because the callback then receives null, but not when a named effect fails to
            // spawn, because SpawnEffect then does not call back.
            SpawnEffect( ( effect)=> { 
                this.animation.Play();

                if (effect == null)
                    return;

                SetTriggerEvent(effect, (targetunit, trigger) => {
                    if (targetunit.TeamID != 0)
                        return;

                    if (BossUnit == null || BossUnit.IsDie)
                        return;

                    if (CutSceneMgr.StartCheck)
                        return;

                    targetunit.TakeDamage(BossUnit, 1f, targetunit.CharInfo.MaxHp * TrapData.damage, eAttackType.Range);
                    if( TrapData.pushPower != 0)
                    {
                        targetunit.SetPush(TrapData.pushPower, gameObject, 2f);
                    }
                });


                StartCoroutine(DeleteEffect(effect));

            });

            yield return wait;
        }
    }

    IEnumerator DeleteEffect(GameObject effect)
    {
        // After 5 seconds, the null check uses Unity's destroyed-object comparison, so an effect
        // that was already destroyed is skipped.
        yield return new WaitForSeconds(5f);

        if(effect != null)
        {
            ClearEffect(effect);
        }
    }

    /// <summary>
    /// 트랩이 유지형태일 경우
    /// </summary>
    /// <returns></returns>
    IEnumerator TrapEffectUpdate()
    {
        // Spawns a single effect and ends a frame later; the stay colliders do the repeated
        // damage.
        SpawnEffect((effect) => {
            if (effect == null)
                return;

            SetTriggerEvent_Stay(effect, (targetunit, trigger) => {
                if (targetunit.TeamID != 0)
                    return;

                if (BossUnit == null || BossUnit.IsDie)
                    return;

                if (CutSceneMgr.StartCheck)
                    return;

                targetunit.TakeDamage(BossUnit, 1f, targetunit.CharInfo.MaxHp * TrapData.damage, eAttackType.Range);
                if (TrapData.pushPower != 0)
                {
                    targetunit.SetPush(TrapData.pushPower, gameObject, 2f);
                }
            });
        });
        yield return null;
    }


    void ClearEffect( GameObject effect)
    {
        // FxMaker effects despawn themselves, effects not spawned from the pool are destroyed, and
        // pooled ones go back to the pool.
        FxMakerPoolItem makerItem = effect.GetComponent<FxMakerPoolItem>();
        if (makerItem != null) // For Fxmaker Effect.
            makerItem.ManualDespawn();
        else if (!G_GameInfo.EffectPool.IsSpawned(effect.transform))
            Destroy(effect.gameObject);
        else
            G_GameInfo.EffectPool.Despawn(effect.transform, G_GameInfo.EffectPool.group);
    }


    void OnTriggerEnter(Collider other)
    {
        // Reacts only to the first team-0 unit, and only on a type 1 trap.
        if (OnTriggerCheck)
            return;

        if (TrapData.trapType != 1)
            return;

        Unit unit = other.GetComponent<Unit>();
        if (unit == null || unit.TeamID != 0)
            return;

        OnTriggerCheck = true;

        SpawnEffect((effect) => {
            this.animation.Play();

            if (effect != null)
            {
                SetTriggerEvent(effect, (targetunit, trigger) => {
                    if (targetunit.TeamID != 0)
                        return;

                    if (BossUnit == null || BossUnit.IsDie)
                        return;

                    if (CutSceneMgr.StartCheck)
                        return;

                    targetunit.TakeDamage(BossUnit, 1f, targetunit.CharInfo.MaxHp * TrapData.damage, eAttackType.Range);
                    if (TrapData.pushPower != 0)
                    {
                        targetunit.SetPush(TrapData.pushPower, gameObject, 2f);
                    }
                });
            }
        });

    }

    void SpawnEffect( Action<GameObject> CB)
    {
        // An effect name of 0 means no effect, and the callback runs at once with null.
        if( TrapData.trapEffect == "0")
        {
            CB(null);
            return;
        }

        G_GameInfo.SpawnEffect(TrapData.trapEffect, 1f, this.transform, this.transform, Vector3.one, (effect) =>
        {
            if (effect == null)
                return;

            CB(effect.gameObject);

            // The sound plays after the callback and uses the same 23-unit ground distance and
            // game-end checks as the animation event sound.
            if( TrapData.trapSound != 0)
            {
                Vector3 playerPos = G_GameInfo.PlayerController.Leader.cachedTransform.position;
                Vector3 trapPos = this.transform.position;
                playerPos.y = trapPos.y = 0;

                float dis = Vector3.Distance(playerPos, trapPos);
                if (dis <= 23f)
                {
                    if (G_GameInfo._GameInfo != null && !G_GameInfo._GameInfo.isEnd)
                    {
                        SoundHelper.PlaySfxSound(TrapData.trapSound, 1f);
                    }
                }
            }
        });

        GameObject dummyTarget = this.gameObject;
        // A secondary effect is attached to the first child transform named dummyName, or to the
        // trap itself when none matches. It requires both dummyName and dummyEffect to be
        // something other than 0.
        if (TrapData.dummyName != "0" && TrapData.dummyEffect != "0")
        {
            Transform[] transforms = this.gameObject.GetComponentsInChildren<Transform>();
            for( int i = 0; i < transforms.Length; ++i)
            {
                if( transforms[i].name == TrapData.dummyName)
                {
                    dummyTarget = transforms[i].gameObject;
                    break;
                }
            }

            G_GameInfo.SpawnEffect(TrapData.dummyEffect, 1f, dummyTarget.transform, dummyTarget.transform, Vector3.one, (effect) =>
            {

            });
        }
    }


    public void SetTriggerEvent(GameObject effect, Action<Unit, ForwardTriggerEvent> CB)
    {
        // Includes inactive children. Any existing forwarder is removed with Destroy, which takes
        // effect at frame end, and a new one is added. isTrigger is turned off and back on, so
        // each collider ends up as a trigger.
        Collider[] colliders = effect.GetComponentsInChildren<Collider>(true);
        for (int i = 0; i < colliders.Length; ++i)
        {
            ForwardTriggerEvent forwardTriggerEvent = colliders[i].gameObject.GetComponent<ForwardTriggerEvent>();
            if (forwardTriggerEvent != null)
                UnityEngine.Object.Destroy(forwardTriggerEvent);

            colliders[i].isTrigger = false;
            colliders[i].isTrigger = true;

            ForwardTriggerEvent forward = colliders[i].gameObject.AddComponent<ForwardTriggerEvent>();
            forward.TriggerEnter_Unit = CB;
        }
    }

    /// <summary>
    /// 트랩이 malloc(?) 된 상태중에 처리하는 유닛용 TriggerEvent, 딜레이를 할때 사용한다
    /// </summary>
    /// <param name="effect"></param>
    /// <param name="CB"></param>
    public void SetTriggerEvent_Stay(GameObject effect, Action<Unit, ForwardTriggerEvent> CB)
    {
        Collider[] colliders = effect.GetComponentsInChildren<Collider>(true);
        for (int i = 0; i < colliders.Length; ++i)
        {
            ForwardTriggerEvent forwardTriggerEvent = colliders[i].gameObject.GetComponent<ForwardTriggerEvent>();
            if (forwardTriggerEvent != null)
                UnityEngine.Object.Destroy(forwardTriggerEvent);

            colliders[i].isTrigger = false;
            colliders[i].isTrigger = true;

            ForwardTriggerEvent forward = colliders[i].gameObject.AddComponent<ForwardTriggerEvent>();
            // StayDelay takes reDelay, the same interval the other modes use between spawns.
            forward.StayDelay = TrapData.reDelay;
            forward.TriggerStay_Unit = CB;
        }
    }
}

/// <summary>
/// Holds public references to one start box collider and a list of damage box colliders.
/// </summary>
public class TrapColliderLink : MonoBehaviour
{
    public BoxCollider StartCollider;
    public List<BoxCollider> DamageCollider;
}
