/*
 * Runs a unit's idle behaviour: the idle clip loops on entry, and each CachedUpdate checks, in
 * order, stun, flying, auto-attacking a held target, a leader walking back to its last location,
 * and a helper returning to its parent unit.
 */
using UnityEngine;

public class IdleState : UnitStateBase
{
	public IdleState() { }

	public override void OnEnter( System.Action callback)
    {
        base.OnEnter( callback);

        parent.PlayAnim(eAnimName.Anim_idle, true, 0.08f);
    }

	public override void OnExit( System.Action callback)
    {
        base.OnExit( callback);
    }

    public override void CachedUpdate()
    {
        // Stun is checked before the base update so a stunned unit leaves this state at once.
        if (parent.IsStun)
        {
            parent.ChangeState(UnitState.Stun, false);
            return;
        }

        if (parent.CheckAndFlying(UnitState.Idle))
            return;

        base.CachedUpdate();

        if (-1 != parent.TargetID)
        {
            // Team 1 follows EnemyAutoMode and team 0 follows AutoMode; units on any other team
            // never auto-attack from here.
            if ((1 == parent.TeamID && G_GameInfo.GameInfo.EnemyAutoMode)
                || (0 == parent.TeamID && G_GameInfo.GameInfo.AutoMode))
            {
                if (parent.ChangeAttackState())
                    return;
            }
        }

        // The leader walks back only in auto mode, outside PVP, while no raid boss action is live
        // and it has no target.
        if (parent.IsLeader && G_GameInfo.GameInfo.AutoMode
            && GAME_MODE.PVP != G_GameInfo.GameMode
            && false == RaidBossAIBase.ActionLive
            && null == parent.GetTarget())
        {
            parent.GoToLastLocation();
        }

        // 파티원이고 고정타겟이 없다면, 그리고 리더와 거리가 있을떄 리더옆으로 복귀
        if (parent.IsHelper && -1 == parent.TargetID
            && 5f < Vector3.Distance(parent.HelperParnetUnit.transform.position, parent.transform.position))
        {
            // The destination is one unit behind the parent unit along its forward direction;
            // helpers more than 5 units away are sent there.
            parent.CalculatePath(parent.HelperParnetUnit.transform.position -
                parent.HelperParnetUnit.transform.forward * 1f
                , false);
            parent.ChangeState(UnitState.Move, false);
        }
    }
}
