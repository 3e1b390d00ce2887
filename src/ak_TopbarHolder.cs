/*
 * The top bar shown over several screens. It displays money, gold, energy and the level progress
 * bar, and turns its button clicks into screen changes. Init registers for ItemConfig change
 * events and immediately draws the current values. Destroy unregisters that handler. Item changes
 * go through Key2ID, which maps an item id to the widget that must be refreshed.
 */
using UnityEngine;
using System.Collections.Generic;
using jalriNor.Cs;
using jalriNor.Unity;
using jalriNor.Excel;


 public class ak_TopbarHolder : ak_NGUIPrefabHolder {
        /// <summary>
        /// Decides which button ResetView shows: settings when true, back when false.
        /// </summary>
        bool isMenuState;
        public ak_TopbarHolder(string prefabName, bool isMenuState = false) : base(prefabName)
        {
            this.isMenuState = isMenuState;
        }

        public override void Destroy()
        {
            base.Destroy();
            // Must match the Register in Init, or the event manager keeps calling into a destroyed
            // bar.
            ak_EventManager.Instance.Unregister<ItemConfig>(onItemInfoChanged);
        }

        public override void Init()
        {
            base.Init();
            ak_EventManager.Instance.Register<ItemConfig>(onItemInfoChanged);
            // Draws the current values straight away, because the registered handler only fires on
            // later changes.
            onItemInfoChanged(ak_GameData.Instance.GetItemConfig("item01"));
            onItemInfoChanged(ak_GameData.Instance.GetItemConfig("item02"));
            onItemInfoChanged(ak_GameData.Instance.GetItemConfig("item03"));
            onItemInfoChanged(ak_GameData.Instance.GetItemConfig("item04"));

            LevelupConfig current_levelupconfig = ak_GameData.Instance.GetCurrentLevelup();
            LevelupConfig next_levelupconfig = ak_GameData.Instance.GetNextLevelup();
            int exp = ak_GameData.Instance.GetItemConfig("item03").count;
            // Level 1 counts from zero. Higher levels count from the current level's threshold.
            // With exp 150, a current threshold of 100 and a next threshold of 200, the bar fills
            // to 0.5.
            int last_exp = (current_levelupconfig.level == 1) ? 0 : current_levelupconfig.exp;
            float percent = 1f * (exp - last_exp) / (next_levelupconfig.exp - last_exp);
            GetComponent<UILabel>("level_top/level_level/level_level").text = string.Format("LV. {0}", current_levelupconfig.level);
            GetComponent<UISprite>("level_top/level_level/level_progress_2").fillAmount = percent;
        }

        public override void OnClick(GameObject go)
        {
            // While a dialog is the current state, clicks are ignored entirely, with no sound and
            // no base handling.
            if (DoodleLegion.Instance.UICurrent() is ak_NGUIDialogState)
            {
                return;
            }
            SoundManager.Instance.PlayEffect("system_button");
            base.OnClick(go);
            switch (go.name)
            {
                case "main_setting":
                    Debug.Log("广告  打开设置");
                    DoodleLegion.Instance.UINext<ak_OptionState>();
                    ak_MenuState.getInstance().loadInterAd();
                    break;
                case "return":
                case "level_back":
                    // From the complete or failed screens, the bar does nothing while the
                    // completion effect is still playing, and it also does nothing on low-end
                    // systems. Otherwise it shows loading and asynchronously loads the "Main"
                    // scene.
                    if (DoodleLegion.Instance.UICurrent() is ak_CompleteState || DoodleLegion.Instance.UICurrent() is ak_FailedState)
                    {
                        if (DoodleLegion.Instance.UICurrent() is ak_CompleteState && (DoodleLegion.Instance.UICurrent() as ak_CompleteState).uiEffecting)
                        {
                            return;
                        }
                        if (SysInfoManager.IsSysLevelHighOrMid)
                        {
                            DoodleLegion.Instance.UINext<ak_LoadingState>();
                            DoodleLegion.Instance.SceneLoadAsync("Main", "LoadingScene");
                        }
                        else
                        {
                            return;
                        }
                    }
                    else if (DoodleLegion.Instance.UICurrent() is ak_WeaponUpgradeState)
                    {
                        DoodleLegion.Instance.UINext<ak_MenuState>();
                    }
                    else if (DoodleLegion.Instance.UICurrent() is ak_StageMapState)
                    {
                        DoodleLegion.Instance.UINext<ak_MenuState>();
                    }
                    else
                    {
                        // Any other screen goes back one state, unless there is no previous state
                        // or the previous state is the loading screen.
                        if (DoodleLegion.Instance.UICurrent().LastState == null || DoodleLegion.Instance.UICurrent().LastState is ak_LoadingState)
                        {
                            Debug.LogError("last state is null or loadingState");
                            break;
                        }
                        DoodleLegion.Instance.UILast();
                    }
                    break;
                case "level_energy":
                    {
                        // The energy dialog opens only while energy is below full.
                        if (ak_GameData.Instance.IsEnergyFull())
                        {
                            return;
                        }
                        DoodleLegion.Instance.UINext<ak_EnergyDialog>();
                        break;
                    }
                case "level_money":
                    DoodleLegion.Instance.UINext<ak_ShopState>(ShopType.Buck);
                    break;
                case "level_gold":
                    DoodleLegion.Instance.UINext<ak_ShopState>(ShopType.Gold);
                    break;
            }
        }


        /// <summary>
        /// Shows exactly one of the settings and back buttons, chosen by isMenuState.
        /// </summary>
        public void ResetView()
        {
            GameObject button1 = GetComponent<UIWidget>("level_top/main_setting").gameObject;
            GameObject button2 = GetComponent<UIWidget>("level_top/level_back").gameObject;
            button1.SetActiveRecursively(isMenuState);
            button2.SetActiveRecursively(!isMenuState);
        }
        /// <summary>
        /// Builds a new dictionary on every access. The numbers only select a case in
        /// onItemInfoChanged.
        /// </summary>
        Dictionary<string, int> Key2ID
        {
            get
            {
                return new Dictionary<string, int>(4)
                {
                    {"item01",0},
                    {"item02",1},
                    {"item03",2},
                    {"item04",3},
                };
            }
        }

        /// <summary>
        /// Ignores null configs and ids that are not in Key2ID. item03 maps to 2, which has no
        /// case, so experience changes do not redraw the level bar; only Init draws it.
        /// </summary>
        private void onItemInfoChanged(ItemConfig itemConfig)
        {
            if (itemConfig==null)
            {
                return;
            }
            int value;
            if (itemConfig.id != null && Key2ID.TryGetValue(itemConfig.id,out value))
            {
                switch (value)
                {
                    case 0:
                        GetComponent<UILabel>("level_top/level_money/level_money/level_moeynumber").text = itemConfig.count.ToString();
                        break;
                    case 1:
                        GetComponent<UILabel>("level_top/level_money/level_gold/level_goldnumber").text = itemConfig.count.ToString();
                        break;
                    case 3:
                        // The energy case reads item04 fresh from game data instead of using the
                        // passed config.
                        int count = ak_GameData.Instance.GetItemConfig("item04").count;
                        int count_limit = ak_GameData.Instance.GetItemConfig("item04").count_limit;
                        // Energy above its limit fills the base bar and shows the excess on a
                        // second bar. With count 15 and limit 10, the second bar is 0.5. With
                        // count 7, the base bar is 0.7 and the second bar is hidden.
                        if (count > count_limit)
                        {
                            GetComponent<UISprite>("level_top/level_money/level_energy/energy_bg2").fillAmount = 1;
                            GetComponent<UISprite>("level_top/level_money/level_energy/energy_bg3").enabled = true;
                            GetComponent<UISprite>("level_top/level_money/level_energy/energy_bg3").fillAmount = 1f * (count - count_limit) / count_limit;
                        }
                        else
                        {
                            GetComponent<UISprite>("level_top/level_money/level_energy/energy_bg2").fillAmount = 1f * count / count_limit;
                            GetComponent<UISprite>("level_top/level_money/level_energy/energy_bg3").enabled = false;
                        }
                        break;
                }
            }
        }
    }
