/*
 * Slot type that adds no members of its own to SlotBase.
 */
using UnityEngine;

public class SkillChangeSlot : SlotBase
{
}
