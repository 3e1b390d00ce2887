/*
 * Plain holder for an item's id, type, subtype and count, filled by the constructor and writable.
 */
using UnityEngine;
using jalriNor.Unity;

public class ak_ItemInfo
{	
	public ak_ItemInfo(string id,int type,int subType,int num){
		ItemID = id;
		Type = type;
		SubType = subType;
		this.num = num;
	}

	public string ItemID{ get; set; }

	public int Type{ get; set; }
	public int SubType{ get; set; }

	public int num{ get; set; }
}
