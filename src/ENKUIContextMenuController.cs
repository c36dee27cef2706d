using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using P31.MiniJSON;
using UnityEngine.Events;


/// <summary>
/// The main contextual menu controller.
/// </summary>
public class ENKUIContextMenuController : MonoBehaviour
{
    /// <summary>
    /// The character info panel.
    /// </summary>
    public GameObject CharacterInfoPanel;

    /// <summary>
    /// The character selection panel.
    /// </summary>
    public GameObject CharacterSelectionPanel;

    /// <summary>
    /// The character buy button.
    /// </summary>
    public GameObject BuyButton;

    /// <summary>
    /// The main audio listener toggle.
    /// </summary>
    public Toggle m_SoundToggle;

    /// <summary>
    /// The score/gems collected.
    /// </summary>
    [HideInInspector]
    public int Score = 0;

    /// <summary>
    /// Reference to the score control.
    /// </summary>
    public Text GemsCount;

    /// <summary>
    /// The character flight time label/control.
    /// </summary>
    public Text AirTimeLabel;

    /// <summary>
    /// The main attack button.
    /// </summary>
    public GameObject AttackButton;

    /// <summary>
    /// The main jump button.
    /// </summary>
    public GameObject JumpButton;

    /// <summary>
    /// The cart buttons.
    /// </summary>
    public GameObject KartButtons;

    /// <summary>
    /// The spaceship shoot button.
    /// </summary>
    public GameObject ShootButton;

    /// <summary>
    /// The spaceship missile button.
    /// </summary>
    public GameObject MissileButton;

    /// <summary>
    /// The video button.
    /// </summary>
    public GameObject VideoButton;

    /// <summary>
    /// The characters panel.
    /// </summary>
    public GameObject CharactersPanel;

    /// <summary>
    /// The joystick container.
    /// </summary>
    public GameObject JoystickContainer;

    /// <summary>
    /// The winning UI.
    /// </summary>
    public GameObject WinningUI;

    /// <summary>
    /// The pause panel UI.
    /// </summary>
    public GameObject PausePanelUI;

    /// <summary>
    /// Show selected character event.
    /// </summary>
    public UnityEvent _OnShowCharacterSelectionEvent;

    /// <summary>
    /// Indicates if the game has initiated or not.
    /// </summary>
    [HideInInspector]
    public bool GameStarted = false;

    /// <summary>
    /// The hide menu event.
    /// </summary>
    public UnityEvent _OnHideMenus;

    /// <summary>
    /// The current Kart controller.
    /// </summary>
    private TALTADORCartController kartCtrl;

    /// <summary>
    /// Switches video and buy button in the UI
    /// </summary>
    public void ShowVideoOrBuyButton()
    {
        VideoButton.SetActive(true);
        BuyButton.SetActive(false);
    }

    /// <summary>
    /// Hides the menus.
    /// </summary>
    public void HideMenus()
    {
        if (_OnHideMenus != null)
        {
            _OnHideMenus.Invoke();
        }
    }

    /// <summary>
    /// Assign for this MonoBehavior
    /// </summary>
    void Awake()
    {
        // Survives scene loads and registers itself as the shared controller.
        DontDestroyOnLoad(gameObject);
        TALTADORGameData.ContextMenuController = this;

    }

    /// <summary>
    /// Shows the winning UI.
    /// </summary>
    /// <param name="show">If set to <c>true</c> show the winning UI.</param>
    public void ShowWinningUI(bool show)
    {
        WinningUI.SetActive(show);
    }

    /// <summary>
    /// Shows the character selection.
    /// </summary>
    public void ShowCharacterSelection()
    {
        
       

        // Every Button under the panel needs an ENKUICharacterButton, or this throws.
        foreach (Button curButton in CharactersPanel.GetComponentsInChildren<Button>(true))
        {
            if (curButton.GetComponent<ENKUICharacterButton>().CharacterName == PlayerPrefs.GetString("SelectedCharacter"))
            {
                curButton.GetComponent<ENKUICharacterButton>().snap.StartingScreen = curButton.GetComponent<ENKUICharacterButton>().ScreenIndex;
                break;
            }
        }
        if (_OnShowCharacterSelectionEvent != null)
        {
            _OnShowCharacterSelectionEvent.Invoke();
        }        
        // Screen-space-camera mode lets the main camera render the selection UI; OnGoButtonClicked
        // switches back to overlay.
        GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceCamera;
        GetComponent<Canvas>().worldCamera = Camera.main;


    }

