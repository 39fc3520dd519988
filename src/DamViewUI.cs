/*
 * Shows pooled floating number and text labels that rise above the owner's screen position and
 * fade out. Awake builds five label entries up front, and CreateDamView reuses the first entry
 * that is not live, or adds a new one when all are busy. After each new label is set up, older
 * entries are pushed up if the new label lands too close to the one before it. Each frame, live
 * entries move and fade, and finished ones are moved to the end of the list. Owner must be set
 * before labels are created.
 */
using UnityEngine;
using System.Collections.Generic;

public class DamViewUI :MonoBehaviour {

	public GameObject LabelPanel;
	private GameObject _Owner;
	private Unit unit;
	public GameObject Owner
	{
		get
		{
			return _Owner;
		}
		set
		{
			_Owner = value;
			// The cached Unit is read only by the plain-damage branch of SetUp, to pick a color by
			// team.
			unit= value.GetComponent<Unit>();
		}
	}
	List<cDamViewData> Damlist = new List<cDamViewData>();
	void Awake()
	{

		for(int i=0;i<5;i++)
		{
			Damlist.Add(CreateDamObj());
		}
		// Converts viewport positions to a 1280-wide reference; for example, a 1920-wide screen
		// gives a scale of about 0.667.
		screenWScale = 1280f / Screen.width;
	}
	void Start()
	{
		transform.localScale = new Vector3(1.2f,1.2f,1.2f);
	}
	cDamViewData CreateDamObj()
	{
		GameObject obj = Instantiate(LabelPanel) as GameObject;
		obj.transform.parent = transform;
		obj.transform.localScale = Vector3.one;
		obj.transform.localRotation = Quaternion.identity;
		cDamViewData cData = new cDamViewData();
		cData.LabelPanel = obj;
		cData.parent = this;
		cData.damLabel = Find<UILabel>(obj,"DamLabel");
		cData.strLabel = Find<UILabel>(obj,"StrLabel");
		cData.tweenscale = obj.GetComponent<TweenScale>();
		return cData;
	}
	void Update()
	{
		for(int i =0;i<Damlist.Count;i++)
		{
			if(Damlist[i].Live)
			{
				bool isCheck= Damlist[i].Update();
				if(!isCheck)
				{
					// A finished entry is moved to the end of the list, so live entries stay
					// toward the front.
					cDamViewData tdata = Damlist[i];
					Damlist.RemoveAt(i);
					Damlist.Add(tdata);
				}
			}
		}
	}

	public void CreateDamView(string str)
	{
		cDamViewData cData = CreateObj();
		cData.SetUp(str,Color.green);
		ListHeightUpdate();
	}

	public void CreateDamView(int _Dam,bool _Cri,bool _Skill,bool isHeal)
	{
		cDamViewData cData = CreateObj();
		cData.SetUp(_Dam,_Cri,_Skill,isHeal);
		ListHeightUpdate();
	}
	void ListHeightUpdate()
	{
		// Runs one step right away so the new label is placed at the owner before its distance to
		// the previous entry is measured.
		Damlist[CreateIndex].Update();
		if(CreateIndex == 0) return;
		
		// If the new label is within 40 units of the previous list entry, every earlier entry is
		// raised by 20. For example, with the new label at index 3, entries 0 to 2 each move up
		// 20.
		if(Vector3.Distance(Damlist[CreateIndex-1].LabelPanel.transform.localPosition, Damlist[CreateIndex].LabelPanel.transform.localPosition)<40)
		{
			for(int i=0;i<CreateIndex;i++)
			{
				Damlist[i].Offset+= Vector3.up*20;
			}
		}
	}
	int CreateIndex;
	cDamViewData CreateObj()
	{
		cDamViewData cData=null;
		bool ChkCreate = false;
		// CreateIndex is shared with ListHeightUpdate, which must run right after this call.
		CreateIndex =0;
		for(int i=0;i<Damlist.Count;i++)
		{
			if(!Damlist[i].Live)
			{
				cData = Damlist[i];
				ChkCreate = true;
				CreateIndex = i;
				break;
			}
			
		}
		if(!ChkCreate)
		{
			Damlist.Add(CreateDamObj());
			cData = Damlist[Damlist.Count-1];
			CreateIndex = Damlist.Count-1;
		}
		return cData;
	}
	float screenWScale;
	Vector3 GetUIPos()
	{

		// Anchors labels two world units above the owner's position.
		return MathHelper.WorldToUIPosition(Owner.transform.position+Vector3.up*2)*screenWScale;
	}
	/// <summary>
	/// Looks only at direct children by name, and logs a warning and returns null when the child is
	/// missing.
	/// </summary>
	public T Find<T> ( GameObject parent, string name ) where T : Component
	{
		Transform trans = parent.transform.FindChild (name);
		if (trans != null)
			return trans.GetComponent<T> ();
			
		if (null == trans)
			Debug.LogWarning ("can't found " + name);
		
		return null;
	}




