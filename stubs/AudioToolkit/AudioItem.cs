// Stand-in for AudioToolkit's AudioItem and AudioCategory: a registered clip's settings and the named group it is added to.
public class AudioItem
{
	public enum LoopMode
	{
		Off,
		On,
	}

	public LoopMode Loop = LoopMode.Off;
	public bool DestroyOnLoad = true;

	internal AudioItem() { }
}

public class AudioCategory
{
	internal AudioCategory() { }
}
