using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The battle HUD of the training and friend pvp modes: the player's living units, which the camera
/// follows, and the dodge cool time, which stops once the game ends.
/// </summary>
public class PvpGamePanel : UIBasePanel
{
	// Seconds since the last dodge; the dodge is ready at EvasionMaxTime.
	public float EvasionTime;
	private float EvasionMaxTime;

	private List<Unit> MyUnitList = new List<Unit>();
	private bool isGameEnd;

	public override void Init()
	{
		base.Init();

		// The config value is in milliseconds; the dodge is ready from the start.
		EvasionTime = EvasionMaxTime = LowDataMgr.GetConfigValue("Unit_Dodge_CoolTime") / 1000f;

		PlayerController owner = G_GameInfo.GameInfo.FindOwnerPlayerController();
		if (owner != null)
			MyUnitList.AddRange(owner.Units);
	}

	void Update()
	{
		if (!isGameEnd && EvasionTime < EvasionMaxTime)
			EvasionTime = System.Math.Min(EvasionMaxTime, EvasionTime + Time.deltaTime);
	}

	public bool OnEvasionCheck()
	{
		return !isGameEnd && EvasionTime >= EvasionMaxTime;
	}

	// Takes a dead unit off the HUD; when the camera followed it, it follows the next living unit.
	public void DeleteUnit(Unit unit)
	{
		MyUnitList.Remove(unit);

		RtsCamera cam = Immortal<CameraManager>.instance.RtsCamera;
		if (cam == null || cam._followTarget != unit.transform)
			return;

		for (int i = 0; i < MyUnitList.Count; i++)
		{
			if (MyUnitList[i] != null && !MyUnitList[i].IsDie)
			{
				Immortal<CameraManager>.instance.Follow(MyUnitList[i].transform, false);
				break;
			}
		}
	}

	public void GameEnd()
	{
		isGameEnd = true;
	}
}
