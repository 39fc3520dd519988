/*
 * Builds a scrolling list of collectible units with their default equipment and set bonuses, and
 * scrolls it while the plus or minus button is held. SetList walks the unit table's entries of
 * type 1 and skips any unit missing grade data or one of its six equipment rows. For each
 * remaining unit it fills a Slotdata with name, icons, equipment ids and up to three set-option
 * texts, then adds a cell to the grid, marking the first one selected. Button presses only set
 * flags, and Update moves the scrollbar each frame while a flag is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollectionItemScrollView : MonoBehaviour {
		
	public FreeScrollGrid grid;
	public UIButton PlusBtn;
	public UIButton MinusBtn;

	public UIScrollBar scrollbar;

	/// <summary>
	/// Cleared at the start of SetList.
	/// </summary>
	public List<Slotdata> itemlist = new List<Slotdata>();

	private bool bplusupdate;
	private bool bminusupdate;
	
	/// <summary>
	/// Scrollbar step per frame while a button is held; at 60 fps, one second of holding moves 0.6
	/// of the bar's range.
	/// </summary>
	private float offset = 0.01f;

	/// <summary>
	/// Display data for one cell: unit id, name and icon, an icon, flag and id for each equipment
	/// slot, and up to three set-bonus strings.
	/// </summary>
	public class Slotdata
	{
		public bool			ishave;
		public uint			npcid;
		public string		iconname;
		public string		charname;

		public string		weaponiconstr;
		public bool			bweapon;
		public uint			weaponid;
		public string		helmeticonstr;
		public bool			bhelmet;
		public uint			helmetid;

		public string		armoriconstr;
		public bool			barmor;
		public uint			armorid;

		public string		gauntleticonstr;
		public bool			bgauntlet;
		public uint			gauntletid;

		public	string		pantsiconstr;
		public	bool		bpants;
		public	uint		pantsid;

		public	string		shoesiconstr;
		public	bool		bshoes;
		public	uint		shoesid;



		public	string		setoption1str;
		public	string		setoption2str;
		public	string		setoption3str;

		public	bool		bselect;
	}

	void Awake()
	{
		grid				= GetComponentInChildren<FreeScrollGrid>();
		// Press and release set and clear the flags that Update polls.
		UIEventListener.Get(PlusBtn.gameObject).onPress = (go, press)=>{
			bplusupdate = press;
		};
		
		UIEventListener.Get(MinusBtn.gameObject).onPress = (go, press)=>{
			bminusupdate = press;
		};
	}

	// Use this for initialization
	void Start () 
	{
		SetList();
	}

	public void SetList()
	{
		grid.ClearItem();
		itemlist.Clear();

		int index = 0;

		foreach(var element in LowDataMgr.UnitDataDic.Values)
		{
			if(element.type != 1)
				continue;

			// Grade data is looked up with the unit's default grade and its isAwaken value.
			var gdata = LowDataMgr.GetUnitGradeData(element.id, element.defaultGrade, (uint)element.isAwaken);

			if(gdata == null)
				continue;

			CollectionItemCellItem item = new CollectionItemCellItem();
			Slotdata data = new Slotdata();

			item.Index = index;
			item.parent = this;


			data.npcid = element.id;
			data.charname = LowDataMgr.GetLocale(gdata.stringId).title;
			data.iconname = LowDataMgr.GetUnitResourceData(gdata.resource).icon;

			int setindex = 0;
			var settablelist = LowDataMgr.GetUnitEquipmentSet(element.setId, 6);

			for(int i = 0; i < settablelist.Count; i++)
			{
				var settable = settablelist[i];

				string str = string.Empty;

				// valMesure 1 shows the raw value, and 2 divides by 10000 and adds a percent sign,
				// e.g. 1500 becomes 0.15%. Any other value leaves an empty string, and only the
				// first three entries are stored.
				if(LowDataMgr.GetEquipmentAbilityInfo((ushort)settable.abilityType).valMesure == 1)
				{
					str = LowDataMgr.GetLocale(LowDataMgr.GetEquipmentAbilityInfo((ushort)settable.abilityType).stringId).title + " + " + settable.value;
				}
				else if(LowDataMgr.GetEquipmentAbilityInfo((ushort)settable.abilityType).valMesure == 2)
				{
					str = LowDataMgr.GetLocale(LowDataMgr.GetEquipmentAbilityInfo((ushort)settable.abilityType).stringId).title + " + " + (settable.value / 10000.0f) + "%";
				}

				if(setindex == 0)
				{
					data.setoption1str = str;
				}
				else if(setindex == 1)
				{
					data.setoption2str = str;
				}
				else if(setindex == 2)
				{
					data.setoption3str = str;
				}

				setindex++;
			}

			// Each slot uses the first id in its list; if any equipment row is missing, the unit
			// is skipped without a cell and index is not advanced.
			var edata = LowDataMgr.GetEquipmentData(uint.Parse(element.equipWeapon[0]));

			if(edata == null)
				continue;

			data.weaponiconstr = edata.icon;
			data.bweapon = false;
			data.weaponid = uint.Parse(element.equipWeapon[0]);

			edata = LowDataMgr.GetEquipmentData(uint.Parse(element.equipArmor[0]));
			
			if(edata == null)
				continue;
			
			data.armoriconstr = edata.icon;
			data.barmor = false;
			data.armorid = uint.Parse(element.equipArmor[0]);

			edata = LowDataMgr.GetEquipmentData(uint.Parse(element.equipGauntlet[0]));
			
			if(edata == null)
				continue;
			
			data.gauntleticonstr = edata.icon;
			data.gauntletid = uint.Parse(element.equipGauntlet[0]);

			edata = LowDataMgr.GetEquipmentData(uint.Parse(element.equipHelmet[0]));
			
			if(edata == null)
				continue;
			
			data.helmeticonstr = edata.icon;
			data.bhelmet = false;
			data.helmetid = uint.Parse(element.equipHelmet[0]);


			edata = LowDataMgr.GetEquipmentData(uint.Parse(element.equipPants[0]));
			
			if(edata == null)
				continue;
			
			data.pantsiconstr = edata.icon;
			data.bpants		  = false;
			data.pantsid	  = uint.Parse(element.equipPants[0]);
			
			
			edata = LowDataMgr.GetEquipmentData(uint.Parse(element.equipShoes[0]));
			
			if(edata == null)
				continue;
			
			data.shoesiconstr = edata.icon;
			data.bshoes 	  = false;
			data.shoesid	  = uint.Parse(element.equipShoes[0]);


			// index counts only units actually added, so the selection always lands on the first
			// listed cell.
			if(index == 0)
			{
				data.bselect = true;
			}

			item.slotdata = data;

			grid.AddItem(item, false);
			index++;
		}

		grid.UpdateAllCellData();
	}

	// Update is called once per frame
	void Update () 
	{
 		// Plus lowers the scrollbar value and minus raises it.
 		if(bplusupdate)
		{
			scrollbar.value -= offset;
		}

		if(bminusupdate)
		{
			scrollbar.value += offset;
		}
	}
}
