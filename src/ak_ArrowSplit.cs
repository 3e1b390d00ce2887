/*
 * Split arrow type that adds nothing to ak_PlayerArrow.
 */
using UnityEngine;
using jalriNor.Unity;
using jalriNor.Excel;

public class ak_ArrowSplit : ak_PlayerArrow 
{

}
