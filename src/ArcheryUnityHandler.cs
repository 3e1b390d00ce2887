/*
 * Reacts to messages from UnityHandler: it subscribes in Awake and unsubscribes in OnDestroy. A
 * server time can open the daily screen, a full-screen close backs out of the exit screen, and a
 * purchase success grants goods after a short delay. A purchase counts as pending only while
 * PlayerPrefs holds a non-negative value under "AAA". Awake replays that pending purchase. The
 * delayed grant checks the key again and deletes it once it has run.
 */
using UnityEngine;
using jalriNor.Unity;
using jalriNor.Cs;
using System;

public class ArcheryUnityHandler : MonoBehaviour
{

    // Use this for initialization
    void Awake()
    {
        // These subscriptions must match the removals in OnDestroy. Otherwise the singleton keeps
        // calling a destroyed component.
        UnityHandler.Instance.onHandle += OnHandle;
        UnityHandler.Instance.onPurchaseSuccess += OnPurchaseSuccess;
        UnityHandler.Instance.onGetServerTime += OnGetServerTime;
        DoodlePlatform.GetTime();

        // A value of -1 (the default when the key is absent) or any negative value means nothing
        // is pending. Otherwise the stored value is replayed as the purchase id.
        int purchaseId = PlayerPrefs.GetInt("AAA", -1);
        if (purchaseId >= 0)
        {
            OnPurchaseSuccess(purchaseId);
        }
    }

    void Start()
    {

    }

    void OnDestroy()
    {
        UnityHandler.Instance.onHandle -= OnHandle;
        UnityHandler.Instance.onPurchaseSuccess -= OnPurchaseSuccess;
        UnityHandler.Instance.onGetServerTime -= OnGetServerTime;
    }

    /// <summary>
    /// Runs one time unit after a qualifying server time. It always unlocks the NGUI manager, but
    /// it moves to the daily screen only if the menu is still the current state when the delay
    /// fires.
    /// </summary>
    static Action<Handler.Message> sOnOnGetServerTimeHandleDelay = (Handler.Message message) =>
    {
        ak_NGUIManager.Instance.IsLocked = false;
        if (DoodleLegion.Instance.UICurrent().Key().Equals("ak_MenuState"))
        {
            DoodleLegion.Instance.UINext<ak_DailyState>(true);
        }
        return;
    };

    public void OnGetServerTime(long time)
    {
        // ShouldShowDaily decides from the reported time. When it returns false, nothing is
        // scheduled and the lock is left as it is.
        if (ak_DailyState.ShouldShowDaily(time))
        {
            Handler.Instance.HandleDelay(sOnOnGetServerTimeHandleDelay, 1);
        }
    }

    void OnHandle(UnityHandler.Message message)
    {
        switch (message)
        {
            case UnityHandler.Message.onFullScreenClosed:
                // Only onFullScreenClosed is handled, and only while the exit screen is current.
                // Every other message is ignored.
                if (DoodleLegion.Instance.UICurrent().Key().Equals("ak_ExitState"))
                {
                    DoodleLegion.Instance.UILast();
                }
                break;
        }
    }

    void OnPurchaseSuccess(int id)
    {
        Debug.Log(id);
        // The switch uses the event's id. The stored "AAA" value only gates whether anything
        // happens.
        Action<Handler.Message> finalInternalAction = (Handler.Message message) =>
        {
            int purchaseId = PlayerPrefs.GetInt("AAA", -1);
            // If the key was already cleared when the delay ends, nothing is granted. This covers
            // a purchase replayed and reported in the same run, which would otherwise be granted
            // twice.
            if (purchaseId < 0)
            {
                return;
            }
            // Ids 0 to 5 index the Golds table directly. Ids 7 to 12 index Bucks with an offset of
            // 7, so id 9 grants bucks[2]. Id 6 uses the first LTO entry. Any other id grants
            // nothing but still clears the key.
            switch (id)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                    var golds = ak_GameData.Instance.SelectAll<jalriNor.Excel.Golds>();
                    Debug.Log("Purchase " + golds[id].count + " golds");
                    ak_GameData.Instance.UpdateItemConfig("item02", golds[id].count, true);
                    
                    SoundManager.Instance.PlayEffect("system_butCrystal");
                    break;
                case 6:
                    jalriNor.Excel.LtoInfo ltoInfo = ak_GameData.Instance.GetLtoInfos()[0];
                    ak_LtoState.OnPurchaseSuccsess(ltoInfo);
                    Debug.Log("Purchase LTO " + ltoInfo.key);
                    break;
                case 7:
                case 8:
                case 9:
                case 10:
                case 11:
                case 12:
                    var bucks = ak_GameData.Instance.SelectAll<jalriNor.Excel.Bucks>();
                    Debug.Log("Purchase " + bucks[id - 7].count + " bucks");
                    ak_GameData.Instance.UpdateItemConfig("item01", bucks[id - 7].count, true);
                    
                    SoundManager.Instance.PlayEffect("system_buyMoney");
                    break;
            }
            
            // Clearing the key stops the next Awake from replaying this purchase.
            PlayerPrefs.DeleteKey("AAA");
        };

        // The grant waits 0.3 time units through Handler.HandleDelay instead of running inside the
        // event call.
        Handler.Instance.HandleDelay(finalInternalAction, 0.3f);
    }
}
