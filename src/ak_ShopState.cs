/*
 * Shows up to six pack rows of either golds or bucks under a top bar. Reset takes the shop type
 * from its first message, or keeps the previous type when there is no message. It then fills each
 * row's count, price and icon from the game data. OnClick turns a buy button's row name into a
 * purchase index.
 */
using UnityEngine;
using System.Collections.Generic;
using jalriNor.Excel;

/// <summary>
/// The Bucks or Golds packs; buying row i asks the platform for the purchase id that
/// ArcheryUnityHandler credits (Golds 0-5, Bucks 7-12).
/// </summary>
public class ak_ShopState : ak_NGUIPanelState
{
	private ShopType shopType = ShopType.Buck;

	public override void Init()
	{
		AddHolder(new ak_TopbarHolder("common_topbar", false));
		AddHolder(new ak_NGUIPrefabHolder("ShopPanel"));
	}

	public override void OnClick(GameObject go, object obj)
	{
		if (go.name != "shop_buy")
		{
			return;
		}
		// Rows are named "shop_item" plus a number from 1.
		int row = int.Parse(go.transform.parent.name.Substring(9)) - 1;
		// For example, the button under shop_item3 gives row 2, so Golds buys 2 and Bucks buys 9.
		DoodlePlatform.Purchase(shopType == ShopType.Gold ? row : row + 7);
		SoundManager.Instance.PlayEffect("system_button");
	}

	public override void Reset(params object[] messages)
	{
		base.Reset(messages);
		((ak_TopbarHolder)GetHolderByName("common_topbar")).ResetView();
		if (messages.Length > 0)
		{
			shopType = (ShopType)messages[0];
		}
		bool gold = shopType == ShopType.Gold;
		ak_NGUIPrefabHolder holder = GetHolderByName("ShopPanel");
		holder.GetComponent<UILabel>("shop_title").text = gold ? "GOLDS" : "BUCKS";
		List<Golds> golds = ak_GameData.Instance.SelectAll<Golds>();
		List<Bucks> bucks = ak_GameData.Instance.SelectAll<Bucks>();
		for (int i = 0; i < 6; i++)
		{
			GameObject row = holder.GetGameObject("shop_item" + (i + 1));
			// Rows past the table's length are hidden, so a table of 4 entries leaves rows 5 and 6
			// off.
			bool shown = i < (gold ? golds.Count : bucks.Count);
			row.SetActiveRecursively(shown);
			if (!shown)
			{
				continue;
			}
			GetComponent<UILabel>(row, "shop_count").text = "x" + (gold ? golds[i].count : bucks[i].count);
			GetComponent<UILabel>(row, "shop_price").text = "$" + (gold ? golds[i].price_dollars : bucks[i].price_dollars);
			ak_NGUIResHelper.SetIcon(GetComponent<UISprite>(row, "shop_icon"), gold ? golds[i].icon : bucks[i].icon);
		}
	}
}
