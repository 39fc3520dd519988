using UnityEngine;

/// <summary>
/// Plays a unit's clips by eAnimName. The clip names come from the unit's animation rows (indexed
/// by eAnimName, see UnitDataFactory); without a row the enum name is the clip name.
/// </summary>
public class UnitAnimator
{
	public Animation Animation;

	private ResourceLowData.AniInfo[] aniDatas;

	// Without an animation given, the owner's (or its children's) is used.
	public void Init(GameObject owner, Animation animation, ResourceLowData.AniInfo[] aniDatas)
	{
		Animation = animation != null ? animation : owner.GetComponentInChildren<Animation>();
		this.aniDatas = aniDatas;
	}

	public ResourceLowData.AniInfo GetAniData(eAnimName anim)
	{
		int idx = (int)anim;
		if (aniDatas == null || idx < 0 || idx >= aniDatas.Length)
			return null;
		return aniDatas[idx];
	}

	public string GetAnimName(eAnimName anim)
	{
		ResourceLowData.AniInfo info = GetAniData(anim);
		return info != null ? info.aniName : anim.ToString();
	}

	public float GetAnimLength(eAnimName anim)
	{
		if (Animation == null)
			return 0f;

		AnimationState state = Animation[GetAnimName(anim)];
		if (state == null || state.speed == 0f)
			return 0f;
		return state.length / state.speed;
	}

	// Starts the clip unless it is already playing (restart plays it again); immediate skips the fade.
	public void PlayAnim(eAnimName anim, bool loop, float fadeTime, bool restart, bool queued, bool immediate)
	{
		if (Animation == null)
			return;

		string name = GetAnimName(anim);
		if (!restart && Animation.IsPlaying(name))
			return;

		if (immediate)
			Animation.Play(name);
		else
			Animation.CrossFade(name, fadeTime);
	}
}
