/*
 * Shows a limited-time offer dialog for one LtoInfo and grants its rewards after a purchase. Init
 * builds the panels and registers a per-frame Update and a BgTimer listener, and Destroy removes
 * both. Reset fills the price, discount and reward widgets from the offer, and Update then redraws
 * the countdown every frame. OnBgTimer closes the dialog when this offer's timer fires. The static
 * OnPurchaseSuccsess grants each reward, saves the offer, closes the dialog, refreshes the menu
 * and may open the weapon upgrade screen.
 */
using UnityEngine;
using jalriNor.Unity;
using jalriNor.Excel;
using jalriNor.Cs;
using System.Collections;
using System;

/// <summary>
/// LTO状态类 - 显示限时特价商品的界面
/// </summary>
public class ak_LtoState : ak_NGUIDialogState
{
    // LTO信息对象
    private LtoInfo item;
    // 时间显示标签
    private UILabel timeLabel;

    /// <summary>
    /// 初始化状态
    /// </summary>
    public override void Init()
    {
        // 添加LTO面板和遮罩面板
        this.AddHolder(new ak_NGUIPrefabHolder("LtoPanel"));
        // The mask is added after the LTO panel and then given a depth one lower, so it draws just
        // beneath the dialog; both holders must exist before the depth line reads them.
        this.AddHolder(new ak_NGUIPrefabHolder("MaskPanel"));

        // 设置遮罩面板深度
        this.GetHolderByName("MaskPanel").go.GetComponent<UIPanel>().depth = this.GetHolderByName("LtoPanel").go.GetComponent<UIPanel>().depth - 1;

        // 注册更新回调和事件监听
        SingletonScript<Handler>.Instance.AddUpdateAction(Update);
        // Destroy removes these same two delegates, so Update and OnBgTimer run only while this
        // state is alive.
        ak_EventManager.Instance.Register<BgTimer>(OnBgTimer);
    }

    /// <summary>
    /// 销毁状态
    /// </summary>
    public override void Destroy()
    {
        // 移除更新回调和事件监听
        SingletonScript<Handler>.Instance.RemoveUpdateAction(Update);
        ak_EventManager.Instance.Unregister<BgTimer>(OnBgTimer);
    }

    /// <summary>
    /// 处理按钮点击事件
    /// </summary>
    public override void OnClick(GameObject go, object obj)
    {
        string name = go.name;

        // 根据按钮名称执行相应操作
        switch (name)
        {
            // Returns to the previous UI state without any purchase.
            case "LTO_close":
                // 关闭LTO界面
                Singleton<DoodleLegion>.Instance.UILast(new object[0]);
                break;

            // This only starts the purchase; rewards are granted separately by the static
            // OnPurchaseSuccsess.
            case "LTO_yellowbutton":
                // 执行购买
                DoodlePlatform.Purchase(6);
                break;
        }
    }

    /// <summary>
    /// 延迟一帧执行的协程
    /// </summary>
    private IEnumerator delayOneFrame(Action action)
    {
        // Yielding null resumes the coroutine on the next frame, and a null action is skipped.
        yield return null;

        if (action != null)
        {
            action();
        }
    }

