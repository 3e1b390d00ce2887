/*
 * Plain holder for a drop's id, integer type and content, set by the constructor and writable.
 */
using UnityEngine;
using jalriNor.Unity;

public class ak_DropInfo
{
	public ak_DropInfo(string id,int type,string content){
		DropID = id;
		Type = type;
		Content = content;
	}

	public string DropID{ get; set; }

	public int Type{ get; set; }

	public string Content{ get; set; }
}
