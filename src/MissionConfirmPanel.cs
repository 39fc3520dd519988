using UnityEngine;

/// <summary>
/// Confirmation over the mission list (view UI/Mission/MissionConfirmPanel). OK closes it,
/// refreshes the mission row it was opened for and runs the level-up callback when one is set.
/// </summary>
public class MissionConfirmPanel : MonoBehaviour
{
	public UILabel MsgLbl;
	public GameObject OkBtn;

	public System.Action callBackLevelup;

	MissionContent content;

	public void Init(string str, MissionContent _content)
	{
		content = _content;
		MsgLbl.text = str;

		UIEventListener.Get(OkBtn).onClick = (sender) =>
		{
			if (content != null)
			{
				content.FillSlot();
			}
			if (callBackLevelup != null)
			{
				callBackLevelup();
			}
			Destroy(gameObject);
		};
	}
}
