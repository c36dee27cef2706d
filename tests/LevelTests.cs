/*
 * Checks the in-level flow through the example host. Every test enters a level through the menu
 * object, plays clicks, key presses, calls and waits, then reads saved values, component state and
 * the log. Character selection is covered for unlocked, locked, video-unlocked and bought
 * characters, then starting play, the character, ship and kart buttons, pausing, replay and moving
 * to the next level. Several checks count lines of the stubs' log, such as ad, animator and
 * analytics lines, so they depend on the exact wording of those messages.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;

public class LevelTests : GameTest
{
    /// <summary>
    /// Engine loads a requested scene only at the end of a frame and sends Start in a later frame,
    /// so the wait comes before any assertion reads the level.
    /// </summary>
    void Enter(string level) { Run("call Menu LoadLevel " + level, "wait 0.1"); }

    [Fact]
    public void LockedCharacterIsRefusedAndThePreviousToggleComesBack()
    {
        // 99 is the value the video unlock writes (see VideoUnlocksTheCallersCharacter), so Layla
        // counts as unlocked and is the saved choice when the level opens.
        PlayerPrefs.SetInt("Layla", 99);
        PlayerPrefs.SetString("SelectedCharacter", "Layla");
        Enter("Level_1");
        // The scroller is expected to open on screen 1 because the saved character is Layla.
        Assert.Equal(1, Get<HorizontalScrollSnap>("CharactersScroller").StartingScreen);
        Assert.True(Get<Toggle>("LaylaToggle").isOn);
        Run("click QaisToggle");
        Assert.Equal("Qais", PlayerPrefs.GetString("SelectedCharacter"));
        // Sparta has no saved 99, so clicking its toggle must leave it off, bring Qais's toggle
        // back, keep Qais saved and show the message box.
        Run("click SpartaToggle");
        Assert.False(Get<Toggle>("SpartaToggle").isOn);
        Assert.True(Get<Toggle>("QaisToggle").isOn);
        Assert.Equal("Qais", PlayerPrefs.GetString("SelectedCharacter"));
        Assert.True(Active("CharacterMessageBox"));
        // After the box is closed, clicking the locked Sparta button opens the box again, while
        // the unlocked Qais opens the info panel.
        Run("click CloseButton", "click Sparta");
        Assert.True(Active("CharacterMessageBox"));
        Run("click Qais");
        Assert.True(Active("CharacterInfoPanel"));
    }

    [Fact]
    public void CharacterSwapsSpritesAndBioAndHidesAnEmptyCloth()
    {
        PlayerPrefs.SetInt("Elf", 99);
        PlayerPrefs.SetString("SelectedCharacter", "Elf");
        Enter("Level_1");
        Assert.Equal("Body_Elf", Obj("Knight").transform.Find("body").GetComponent<SpriteRenderer>().sprite.name);
        // With Elf selected the cloth mesh is expected hidden; GoStartsTheLevel checks that it
        // shows again for Qais.
        Assert.False(Get<SkinnedMeshRenderer>("ClothMesh").enabled);
        Run("click Elf");
        Assert.Equal("Head_Elf", Obj("UIKnight").transform.Find("head").GetComponent<Image>().sprite.name);
        Assert.Equal("Elf's story", Get<Text>("CharacterInfoText").text);
    }

    [Fact]
    public void VideoUnlocksTheCallersCharacter()
    {
        Enter("Level_1");
        // The ads stub always reports Finished, so the rewarded-video path runs to the end and
        // unlocks the character whose button was clicked.
        Run("click Sparta", "click VideoButton");
        Assert.Equal(99, PlayerPrefs.GetInt("Sparta"));
        Assert.True(Get<Toggle>("SpartaToggle").isOn);
        Assert.Equal("Sparta", PlayerPrefs.GetString("SelectedCharacter"));
        Assert.Contains("Analytics: CharacterUnlock Character=Sparta", Log);
        Assert.Equal(100, Social.Progress["Sparta"]);
    }

    [Fact]
    public void BuyCharacterUnlocksOnlyWhenPaid()
    {
        Enter("Level_1");
        // GameTest's constructor sets Store.AnswersPaid to false, so this first purchase must
        // leave Sparta unavailable.
        Run("click Sparta", "call HUD BuyCharacter");
        Assert.False(Get<ENKUICharacterButton>("Sparta").IsAvailable);
        Store.AnswersPaid = true;
        Run("call HUD BuyCharacter");
        Assert.True(Get<ENKUICharacterButton>("Sparta").IsAvailable);
        Assert.True(Get<Toggle>("SpartaToggle").isOn);
    }

    [Fact]
    public void GoStartsTheLevel()
    {
        Enter("Level_1");
        // The knob is moved off its place so the x of 0 asserted after Go shows that starting the
        // level puts it back.
        Obj("Knob").transform.position = new Vector3(3f, 3f, 0f);
        Run("click Sparta", "click CloseButton", "click QaisToggle", "click Qais");
        Assert.Equal(RenderMode.ScreenSpaceCamera, Get<Canvas>("HUD").renderMode);
        Run("click GoButton");
        Assert.False(Get<TALTADORCameraController>("MainCamera").pause);
        Assert.Equal(RenderMode.ScreenSpaceOverlay, Get<Canvas>("HUD").renderMode);
        Assert.Equal("Body_Qais", Obj("Knight").transform.Find("body").GetComponent<SpriteRenderer>().sprite.name);
        Assert.True(Get<SkinnedMeshRenderer>("ClothMesh").enabled);
        Assert.Null(TALTADORUnityAds.Instance.CurrentSender);
        Assert.Equal(0f, Obj("Knob").transform.position.x);
        Assert.True(Active("AttackButton"));
    }

    [Fact]
    public void ButtonsDriveTheCharacterAndTheKart()
    {
        Enter("Level_4");
        Run("click Qais", "click GoButton", "click AttackButton", "click JumpButton");
        Assert.Equal(1, Count("Animator Character trigger Attack"));
        Assert.Equal(10f, Get<Rigidbody2D>("Character").velocity.y);
        Run("call HUD ShowSpaceShipControl true");
        Assert.False(Active("AttackButton"));
        // Velocity is zeroed so the 10 asserted below must come from the ship buttons, not from
        // the earlier jump.
        Get<Rigidbody2D>("Character").velocity = new Vector2();
        Run("click ShootButton", "click MissileButton");
        // The count rises from 1 to 2, so the two ship buttons together add exactly one Attack
        // trigger.
        Assert.Equal(2, Count("Animator Character trigger Attack"));
        Assert.Equal(10f, Get<Rigidbody2D>("Character").velocity.y);
        Run("call HUD ShowSpaceShipControl false", "call HUD ShowKartControls true", "click KartSpeedButton", "click KartSpeedButton", "click KartJumpButton");
        Assert.Equal(new Vector2(4f, 8f), Get<Rigidbody2D>("Cart").velocity);
        Run("click KartBrakeButton", "call HUD ShowKartControls false");
        Assert.Equal(0f, Get<Rigidbody2D>("Cart").velocity.x);
        Assert.False(Active("KartButtons"));
        Assert.True(Active("JumpButton"));
    }

    [Fact]
    public void EscapeAndPauseStopAndRestoreTime()
    {
        Enter("Level_1");
        // Escape during character selection leaves the panel up and timeScale at 1; only after Go
        // does it pause with timeScale 0.
        Run("click Qais", "key escape");
        Assert.True(Active("CharacterSelectionPanel"));
        Assert.Equal(1f, Time.timeScale);
        Run("click Qais", "click GoButton", "key escape");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Active("PausePanel"));
        Run("key escape");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Active("PausePanel"));
        Run("click PauseButton", "click ContinueButton");
        Assert.Equal(1f, Time.timeScale);
        Run("click SoundToggle", "call HUD ShowWinningUI true");
        Assert.True(AudioListener.pause);
        Assert.True(Active("WinningUI"));
        // The score is set between showing and hiding the winning UI, and the gem count is
        // expected to show 5 once it is hidden.
        TALTADORGameData.ContextMenuController.Score = 5;
        Run("call HUD ShowWinningUI false");
        Assert.Equal("5", Get<Text>("GemsCount").text);
        Assert.False(Active("WinningUI"));

        // Replay through the camera after the checkpoint puts the character at x 20, while the
        // pause menu's Replay button below puts it back at 0 and restores timeScale.
        Run("trigger stay Checkpoint Character", "call MainCamera Replay", "wait 0.1");
        Assert.Equal(20f, Obj("Character").transform.position.x);
        Run("click Qais", "click GoButton", "click PauseButton", "click ReplayButton", "wait 0.1");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0f, Obj("Character").transform.position.x);
    }

    [Fact]
    public void NextLevelGoesThroughTheLoadScreenWithAVideoExceptAfterTheLast()
    {
        Enter("Level_14");
        Run("trigger stay Checkpoint Character", "call HUD ShowWinningUI true", "click NextLevelButton", "wait 0.1");
        Assert.Equal("Level_15", Application.loadedLevelName);
        // Although the checkpoint was reached in Level_14, the character starts Level_15 at x 0.
        Assert.Equal(0f, Obj("Character").transform.position.x);
        Assert.False(Active("WinningUI"));
        // "Ads: video watched" matches only the in-level "video" placement: the rewarded one logs
        // "rewardedVideo watched", whose capital V does not match the case-sensitive split.
        Assert.Equal(1, Count("Ads: video watched"));
        Assert.Equal(2, Count("LoadingCanvas trigger FadeTrigger"));
        Run("call HUD ShowWinningUI true", "click NextLevelButton", "wait 0.1");
        // Next after Level_15 goes to MainMenu2 and the video count stays at 1, so no ad is shown
        // after the last level.
        Assert.Equal("MainMenu2", Application.loadedLevelName);
        Assert.Equal(1, Count("Ads: video watched"));

        // Each array's position must equal the chapter index returned for its first and third
        // level, so the order of this list is fixed at forests 0 to castle 4.
        string[][] chapters = { TALTADORLoadScreen.ForestsLevels, TALTADORLoadScreen.CavesLevels, TALTADORLoadScreen.WaterLevels, TALTADORLoadScreen.SpaceLevels, TALTADORLoadScreen.CastleLevels };
        for (int i = 0; i < chapters.Length; i++)
        {
            Assert.Equal(i, TALTADORLoadScreen.GetChapterIndex(chapters[i][0]));
            Assert.Equal(i, TALTADORLoadScreen.GetChapterIndex(chapters[i][2]));
        }
    }
}
