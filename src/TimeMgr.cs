using System;
using UnityEngine;

/// <summary>
/// Server clock: every reply carries the server time (Unix seconds) and SetTime keeps it; between
/// replies the clock runs on with the local real time.
/// </summary>
public class TimeMgr : Immortal<TimeMgr>
{
	private double serverTime;
	private float setAt;

	public void SetTime(double time)
	{
		serverTime = time;
		setAt = Time.realtimeSinceStartup;
	}

	// Server now in Unix seconds.
	public ulong RealTime
	{
		get { return (ulong)(serverTime + (Time.realtimeSinceStartup - setAt)); }
	}

	// Server now in Korean time (see UIMgr.UnixTimeToDateTime).
	public DateTime GetNowDateTime()
	{
		return UIMgr.UnixTimeToDateTime(RealTime);
	}

	// Game time of the last frame; stops while the game is paused (timeScale 0).
	public float DeltaTime()
	{
		return Time.deltaTime;
	}
}
