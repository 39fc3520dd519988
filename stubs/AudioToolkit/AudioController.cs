// Stand-in for AudioToolkit's AudioController: registers clips by audio id in categories; nothing is heard, plays are tracked as AudioObjects; the music's start and stop are printed.
using System.Collections.Generic;
using UnityEngine;

public static class AudioController
{
	static readonly Dictionary<string, AudioCategory> categories = new Dictionary<string, AudioCategory>();
	static readonly Dictionary<string, AudioItem> items = new Dictionary<string, AudioItem>();
	static readonly List<AudioObject> playing = new List<AudioObject>();
	static AudioObject music;

	public static AudioCategory NewCategory(string categoryName)
	{
		AudioCategory category;
		if (!categories.TryGetValue(categoryName, out category)) categories[categoryName] = category = new AudioCategory();
		return category;
	}

	public static void AddToCategory(AudioCategory category, AudioClip audioClip, string audioID)
	{
		// The category and clip are ignored here, while AudioToolkit stores the clip in a new item
		// of that category.
		items[audioID] = new AudioItem();
	}

	public static AudioItem GetAudioItem(string audioID)
	{
		AudioItem item;
		return items.TryGetValue(audioID, out item) ? item : null;
	}

	public static bool IsValidAudioID(string audioID)
	{
		return items.ContainsKey(audioID);
	}

	/// <summary>
	/// volume is ignored in this stub, which only records the play.
	/// </summary>
	public static AudioObject Play(string audioID, float volume)
	{
		AudioItem item = GetAudioItem(audioID);
		if (item == null) return null;
		var audioObject = new AudioObject(audioID);
		playing.Add(audioObject);
		return audioObject;
	}

	public static AudioObject CustomPlay(string audioID, float volume)
	{
		return Play(audioID, volume);
	}

	public static void PlayMusic(string audioID)
	{
		if (music != null) music.Stop();
		music = Play(audioID, 1f);
		if (music != null) System.Console.WriteLine("audio: music " + audioID + " plays");
	}

	public static void Stop(string audioID)
	{
		foreach (AudioObject audioObject in playing.ToArray())
		{
			if (audioObject.audioID == audioID) audioObject.Stop();
		}
	}

	public static void StopAll()
	{
		foreach (AudioObject audioObject in playing.ToArray()) audioObject.Stop();
	}

	internal static void Stopped(AudioObject audioObject)
	{
		playing.Remove(audioObject);
		if (music == audioObject) { music = null; System.Console.WriteLine("audio: music " + audioObject.audioID + " stops"); }
	}
}
