using System.Collections.Generic;
using UnityEngine;

// The shared atlases, by the index the slots pass to AtlasMgr.GetAtlases.
public enum AtlasName
{
	Item = 1,
	Unit = 7,
}

/// <summary>
/// Holds the shared UI atlases as children named after them, so sprites from any view can be
/// pointed at the one copy.
/// </summary>
public class AtlasMgr : Immortal<AtlasMgr>
{
	Dictionary<int, UIAtlas> atlases = new Dictionary<int, UIAtlas>();

	protected override void Init()
	{
		base.Init();

		foreach (AtlasName name in System.Enum.GetValues(typeof(AtlasName)))
		{
			UIAtlas atlas = Resources.Load<UIAtlas>("Atlas/" + name);
			if (atlas == null)
				atlas = new GameObject(name.ToString()).AddComponent<UIAtlas>();
			else
				atlas = Instantiate(atlas) as UIAtlas;

			atlas.name = name.ToString();
			atlas.transform.parent = transform;
			atlases.Add((int)name, atlas);
		}
	}

	public static UIAtlas GetAtlases(int idx)
	{
		return instance.atlases.GetValueOrDefault(idx);
	}

	public static UIAtlas GetAtlases(AtlasName name)
	{
		return GetAtlases((int)name);
	}

	// Shows a unit's icon from the unit atlas.
	public void SetUnitTex(UISprite sprite, string icon)
	{
		sprite.atlas = GetAtlases(AtlasName.Unit);
		sprite.spriteName = icon;
	}
}
