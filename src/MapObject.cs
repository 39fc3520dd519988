using UnityEngine;

/// <summary>
/// One map of MapSelectPanel's list. A map is locked until the stage required by its first stage
/// is cleared; pressing and clicking it are handed to the panel.
/// </summary>
public class MapObject : MonoBehaviour
{
	[HideInInspector]
	public MapSelectPanel parent;

	public GameObject Center;
	public UITexture uiTexture;
	public GameObject Effect;

	[HideInInspector]
	public bool Lock = false;
	[HideInInspector]
	public bool NotEffectUpdate = false;

	private int MapIdx;
	private bool InputLock = false;

	void Awake()
	{
		UIEventListener.Get(gameObject).onPress = delegate(GameObject sender, bool bPress)
		{
			if (InputLock)
				return;
			parent.SetClick(bPress);
		};
		UIEventListener.Get(gameObject).onClick = delegate(GameObject sender)
		{
			if (InputLock)
				return;
			parent.SetMyClick(this);
		};
	}

	/// <summary>
	/// The first stage of map idx is (idx + 1) * 100 + 1, plus 30000 on level 2.
	/// </summary>
	public void Setup(int idx, UIPanel panel)
	{
		MapIdx = idx;

		uint firstStageId = (uint)((MapIdx + 1) * 100 + 1);
		if (Immortal<NetData>.instance.SingleStageLevel == 2)
			firstStageId += 30000;

		StageLowData.DataInfo stageData = LowDataMgr.GetStage(firstStageId);
		if (stageData == null)
		{
			Lock = true;
		}
		else if (stageData.requireStageId == 0)
		{
			Lock = false;
		}
		else
		{
			Lock = Immortal<NetData>.instance.StageClearList.Find(data => data.stage_id == stageData.requireStageId && data.clear_rank > 0) == null;
		}

		EffectSetRenderQ(panel);
	}

	/// <summary>
	/// Blocks pressing and clicking, e.g. while the stage panel is open.
	/// </summary>
	public void SetLock(bool type)
	{
		InputLock = type;
	}

	public void ShowEffect(bool show, Vector3 scale)
	{
		// While the panel opens the effects stay hidden.
		if (NotEffectUpdate)
			show = false;
		Effect.SetActive(show);
		Effect.transform.localScale = scale;
	}

	/// <summary>
	/// Draws the effects just above the list's panel.
	/// </summary>
	public void EffectSetRenderQ(UIPanel panel)
	{
		SetRenderQueue[] rqs = Effect.GetComponentsInChildren<SetRenderQueue>(true);
		for (int i = 0; i < rqs.Length; ++i)
		{
			rqs[i].renderQueue = panel.startingRenderQueue + 1;
		}
	}
}