    /// <summary>
    /// Shows the selected character.
    /// </summary>
    public void ShowSelectedCharacter()
    {
        GameStarted = false;
        ShowSpaceShipControl(false);
        ShowKartControls(false);
        gameObject.GetComponent<ENKUICharacterSelection>().SwitchCharacter(PlayerPrefs.GetString("SelectedCharacter"),TALTADORGameData.MainCharacterController.getKnightObject());
    }

    /// <summary>
    /// Handles the OnClick event of the GoButton control.
    /// </summary>
	public void OnGoButtonClicked()
    {
        AirTimeLabel.gameObject.SetActive(false);

        GameStarted = true;

        Camera.main.GetComponent<TALTADORCameraController>().pause = false;


        GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;
        gameObject.GetComponent<ENKUICharacterSelection>().SwitchCharacter(PlayerPrefs.GetString("SelectedCharacter"), TALTADORGameData.MainCharacterController.getKnightObject());
        // Clears the ad sender so a later video completion unlocks nothing.
        TALTADORUnityAds.Instance.SetSenderObject(null);

        TALTADORGameData.JoystickCtrl.ResetJoystick();
    }

    /// <summary>
    /// Sets the message box caller.
    /// </summary>
    /// <param name="sender">Sender.</param>
    public void SetMessageBoxCaller(GameObject sender)
    {
        TALTADORUnityAds.Instance.SetSenderObject(sender);
    }

    /// <summary>
    /// Shows the video ad.
    /// </summary>
    public void ShowVideoAd()
    {        
        TALTADORUnityAds.Instance.ShowVideoAd();
    }

    /// <summary>
    /// Raises the character video button clicked event.
    /// </summary>
    public void OnCharacterVideoButtonClicked()
    {
        TALTADORUnityAds.Instance.ShowVideoAd();
    }

