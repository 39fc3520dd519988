/*
 * Plays a prop's death. Entry plays the die clip once, forces Hp to 0 and schedules an end time.
 * CachedUpdate switches to Dead after that time, and OnExit stops and disables a usable
 * NavMeshAgent.
 */
using UnityEngine;

public class Prop_DyingState : UnitStateBase
{
    private float endTime = 0.0f;

    public Prop_DyingState() { }

    public override void OnEnter( System.Action callback)
    {
        base.OnEnter( callback);

        // 죽는 모션의 길이 만큼만 돌린다.
        // 진짜 죽인다.
        parent.PlayAnim( eAnimName.Anim_die, false, 0.1f, false);
        parent.CharInfo.Hp = 0;
        // Adds 0.5 seconds beyond the die clip's length before switching to Dead.
        endTime = Time.time + parent.Animator.GetAnimLength(eAnimName.Anim_die) + 0.5f;
    }

    public override void OnExit( System.Action callback)
    {
        // 네비게이션 액션 멈춤.
        if (parent.UsableNavAgent)
        {
            parent.GetComponent<NavMeshAgent>().Stop();
            parent.GetComponent<NavMeshAgent>().enabled = false;
        }

        base.OnExit( callback);
    }

    public override void CachedUpdate()
    {
        if (endTime < Time.time)
        {
            // 무조건 끝남.
            parent.ChangeState(UnitState.Dead);
        }
    }
}
