using UnityEngine;

/// <summary>
/// Icon names for unit classes, elements and star grades, and small position helpers.
/// </summary>
public class MathHelper
{
	// Class (profession) icon: 1, 2 and 3 as on the collection screen.
	public static string ClassimgToSring(byte profession)
	{
		switch (profession)
		{
			case 1: return "n_icon_unittype_01";
			case 2: return "n_icon_unittype_03";
			case 3: return "n_icon_unittype_04";
		}
		return string.Empty;
	}

	// Element (property) icon, 1 to 7; 2 and 7 share a sprite.
	public static string PropertiToString(byte property)
	{
		switch (property)
		{
			case 1: return "n_icon_attribute_04";
			case 2: return "n_icon_attribute_05";
			case 3: return "n_icon_attribute_02";
			case 4: return "n_icon_attribute_03";
			case 5: return "n_icon_attribute_01";
			case 6: return "n_icon_attribute_06";
			case 7: return "n_icon_attribute_05";
		}
		return string.Empty;
	}

	// Star sprite of a grade; an awakened unit gets the "_g" sprite, e.g. 5 gives "n_star_5_g".
	public static string StarGradeToString(byte grade, byte awaken)
	{
		return awaken == 0 ? "n_star_" + grade : "n_star_" + grade + "_g";
	}

	// True when the edges of two units (centre distance minus both radii) are within range.
	public static bool IsInRange(Vector3 direction, float range, float radius, float targetRadius)
	{
		return direction.magnitude - (radius + targetRadius) <= range;
	}

	// Screen position of a world point seen by the main camera, in pixels from the screen centre
	// (the UI root's origin).
	public static Vector3 WorldToUIPosition(Vector3 worldPos)
	{
		Camera cam = Camera.main;
		Vector3 local = cam.transform.InverseTransformPoint(worldPos);
		float focal = Screen.height * 0.5f / (float)System.Math.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
		return new Vector3(local.x / local.z * focal, local.y / local.z * focal, 0f);
	}
}
