/*
 * Game-wide configuration, created on the first Instance() call through ak_Singleton, with its
 * data hard-coded in Init: a table of items, one drop table and three preset arrow sets. ArrowList
 * starts from set 0. UpdateArrowList rebuilds ArrowList from another set and hands that same list
 * to ak_InGameManager, so both objects share one list instance.
 */
using System.Collections.Generic;
using jalriNor.Cs;

public class ak_GlobalConfig: ak_Singleton<ak_GlobalConfig>
{
    /// <summary>
    /// 所有的道具配置。
    /// </summary>
    public Dictionary<string, ak_ItemInfo> AllItems;

    /// <summary>
    /// 所有的道具掉落配置。
    /// </summary>
    public Dictionary<string, ak_DropInfo> AllDrops;

    public List<string> SelectedItems = new List<string>();

    /// <summary>
    /// 弓箭列表。
    /// </summary>
    public List<ak_ArrowInfo> ArrowList;
    public int CurrentArrowSet = 0; //当前箭组索引
    /// <summary>
    /// Each inner list has one count per arrow type, and the position in the list is the type
    /// number. The values are copied as they are into ak_ArrowInfo.num.
    /// </summary>
    public List<List<int>> ArrowSets;

    protected override void Init()
    {
        AllItems = new Dictionary<string, ak_ItemInfo>();
        // Dictionary.Add throws on a duplicate key. Init runs only once per singleton, so these
        // adds happen a single time.
        AllItems.Add("arrow1_01", new ak_ItemInfo("arrow1_01", 2, 1, 1));
        AllItems.Add("arrow1_02", new ak_ItemInfo("arrow1_02", 2, 1, 2));
        AllItems.Add("arrow1_03", new ak_ItemInfo("arrow1_03", 2, 1, 3));

        AllItems.Add("arrow2_01", new ak_ItemInfo("arrow2_01", 2, 2, 1));
        AllItems.Add("arrow2_02", new ak_ItemInfo("arrow2_02", 2, 2, 2));
        AllItems.Add("arrow2_03", new ak_ItemInfo("arrow2_03", 2, 2, 3));

        AllItems.Add("arrow3_01", new ak_ItemInfo("arrow3_01", 2, 3, 1));
        AllItems.Add("arrow3_02", new ak_ItemInfo("arrow3_02", 2, 3, 2));
        AllItems.Add("arrow3_03", new ak_ItemInfo("arrow3_03", 2, 3, 3));


        AllDrops = new Dictionary<string, ak_DropInfo>();
        AllDrops.Add("drop001", new ak_DropInfo("drop001", 0, "arrow1_03:70;arrow2_02:20;arrow3_02:5"));
        ArrowSets = new List<List<int>>()
        {
            new List<int>() {int.MaxValue, 5, 4, -1},
            new List<int>() {int.MaxValue, 7, -1, 2},
            new List<int>() {int.MaxValue, -1, 3, 2},
        };
        var arrowSet = ArrowSets[0];
        ArrowList = new List<ak_ArrowInfo>();
        // The bound here is fixed at 4, while UpdateArrowList uses arrowSet.Count. Every preset
        // set has 4 entries, so both give ids "arrow_00" through "arrow_03".
        for (int i = 0; i < 4; i++)
        {
            ak_ArrowInfo arrowInfo = new ak_ArrowInfo();
            arrowInfo.id = "arrow_0" + i;
            arrowInfo.type = i;
            arrowInfo.num = arrowSet[i];
            ArrowList.Add(arrowInfo);
        }
    }

    public void UpdateArrowList(int index)
    {
        // The index must be 0 to 2, because there are three preset sets; any other value throws
        // ArgumentOutOfRangeException.
        UpdateArrowList(ArrowSets[index]);
    }

    public void UpdateArrowList(List<int> arrowSet)
    {
        if(ArrowList == null)
            ArrowList = new List<ak_ArrowInfo>();
        // The existing list is cleared rather than replaced, so any holder of the earlier
        // reference sees the new contents.
        ArrowList.Clear();
        for (int i = 0; i < arrowSet.Count; i++)
        {
            ak_ArrowInfo arrowInfo = new ak_ArrowInfo();
            arrowInfo.id = "arrow_0" + i;
            arrowInfo.type = i;
            arrowInfo.num = arrowSet[i];
            ArrowList.Add(arrowInfo);
        }
        ak_InGameManager.Instance.ArrowList = ArrowList;
    }
}
