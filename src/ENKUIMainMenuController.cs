/*
 * Drives a main menu whose screens are tracked by the string CurrentState, with the Escape key
 * moving back one screen. Each backward step sets the new state, invokes the matching inspector
 * UnityEvent to switch panels, and usually blocks input briefly. Start subscribes to purchase
 * completion, loads slider values from TALTADORDontDestroy, and, when
 * TALTADORLoadScreen.IsFirstTime is false, restores the chapter and its level panel. Slider
 * handlers write volumes to PlayerPrefs and TALTADORDontDestroy, and the remaining public methods
 * forward button clicks to purchase, ads, rating, leaderboard and URL calls.
 */
using UnityEngine;
using UnityEngine.UI.Extensions;
using System.Collections;
using UnityEngine.Events;
using UnityEngine.UI;

public class ENKUIMainMenuController : MonoBehaviour
{
    public GameObject LevelsPanels;
    public GameObject EndGameMessageBox;
    public HorizontalScrollSnap ChaptersScrollSnap;
    public UnityEvent BackToChaptersEvent;
    public UnityEvent BackToMainEvent;
    public UnityEvent BackFromCreditsEvent;
    public UnityEvent BackFromMessageBoxEvent;
    public UnityEvent BackFromSettingsMenuEvent;
    public UnityEvent BackFromLeaderboardEvent;
    public UnityEvent OnEndGameMessageBoxEvent;
    public UnityEvent BackFromEndGameMessageBoxEvent;
    public UnityEvent BackFromLevelEvent;
    public Slider MusicSlider;
    public Slider SfxSlider;
    public AudioSource SfxEffectAudioSource;
    public Animator FadeScreenAnimator;
    CanvasGroup m_CGroup;



    /// <summary>
    /// Update handles "MainState", "ChaptersState", "LevelsState", "CreditsState",
    /// "MessageBoxState", "SettingsState" and "LeaderboardState"; any other value set through
    /// SetCurrentState makes Escape do nothing.
    /// </summary>
    string CurrentState = string.Empty;

    //Message Box Items
    public GameObject MsgBoxPurchaseCompleteText;
    public GameObject MsgBoxBuyButton;
    public GameObject MsgBoxVideoButton;
    public GameObject MsgBoxVideoBG;
    public GameObject MsgBoxVideoText;
    public GameObject MsgBoxBuyText;
    public GameObject LeaderboardButton;


    public void BuyGame()
    {
        TALTADORInAppPurchase.BuyGame();
    }

    /// <summary>
    /// Starting layout of the message box: buy controls and the purchase-complete text hidden,
    /// video controls and the leaderboard button shown.
    /// </summary>
    void initMessageBox()
    {
        MsgBoxBuyButton.SetActive(false);
        MsgBoxBuyText.SetActive(false);
        MsgBoxPurchaseCompleteText.SetActive(false);
        MsgBoxVideoBG.SetActive(true);
        MsgBoxVideoButton.SetActive(true);
        MsgBoxVideoText.SetActive(true);
        LeaderboardButton.SetActive(true);
    }

    void OnDestroy()
    {
        // Detaches the handler so the purchase event stops calling into this destroyed component.
        TALTADORInAppPurchase.Instance.OnPurchaseCompletedEvent -= Instance_OnPurchaseCompletedEvent;
    }

