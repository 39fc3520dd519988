using System.Collections;
using UnityEngine;

/// <summary>
/// A short message shown for ShowTime seconds, then hidden (view UI/ToastMsgPanel).
/// </summary>
public class ToastMsgPanel : MonoBehaviour
{
	public UILabel MsgLbl;
	public float ShowTime = 2f;

	public void Setup(string str)
	{
		MsgLbl.text = str;

		gameObject.SetActive(true);
		StopAllCoroutines();
		StartCoroutine(HideLater());
	}

	IEnumerator HideLater()
	{
		yield return new WaitForSeconds(ShowTime);
		gameObject.SetActive(false);
	}
}