	class cDamViewData
	{
		public DamViewUI parent;
		public GameObject LabelPanel;
		public UILabel damLabel;
		public UILabel strLabel;
		public TweenScale tweenscale;
		private Color32 color;
		public bool Live;
		/// <summary>
		/// Dis is both the rise distance and the speed per second, so each label lives for about
		/// one second.
		/// </summary>
		const float Dis = 100;
		float NowDis;
		public Vector3 Offset = Vector3.zero;
		public void SetUp(int _Dam, bool _Cri, bool _Skill, bool isHeal)
		{
			Live = true;
			LabelPanel.SetActive(true);
			Offset = Vector3.zero;
			LabelPanel.transform.localPosition = Offset;
			NowDis = 0;
			if(isHeal)
			{
				color = Color.green;
				tweenscale.from = new Vector3(2,2,1);
				damLabel.text = _Dam.ToString();
				strLabel.text = "회복";
				
			}else if(_Cri && _Skill)
			{
				color = Color.yellow;
				tweenscale.from = new Vector3(3,3,1);
				damLabel.text = _Dam.ToString();
				strLabel.text = "스킬치명타";
			}else if(_Cri)
			{
				color = Color.yellow;
				tweenscale.from = new Vector3(3,3,1);
				damLabel.text = _Dam.ToString();
				strLabel.text = "치명타";
				
				
			}else if(_Skill)
			{
				color = new Color32(255,140,86,255);
				tweenscale.from = new Vector3(2,2,1);
				damLabel.text = _Dam.ToString();
				strLabel.text = "스킬";
			}else
			{
				// Plain damage is red on team 0 and white on other teams.
				if(parent.unit.TeamID ==0)
				{
					color = Color.red;
				}else
				{
					color = Color.white;
				}
				
				tweenscale.from = new Vector3(1.6f,1.6f,1);
				damLabel.text = _Dam.ToString();
				strLabel.text = string.Empty;
				
			}
			// Restarts the pop-in scale tween from the scale chosen above.
			tweenscale.ResetToBeginning();
			tweenscale.enabled = true;

		}

		public void SetUp(string str,Color _color)
		{
			Live = true;
			LabelPanel.SetActive(true);
			Offset = Vector3.zero;
			LabelPanel.transform.localPosition = Offset;
			NowDis = 0;
			color = _color;
			damLabel.text = str;
			strLabel.text = string.Empty;
			tweenscale.ResetToBeginning();
			tweenscale.enabled = true;
		}

		public bool Update()
		{
			// If the owner is gone, the label is hidden and freed at once.
			if(parent.Owner == null)
			{
				Live = false;
				LabelPanel.SetActive(false);
				damLabel.text = strLabel.text = string.Empty;
				return false;
			}
			float dis = Dis*Time.deltaTime;
			NowDis += dis;
			Offset += Vector3.up*dis;
			LabelPanel.transform.localPosition = parent.GetUIPos()+Offset;
			// Alpha falls in a straight line with distance; at NowDis 50 it is about 127.
			color.a = (byte)((1-(NowDis/Dis))*255);
			damLabel.color = strLabel.color = color;
			if(NowDis > Dis)
			{
				Live = false;
				LabelPanel.SetActive(false);
				damLabel.text = strLabel.text = string.Empty;
				return false;
			}
			return true;
		}
	}

}
