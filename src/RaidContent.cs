/*
 * Fills a raid selection slot from a row of either the magic-shooter raid table or the secret-room
 * table, depending on the raid type currently held in NetData. Init stores the row and the
 * selected flag, and FillSlot later reads them to set the name label, the reward label, the boss
 * icon, the element icon and the selection highlight. Both methods check the same raid type, so
 * that type should not change between them, or FillSlot will read the field Init left unset.
 */
using UnityEngine;

public class RaidContent : SlotBase
{
    /// <summary>
    /// Set only while the current raid type is MagicShooterRaid; otherwise SecretRaidinfo is used
    /// instead.
    /// </summary>
    public RaidLowData.DataInfo raidinfo;
    public RaidLowData.SecretDataInfo SecretRaidinfo;
	public UILabel			RaidNameLbl;
    public UILabel rewardName;
    
	public UISprite Icon;
    public UISprite selectSprite;
    public UISprite elementIcon;
    

    /// <summary>
    /// Copied from the second Init argument and read only by FillSlot to show or hide selectSprite.
    /// </summary>
    public bool bselected;
 
    /// <summary>
    /// Expects the row in _baseData[0] and a boxed bool in _baseData[1].
    /// </summary>
    public override void Init(params object[] _baseData)
    {
        if (Immortal<NetData>.instance.curRaidType == eRaidType.MagicShooterRaid)
        {
            // With `as`, a row of the wrong type leaves the field null rather than throwing here.
            raidinfo = _baseData[0] as RaidLowData.DataInfo;
        }
        else //비전룸
        {
            SecretRaidinfo = _baseData[0] as RaidLowData.SecretDataInfo;
        }
        
        // A direct unboxing cast, so a missing or non-bool second argument throws.
        bselected = (bool)_baseData[1];
		// Both fields are already set before the base class gets the same argument array.
		base.Init(_baseData);
	}

	protected override void	InitControls()
	{
		base.InitControls();
	}

	public override void FillSlot()
	{
		base.FillSlot();

        uint nNameId = 0;
        uint nNamePart = 0;
        // Picks the reward locale range: 51xxx10 ids for the raid, 52xxx10 for the secret room.
        bool bRaid = true;

        if (Immortal<NetData>.instance.curRaidType == eRaidType.MagicShooterRaid)
        {
            // Only these five areas set a name id; any other area leaves nNameId at 0.
            if (raidinfo.areaType == (uint)eSpriteRaidArea.WATER)
                nNameId = 5000023;
            else if (raidinfo.areaType == (uint)eSpriteRaidArea.FIRE)
                nNameId = 5000024;
            else if (raidinfo.areaType == (uint)eSpriteRaidArea.GRASS)
                nNameId = 5000025;
            else if (raidinfo.areaType == (uint)eSpriteRaidArea.DARK)
                nNameId = 5000026;
            else if (raidinfo.areaType == (uint)eSpriteRaidArea.WIND)
                nNameId = 5000027;

            // The area type also drives the switch below, which covers two more areas than the
            // name mapping.
            nNamePart = raidinfo.areaType;
            bRaid = true;
        }
        else
        {
            if (SecretRaidinfo.areaType == (uint)eSpriteRaidArea.WATER)
                nNameId = 5000023;
            else if (SecretRaidinfo.areaType == (uint)eSpriteRaidArea.FIRE)
                nNameId = 5000024;
            else if (SecretRaidinfo.areaType == (uint)eSpriteRaidArea.GRASS)
                nNameId = 5000025;
            else if (SecretRaidinfo.areaType == (uint)eSpriteRaidArea.DARK)
                nNameId = 5000026;
            else if (SecretRaidinfo.areaType == (uint)eSpriteRaidArea.WIND)
                nNameId = 5000027;

            nNamePart = SecretRaidinfo.areaType;
            bRaid = false;

        }

        // Each case's middle digit follows its boss icon number, for example FIRE in the secret
        // room gives 5200210 and n_RaidBoss_02. An area with no case leaves the labels and icons
        // unchanged.
        switch (nNamePart)
        {                        
            //물
            case (uint)eSpriteRaidArea.WATER:
                if (bRaid)
                { rewardName.text = LowDataMgr.GetLocale(5100110).desc; }
                else
                { rewardName.text = LowDataMgr.GetLocale(5200110).desc; }

                Icon.spriteName = "n_RaidBoss_01";
                // Element icon numbers do not follow boss order: water uses attribute_04 and wind
                // uses attribute_01.
                elementIcon.spriteName = "n_icon_attribute_04";
                break;
            case (uint)eSpriteRaidArea.FIRE:
                if (bRaid)
                { rewardName.text = LowDataMgr.GetLocale(5100210).desc; }
                else
                { rewardName.text = LowDataMgr.GetLocale(5200210).desc; }
                Icon.spriteName = "n_RaidBoss_02";
                elementIcon.spriteName = "n_icon_attribute_05";
                break;
            case (uint)eSpriteRaidArea.GRASS:
                if (bRaid)
                { rewardName.text = LowDataMgr.GetLocale(5100310).desc; }
                else
                { rewardName.text = LowDataMgr.GetLocale(5200310).desc; }
                Icon.spriteName = "n_RaidBoss_03";
                elementIcon.spriteName = "n_icon_attribute_02";
                break;
            case (uint)eSpriteRaidArea.DARK:
                if (bRaid)
                { rewardName.text = LowDataMgr.GetLocale(5100410).desc; }
                else
                { rewardName.text = LowDataMgr.GetLocale(5200410).desc; }
                Icon.spriteName = "n_RaidBoss_04";
                elementIcon.spriteName = "n_icon_attribute_03";
                break;
            case (uint)eSpriteRaidArea.WIND:
                if (bRaid)
                { rewardName.text = LowDataMgr.GetLocale(5100510).desc; }
                else
                { rewardName.text = LowDataMgr.GetLocale(5200510).desc; }
                Icon.spriteName = "n_RaidBoss_05";
                elementIcon.spriteName = "n_icon_attribute_01";
                break;            
            case (uint)eSpriteRaidArea.LIGHT:
                if (bRaid)
                { rewardName.text = LowDataMgr.GetLocale(5100610).desc; }
                else
                { rewardName.text = LowDataMgr.GetLocale(5200610).desc; }
                Icon.spriteName = "n_RaidBoss_06";
                elementIcon.spriteName = "n_icon_attribute_06";
                break;
            case (uint)eSpriteRaidArea.DARK_2:
                if (bRaid)
                { rewardName.text = LowDataMgr.GetLocale(5100710).desc; }
                else
                { rewardName.text = LowDataMgr.GetLocale(5200710).desc; }
                Icon.spriteName = "n_RaidBoss_07";
                elementIcon.spriteName = "n_icon_attribute_07";
                break;
        }

        // Uses the title of the locale entry, while the reward label above uses desc.
        RaidNameLbl.text = LowDataMgr.GetLocale(nNameId).title;

        // Both branches are written out, so a reused slot is cleared when it is no longer
        // selected.
        if(bselected)
        {
            selectSprite.gameObject.SetActive(true);
        }
        else
        {
            selectSprite.gameObject.SetActive(false);
        }
        
        
    }

}
