// Stand-in for AudioToolkit's AudioObject: one play of an audio id until Stop.
public class AudioObject
{
	internal readonly string audioID;

	internal AudioObject(string audioID)
	{
		this.audioID = audioID;
	}

	public void Stop()
	{
		AudioController.Stopped(this);
	}
}
