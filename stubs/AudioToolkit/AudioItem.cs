// Stand-in for AudioToolkit's AudioItem and AudioCategory: a registered clip's settings and the named group it is added to.
using UnityEngine;

public class AudioItem
{
	public enum LoopMode
	{
		Off,
		On,
	}

	internal readonly AudioClip clip;
	public LoopMode Loop = LoopMode.Off;
	public bool DestroyOnLoad = true;

	internal AudioItem(AudioClip clip)
	{
		this.clip = clip;
	}
}

public class AudioCategory
{
	internal readonly string name;

	internal AudioCategory(string name)
	{
		this.name = name;
	}
}