    void Start()
    {
        initMessageBox();
        // Removing before adding keeps the handler attached at most once, since removing a handler
        // that isn't attached does nothing.
        TALTADORInAppPurchase.Instance.OnPurchaseCompletedEvent -= Instance_OnPurchaseCompletedEvent;
        TALTADORInAppPurchase.Instance.OnPurchaseCompletedEvent += Instance_OnPurchaseCompletedEvent;
        // Multi-touch stays off while in the menu; LoadLevel turns it back on before leaving the
        // scene.
        Input.multiTouchEnabled = false;
        CurrentState = "MainState";
        m_CGroup = GetComponent<CanvasGroup>();
        MusicSlider.value = TALTADORDontDestroy.MusicVolume;
        SfxSlider.value = TALTADORDontDestroy.SfxVolume;
        if (!TALTADORLoadScreen.IsFirstTime)
        {
            ChaptersScrollSnap.StartingScreen = TALTADORLoadScreen.ChapterIndex;
            foreach (Transform child in LevelsPanels.transform)
            {
                // Only the level panel of the stored chapter stays active; ChapterIndex 0 keeps
                // "PanelLevels_Chapter1" and hides every other child.
                if (child.gameObject.name == "PanelLevels_Chapter" + (TALTADORLoadScreen.ChapterIndex + 1))
                {
                    child.gameObject.SetActive(true);
                }
                else
                {
                    child.gameObject.SetActive(false);
                }
            }
            if (BackFromLevelEvent != null)
            {
                BackFromLevelEvent.Invoke();
            }
        }

    }

    private void Instance_OnPurchaseCompletedEvent(string productName)
    {
        // Only this exact product name updates the message box; other purchases are ignored.
        if (productName == "Unlock.AllLevelNoAds")
        {
            MsgBoxBuyButton.SetActive(false);
            MsgBoxPurchaseCompleteText.SetActive(true);
        }
    }

    public void SetVideoRequestSenderObject(GameObject obj)
    {
        TALTADORUnityAds.Instance.SetSenderObject(obj);
    }

    public void SetCurrentState(string state)
    {
        CurrentState = state;
    }

    public void LoadLevel(string levelName)
    {
        Input.multiTouchEnabled = true;
        Application.LoadLevel(levelName);
    }

    public void DelayDeactivate(GameObject obj)
    {
        // Started by method name, so the string must match the coroutine's name exactly; renaming
        // the method stops the call from finding it.
        StartCoroutine("delayDeactivate", obj);
    }

    IEnumerator delayDeactivate(GameObject obj)
    {
        yield return new WaitForSeconds(0.5f);
        obj.SetActive(false);
    }

    public void DelayActivate(GameObject obj)
    {
        StartCoroutine("delayActivate", obj);
    }

    IEnumerator delayActivate(GameObject obj)
    {
        // Waits 0.6 s, longer than the 0.5 s deactivation, so when both start in the same frame
        // this activation lands after the deactivation.
        yield return new WaitForSeconds(0.6f);
        obj.SetActive(true);
    }

    public void DelayCameraSecondPosition()
    {
        // The two camera positions differ only in x; y and z are the same.
        StartCoroutine("delayCameraRePosition", new Vector3(60.99794f, 1.479764f, -28.00297f));
    }

    public void DelayCameraFirstPosition()
    {
        StartCoroutine("delayCameraRePosition", new Vector3(3.99794f, 1.479764f, -28.00297f));
    }

    IEnumerator delayCameraRePosition(Vector3 newPosition)
    {
        yield return new WaitForSeconds(0.5f);
        Camera.main.transform.position = newPosition;
    }

    public void ShowVideoAd()
    {
        TALTADORUnityAds.Instance.ShowVideoAd();
    }

    void lockMenu()
    {
        // m_CGroup comes from GetComponent in Start; input on the canvas is ignored for 0.4 s so a
        // transition can't be interrupted by taps.
        m_CGroup.blocksRaycasts = false;
        StartCoroutine(delayedUnlock());
    }

    IEnumerator delayedUnlock()
    {
        yield return new WaitForSeconds(0.4f);
        m_CGroup.blocksRaycasts = true;
    }

    /// <summary>
    /// Opened as-is by OnFacebookButtonClicked; it is empty unless set in the inspector.
    /// </summary>
    public string linkAddress = string.Empty;


    public void OnRateUsButtonClicked()
    {
        UniRate.Instance.RateIfNetworkAvailable();
    }

    public void OnLeaderboardClicked()
    {
        ENKGPS.Instance.ShowLeaderboard();
    }

