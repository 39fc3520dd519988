/*
 * Top-level panel for the tower screen. It owns the floor list and the right panel, plus a static
 * levelType that both it and the list read as the current difficulty. LateInit maps the stored
 * one-based InfiniteDifficulty to levelType. Until a main-info request has succeeded, LateInit
 * waits for that request before labelling the difficulty button and showing the list; later
 * openings do both at once. The difficulty button cycles through Normal, Hard and Hell, but only
 * into levels whose progress entry exists.
 */
using UnityEngine;

public class InfiniteTopPanel : UIBasePanel
{
	public enum InfiniteLevelType
	{
		Normal = 0,
		Hard,
		Hell
	}

	/// <summary>
	/// Static, so it survives closing the panel and InfiniteTopList can read it without a
	/// reference.
	/// </summary>
	public static InfiniteLevelType levelType = InfiniteLevelType.Normal;

	public InfiniteTopList infiniteTopList;
	public InfiniteTopRightPanel infiniteTopRightPanel;
	public UILabel levelLbl;

	public GameObject CloseBtn;
	public GameObject LevelBtn;
    public GameObject QuestionBtn;

    /// <summary>
    /// Set after the first successful main-info request; while it is true, later openings skip the
    /// request.
    /// </summary>
    public static bool InitCheck = false;

    public override void Init()
    {
        base.Init();
        UIEventListener.Get(CloseBtn.gameObject).onClick = (GameObject sender) =>
        {
            Immortal<UIMgr>.instance.Prev(1);
        };

        UIEventListener.Get(LevelBtn).onClick = (sender) =>
        {
            // Hard needs at least one progress entry and Hell at least two; otherwise the cycle
            // returns to Normal. With two entries, Normal goes to Hard, Hard to Hell and Hell to
            // Normal.
            if (levelType == InfiniteLevelType.Normal)
            {
                if (Immortal<NetData>.instance.infiniteMainInfo.infiniteInfoList.Count < 1)
                {
                    levelType = InfiniteLevelType.Normal;
                }
                else
                {
                    levelType = InfiniteLevelType.Hard;
                }
                
                SetLevelBtn();
                LeftShowList((int)levelType);
            }
            else if (levelType == InfiniteLevelType.Hard)
            {
                if(Immortal<NetData>.instance.infiniteMainInfo.infiniteInfoList.Count < 2)
                {
                    levelType = InfiniteLevelType.Normal;
                }
                else
                {
                    levelType = InfiniteLevelType.Hell;
                }
                SetLevelBtn();
                LeftShowList((int)levelType);

            }

            else if (levelType == InfiniteLevelType.Hell)
            {
                levelType = InfiniteLevelType.Normal;

                SetLevelBtn();
                LeftShowList((int)levelType);

            }
            // Keeps the stored difficulty one-based, matching what ShowList has just written.
            Immortal<NetData>.instance.InfiniteDifficulty = (byte)(levelType + 1);
        };

        UIEventListener.Get(QuestionBtn).onClick = (GameObject sender) =>
        {
            UIMgr.GoToGameOption(3, 2);
        };



    }

    public override void LateInit()
    {
        base.LateInit();
        UIMgr.Open("AssetInfoPanel", new object[] { AssetInfoPanel.eAssetInfo.None }).GetComponent<AssetInfoPanel>().SetTitleName(LowDataMgr.GetLocale(5000018).title);

        LevelBtn.SetActive(true);

        // InfiniteDifficulty 2 and 3 map to Hard and Hell; any other value gives Normal.
        if (Immortal<NetData>.instance.InfiniteDifficulty == 2)
            levelType = InfiniteLevelType.Hard;
        else if (Immortal<NetData>.instance.InfiniteDifficulty == 3)
            levelType = InfiniteLevelType.Hell;
        else
            levelType = InfiniteLevelType.Normal;

        if(!InitCheck)
        {
            Singleton<WebSender>.instance.P_INFINITE_MAIN((response) =>
            {
                // A non-zero error code returns without showing the list or setting InitCheck, so
                // the next opening asks again.
                if ((string)response["ecode"] != "0")
                {
                    return;
                }

                SetLevelBtn();
                InitCheck = true;
                LeftShowList((int)levelType);
            });
        }
        else
        {
            SetLevelBtn();
            LeftShowList((int)levelType);
        }
    }

	public override PrevReturnType Prev()
	{
		// Outside the town, going back sends a lobby action and returns Not instead of taking the
		// default back handling.
		if (!TownState.TownActive)
		{
			Immortal<SceneManager>.instance.LobbyActionEvent(_STATE.PVP_GAME, _ACTION.GO_MAP, 0);
			return PrevReturnType.Not;
		}

		return base.Prev();
	}

	public void LeftShowList(int type)
	{
		infiniteTopList.ShowList(type);
	}

	public void RightShowList(int type)
	{
		infiniteTopRightPanel.ShowList(type);
	}

	void SetLevelBtn()
	{
        // With no progress entries, the level is forced to Normal and the button hidden. This runs
        // before the label code so the labels match the forced level.
        if (Immortal<NetData>.instance.infiniteMainInfo.infiniteInfoList.Count < 1)
        {
            levelType = InfiniteLevelType.Normal;
            LevelBtn.SetActive(false);
        }

        if (levelType == InfiniteLevelType.Normal)
		{
			// Each difficulty sets the button text and backing sprite, and a level label made of
			// two locale titles joined by a colon.
			LevelBtn.transform.FindChild("Label").GetComponent<UILabel>().text = LowDataMgr.GetLocale(3301).title; 
			LevelBtn.transform.FindChild("back").GetComponent<UISprite>().spriteName = "n_btn_c_05";
			levelLbl.text = string.Format("{0}:{1}", LowDataMgr.GetLocale(3318).title, LowDataMgr.GetLocale(3301).title);
		}
		else if (levelType == InfiniteLevelType.Hard)
		{
			LevelBtn.transform.FindChild("Label").GetComponent<UILabel>().text = LowDataMgr.GetLocale(3302).title;
			LevelBtn.transform.FindChild("back").GetComponent<UISprite>().spriteName = "n_btn_c_03";
			levelLbl.text = string.Format("{0}:{1}", LowDataMgr.GetLocale(3318).title, LowDataMgr.GetLocale(3302).title);
		}
		else if (levelType == InfiniteLevelType.Hell)
		{
			LevelBtn.transform.FindChild("Label").GetComponent<UILabel>().text = LowDataMgr.GetLocale(3303).title;
			LevelBtn.transform.FindChild("back").GetComponent<UISprite>().spriteName = "n_btn_c_02";
            levelLbl.text = string.Format("{0}:{1}", LowDataMgr.GetLocale(3318).title, LowDataMgr.GetLocale(3303).title);
        }
	}
}
