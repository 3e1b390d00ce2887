/*
 * Subclass of NGUI's UIAtlas that adds no members.
 */
using UnityEngine;

public class UIAtlasGroup : UIAtlas
{

}
