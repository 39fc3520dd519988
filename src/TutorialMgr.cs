using UnityEngine;

/// <summary>
/// Runs the guided tutorials. A tutorial is started by id, moves one step for each event sent
/// to it, and is recorded as done (per account, in PlayerPrefs) when its steps are over.
/// No tutorial step table ships with the game data, so a started tutorial has no steps and
/// ends at once.
/// </summary>
public class TutorialMgr : Immortal<TutorialMgr>
{
	// Actions the game reports to a running tutorial through the TUTORIAL_CALL event.
	public enum CallType
	{
		MANUAL_ATTACK,
	}

	public class TutorialData
	{
		public int TutorialId;
		public int StapIdx;
		public int StapCount;
	}

	public static bool TutorialActive = false;

	public TutorialData SelectTutorialData;

	static string DoneKey(int tutorialId)
	{
		return Immortal<NetData>.instance.Nickname + "_Tutorial_" + tutorialId;
	}

	// Whether the tutorial is done; complete records it as done first.
	public static bool TutorialCheck(int tutorialId, bool complete)
	{
		if (complete)
			PlayerPrefs.SetInt(DoneKey(tutorialId), 1);
		return PlayerPrefs.GetInt(DoneKey(tutorialId), 0) == 1;
	}

	public void StartTutorial(int tutorialId)
	{
		SelectTutorialData = new TutorialData();
		SelectTutorialData.TutorialId = tutorialId;
		SelectTutorialData.StapIdx = 0;
		SelectTutorialData.StapCount = 0;
		TutorialActive = true;

		CheckEnd();
	}

	void NextStap()
	{
		SelectTutorialData.StapIdx++;
		CheckEnd();
	}

	void CheckEnd()
	{
		if (SelectTutorialData.StapIdx < SelectTutorialData.StapCount)
			return;

		TutorialCheck(SelectTutorialData.TutorialId, true);
		TutorialActive = false;
		SelectTutorialData = null;
	}

	// Starts the tutorial of a newly opened content, if one is waiting; false when none is.
	public static bool ContentOpenTutorialCheck()
	{
		return false;
	}

	public static void SendEvent(int eventId)
	{
		if (TutorialActive)
			instance.NextStap();
	}

	public static void SendEvent(string eventName)
	{
		if (TutorialActive)
			instance.NextStap();
	}
}
