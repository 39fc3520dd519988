using UnityEngine;

/// <summary>
/// A pass-through state: a game state sets NextAction when it is entered, and sending that game's
/// play action again from inside it comes here and is sent on, so the game starts over.
/// </summary>
public class GameReadyState : SceneStateBase
{
	public static _ACTION NextAction;

	public override void OnEnter(System.Action callback)
	{
		base.OnEnter(callback);

		Immortal<SceneManager>.instance.ActionEvent(NextAction);
	}
}