    public void OnAchievementsClicked()
    {
        ENKGPS.Instance.ShowAchievements();
    }

    public void OnFacebookButtonClicked()
    {
        Application.OpenURL(linkAddress);
    }

    public void OnMusicVolumeChanged()
    {
        // The value is kept in PlayerPrefs and in TALTADORDontDestroy. Save runs on every slider
        // change.
        PlayerPrefs.SetFloat("MusicVolume", MusicSlider.value);
        TALTADORDontDestroy.MusicVolume = MusicSlider.value;
        PlayerPrefs.Save();
    }

    public void OnSfxVolumeChanged()
    {
        PlayerPrefs.SetFloat("SfxVolume", SfxSlider.value);
        TALTADORDontDestroy.SfxVolume = SfxSlider.value;
        SfxEffectAudioSource.volume = SfxSlider.value;
        // Plays the sound at the new volume so the player hears the change immediately.
        SfxEffectAudioSource.Play();
        PlayerPrefs.Save();
    }

    public void OnExitGameClicked()
    {
        PlayerPrefs.Save();
        Application.Quit();
    }

    public void OnCancelExitGameClicked()
    {
        EndGameMessageBox.SetActive(false);
        if (BackFromEndGameMessageBoxEvent != null)
        {
            BackFromEndGameMessageBoxEvent.Invoke();
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            AnimatorStateInfo stateInfo = FadeScreenAnimator.GetCurrentAnimatorStateInfo(0);
            // Escape is ignored while layer 0 of the fade animator is in FadeAnim, so back
            // navigation never starts during a fade.
            if (!stateInfo.IsName("Base Layer.FadeAnim"))
            {
                if (CurrentState == "MainState")
                {
                    // In the main screen Escape toggles the exit box: the first press opens it,
                    // the next closes it through OnCancelExitGameClicked.
                    if (!EndGameMessageBox.activeSelf)
                    {
                        EndGameMessageBox.SetActive(true);
                        if (OnEndGameMessageBoxEvent != null)
                        {
                            OnEndGameMessageBoxEvent.Invoke();
                        }
                    }
                    else
                    {
                        OnCancelExitGameClicked();
                    }
                }
                else if (CurrentState == "ChaptersState")
                {
                    CurrentState = "MainState";
                    if (BackToMainEvent != null)
                    {
                        BackToMainEvent.Invoke();
                    }
                    lockMenu();
                }
                else if (CurrentState == "LevelsState")
                {
                    CurrentState = "ChaptersState";
                    // Every level panel is turned off after the 0.5 s delay, so it can still
                    // animate out while the chapter screen returns.
                    foreach (Transform child in LevelsPanels.transform)
                    {
                        DelayDeactivate(child.gameObject);
                    }
                    if (BackToChaptersEvent != null)
                    {
                        BackToChaptersEvent.Invoke();
                    }
                    lockMenu();
                }
                else if (CurrentState == "CreditsState")
                {
                    CurrentState = "MainState";
                    if (BackFromCreditsEvent != null)
                    {
                        BackFromCreditsEvent.Invoke();
                    }
                    lockMenu();
                }
                else if (CurrentState == "MessageBoxState")
                {
                    // Leaving the message box returns to the chapter screen, not the main screen.
                    CurrentState = "ChaptersState";
                    if (BackFromMessageBoxEvent != null)
                    {
                        BackFromMessageBoxEvent.Invoke();
                    }
                    lockMenu();
                }
                else if (CurrentState == "SettingsState")
                {
                    CurrentState = "MainState";
                    if (BackFromSettingsMenuEvent != null)
                    {
                        BackFromSettingsMenuEvent.Invoke();
                    }
                    lockMenu();
                }
                else if (CurrentState == "LeaderboardState")
                {
                    // Unlike the other back steps, this one does not call lockMenu.
                    CurrentState = "MainState";
                    if (BackFromLeaderboardEvent != null)
                    {
                        BackFromLeaderboardEvent.Invoke();
                    }
                }
            }
        }
    }
}
