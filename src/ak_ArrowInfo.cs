/*
 * Plain record pairing an id with a type number and a count.
 */
using UnityEngine;


public class ak_ArrowInfo
{
	public string id { get; set; }
	public int type { get; set; }
	public int num { get; set; }
}
