/*
 * Shows one shortcut cell for a place where a unit can be gained: a single stage, a raid, a secret
 * dungeon or a summon. UpdateData looks up the table row for the cell's link type and ID, sets the
 * icon and name, and sets bclear, which also shows or hides the lock sprite. A click runs
 * ShortCutMenu when bclear is true and shows an error popup otherwise. ShortCutMenu opens the
 * matching panels one frame apart and then hides the enclosing panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CollectionZoneCell : FreeScrollViewCell
{
	public UISprite icon;   
	public UISprite LockSprite;
	public UILabel stagename;

	uint stageid;
	public bool bclear;

	CollectionZoneCellItem item;
	
	public override void UpdateData (FreeCellData CellData)
	{
		// Assigning the handler, rather than adding it, keeps a single click handler however often
		// UpdateData runs.
		UIEventListener.Get (this.gameObject).onClick = goClk;
		item = CellData as CollectionZoneCellItem;
		// The stage ID is read from an itemSlotdata, so the cell data must carry that type in
		// slotdata.
		var LowCollectionstage = item.slotdata as CollectionScrollView.itemSlotdata;
		stageid = LowCollectionstage.stageidx;

		if (item._ItemLinkType == ItemLinkType.SingleGame)
		{
			var stage = LowDataMgr.GetStage(stageid);
			if (stage == null)
			{
				// A row missing from its table hides the cell and leaves bclear unchanged.
				gameObject.SetActive(false);
				return;
			}
			icon.spriteName = MathHelper.PropertiToString((byte) stage.property);
			icon.MakePixelPerfect();
			icon.transform.localScale = Vector3.one * 0.92f;
			stagename.text = LowDataMgr.GetLocale(stage.stringId).title;
			// The stage counts as cleared when its requireStageId appears in the player's clear
			// list. When requireStageId is 0, any entry matches, so an empty clear list still
			// leaves the stage locked.
			var mystage = Immortal<NetData>.instance.StageClearList.Find(cStage => cStage.stage_id == stage.requireStageId || stage.requireStageId == 0);
			if (mystage == null)
			{
				bclear = false;
				LockSprite.gameObject.SetActive(true);
			}
			else
			{
				bclear = true;
				LockSprite.gameObject.SetActive(false);
			}
		}
		else if (item._ItemLinkType == ItemLinkType.RaidGame)
		{
			var stage = LowDataMgr.GetRaidData(stageid);
			if (stage == null)
			{
				gameObject.SetActive(false);
				return;
			}
			icon.spriteName = MathHelper.PropertiToString((byte)stage.property);
			icon.MakePixelPerfect();
			icon.transform.localScale = Vector3.one * 0.92f;
			stagename.text = LowDataMgr.GetLocale(stage.stageString).title;
			// Raids follow the same rule with requireRaidId, checked against the same stage clear
			// list.
			var mystage = Immortal<NetData>.instance.StageClearList.Find(cStage => cStage.stage_id == stage.requireRaidId || stage.requireRaidId == 0);
			if (mystage == null)
			{
				bclear = false;
				LockSprite.gameObject.SetActive(true);
			}
			else
			{
				bclear = true;
				LockSprite.gameObject.SetActive(false);
			}
		}
		else if (item._ItemLinkType == ItemLinkType.SecretGame)
		{
			var stage = LowDataMgr.GetSecretRaidData(stageid);
			if (stage == null)
			{
				gameObject.SetActive(false);
				return;
			}
			icon.spriteName = MathHelper.PropertiToString((byte)stage.property);
			icon.MakePixelPerfect();
			icon.transform.localScale = Vector3.one * 0.92f;
			stagename.text = LowDataMgr.GetLocale(stage.stageString).title;
			// Secret dungeons with open 0 are hidden. The rest unlock only while the secret
			// dungeon is active and the user level reaches levelLimit.
			if (stage.open == 0)
			{
				gameObject.SetActive(false);
				return;
			}
			if (Immortal<NetData>.instance.GetActiveSecretDungeon() &&
				stage.levelLimit <= Immortal<NetData>.instance.UserLevel)//시크리귀네 포탈 레벨이 되는가 
			{
				bclear = true;
				LockSprite.gameObject.SetActive(false);
			}
			else
			{
				bclear = false;
				LockSprite.gameObject.SetActive(true);
			}
		}
		else if (item._ItemLinkType == ItemLinkType.SummonGacha)
		{
			var summon = LowDataMgr.GetSummonData();
			for (int i = 0; i < summon.Count; ++i)
			{
				// For summons the cell ID is a summonType, and the first matching summon row fills
				// the cell. With no match, the cell keeps its previous text, icon and bclear.
				if (summon[i].summonType == stageid)
				{
					stagename.text = LowDataMgr.GetLocale(summon[i].stringId).title;
					icon.spriteName = summon[i].icon;
					icon.MakePixelPerfect();
					icon.transform.localScale = Vector3.one * 0.7f;
					bclear = true;
					LockSprite.gameObject.SetActive(false);
					break;
				}
			}
		}
	}

	void goClk(GameObject sender)
	{
		if (bclear)
			StartCoroutine(ShortCutMenu(stageid));
		else
		{
			StartCoroutine(UIHelper.ErrPopup("아직 입장할 수 없습니다.", ()=>{}));
		}
	}

	IEnumerator ShortCutMenu(uint _stageid)
	{
		if (item._ItemLinkType == ItemLinkType.SingleGame)
		{
			// Each step is one frame apart: the ready panel opens, then the village panel is
			// deactivated, then the UIBasePanel found up the hierarchy is hidden.
			UIMgr.Open("Ready/ReadyPanel", ReadyPanel.eReadyState.Single, stageid);
			yield return null;
			UIMgr.GetUI("VillagePanel").SetActive(false);
			yield return null;
			UIBasePanel panel = NGUITools.FindInParents<UIBasePanel>(this.gameObject);
			if (panel != null)
			{
				panel.Hide();
			}

			yield return null;
		}
		else if (item._ItemLinkType == ItemLinkType.RaidGame)
		{
			// curRaidType is set before RaidPanel opens, and the panel receives it as an argument.
			Immortal<NetData>.instance.curRaidType = eRaidType.Raid;
			UIMgr.Open("Raid/RaidPanel", Immortal<NetData>.instance.curRaidType, false);
			yield return null;
			UIMgr.Open("Ready/ReadyPanel", ReadyPanel.eReadyState.Raid, _stageid);
			yield return null;
			UIMgr.GetUI("VillagePanel").SetActive(false);
			yield return null;
			UIBasePanel panel = NGUITools.FindInParents<UIBasePanel>(this.gameObject);
			if (panel != null)
			{
				panel.Hide();
			}
		}
		else if (item._ItemLinkType == ItemLinkType.SecretGame)
		{
			// The secret dungeon state is checked again at click time, because it may differ from
			// when UpdateData set bclear.
			if (!Immortal<NetData>.instance.GetActiveSecretDungeon())//시크릿던전 open상태
			{
				Immortal<UIMgr>.instance.OpenToastPanel("비밀던전이 아직 열리지 않았습니다");
				yield break;
			}

			Immortal<NetData>.instance.curRaidType = eRaidType.Secret;
			UIMgr.Open("Raid/RaidPanel", Immortal<NetData>.instance.curRaidType, false);
			yield return null;
			UIMgr.Open("Ready/ReadyPanel", ReadyPanel.eReadyState.Raid, _stageid);
			yield return null;
			UIMgr.GetUI("VillagePanel").SetActive(false);
			yield return null;
			UIBasePanel panel = NGUITools.FindInParents<UIBasePanel>(this.gameObject);
			if (panel != null)
			{
				panel.Hide();
			}
		}
		else if (item._ItemLinkType == ItemLinkType.SummonGacha)
		{
			// Summon cells pass their summonType to the summon panel as an int.
			UIMgr.GoToSummonPanel((int)stageid);
		}
	}
}