    /// <summary>
    /// Start is called on the frame when a script is enabled just before
    /// any of the Update methods is called the first time.
    /// </summary>
    void Start()
    {
        // Removing before adding keeps a second Start from subscribing twice.
        TALTADORUnityAds.Instance.OnWatchVideoCompleteEvent -= Instance_OnWatchVideoCompleteEvent;
        TALTADORUnityAds.Instance.OnWatchVideoCompleteEvent += Instance_OnWatchVideoCompleteEvent;
        TALTADORInAppPurchase.Instance.OnPurchaseCompletedEvent -= Instance_OnPurchaseCompletedEvent;
        TALTADORInAppPurchase.Instance.OnPurchaseCompletedEvent += Instance_OnPurchaseCompletedEvent;

        JoystickContainer.SetActive(false);
        // The controller starts hidden and is shown by other code.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Instances the on purchase completed event.
    /// </summary>
    /// <param name="productName">Product name.</param>
    void Instance_OnPurchaseCompletedEvent(string productName)
    {
        if (TALTADORUnityAds.Instance.CurrentSender == null)
        {
            return;
        }
        // The unlocked character is the first ENKUICharacterButton under the stored sender.
        ENKUICharacterButton[] characters = TALTADORUnityAds.Instance.CurrentSender.GetComponentsInChildren<ENKUICharacterButton>(true);

        if (characters.Length > 0)
        {
            VideoButton.SetActive(false);
            BuyButton.SetActive(false);
            // All toggles go off first so that only the new character ends up selected.
            foreach (Toggle tog in CharactersPanel.GetComponentsInChildren<Toggle>(true))
            {
                tog.isOn = false;
            }
            characters[0].SelectionButton.isOn = true;
            TALTADORAnalytics.Instance.AddCharacterUnlockEvent(characters[0].CharacterName);

        }
    }

    /// <summary>
    /// Buys the character.
    /// </summary>
    public void BuyCharacter()
    {
        if (TALTADORUnityAds.Instance.CurrentSender == null)
        {
            return;
        }
        ENKUICharacterButton[] characters = TALTADORUnityAds.Instance.CurrentSender.GetComponentsInChildren<ENKUICharacterButton>(true);

        if (characters.Length > 0)
        {
            TALTADORInAppPurchase.BuyCharacter(characters[0].CharacterName);
        }
    }

    /// <summary>
    /// Raises the destroy event.
    /// </summary>
    void OnDestroy()
    {
        TALTADORUnityAds.Instance.OnWatchVideoCompleteEvent -= Instance_OnWatchVideoCompleteEvent;
        TALTADORInAppPurchase.Instance.OnPurchaseCompletedEvent -= Instance_OnPurchaseCompletedEvent;
    }

    /// <summary>
    /// Instances the on watch video complete event.
    /// </summary>
    /// <param name="sender">Sender.</param>
    void Instance_OnWatchVideoCompleteEvent(GameObject sender)
    {


        if (sender == null)
        {
            return;
        }

        ENKUICharacterButton[] characters = sender.GetComponentsInChildren<ENKUICharacterButton>(true);

        if (characters.Length > 0)
        {
			VideoButton.SetActive(false);
            // Writes the 99 that IsAvailable checks, under the character's name.
            PlayerPrefs.SetInt(characters[0].CharacterName, 99);
            PlayerPrefs.Save();
            foreach (Toggle tog in CharactersPanel.GetComponentsInChildren<Toggle>(true))
            {
                tog.isOn = false;
            }
            characters[0].SelectionButton.isOn = true;
            TALTADORAnalytics.Instance.AddCharacterUnlockEvent(characters[0].CharacterName);
        }

        // Runs even when the sender holds no character button.
        ENKGPS.Instance.CheckMeetingAchievements();

    }

    /// <summary>
    /// Shows the space ship control.
    /// </summary>
    /// <param name="show">If set to <c>true</c> shows the space ship control.</param>
    public void ShowSpaceShipControl(bool show)
    {
        MissileButton.SetActive(show);
        ShootButton.SetActive(show);
        AttackButton.SetActive(!show);
        JumpButton.SetActive(!show);
    }

    /// <summary>
    /// Shows the kart controls.
    /// </summary>
    /// <param name="show">If set to <c>true</c> show the kart control.</param>
    public void ShowKartControls(bool show)
    {
        KartButtons.SetActive(show);
        AttackButton.SetActive(!show);
        JumpButton.SetActive(!show);

        if (show)
        {
            kartCtrl = FindObjectOfType<TALTADORCartController>();
        }
        else
        {
            kartCtrl = null;
        }
    }

    /// <summary>
    /// Shows the main attack button.
    /// </summary>
    /// <param name="show">If set to <c>true</c> show the attack button.</param>
    public void ShowAttackButton(bool show)
    {
        AttackButton.SetActive(show);
    }

    /// <summary>
    /// Shows the main jump button.
    /// </summary>
    /// <param name="show">If set to <c>true</c> show the jump button.</param>
    public void ShowJumpButton(bool show)
    {
        JumpButton.SetActive(show);
    }

    /// <summary>
    /// Handles the OnClick event of the AttackButton control.
    /// </summary>
    public void OnAttackButtonClick()
    {
        TALTADORGameData.MainCharacterController.OnAttackButtonDown();
    }

    /// <summary>
    /// Invoked at the OnPointerDown event for the jump button if it is in the Editor.
    /// </summary>
    public void OnJumpButtonDownForEditor()
    {
    }

    /// <summary>
    /// Handles the jump button OnClick event.
    /// </summary>
    public void OnJumpButtonClick()
    {
        TALTADORGameData.MainCharacterController.OnJumpButtonDown();
    }

    /// <summary>
    /// Handles the OnClick event of the ShootButton control.
    /// </summary>
    public void OnShootButtonClick()
    {
        // The shoot button uses the attack input.
        TALTADORGameData.MainCharacterController.OnAttackButtonDown();
    }

    /// <summary>
    /// Handles the OnClick event of the MissileButton control.
    /// </summary>
    public void OnMissileButtonClick()
    {
        // The missile button uses the jump input.
        TALTADORGameData.MainCharacterController.OnJumpButtonDown();
    }

    /// <summary>
    /// Handles the OnClick event of the PauseButton control.
    /// </summary>
    public void OnPauseButtonClick()
    {
        // Time scale 0 freezes scaled time until Continue, Replay or Back to Menu sets it to 1.
        Time.timeScale = 0;
    }

    /// <summary>
    /// Handles the OnClick event of the NextLevelButton control.
    /// </summary>
    public void OnNextLevelClick()
    {
        Score = 0;
        ShowWinningUI(false);
        TALTADORLastCheckPoint.Replay = true;
        bool adEnabled = true;
        // No in-game video is shown after "Level_15".
        if (TALTADORLoadScreen.LevelName == "Level_15")
        {
            adEnabled = false;
        }
        // The ad check reads LevelName before loadNextLevel runs.
        TALTADORLoadScreen.loadNextLevel();
        TALTADORUnityAds.Instance.SetSenderObject(null);
        if (adEnabled)
        {
            TALTADORUnityAds.Instance.ShowInGameVideo();
        }


    }

    /// <summary>
    /// Handles the OnClick event of the ReplayButton control.
    /// </summary>
    public void OnReplayButtonClick()
    {
        Score = 0;
        ShowWinningUI(false);
        // Replay undoes a pause before restarting the level.
        Time.timeScale = 1;
        Camera.main.GetComponent<TALTADORCameraController>().Replay();
        TALTADORLastCheckPoint.Replay = true;
        TALTADORLastCheckPoint.ResetChecks();

        PausePanelUI.SetActive(false);
        JoystickContainer.SetActive(true);

    }

    /// <summary>
    /// Raises the sound toggle button value changed event.
    /// </summary>
    public void OnSoundToggleButtonValueChanged()
    {
        AudioListener.pause = !m_SoundToggle.isOn;
    }

    /// <summary>
    /// Handles the OnClick event of the BackToMenuButton control.
    /// </summary>
    public void OnBackToMenuClick()
    {
        Score = 0;
        ShowWinningUI(false);
        // Stores the chapter of the level just left before LevelName becomes the menu.
        TALTADORLoadScreen.ChapterIndex = TALTADORLoadScreen.GetChapterIndex(TALTADORLoadScreen.LevelName);
        TALTADORLoadScreen.LevelName = "MainMenu2";
        Application.LoadLevelAsync("LoadScreen");
        TALTADORLoadScreen.IsWinningScreen = false;

        PausePanelUI.SetActive(false);
        JoystickContainer.SetActive(true);
        gameObject.SetActive(false);

        Time.timeScale = 1;
        TALTADORLastCheckPoint.Replay = true;
        TALTADORLastCheckPoint.ResetChecks();

        TALTADORUnityAds.Instance.SetSenderObject(null);

    }

    /// <summary>
    /// Handles the OnClick event of the ThrustButton control.
    /// </summary>
    public void OnThrustButtonClick()
    {

    }

    /// <summary>
    /// Handles the OnClick event of the ContinueButton control.
    /// </summary>
    public void OnContinueButtonClick()
    {
        Time.timeScale = 1;
    }

    /// <summary>
    /// Handles the OnClick event of the KartJumpButton control.
    /// </summary>
    public void OnKartJumpButtonClick()
    {
        if (kartCtrl != null)
        {
            kartCtrl.OnCartJumpButtonDown();
        }
    }

    /// <summary>
    /// Handles the OnClick event of the KartBrakeButton control.
    /// </summary>
    public void OnKartBrakeButtonClick()
    {
        if (kartCtrl != null)
        {
            kartCtrl.OnCartBrakeButtonDown();
        }
    }

    /// <summary>
    /// Handles the OnClick event of the KartSpeedButton control.
    /// </summary>
    public void OnKartSpeedButtonClick()
    {
        if (kartCtrl != null)
        {
            kartCtrl.OnCartSpeedButtonDown();
        }
    }

    /// <summary>
    /// Update is called every frame, if the MonoBehaviour is enabled.
    /// </summary>
    void Update()
    {

		if (Input.GetKeyDown(KeyCode.Escape))
		{
            // Escape only acts outside scenes whose name contains "Menu".
            if (!TALTADORLoadScreen.LevelName.Contains("Menu") && GameStarted)
			{
				// pause the game
				if(!PausePanelUI.activeSelf)
				{
					PausePanelUI.SetActive(true);
					JoystickContainer.SetActive(false);
					OnPauseButtonClick();
				}
				else
				{
					PausePanelUI.SetActive(false);
					JoystickContainer.SetActive(true);
					OnContinueButtonClick();
				}
			}
			else if (!TALTADORLoadScreen.LevelName.Contains("Menu") && !GameStarted)
			{
				// back to character selection panel
				if(CharacterInfoPanel.activeSelf)
				{
					CharacterInfoPanel.SetActive(false);
					CharacterSelectionPanel.SetActive(true);
				}
			}
		}
		else
		{
			// The gem label is refreshed only on frames without an Escape press.
			GemsCount.text = Score.ToString ();
		}
    }
}
