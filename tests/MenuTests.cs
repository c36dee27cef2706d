/*
 * Menu behaviour is tested through the GameTest harness. Each fact scripts input with Run commands
 * (key, click, wait, trigger, slide, call), advances time, and then checks object activity,
 * PlayerPrefs values, log lines and component state. Several facts seed PlayerPrefs and then call
 * NewStart so that startup code reads the stored values again. Wait lengths are set against delays
 * that the assertions on either side of them expect.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void LoadScreenShowsThePanelLoadsTheLevelAndHidesThePanel()
    {
        // Precondition: each fact starts in the MainMenu2 scene.
        Assert.Equal("MainMenu2", Application.loadedLevelName);
        // The target level is written to the static field before LoadScreen loads, and Level_2 is
        // expected to be loaded by the second frame.
        TALTADORLoadScreen.LevelName = "Level_2";
        Application.LoadLevel("LoadScreen");
        Engine.Frame();
        Engine.Frame();
        Assert.True(Active("LoadingPanel"));
        Assert.Equal("Level_2", Application.loadedLevelName);
        // The loading panel must still be visible while the level loads and be gone 0.6 s later.
        Run("wait 0.6");
        Assert.False(Active("LoadingPanel"));
    }

    [Fact]
    public void BackKeyWalksTheMenuStatesAndBlocksTapsAfterGoingBack()
    {
        // blocksRaycasts on the Menu CanvasGroup shows whether taps currently reach the menu.
        CanvasGroup taps = Get<CanvasGroup>("Menu");
        Run("key escape");
        Assert.True(Active("ExitBox"));
        Run("key escape");
        Assert.False(Active("ExitBox"));
        foreach (string panel in new[] { "Chapters", "Credits", "Settings", "Leaderboard" })
        {
            Run("click " + panel + "Button", "key escape");
            Assert.True(Active("MainPanel"));
            Assert.False(Active(panel + "Panel"));
            // Right after escape, taps are blocked for every panel except Leaderboard. For
            // example, Chapters gives blocksRaycasts false, and Leaderboard leaves it true.
            Assert.Equal(panel != "Leaderboard", !taps.blocksRaycasts);
            // 0.4 s is enough for taps to be accepted again.
            Run("wait 0.4");
            Assert.True(taps.blocksRaycasts);
        }
        // SettingsButton is clicked while taps are still blocked after leaving Credits, so
        // Settings must not open.
        Run("click CreditsButton", "key escape", "click SettingsButton");
        Assert.False(Active("SettingsPanel"));

        // Escape from an open level panel hides it only after a delay: it is still active at once
        // and hidden 0.5 s later.
        Run("wait 0.4", "click ChaptersButton", "trigger stay ChapterScroller Chapter1", "click Chapter1", "wait 0.6", "key escape");
        Assert.True(Active("PanelLevels_Chapter1"));
        Run("wait 0.5");
        Assert.False(Active("PanelLevels_Chapter1"));
        // Escape on the locked-chapter message box closes just the box. A second escape after 0.4
        // s goes back to MainPanel.
        Run("trigger stay ChapterScroller Chapter2", "click Chapter2", "key escape");
        Assert.False(Active("MessageBox"));
        Run("wait 0.4", "key escape");
        Assert.True(Active("MainPanel"));

        // Escape is ignored while the FadeScreen animation plays, so no ExitBox appears.
        Run("wait 0.4", "call FadeScreen Play Base Layer.FadeAnim", "key escape");
        Assert.False(Active("ExitBox"));
    }

    [Fact]
    public void ExitBoxQuitsOrCloses()
    {
        Run("key escape", "click ExitNoButton");
        Assert.False(Active("ExitBox"));
        // Engine.Quitting records whether a quit was requested.
        Assert.False(Engine.Quitting);
        Run("key escape", "click ExitYesButton");
        Assert.True(Engine.Quitting);
    }

    [Fact]
    public void VolumesAreStoredAndReadBackByANewStart()
    {
        Run("click SettingsButton", "slide MusicSlider 0.3", "slide SfxSlider 0.6");
        // Music volume goes to PlayerPrefs and the Music source. The effects volume is kept in the
        // static field and applied when SfxSource plays.
        Assert.Equal(0.3f, PlayerPrefs.GetFloat("MusicVolume"));
        Assert.Equal(0.6f, TALTADORDontDestroy.SfxVolume);
        Assert.Equal(0.3f, Get<AudioSource>("Music").volume);
        Assert.Contains("AudioSource SfxSource plays at volume 0.6", Log);
        // NewStart reruns startup, and the sliders must show the stored values.
        NewStart();
        Assert.Equal(0.3f, Get<Slider>("MusicSlider").value);
        Assert.Equal(0.6f, Get<Slider>("SfxSlider").value);
    }

    [Fact]
    public void ChapterTapGoesToTheOpenOrTheLockedEvent()
    {
        Run("click ChaptersButton", "trigger stay ChapterScroller Chapter1", "click Chapter1", "wait 0.6");
        Assert.True(Active("PanelLevels_Chapter1"));
        Run("trigger stay ChapterScroller Chapter2", "click Chapter2");
        Assert.True(Active("MessageBox"));
    }

    [Fact]
    public void ChapterAvailabilityFollowsEarlierChaptersAndUnlockFlags()
    {
        // Seeded state gives the expected pattern: chapter 1 open, 2 and 3 locked, 4 open through
        // its index-3 flag, 5 locked.
        PlayerPrefs.SetInt("Level_1", 1);
        PlayerPrefs.SetInt("Level_3", 2);
        PlayerPrefs.SetInt("UnlockedChapterIndex_3", 99);
        NewStart();
        Run("click ChaptersButton");
        Assert.Equal(new[] { false, true, true, false, true }, Enumerable.Range(1, 5).Select(Locked));
        // Chapter1 shows Gem0 and Gem2 and hides Gem1 for this seed.
        Assert.Equal(new[] { true, false, true }, new[] { "Gem0", "Gem1", "Gem2" }.Select(g => Obj("Chapter1").transform.Find(g).gameObject.activeSelf));

        // With the index-0 flag and every CavesLevels entry set, only chapter 5 stays locked.
        PlayerPrefs.SetInt("UnlockedChapterIndex_0", 99);
        foreach (string level in TALTADORLoadScreen.CavesLevels) PlayerPrefs.SetInt(level, 1);
        NewStart();
        Run("click ChaptersButton");
        Assert.Equal(new[] { false, false, false, false, true }, Enumerable.Range(1, 5).Select(Locked));

        // UnlockGame alone is enough to open all five chapters.
        PlayerPrefs.SetInt("UnlockGame", 99);
        NewStart();
        Run("click ChaptersButton");
        Assert.DoesNotContain(true, Enumerable.Range(1, 5).Select(Locked));
    }

    [Fact]
    public void VideoUnlocksOnlyTheSenderChapter()
    {
        // Calling ShowVideoAd with no chapter as sender reports no progress.
        Run("click ChaptersButton", "call Menu ShowVideoAd");
        Assert.Empty(Social.Progress);
        // The video from chapter 2's message box unlocks only that chapter. Index 1 becomes 99,
        // index 2 stays 0, and chapter 3 stays locked.
        Run("trigger stay ChapterScroller Chapter2", "click Chapter2", "click MsgBoxVideoButton");
        Assert.False(Locked(2));
        Assert.True(Locked(3));
        Assert.Equal(99, PlayerPrefs.GetInt("UnlockedChapterIndex_1"));
        Assert.Equal(0, PlayerPrefs.GetInt("UnlockedChapterIndex_2"));
        Assert.Contains("Analytics: ChapterUnlock Chapter=Caves", Log);
        Assert.False(Active("MessageBox"));
        Assert.Equal(100, Social.Progress["Qais"]);
    }

    [Fact]
    public void BuyGameOpensEveryChapterOnlyWhenPaid()
    {
        // If the store does not report payment, BuyGame leaves every flag and lock unchanged.
        Run("click ChaptersButton", "call Menu BuyGame");
        Assert.True(Locked(2));
        Assert.Equal(0, PlayerPrefs.GetInt("UnlockGame"));
        // After payment the message box switches from the buy button to the completion text.
        Store.AnswersPaid = true;
        Run("call Menu BuyGame");
        Assert.Equal(99, PlayerPrefs.GetInt("UnlockGame"));
        Assert.DoesNotContain(true, Enumerable.Range(1, 5).Select(Locked));
        Assert.True(Obj("MsgBoxPurchaseCompleteText").activeSelf);
        Assert.False(Obj("MsgBoxBuyButton").activeSelf);
    }

    [Fact]
    public void PlayMovesTheCameraShowsTheLevelPanelAndLoadsTheLevel()
    {
        // The camera position is checked twice during the move to the chapters view, at 0.4 s and
        // at 0.6 s.
        Run("click ChaptersButton", "wait 0.4");
        Assert.Equal(3.99794f, Camera.main.transform.position.x);
        Run("wait 0.2");
        Assert.Equal(60.99794f, Camera.main.transform.position.x);
        // The level panel is not yet active 0.5 s after the tap. Its level button works 0.1 s
        // later.
        Run("trigger stay ChapterScroller Chapter1", "click Chapter1", "wait 0.5");
        Assert.False(Active("PanelLevels_Chapter1"));
        Run("wait 0.1", "click Level_2");
        Assert.Equal("Level_2", Application.loadedLevelName);
        Assert.True(Input.multiTouchEnabled);
    }

    [Fact]
    public void BackToMenuReopensTheChapterLeftAndResetsCheckpoints()
    {
        Run("click SettingsButton", "slide MusicSlider 0.4");
        // Level_5 is played up to a checkpoint and then left through the pause menu. The menu is
        // expected to reopen on ChaptersPanel with only PanelLevels_Chapter2 active, the scroller
        // starting at screen 1, and the saved music volume.
        Run("call Menu LoadLevel Level_5", "wait 0.1", "click Qais", "click GoButton", "trigger stay Checkpoint Character", "click PauseButton", "click MenuButton", "wait 1");
        Assert.Equal("MainMenu2", Application.loadedLevelName);
        Assert.Equal(1, Get<HorizontalScrollSnap>("ChapterScroller").StartingScreen);
        Assert.True(Active("ChaptersPanel"));
        foreach (Transform panel in Obj("LevelsPanels").transform) Assert.Equal(panel.name == "PanelLevels_Chapter2", panel.gameObject.activeSelf);
        Assert.Equal(0.4f, Get<Slider>("MusicSlider").value);
        // Loading Level_5 again puts the character at x 0, so the reached checkpoint was cleared.
        Run("call Menu LoadLevel Level_5", "wait 0.1");
        Assert.Equal(0f, Obj("Character").transform.position.x);
    }

    [Fact]
    public void RateAndSocialButtonsOpenTheirPages()
    {
        Run("click RateButton", "click SocialButton");
        Assert.Contains("Application.OpenURL https://facebook.com/", Log);
        // Offline, the rate click opens nothing more, so only the first market URL is in the log.
        Application.internetReachability = NetworkReachability.NotReachable;
        Run("click RateButton");
        Assert.Equal(1, Count("OpenURL market://"));
    }

    [Fact]
    public void LeaderboardAndAchievementsSignInFirst()
    {
        Run("click LeaderboardButton", "click LeaderboardsButton", "click AchievementsButton");
        // Sign-in must be logged before both screens. Carriage returns are stripped so the
        // comparison works with either line ending.
        Assert.Contains("Social: signed in\nSocial: leaderboard screen\nSocial: achievements screen", Log.Replace("\r", ""));
    }

    [Fact]
    public void GeneratedLayoutPutsElementsBack()
    {
        // GenerateUIForm saves the layout, and LoadUI true puts the moved button back within 3
        // decimal places.
        Run("call Menu GenerateUIForm");
        Obj("RateButton").transform.position = new Vector3(7f, 7f, 0f);
        Run("call Menu LoadUI true", "wait 0.1");
        Assert.Equal(-2f, Obj("RateButton").transform.position.x, 3);
        Assert.Equal(-3f, Obj("RateButton").transform.position.y, 3);

        // Once Resources is deleted there is no saved layout, so LoadUI leaves the button where it
        // was moved.
        System.IO.Directory.Delete(System.IO.Path.Combine(Application.dataPath, "Resources"), true);
        NewStart();
        Obj("RateButton").transform.position = new Vector3(7f, 7f, 0f);
        Run("call Menu LoadUI true", "wait 0.1");
        Assert.Equal(7f, Obj("RateButton").transform.position.x);
    }

    [Fact]
    public void ScalerGrowsTheTileInItsTriggerAndAloneMakesItInteractable()
    {
        // Staying in the scroller trigger for 1 s grows Chapter2 past 1.15 and makes it the only
        // interactable tile.
        Run("click ChaptersButton", "trigger stay ChapterScroller Chapter2", "wait 1");
        Assert.True(Get<Button>("Chapter2").interactable);
        Assert.False(Get<Button>("Chapter1").interactable);
        Assert.True(Obj("Chapter2").transform.localScale.x > 1.15f);
        // Leaving the trigger shrinks the tile below 1.05 and disables it again.
        Run("trigger exit ChapterScroller Chapter2", "wait 1");
        Assert.False(Get<Button>("Chapter2").interactable);
        Assert.True(Obj("Chapter2").transform.localScale.x < 1.05f);
    }

    [Fact]
    public void OrderKeepsItsSiblingIndex()
    {
        // MainPanel is moved to index 4 and must be back as Menu's first child after 0.1 s.
        Obj("MainPanel").transform.SetSiblingIndex(4);
        Run("wait 0.1");
        Assert.Equal("MainPanel", Obj("Menu").transform.Cast<Transform>().First().name);
    }
}
