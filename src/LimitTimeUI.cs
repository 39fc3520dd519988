/*
 * Floating countdown label that follows a unit on screen, placed above it by the unit's Height and
 * scaled to a 1280-wide UI.
 */
using UnityEngine;

public class LimitTimeUI : MonoBehaviour
{
	public UILabel LimitTimeLabel;

	Unit owner;

    float height;

    private float screenWScale;

	public void Show(GameObject _target)
	{
		if (null == _target || null == _target.GetComponent<Unit>())
			return;

        // For example, a 1920-pixel-wide screen gives 0.667.
        screenWScale = 1280f / Screen.width;
		owner = _target.GetComponent<Unit>();
		gameObject.SetActive(true);
        height = owner.Height;
    }

	void Update()
	{
        // Once deactivated, Update stops running, so the label stays hidden until Show is called
        // again.
        gameObject.SetActive(null != owner && owner.Usable);

		if (!gameObject.activeSelf)
			return;

		Vector3 unitPos = owner.transform.position;
		unitPos.y += height;

        transform.localPosition = MathHelper.WorldToUIPosition(unitPos) * screenWScale;
    }

	public void SetTime(int value)
	{
		LimitTimeLabel.text = value.ToString();
	}
}
