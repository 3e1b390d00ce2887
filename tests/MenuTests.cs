/*
 * Drives the menu the way a player would, through the host's text commands and the legion's UI
 * stack, and checks the current UI state key, widget texts and saved settings. Run treats any text
 * returned by Commands.Run as a failure. Boot returns the save it used, so a test can boot onto it
 * again and check what persisted. Game.Wait advances the clock for transitions that are still
 * running when a call returns.
 */
using ArcheryHost;
using UnityEngine;
using Xunit;

// The start, the menu and its dialogs, through the host as a player uses them.
public class MenuTests
{
    // Boots (a fresh save by default) past the first-play tutorial unless firstPlay: its mask catches every other touch.
    static string Boot(string save = null, bool firstPlay = false)
    {
        string fresh = Support.Reset();
        // The reset save is used only when no save is passed, so a second Boot(save) reloads what
        // an earlier boot wrote.
        Game.Boot(save ?? fresh);
        if (!firstPlay) AkTutorialManager.Instance.GetOrNew<MenuFirstPlay>().TutorialEnd();
        return save ?? fresh;
    }

    static void Run(string line)
    {
        Assert.Equal("", Commands.Run(line));
    }

    static string Current()
    {
        // The key of the top UI state, which these tests compare to the state's class name.
        return DoodleLegion.Instance.UICurrent().Key();
    }

    [Fact]
    public void BootFillsTheLoadingBarAndOpensTheMenuWithTopbarAndTutorial()
    {
        Boot(firstPlay: true);
        Assert.Equal("Main", Application.loadedLevelName);
        Assert.Equal("ak_MenuState", Current());
        // On boot the loading bar is completely full, the money label shows the item01 count, and
        // a fresh save shows level 1.
        Assert.Equal(1f, ak_NGUIManager.Instance.LoadingSp.fillAmount);
        var topbar = ak_NGUIManager.Instance.GetState<ak_MenuState>().GetHolderByName("common_topbar");
        Assert.Equal(ak_GameData.Instance.GetItemConfig("item01").count.ToString(),
            topbar.GetComponent<UILabel>("level_top/level_money/level_money/level_moeynumber").text);
        Assert.Equal("LV. 1", topbar.GetComponent<UILabel>("level_top/level_level/level_level").text);
        Assert.Equal("main_mission", AkTutorialManager.Instance.guideArrow.GetComponent<UIAnchor>().container.name);
    }

    [Fact]
    public void OptionsFlipASettingAndSetTheSensitivityKeptAfterARestart()
    {
        string save = Boot();
        Run("click main_setting");
        Assert.Equal("ak_OptionState", Current());
        bool music = GameContext.Instance.setting_music;
        // Clicking the button for the setting's current value flips it, which the later assertions
        // check as !music. Dragging the sensitivity bar by 100 sets the setting to 100.
        Run("click option_music/" + (music ? "option_on" : "option_off"));
        Run("drag option_sensitivity/progress 100 0");
        Assert.Equal(100, GameContext.Instance.setting_sensitivity);
        Run("click option_close");
        Assert.Equal("ak_MenuState", Current());

        // Booting onto the same save shows that both settings persisted and that the options panel
        // reflects the flipped music value.
        Boot(save);
        Assert.Equal(!music, GameContext.Instance.setting_music);
        Assert.Equal(100, GameContext.Instance.setting_sensitivity);
        Run("click main_setting");
        var panel = ak_NGUIManager.Instance.GetState<ak_OptionState>().GetHolderByName("OptionPanel");
        Assert.Equal(!music, panel.GetGameObject("option_music/option_on").activeInHierarchy);
    }

    [Fact]
    public void FirstPlayTutorialEndsOnTheMissionButtonAndOpensTheStageMap()
    {
        Boot(firstPlay: true);
        // While the first-play tutorial is active, touches outside its target do nothing: the menu
        // stays current and the arrow stays on main_mission.
        Run("click main_achievements/main_blue");
        Assert.Equal("ak_MenuState", Current());
        Assert.Equal("main_mission", AkTutorialManager.Instance.guideArrow.GetComponent<UIAnchor>().container.name);
        Run("click main_yellow");
        Assert.Equal("ak_StageMapState", Current());
        Assert.True(AkTutorialManager.Instance.GetOrNew<MenuFirstPlay>().Done);
        // Once the tutorial is done, its copy of the mission button is gone from the tutorial
        // panel.
        Assert.Null(GameObject.Find("TutorialPanel/panel/main_mission"));
    }

    [Fact]
    public void EscapeOnTheMenuLeavesThroughTheExitBridge()
    {
        Boot();
        Run("key Escape");
        Assert.True(Application.isQuitting);
    }

    [Fact]
    public void CreditsCloseBackToTheOptionsTheyCameFrom()
    {
        Boot();
        Run("click main_setting");
        Run("click option_bluebutton");
        Assert.Equal("ak_CreditState", Current());
        Run("click option2_close");
        Assert.Equal("ak_OptionState", Current());
        Run("click option_close");
        Assert.Equal("ak_MenuState", Current());
    }

    [Fact]
    public void LastFromTheMenuIsTheExitDialogWhoseNoReturnsAndYesQuits()
    {
        Boot();
        // UILast on the menu opens the exit dialog rather than leaving directly. The wait lets its
        // transition finish before the key is read.
        DoodleLegion.Instance.UILast();
        Game.Wait(0.5f);
        Assert.Equal("ak_ExitState", Current());
        Run("click exit_nobutton");
        Assert.Equal("ak_MenuState", Current());
        DoodleLegion.Instance.UILast();
        Game.Wait(0.5f);
        Run("click exit_yesbutton");
        Assert.True(Application.isQuitting);
    }

    [Fact]
    public void NextIsRefusedWhileLockedOrWhileTheCurrentScreenIsInTransition()
    {
        Boot();
        ak_NGUIManager.Instance.IsLocked = true;
        // While the manager is locked, UINext is ignored.
        DoodleLegion.Instance.UINext<ak_OptionState>();
        Assert.Equal("ak_MenuState", Current());
        ak_NGUIManager.Instance.IsLocked = false;
        DoodleLegion.Instance.UINext<ak_LoadingState>();
        // Refused because the loading state is still in its transition; after 0.1s the same call
        // succeeds.
        DoodleLegion.Instance.UINext<ak_OptionState>();
        Assert.Equal("ak_LoadingState", Current());
        Game.Wait(0.1f);
        DoodleLegion.Instance.UINext<ak_OptionState>();
        Assert.Equal("ak_OptionState", Current());
    }

    [Fact]
    public void ADialogOpensOverThePanelAndClosesBackToIt()
    {
        Boot();
        var menuPanel = ak_NGUIManager.Instance.GetState<ak_MenuState>().GetHolderByName("MenuPanel").go;
        Run("click main_setting");
        var optionPanel = ak_NGUIManager.Instance.GetState<ak_OptionState>().GetHolderByName("OptionPanel").go;
        // The options dialog opens over the menu panel, so both panels are active together until
        // UILast closes the dialog.
        Assert.True(menuPanel.activeInHierarchy && optionPanel.activeInHierarchy);
        DoodleLegion.Instance.UILast();
        Game.Wait(0.5f);
        Assert.Equal("ak_MenuState", Current());
        Assert.True(menuPanel.activeInHierarchy);
        Assert.False(optionPanel.activeInHierarchy);
    }
}
