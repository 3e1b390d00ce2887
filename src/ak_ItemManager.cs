using System.Collections.Generic;
using UnityEngine;
using yX.Items;

/// <summary>
/// The scene items of one wave.
/// </summary>
public class ak_ItemManager : MonoBehaviour
{
    public List<ak_Item> Items;

    /// <summary>
    /// The items' ids joined by ',', as a level file's "items" value.
    /// </summary>
    public string Items2String()
    {
        List<string> ids = new List<string>();
        foreach (ak_Item item in Items)
        {
            ids.Add(item.Config.id);
        }
        return string.Join(",", ids.ToArray());
    }
}
