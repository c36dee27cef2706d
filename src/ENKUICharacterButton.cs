/*
 * A character entry in a toggle group that counts as available when it is flagged in the Inspector
 * or when PlayerPrefs holds 99 under its CharacterName. Clicks go to the available or
 * not-available event. When its toggle turns on, an available character is saved as
 * "SelectedCharacter"; a locked one sends the selection back to the toggle that
 * OnCharacterSelectionClick recorded earlier, so that click handler has to run before the
 * value-change handler. Start restores the saved choice and sets the scroll snap's starting
 * screen.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class ENKUICharacterButton : MonoBehaviour {


    public int ScreenIndex = -1;
    public bool IsUnlocked = false;
    public string CharacterName = "";
    public Toggle SelectionButton;
    public HorizontalScrollSnap snap;
    public UnityEvent m_OnNotAvailableEvent;
    public UnityEvent m_OnAvailableEvent;
    private Toggle previousToggle;


    public bool IsAvailable
    {

        get
        {
            if (PlayerPrefs.GetInt(CharacterName) == 99 || IsUnlocked)
            {
                return true;
            }

            return false;
        }

    }

    public void OnClick()
    {
        if (IsAvailable)
        {           
            if (m_OnAvailableEvent != null)
            {
                m_OnAvailableEvent.Invoke();
            }
        }
        else
        {
            if (m_OnNotAvailableEvent != null)
            {
                m_OnNotAvailableEvent.Invoke();
            }
        }

    }

    public void OnCharacterSelectionChanged()
    {

        if (SelectionButton.isOn)
        {

            if (IsAvailable)
            {
                PlayerPrefs.SetString("SelectedCharacter", CharacterName);
                PlayerPrefs.Save();              
            }
            else
            {
                if (m_OnNotAvailableEvent != null)
                {
                    m_OnNotAvailableEvent.Invoke();
                }
                // This toggle is turned off before the remembered one is turned back on, so the
                // group ends with the earlier choice selected.
                SelectionButton.isOn = false;
                previousToggle.isOn = true;       
            }


        }

    }

    /// <summary>
    /// Remembers another toggle that is active in the group while this locked entry is still off,
    /// so a rejected selection can be undone.
    /// </summary>
    public void OnCharacterSelectionClick()
    {
        if (!IsAvailable)
        {
            foreach (Toggle toggle in SelectionButton.group.ActiveToggles())
            {
                if (toggle != SelectionButton)
                {
                    previousToggle = toggle;
                    break;
                }
            }

        }
    }



	// Use this for initialization
	void Start () {
        if (PlayerPrefs.GetString("SelectedCharacter") == CharacterName)
        {
            SelectionButton.isOn = true;
            snap.StartingScreen = ScreenIndex;
        }
        else
        {
            SelectionButton.isOn = false;
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
