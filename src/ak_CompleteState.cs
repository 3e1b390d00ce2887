/*
 * Runs the stage-complete screen. Init registers the panel holders. Reset fills the star-condition
 * texts, star sprites and reward counts from the current stage config, then starts UIEffect on
 * Handler, which reveals the panel in a timed sequence and holds uiEffecting true while it runs.
 * OnClick ignores input while this state is not current or the sequence is running. Otherwise it
 * leaves through the loading state to the main scene or the stage map, or on low-end devices
 * straight into a playing scene. Reward numbers count up in separate rollNumber coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using jalriNor.Cs;
using jalriNor.UI;

using jalriNor.Async;
using jalriNor.Excel;
using jalriNor.Unity;
using jalriNor.Unity.Scenes;

public class ak_CompleteState : ak_NGUIPanelState
{
    private float uiEffectTime = 3.5f;
    private bool adsShowed;
    private bool rateShowed;

    /// <summary>
    /// Set true by UIEffect for its whole run and cleared at its end; while it is true, OnClick
    /// returns before playing a sound or changing scene.
    /// </summary>
    public bool uiEffecting = false;

    public ak_CompleteState() : base()
    {

    }

    public override void Init()
    {
        // The topbar holder exists only on high or mid system levels. Reset looks it up by name
        // under the same check, so both places must stay in step or the cast there fails.
        if (SysInfoManager.IsSysLevelHighOrMid)
            AddHolder(new ak_TopbarHolder("common_topbar"));
        AddHolder(new ak_NGUIPrefabHolder("CompletePanel"));
        adsShowed = false;
        rateShowed = false;
    }

    public override void OnClick(GameObject go, object obj)
    {
        // Clicks that reach this state while it is not the current UI state, or that arrive during
        // the reveal sequence, are dropped before the button sound plays.
        if(DoodleLegion.Instance.UICurrent() != this)
            return;
        if(uiEffecting)
            return;
        SoundManager.Instance.PlayEffect("system_button");
        switch (go.name)
        {
            case "win_bluebutton":
                // Home button: switches to the loading state, asynchronously loads Main through
                // LoadingScene, then asks the menu state to load an interstitial ad.
                DoodleLegion.Instance.UINext<ak_LoadingState>();
                DoodleLegion.Instance.SceneLoadAsync("Main", "LoadingScene");
                Debug.Log("广告  胜利出回到主页");
                ak_MenuState.getInstance().loadInterAd9();
                break;
            case "win_yellowbutton":
                if (SysInfoManager.IsSysLevelHighOrMid)
                {
                    string sid = "";
                    var toMapStageConfig = SingletonScript<ak_Global>.Instance.GetCurrStageConfig();
                    // The stage id is passed on to the stage map only when the current stage is
                    // cleared. Otherwise (or without a stage config) an empty id goes in the scene param.
                    if(toMapStageConfig != null && toMapStageConfig.StageCleared())
                    {
                        sid = toMapStageConfig.id;
                    }
                    SceneManager.Instance.SetSceneParam("Main", new MainSceneParam("stagemap","",sid));
                    DoodleLegion.Instance.UINext<ak_LoadingState>();
                    DoodleLegion.Instance.SceneLoadAsync("Main","LoadingScene");
                }
                else
                {
                    // Low-end devices skip the stage map and load the playing scene directly, with
                    // a fixed level name as the scene param.
                    DoodleLegion.Instance.UINext<ak_LoadingState>();
                    SceneManager.Instance.SetSceneParam("PlayingScene", new MySceneParam("RC1_Special_01"));
                    DoodleLegion.Instance.SceneLoadAsync("PlayingScene", "LoadingScene");
                }
                break;
        }
    }

    /// <summary>
    /// The getter always yields null regardless of what was assigned; the setter still forwards the
    /// value to the base class.
    /// </summary>
    public override IUIState LastState { get { return null; } set { base.LastState = value; } }

    public override void HideAds()
    {
        DoodlePlatform.HideFeatureview();
    }

    public override void ShowAds()
    {
    }

    private void adb(Handler.Message message)
    {
        adsShowed = true;
        DoodlePlatform.ShowAds();
    }

    public override IEnumerator PushIn(IUIState state, params object[] messages)
    {                
        yield return base.PushIn(state, messages);
        
        StageConfig currentStage = SingletonScript<ak_Global>.Instance.GetCurrStageConfig();
        // The rate check runs only when the current stage id equals the configured rate stage id;
        // a missing stage config skips it.
        if(currentStage != null && currentStage.id.Equals(GameContext.Instance.rate_stage_id))
        {
            checkRate();
        }
    }

    private void checkRate()
    {
    }
    private static void rate(Handler.Message message)
    {
        DoodleLegion.Instance.UINext<ak_RateState>();
    }
    /// <summary>
    /// Expects messages[0] to be a bool marking the stage as finished. When it is absent or false,
    /// only the topbar, home button and blur are set up, and no texts are filled and no reveal
    /// starts.
    /// </summary>
    public override void Reset(params object[] messages)
    {
        base.Reset(messages);
        if (SysInfoManager.IsSysLevelHighOrMid)
        {
            ((ak_TopbarHolder) GetHolderByName("common_topbar")).ResetView();

            GetHolderByName("CompletePanel").GetGameObject("win_win/win_home").SetActiveRecursively(true);

            Camera mc = SingletonScript<ak_InGameManager>.Instance.GetMainCamera();
            // On high and mid levels the in-game view behind the panel is blurred, both through
            // the main camera's component and through the static switch.
            mc.GetComponent<SimpleBlurEffect>().enabled = true;

            SimpleBlurEffect.setBlurActive(true);
        }
        else
        {
            GetHolderByName("CompletePanel").GetGameObject("win_win/win_home").SetActiveRecursively(false);
        }
        StageConfig scfg = SingletonScript<ak_Global>.Instance.GetCurrStageConfig();
        bool isOver = messages.Length > 0 && (bool)messages[0];
        if (!isOver)
            return;
        ak_NGUIPrefabHolder holder = GetHolderByName("CompletePanel");
        if (scfg != null)
        {
            // Each comma-separated star condition id maps by position to a mission row: for three
            // ids, index 0 fills win_mission1 and index 2 fills win_mission3. StarClearAt(i) picks
            // the cleared or uncleared star sprite for that row.
            string[] cs_strs = scfg.star_conds.Split(',');
            for (int i = 0; i < cs_strs.Length; i++)
            {
                bool cond_clear = scfg.StarClearAt(i);
                StarCondConfig scond = ak_GameData.Instance.GetStarCond(cs_strs[i]);

                string path = string.Format("win_win/win_mission/win_mission{0}/win_mission", i + 1);
                if (scond == null)
                {
                    // An unknown condition id puts a placeholder text in its row and skips that
                    // row's star sprite.
                    holder.GetComponent<UILabel>(path).text = "XXX : star cond is NULL";
                    continue;
                }
                holder.GetComponent<UILabel>(path).text = scond.ui_description;
                string mission_get_name = cond_clear ? "mission_get" : "mission";
                string star_level_name = cond_clear ? "star_level" : "star_icon2";
                string path1 = String.Format("win_win/win_mission/win_mission{0}/win_mission_1/", i + 1);
                holder.GetComponent<UISprite>(path1 + "win_star_icon2").spriteName = star_level_name;
            }
            // Base rewards: an entry whose item id is item01 goes to the money label and item03
            // goes to the exp label. Other items and unknown reward ids are skipped.
            string[] reward_strs = scfg.reward_base.Split(',');
            for (int i = 0; i < reward_strs.Length; i++)
            {
                RewardConfig rcfg = ak_GameData.Instance.GetRewardConfig(reward_strs[i]);
                if (rcfg == null)
                    continue;
                ItemConfig icfg = ak_GameData.Instance.GetItemConfig(rcfg.reward_type);
                if (icfg.id.Equals("item01"))
                {
                    holder.GetComponent<UILabel>("win_win/win_reword/win_silverreword/win_money/win_numberm").text = string.Format("x{0}",rcfg.count);
                }
                else if (icfg.id.Equals("item03"))
                {
                    holder.GetComponent<UILabel>("win_win/win_reword/win_silverreword/win_exp/win_numbere").text = string.Format("x{0}",rcfg.count);
                }
            }
            // The gold reward shows only when the previous star count (LastStarNum) was not full
            // and the stage is now full star, that is, on the first full-star clear.
            bool show_gold_reward = !StageConfig.IsFullStar(SingletonScript<ak_InGameManager>.Instance.LastStarNum) && scfg.IsFullStar();
            holder.GetComponent<Transform>("win_win/win_reword/win_goldreword").gameObject.SetActiveRecursively(show_gold_reward);
            if (show_gold_reward)
            {
                string[] reward_strs1 = scfg.reward_ex.Split(',');
                // Only the first reward_ex entry is shown, and only if its item is item02.
                RewardConfig rcfg1 = ak_GameData.Instance.GetRewardConfig(reward_strs1[0]);
                if (rcfg1 != null)
                {
                    ItemConfig icfg1 = ak_GameData.Instance.GetItemConfig(rcfg1.reward_type);
                    if (icfg1.id.Equals("item02"))
                    {
                        holder.GetComponent<UILabel>("win_win/win_reword/win_goldreword/win_gold/win_numberg").text = string.Format("x{0}", rcfg1.count);
                    }
                }
            }
        }

        // The coroutine runs on Handler, not on this state, so it keeps running independently of
        // this object. It reads the stage config, so without one the buttons are left as they are.
        if (scfg != null)
            Handler.Instance.StartCoroutine(UIEffect());
    }

    /// <summary>
    /// Advances the global chapter and stage ids to the stage after the current one and returns its
    /// level file. Inside a chapter it takes the next list entry. After a chapter's last stage it
    /// parses the number after the seven-character prefix: "chapter3" gives 3 and moves to
    /// chapter4's first stage if 3 is below MAX_CHAPTER_ID. Past the last chapter it returns an
    /// empty string and leaves the ids unchanged.
    /// </summary>
    private string nextMission()
    {
        string current_chapter = SingletonScript<ak_Global>.Instance.CurrentChapterId;
        string current_stage = SingletonScript<ak_Global>.Instance.CurrentStageId;
        List<StageConfig> clist = ak_GameData.Instance.GetChapterStages(current_chapter);
        for (int i = 0; i < clist.Count; i++)
        {
            if(clist[i].id.Equals(current_stage) && i < clist.Count - 1)
            {
                SingletonScript<ak_Global>.Instance.CurrentStageId = clist[i + 1].id;
                return clist[i + 1].level_file;
            }
        }
        string cc = string.Empty;
        int ci = int.Parse(current_chapter.Substring(7));
        if (ci < ak_GameData.Instance.MAX_CHAPTER_ID)
        {
            cc = string.Format("chapter{0}", ci + 1);
        }
        if (!string.IsNullOrEmpty(cc))
        {
            clist = ak_GameData.Instance.GetChapterStages(cc);
            SingletonScript<ak_Global>.Instance.CurrentChapterId = cc;
            SingletonScript<ak_Global>.Instance.CurrentStageId = clist[0].id;
            return clist[0].level_file;
        }
        return string.Empty;
    }

    /// <summary>
    /// Reveals the panel in order: mission banner, three star rows, cleared-star marks, rewards,
    /// then the home and next buttons. Each wait drives a WaitForRealSeconds enumerator one
    /// MoveNext per frame inside this coroutine, so the steps run strictly one after another. It
    /// reads the stage config again and assumes exactly three mission rows.
    /// </summary>
    IEnumerator UIEffect()
    {
        float time_flag = Time.realtimeSinceStartup;
        uiEffecting = true;
        var scfg = SingletonScript<ak_Global>.Instance.GetCurrStageConfig();
        ak_NGUIPrefabHolder holder = GetHolderByName("CompletePanel");
        IEnumerator co = null; //协程对象
        TweenAlpha ta = null;
        
        //隐藏下面的东西
        holder.GetGameObject("win_win/win_home").SetActiveRecursively(false);
        holder.GetGameObject("win_win/win_mission").SetActiveRecursively(false);
        holder.GetGameObject("win_win/win_mission_word").SetActiveRecursively(false);
        holder.GetGameObject("win_win/win_next").SetActiveRecursively(false);
        holder.GetGameObject("win_win/win_reword").SetActiveRecursively(false);

        //"完成任务"飞入飞出
        holder.GetGameObject("win_win/win_mission_word").SetActiveRecursively(true);
        var missionword = holder.GetComponent<UISprite>("win_win/win_mission_word");
        co = new WaitForRealSeconds(playTween(missionword.transform)).CoroutineMethod();
        while(co.MoveNext())
            yield return null;

        //几个星级依次飞入飞出
        holder.GetGameObject("win_win/win_mission").SetActiveRecursively(true);
        var stararea1 = holder.GetGameObject("win_win/win_mission/win_mission1");
        var stararea2 = holder.GetGameObject("win_win/win_mission/win_mission2");
        var stararea3 = holder.GetGameObject("win_win/win_mission/win_mission3");
        // All three star rows are rewound before any of them plays, so rows two and three sit at
        // their start pose until their own tween runs.
        stararea1.GetComponent<TweenAnchor>().ResetToBeginning();
        stararea2.GetComponent<TweenAnchor>().ResetToBeginning();
        stararea3.GetComponent<TweenAnchor>().ResetToBeginning();
        co = new WaitForRealSeconds(playTween(stararea1.transform)).CoroutineMethod();
        while(co.MoveNext())
            yield return null;
        co = new WaitForRealSeconds(playTween(stararea2.transform)).CoroutineMethod();
        while(co.MoveNext())
            yield return null;
        co = new WaitForRealSeconds(playTween(stararea3.transform)).CoroutineMethod();
        while(co.MoveNext())
            yield return null;
        // Repeats Reset's star sprite choice. For each cleared condition it then whitens the
        // label, fades in the check mark over 0.2 s and pops the star with its scale tween,
        // waiting for each step; uncleared rows get no animation.
        string[] cs_strs = scfg.star_conds.Split(',');
        for (int i = 0; i < cs_strs.Length; i++)
        {
            bool cond_clear = scfg.StarClearAt(i);
            StarCondConfig scond = ak_GameData.Instance.GetStarCond(cs_strs[i]);
            string mission_get_name = cond_clear ? "mission_get" : "mission";
            string star_level_name = cond_clear ? "star_level" : "star_icon2";
            string path1 = String.Format("win_win/win_mission/win_mission{0}/win_mission_1/", i + 1);
            holder.GetComponent<UISprite>(path1 + "win_star_icon2").spriteName = star_level_name;
            if (cond_clear)
            {
                string path = string.Format("win_win/win_mission/win_mission{0}/win_mission", i + 1);
                holder.GetComponent<UILabel>(path).color = Color.white;
                holder.GetComponent<UISprite>(path1 + "win_mission_get").enabled = true;
                var go = holder.GetGameObject(path1 + "win_mission_get");
                ta = UITweener.Begin<TweenAlpha>(go, 0.2f);
                ta.from = 0;
                ta.to = 1;
                ta.ResetToBeginning();
                co = new WaitForRealSeconds(ta.duration).CoroutineMethod();
                while (co.MoveNext())
                    yield return null;
                var scale_star = holder.GetComponent<TweenScale>(path1 + "win_star_icon2");
                scale_star.ResetToBeginning();
                scale_star.enabled = true;
                co = new WaitForRealSeconds(scale_star.duration).CoroutineMethod();
                while (co.MoveNext())
                    yield return null;
            }
        }

        //奖励
        bool show_gold_reward = !StageConfig.IsFullStar(SingletonScript<ak_InGameManager>.Instance.LastStarNum) && scfg.IsFullStar();
        holder.GetGameObject("win_win/win_reword").SetActiveRecursively(true);

        var silver_icon = holder.GetComponent<UISprite>("win_win/win_reword/win_silverreword/win_money/win_money_icon");
        var silver_label = holder.GetComponent<UILabel>("win_win/win_reword/win_silverreword/win_money/win_numberm");
        var silver_exp_label = holder.GetComponent<UILabel>("win_win/win_reword/win_silverreword/win_exp/win_numbere_d0");
        var silver_exp_num = holder.GetComponent<UILabel>("win_win/win_reword/win_silverreword/win_exp/win_numbere");

        var gold_icon = holder.GetComponent<UISprite>("win_win/win_reword/win_goldreword/win_gold/win_gold_icon");
        var gold_light = holder.GetComponent<UISprite>("win_win/win_reword/win_goldreword/win_gold/win_gold_light");
        var gold_label = holder.GetComponent<UILabel>("win_win/win_reword/win_goldreword/win_gold/win_numberg");
        
        // All reward icons and numbers start hidden and are enabled one by one below.
        silver_icon.enabled = false;
        silver_label.enabled = false;
        silver_exp_label.enabled = false;
        silver_exp_num.enabled = false;
        gold_icon.enabled = false;
        gold_light.enabled = false;
        gold_label.enabled = false;

        float delayTime = 0.3F;

        playFadeIn(holder.GetGameObject("win_win/win_reword/win_reward"), delayTime);
        // The 0.05 s gaps start each 0.3 s fade before the previous one ends, so the fades
        // overlap. The wait after the exp label adds delayTime so its fade completes before the
        // numbers roll.
        co = new WaitForRealSeconds(0.05f).CoroutineMethod();
        while (co.MoveNext())
            yield return null;
        
        silver_icon.enabled = true;
        playFadeIn(silver_icon.gameObject, delayTime);
        co = new WaitForRealSeconds(0.05f).CoroutineMethod();
        while (co.MoveNext())
            yield return null;
        
        silver_exp_label.enabled = true;
        playFadeIn(silver_exp_label.gameObject, delayTime);
        co = new WaitForRealSeconds(0.05f + delayTime).CoroutineMethod();
        while (co.MoveNext())
            yield return null;
        
        string[] sreward_strs = scfg.reward_base.Split(',');
        for (int i = 0; i < sreward_strs.Length; i++)
        {
            RewardConfig rcfg = ak_GameData.Instance.GetRewardConfig(sreward_strs[i]);
            if (rcfg == null)
                continue;
            ItemConfig icfg = ak_GameData.Instance.GetItemConfig(rcfg.reward_type);
            switch (icfg.id)
            {
                case "item01":
                    silver_label.enabled = true;
                    // Number rolls run on Handler in parallel with this coroutine; the following 1
                    // s wait matches their 1 s duration.
                    Handler.Instance.StartCoroutine(rollNumber(silver_label, 1, rcfg.count, 1f));
                    break;
                case "item03":
                    silver_exp_num.enabled = true;
                    Handler.Instance.StartCoroutine(rollNumber(silver_exp_num, 1, rcfg.count, 1f));
                    break;
            }
        }
        co = new WaitForRealSeconds(1f).CoroutineMethod();
        while (co.MoveNext())
            yield return null;
        
        // The gold icon's scale tween finishes before its number rolls for 0.4 s, which is again
        // matched by a 0.4 s wait.
        if (show_gold_reward)
        {
            gold_icon.enabled = true;
            gold_icon.GetComponent<TweenScale>().ResetToBeginning();
            gold_icon.GetComponent<TweenScale>().enabled = true;
            gold_light.enabled = true;
            co = new WaitForRealSeconds(gold_icon.GetComponent<TweenScale>().duration).CoroutineMethod();
            while (co.MoveNext())
                yield return null;
        }

        if (show_gold_reward)
        {
            string[] greward_strs = scfg.reward_ex.Split(',');
            RewardConfig rcfg = ak_GameData.Instance.GetRewardConfig(greward_strs[0]);
            if (rcfg != null)
            {
                ItemConfig icfg = ak_GameData.Instance.GetItemConfig(rcfg.reward_type);
                if(icfg.id.Equals("item02"))
                {
                    gold_label.enabled = true;
                    Handler.Instance.StartCoroutine(rollNumber(gold_label, 1, rcfg.count, 0.4f));
                }
            }
            co = new WaitForRealSeconds(0.4f).CoroutineMethod();
            while (co.MoveNext())
                yield return null;
        }

        // The buttons appear last and fade in over 0.5 s. uiEffecting is cleared only after that
        // wait, so clicks stay blocked until the buttons are fully shown.
        holder.GetGameObject("win_win/win_home").SetActiveRecursively(true);
        holder.GetGameObject("win_win/win_next").SetActiveRecursively(true);
        playFadeIn(holder.GetGameObject("win_win/win_home"), 0.5f);
        playFadeIn(holder.GetGameObject("win_win/win_next"), 0.5f);
        co = new WaitForRealSeconds(0.5f).CoroutineMethod();
        while (co.MoveNext())
            yield return null;
        uiEffecting = false;
    }

    /// <summary>
    /// Rewinds and plays forward the first UITweener on the transform and returns its duration, so
    /// the caller waits exactly as long as the tween lasts.
    /// </summary>
    private float playTween(Transform t)
    {
        UITweener tweener = t.GetComponent<UITweener>();
        tweener.ResetToBeginning();
        tweener.PlayForward();
        return tweener.duration;
    }

    /// <summary>
    /// UITweener.Begin gets or adds a TweenAlpha and starts it. From and to are set afterwards, and
    /// ResetToBeginning puts the alpha back to 0 so the fade starts from transparent.
    /// </summary>
    private void playFadeIn(GameObject go, float duration)
    {
        TweenAlpha ta = UITweener.Begin<TweenAlpha>(go, duration);
        ta.from = 0f;
        ta.to = 1f;
        ta.ResetToBeginning();
    }

    /// <summary>
    /// Counts the label up by real time, not game time. The shown value is (to - from) * elapsed /
    /// duration, truncated: with from 1, to 50 and a duration of 1 s, it shows x24 at 0.5 s. After
    /// the loop the label is set to exactly to, so it always ends on x50.
    /// </summary>
    IEnumerator rollNumber(UILabel label, int from, int to, float duration)
    {
        float tStart = Time.realtimeSinceStartup;
        float realTime = 0f;
        while (realTime < duration)
        {
            realTime = Time.realtimeSinceStartup - tStart;
            label.text = "x" + ((int)((to - from) * realTime / duration)).ToString();
            yield return null;
        }
        label.text = "x" + to.ToString();
    }
}
