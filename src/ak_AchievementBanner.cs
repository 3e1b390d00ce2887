/*
 * Fills an achievement banner's icon, number and name labels, then runs a slide-in and slide-out
 * tween on its anchor. The banner waits WaitForRealSeconds(1) before it reverses, and waits the
 * tween's duration again before the tween is switched off. The coroutine is stopped and restarted
 * by name, so a new achievement cuts off a banner still on screen and replays from the start.
 */
using System.Collections;
using UnityEngine;
using jalriNor.Async;
using jalriNor.Excel;

public class ak_AchievementBanner : MonoBehaviour
{
    TweenAnchor ta;
    /// <summary>
    /// Relative anchor offset that the banner is put back to before each showing.
    /// </summary>
    Vector2 from = new Vector2(0f,0.6f);
    Vector2 to = new Vector2(0f, 0.31f);
    void Awake()
    {
        ta = GetComponentInChildren<TweenAnchor>();
    }
    public void showBanner(Achievements achv)
    {
        var idle = transform.Find("achievement_idle");
        var achvIcon = idle.Find("achievement_icon_1").GetComponent<UISprite>();
        ak_NGUIResHelper.SetIcon(achvIcon,achv.icon);
        idle.Find("achievement_num").GetComponent<UILabel>().text = achv.number;
        idle.Find("achievement_Archery").GetComponent<UILabel>().text = achv.name;
        StopCoroutine("bannerDelay");
        StartCoroutine("bannerDelay");
    }

    IEnumerator bannerDelay()
    {
        ta.PlayForward();
        ta.enabled = false;
        // The tween is reset and disabled, and the anchor is set back to the start offset. A frame
        // is then yielded so that position takes effect before the tween plays again.
        ta.ResetToBeginning();
        ta.GetComponent<UIAnchor>().relativeOffset = from;
        yield return null;
        ta.PlayForward();
        ta.enabled = true;
        yield return new WaitForRealSeconds(1f).CoroutineMethod();
        ta.PlayReverse();
        yield return new WaitForRealSeconds(ta.duration).CoroutineMethod();
        ta.enabled = false;
    }

}
