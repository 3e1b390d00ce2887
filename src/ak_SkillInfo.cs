/*
 * Tracks one skill's uses. Use fails when no uses are left or while an effect is active, so
 * SkillEnd must run before the next Use succeeds, and a count of 999 never decrements.
 */
using System;
using UnityEngine;

[Serializable]
public class ak_SkillInfo
{
	public SkillType type;
	public int count;
	[HideInInspector]
	public int leftCount;
	private bool effecting;
	
	public ak_SkillInfo(SkillType type, int count)
	{
		this.type = type;
		this.count = count;
		leftCount = count;
	}
	
	public bool Use()
	{
		if (leftCount <= 0)
		{
			return false;
		}
		if (effecting)
		{
			return false;
		}
		effecting = true;
		if (count == 999)
		{
		}
		else
		{
			leftCount--;
		}
		return true;
	}
	
	public void SkillEnd()
	{
		this.effecting = false;
	}
}