    /// <summary>
    /// 重置状态，刷新LTO信息
    /// </summary>
    public override void Reset(params object[] messages)
    {
        // Reset expects messages[0] to be an LtoInfo or null; with null, only timeLabel is set
        // below and no offer widgets change.
        base.Reset(messages);

        // 获取LTO面板
        ak_NGUIPrefabHolder holder = this.GetHolderByName("LtoPanel");

        // 获取LTO信息
        item = (LtoInfo)messages[0];

        // The background timer is looked up as "TIMER_LTO_" plus item.key, the same key OnBgTimer
        // matches against.
        if (item != null)
        {
            // 初始化LTO信息
            item.Init();
            // 获取倒计时
            item.bgTimer = SingletonScript<TimerManager>.Instance.GetBgTimer("TIMER_LTO_" + item.key);

            // 延迟一帧更新广告相关UI
            SingletonScript<Handler>.Instance.StartCoroutine(delayOneFrame(delegate ()
            {
                // The delegate reads the item field one frame later, so a second Reset within the
                // same frame would make it use the newer offer's adfree flag.
                holder.GetComponent<UISprite>("LTO_item/LTO_adfree").enabled = item.adfree;
            }));

            // 解析奖励列表
            string[] rewards = item.rewards.Split(',');

            // For example, "a,b" splits into two ids and takes the else branch, while an empty
            // string still yields one element and takes the single-reward branch.
            if (rewards.Length == 1)
            {
                // 单个奖励
                SingletonScript<Handler>.Instance.StartCoroutine(delayOneFrame(delegate ()
                {
                    holder.GetComponent<UISprite>("LTO_item/LTO_add_d0").enabled = false;
                    holder.GetComponent<UISprite>("LTO_item/LTO_bucks_3_pic").enabled = false;
                    holder.GetComponent<UILabel>("LTO_item/LTO_num").enabled = false;
                }));
                // A single reward uses the large icon and name label, and the plus sign, second
                // icon and count label are hidden.
                setRewardInfo(rewards[0], holder.GetComponent<UISprite>("LTO_item/LTO_bow"), holder.GetComponent<UILabel>("LTO_item/LTO_bowname"));
            }
            else
            {
                // 两个奖励
                SingletonScript<Handler>.Instance.StartCoroutine(delayOneFrame(delegate ()
                {
                    holder.GetComponent<UISprite>("LTO_item/LTO_add_d0").enabled = true;
                    holder.GetComponent<UISprite>("LTO_item/LTO_bucks_3_pic").enabled = true;
                    holder.GetComponent<UILabel>("LTO_item/LTO_num").enabled = true;
                }));
                // With two or more ids, the first only sets the name label and the second sets the
                // small icon and count; any further ids are not shown.
                setRewardInfo(rewards[0], null, holder.GetComponent<UILabel>("LTO_item/LTO_bowname"));
                setRewardInfo(rewards[1], holder.GetComponent<UISprite>("LTO_item/LTO_bucks_3_pic"), holder.GetComponent<UILabel>("LTO_item/LTO_num"));
            }

            // 设置价格显示
            holder.GetComponent<UILabel>("LTO_oldprise/LTO_num").text = string.Format("NOT ${0}", item.old_price);
            // Old price, current price and discount are inserted as they are, for example "NOT
            // $9.99" and "JUST $4.99".
            holder.GetComponent<UILabel>("LTO_yellowbutton/LTO_just499").text = string.Format("JUST ${0}", item.price_count);
            // 设置折扣
            holder.GetComponent<UILabel>("LTO_50off/LTO_discount").text = string.Format("{0}", item.discount);
        }

        // 获取时间显示标签
        timeLabel = this.GetHolderByName("LtoPanel").GetComponent<UILabel>("LTO_time/LTO_time");
    }

    /// <summary>
    /// 设置奖励信息显示
    /// </summary>
    private void setRewardInfo(string rewardId, UISprite icon, UILabel numL)
    {
        // 获取奖励配置
        RewardConfig rewardConfig = ak_GameData.Instance.GetRewardConfig(rewardId);

        // An unknown reward id leaves both the label and the icon unchanged.
        if (rewardConfig == null)
        {
            return;
        }

        // 设置奖励数量
        if (rewardConfig.reward_type.Contains("weapon"))
        {
            // A weapon reward shows the weapon's name, and any other reward shows its count, for
            // example "x5".
            numL.text = ak_GameData.Instance.GetWeaponInfo(rewardConfig.reward_type).name;
        }
        else
        {
            numL.text = string.Format("x{0}", rewardConfig.count);
        }

        // 设置道具图标
        if (icon != null)
        {
            // The icon's stretch size depends on the reward type, so weapon art and item art get
            // different proportions.
            Vector2 v2 = rewardConfig.reward_type.Contains("weapon") ?
                new Vector2(0.4f, 0.786f) : new Vector2(0.21f, 0.685f);
            icon.GetComponent<UIStretch>().relativeSize = v2;
            ak_NGUIResHelper.SetIcon(icon, rewardConfig.icon);

            Debug.Log(rewardConfig.icon);
        }
    }

