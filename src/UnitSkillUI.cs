using UnityEngine;

/// <summary>
/// One skill button of the battle screen: the skill's icon, its cool time overlay and label. A
/// click makes the unit use the skill while it is ready. enabled is false while no skill is set.
/// </summary>
public class UnitSkillUI
{
	public bool enabled;

	private SkillTargetingSystemUI targetingSystem;
	private Unit unit;
	private ActiveSkill skill;
	private UIButton button;
	private UISprite icon;
	private UISprite cool;
	private UISprite gold;
	private UILabel label;
	private bool notSkill;

	public UnitSkillUI(SkillTargetingSystemUI _targetingSystem, Unit _unit, ActiveSkill _skill, UIButton _button, UISprite _icon, UISprite _cool, UISprite _gold, UILabel _label, bool _notSkill)
	{
		targetingSystem = _targetingSystem;
		unit = _unit;
		skill = _skill;
		button = _button;
		icon = _icon;
		cool = _cool;
		gold = _gold;
		label = _label;
		notSkill = _notSkill;

		UIEventListener.Get(button.gameObject).onClick = OnClick;
	}

	public void SetData(SkillTargetingSystemUI _targetingSystem, Unit _unit, ActiveSkill _skill)
	{
		targetingSystem = _targetingSystem;
		unit = _unit;
		skill = _skill;
	}

	// Shows the set skill, or an empty button.
	public void Init()
	{
		enabled = unit != null && skill != null;
		icon.gameObject.SetActive(enabled);
		cool.gameObject.SetActive(enabled);
		gold.gameObject.SetActive(false);
		label.text = enabled ? LowDataMgr.GetLocale(skill.Action.name).title : string.Empty;
		if (enabled)
			icon.spriteName = skill.Action.icon;
		Update();
	}

	// Locks the button while a skill is being used.
	public void SetNotSkill(bool value)
	{
		notSkill = value;
		Update();
	}

	public void Update()
	{
		if (!enabled)
			return;

		cool.fillAmount = skill.Action.cooltime > 0f ? skill.CoolTime / skill.Action.cooltime : 0f;
		bool ready = !notSkill && skill.CoolTime <= 0f && !unit.IsDie;
		button.SetState(ready ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
	}

	void OnClick(GameObject go)
	{
		if (!enabled || notSkill || skill.CoolTime > 0f || unit.IsDie)
			return;

		int slot = System.Array.IndexOf(unit.SkillCtlr.SkillList, skill);
		if (slot >= 0 && targetingSystem.allUnits.Contains(unit as Pc))
			unit.UseSkill(slot);
	}
}
