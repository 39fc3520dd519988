/*
 * Renders one day cell of an attendance reward board. Setup looks up the daily reward for an
 * attendance id and day, then the mail record that reward points to. It uses the mail's reward
 * type to choose which ItemSprite slot is shown and what "name xcount" text the cell carries. Slot
 * 1 holds character textures, slot 2 holds equipment icons, and slot 0 holds every other reward.
 * ItemSpriteActive leaves only the chosen slot visible, and days passed in as success get
 * ClearPanel and blackBack turned on.
 */
using UnityEngine;

public class AttendanceObj : MonoBehaviour
{
    public UIPanel _panel;
    public UISprite[] ItemSprite;
    public UILabel CountLabel;
    public UISprite BackSprite;
    public GameObject ClearPanel;
    public GameObject DayPanel;
    public GameObject blackBack;

    public void Setup(int idx, int day, bool success)
    {
        // The success markers are set before any lookup. If the reward or mail data is missing,
        // they still update, while the label, background and sprites keep whatever an earlier
        // Setup left on this reused cell.
        ClearPanel.SetActive(success);
        SetAlpha(success);
        DailyCheckLowData.RewardInfo tmpReward = LowDataMgr.GetDailyRewardData(idx, day);
        if (tmpReward != null)
        {
            MailLowData.DataInfo tmp = LowDataMgr.GetMailData(tmpReward.mailIdx);
            if (tmp != null)
            {
                transform.FindChild("dayLbl").GetComponent<UILabel>().text = string.Format("{0}일차", day);
                // Every seventh day (7, 14, 21, 28, …) gets the second background, and all other
                // days get the first.
                if (day % 7 == 0) BackSprite.spriteName = "daily_check_bg_002";
                else BackSprite.spriteName = "daily_check_bg_001";

                string name = string.Empty;
					// Both sides are cast to uint so the switch compares underlying values. A
					// reward type that matches no case leaves the sprites and CountLabel
					// unchanged.
					switch ((uint)tmp.rewardType) {
						case (uint)RewardType.Character: {
					// Character rewards use grade 0 of the linked unit for both the texture and
					// the localized name. The texture goes through AtlasMgr into slot 1 rather
					// than a plain sprite name.
					UnitLowData.GradeInfo tmpGradeInfo = LowDataMgr.GetUnitGradeInfo(tmp.itemLink, 0);
								if (tmpGradeInfo != null)
								{
									Immortal<AtlasMgr>.instance.SetUnitTex(ItemSprite[1], LowDataMgr.GetUnitResourceData(tmpGradeInfo.resource).icon);
									ItemSpriteActive(1);
									name = LowDataMgr.GetLocale(tmpGradeInfo.stringId).title;
									// "N0" formats the count with group separators and no
									// decimals, so under a comma-grouping culture a value of 1500
									// shows as "x1,500".
									CountLabel.text = name + " x" + tmp.value.ToString("N0");
								}
							}
							break;
						case (uint)RewardType.Equipment: {
								EquipmentLowData.DataInfo tmpEquipData = LowDataMgr.GetEquipmentData(tmp.itemLink);
								if (tmpEquipData != null)
								{
						// Equipment uses slot 2 and, unlike slot 0, is not resized with
						// MakePixelPerfect.
						ItemSprite[2].spriteName = tmpEquipData.icon;
						ItemSpriteActive(2);
						name = LowDataMgr.GetLocale(tmpEquipData.stringId).title;
						CountLabel.text = name + " x" + tmp.value.ToString("N0");
					}
				}
				break;
						case (uint)RewardType.Gold: {
								// Currency-style rewards use a fixed sprite and a fixed locale
								// entry for the name. MakePixelPerfect resizes slot 0 to the new
								// sprite's native size, which matters because slot 0 is shared by
								// icons of different sizes.
								ItemSprite[0].spriteName = "n_icon_gold";
								ItemSprite[0].MakePixelPerfect();
						ItemSpriteActive(0);
						name = LowDataMgr.GetLocale(100212U).title;
						CountLabel.text = name + " x" + tmp.value.ToString("N0");
					}
					break;
						case (uint)RewardType.Ruby: {
								ItemSprite[0].spriteName = "n_icon_ruby";
								ItemSprite[0].MakePixelPerfect();
				ItemSpriteActive(0);
				name = LowDataMgr.GetLocale(2551U).title;
				CountLabel.text = name + " x" + tmp.value.ToString("N0");
			}
			break;
						case (uint)RewardType.RedJewel:
                ItemSprite[0].spriteName = "n_redjewel";
                ItemSprite[0].MakePixelPerfect();
                ItemSpriteActive(0);
                name = LowDataMgr.GetLocale(2602U).title;
                CountLabel.text = name + " x" + tmp.value.ToString("N0");
                break;
                        case (uint)RewardType.Items: {
					// Items, SummonStoneItem, SelectItem and AutoCombinationItem all resolve
					// itemLink through the same item table and render identically in slot 0. A
					// missing item record leaves the cell unchanged.
					ItemLowData.DataInfo tmpItemLowData = LowDataMgr.GetItemLowdata(tmp.itemLink);
								if (tmpItemLowData != null)
								{
						ItemSprite[0].spriteName = tmpItemLowData.icon;
						ItemSprite[0].MakePixelPerfect();
						ItemSpriteActive(0);
						name = LowDataMgr.GetLocale(tmpItemLowData.stringId).title;
						CountLabel.text = name + " x" + tmp.value.ToString("N0");
					}
				}
				break;
						case (uint)RewardType.Cash: {
								ItemSprite[0].spriteName = "n_energy";
								ItemSprite[0].MakePixelPerfect();
						ItemSpriteActive(0);
						name = LowDataMgr.GetLocale(100235U).title;
						CountLabel.text = name + " x" + tmp.value.ToString("N0");
					}
					break;
						case (uint)RewardType.PVP:
							ItemSprite[0].spriteName = "n_icon_pvp_01";
							ItemSprite[0].MakePixelPerfect();
							ItemSpriteActive(0);
							name = LowDataMgr.GetLocale(100236U).title;
							CountLabel.text = name + " x" + tmp.value.ToString("N0");
							break;
						case (uint)RewardType.SummonStoneItem: {
								ItemLowData.DataInfo tmpItemLowData = LowDataMgr.GetItemLowdata(tmp.itemLink);
								if (tmpItemLowData != null)
								{
									ItemSprite[0].spriteName = tmpItemLowData.icon;
									ItemSprite[0].MakePixelPerfect();
									ItemSpriteActive(0);
									name = LowDataMgr.GetLocale(tmpItemLowData.stringId).title;
									CountLabel.text = name + " x" + tmp.value.ToString("N0");
								}
							}
							break;
						case (uint)RewardType.SelectItem: {
								ItemLowData.DataInfo tmpItemLowData = LowDataMgr.GetItemLowdata(tmp.itemLink);
								if (tmpItemLowData != null)
								{
									ItemSprite[0].spriteName = tmpItemLowData.icon;
									ItemSprite[0].MakePixelPerfect();
									ItemSpriteActive(0);
									name = LowDataMgr.GetLocale(tmpItemLowData.stringId).title;
									CountLabel.text = name + " x" + tmp.value.ToString("N0");
								}
							}
							break;
						case (uint)RewardType.AutoCombinationItem: {
								ItemLowData.DataInfo tmpItemLowData = LowDataMgr.GetItemLowdata(tmp.itemLink);
								if (tmpItemLowData != null) {
									ItemSprite[0].spriteName = tmpItemLowData.icon;
									ItemSprite[0].MakePixelPerfect();
									ItemSpriteActive(0);
									name = LowDataMgr.GetLocale(tmpItemLowData.stringId).title;
									CountLabel.text = name + " x" + tmp.value.ToString("N0");
								}
							}
							break;
					}
            }
        }
    }

    /// <summary>
    /// Activates only the slot whose index equals idx and deactivates the rest. With an idx outside
    /// the array, every slot ends up hidden.
    /// </summary>
    void ItemSpriteActive(int idx)
    {
		for (int i = 0; i < ItemSprite.Length; i++)
		{
			ItemSprite[i].gameObject.SetActive(idx == i);
		}
    }

    /// <summary>
    /// Shows the blackBack overlay for successful days and hides it otherwise.
    /// </summary>
    public void SetAlpha(bool success)
    {
        if (success)
        {
            blackBack.SetActive(true);
        }
        else
        {
            blackBack.SetActive(false);
        }
    }
}