    /// <summary>
    /// 每帧更新 - 刷新倒计时
    /// </summary>
    private void Update()
    {
        // timeLabel is set at the end of Reset, so nothing is drawn until the first Reset.
        if (item != null && timeLabel != null)
        {
            timeLabel.text = string.Format("TIME LEFT: {0}", item.GetTimeStr());
        }
    }

    /// <summary>
    /// 背景计时器回调 - 用于处理LTO过期
    /// </summary>
    private void OnBgTimer(BgTimer bgTimer)
    {
        // 检查当前是否是LTO状态
        if (!Singleton<DoodleLegion>.Instance.UICurrent().Key().Equals("ak_LtoState"))
        {
            // Timer events are ignored unless this dialog is the current UI state.
            Debug.Log("not ltostate");
            return;
        }

        // 检查是否是当前LTO的计时器
        if (item != null && bgTimer.key.Equals("TIMER_LTO_" + item.key))
        {
            // Closes the dialog only when the fired timer is this offer's own countdown.
            Singleton<DoodleLegion>.Instance.UILast(new object[0]);
        }
    }

    /// <summary>
    /// 购买成功回调 - 发放奖励
    /// </summary>
    public static void OnPurchaseSuccsess(LtoInfo ltoInfo)
    {
        // A null offer grants nothing and leaves the UI unchanged.
        if (ltoInfo == null)
        {
            return;
        }

        // weaponId keeps the last weapon reward in the list, and only that weapon is equipped
        // later.
        string weaponId = string.Empty;

        // 解析奖励列表
        string[] rewards = ltoInfo.rewards.Split(',');

        for (int i = 0; i < rewards.Length; i++)
        {
            RewardConfig rewardConfig = ak_GameData.Instance.GetRewardConfig(rewards[i]);

            if (rewardConfig == null)
            {
                continue;
            }

            // 发放奖励
            if (rewardConfig.reward_type.Contains("weapon"))
            {
                weaponId = rewardConfig.reward_type;
                ak_GameData.Instance.UnlockWeapon(rewardConfig.reward_type);
            }
            else
            {
                // Non-weapon rewards add rewardConfig.count to the item named by reward_type.
                ak_GameData.Instance.UpdateItemConfig(rewardConfig.reward_type, rewardConfig.count, true);
            }
        }

        // 标记已购买并保存
        ltoInfo.Offer(false);
        // The offer is marked as no longer offered before it is saved, so the stored copy records
        // the purchase.
        ak_GameData.Instance.Update<LtoInfo>(ltoInfo);

        // 关闭界面
        Singleton<DoodleLegion>.Instance.UILast(new object[0]);
        // The dialog is closed first and the menu is refreshed afterwards, so its new-point
        // markers and LTO buttons reflect the purchase.
        SingletonScript<ak_NGUIManager>.Instance.GetState<ak_MenuState>().Reset(new object[0]);

        // 延迟后如果有武器则跳转到武器升级界面
        SingletonScript<Handler>.Instance.HandleDelay(delegate (Handler.Message message)
        {
            // Runs 0.2 seconds later and does nothing when no weapon was granted.
            if (!string.IsNullOrEmpty(weaponId))
            {
                ak_WeaponUpgradeState.equipBow(weaponId);
                Singleton<DoodleLegion>.Instance.UINext<ak_WeaponUpgradeState>(new object[0]);
            }
        }, 0.2f, true);
    }
}
