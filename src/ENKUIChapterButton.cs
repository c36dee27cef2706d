/*
 * Decides from saved PlayerPrefs progress whether a chapter button is unlocked, shows or hides its
 * lock image, turns on gem markers for levels that have gems, and unlocks the chapter when a
 * rewarded video or the all-levels purchase completes. Start works out availability once and
 * caches it in IsChapterAvailable. OnClick reads that flag to choose between the two click events.
 * Both unlock handlers write the chapter key, save it and set the flag, so later clicks and later
 * loads take the unlocked path. Buttons above chapter 0 subscribe to the ads and purchase
 * singletons in Start and unsubscribe in OnDestroy.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ENKUIChapterButton : MonoBehaviour {

    public int ChapterIndex = -1;
    public string ChapterName = "";
    public UnityEvent OnClickEvent;
    public UnityEvent OnClickEventLevelLocked;

    public GameObject LockImage;

    public UnityEvent OnVideoWatchedCompleted;

    private bool IsChapterAvailable = false;

    public void OnClick()
    {
        if (IsChapterAvailable)
        {
            if (OnClickEvent != null)
            {
                OnClickEvent.Invoke();
            }
        }
        else
        {
            if (OnClickEventLevelLocked != null)
            {
                OnClickEventLevelLocked.Invoke();
            }
        }

    }

    bool checkChapterAvailability()
    {
        // Chapter 0 is always open. Any other chapter opens at once when its own key or the global
        // "UnlockGame" key holds 99, and then no levels are checked.
        if (ChapterIndex == 0 || PlayerPrefs.GetInt("UnlockedChapterIndex_" + ChapterIndex) == 99 || PlayerPrefs.GetInt("UnlockGame") == 99)
        {
            return true;
        }

        // Every earlier chapter must either have a positive gem count on each of its levels or
        // hold 99 under its own key. For example, with ChapterIndex 2, chapters 0 and 1 are
        // checked, and one chapter-1 level at 0 gems with no 99 key for chapter 1 returns false.
        for (int i = 0; i < ChapterIndex; i++)
        {
            string[] levels = new string[]{};
            switch (i)
            {
                case 0:
                    levels = TALTADORLoadScreen.ForestsLevels;
                    break;
                case 1:
                    levels = TALTADORLoadScreen.CavesLevels;
                    break;
                case 2:
                    levels = TALTADORLoadScreen.WaterLevels;
                    break;
                case 3:
                    levels = TALTADORLoadScreen.SpaceLevels;
                    break;
                case 4:
                    levels = TALTADORLoadScreen.CastleLevels;
                    break;
                // An index past 4 keeps the empty array, so the loop finds nothing missing and
                // counts that chapter as completed.
                default:
                    break;
            }

            bool completed = true;


            foreach (string level in levels)
            {
                // GetInt returns 0 for a missing key, so a level that has never been played counts
                // as not completed.
                int gemCount = PlayerPrefs.GetInt(level);
                if (gemCount <= 0)
                {
                    completed = false;
                    break;
                }
            }

            if (!completed)
            {
                if (PlayerPrefs.GetInt("UnlockedChapterIndex_" + i) != 99)
                {
                    return false;
                }
            }
        }


        return true;
    }

    void OnDestroy()
    {
        // Removes the handlers so the ads and purchase instances no longer call into this button
        // after it is destroyed.
        TALTADORUnityAds.Instance.OnWatchVideoCompleteEvent -= Instance_OnWatchVideoCompleteEvent;
        TALTADORInAppPurchase.Instance.OnPurchaseCompletedEvent -= Instance_OnPurchaseCompletedEvent;
    }
	// Use this for initialization
	void Start () {

         IsChapterAvailable = checkChapterAvailability();

         // Chapter 0 is always available, so only later chapters listen for unlock events;
         // removing each handler before adding it keeps it from being registered twice.
         if (ChapterIndex > 0)
         {
             TALTADORUnityAds.Instance.OnWatchVideoCompleteEvent -= Instance_OnWatchVideoCompleteEvent;
             TALTADORUnityAds.Instance.OnWatchVideoCompleteEvent += Instance_OnWatchVideoCompleteEvent;
             TALTADORInAppPurchase.Instance.OnPurchaseCompletedEvent -= Instance_OnPurchaseCompletedEvent;
             TALTADORInAppPurchase.Instance.OnPurchaseCompletedEvent += Instance_OnPurchaseCompletedEvent;
         }

         if (!IsChapterAvailable)
         {
             if (LockImage != null)
             {
                 LockImage.SetActive(true);
             }

         }
         else
         {
             if (LockImage != null)
             {
                 LockImage.SetActive(false);
             }
             string[] levels = new string[] { };
             switch (ChapterIndex)
             {
                 case 0:
                     levels = TALTADORLoadScreen.ForestsLevels;
                        break;
                 case 1:
                     levels = TALTADORLoadScreen.CavesLevels;
                        break;
                 case 2:
                     levels = TALTADORLoadScreen.WaterLevels;
                        break;
                 case 3:
                        levels = TALTADORLoadScreen.SpaceLevels;
                        break;
                 case 4:
                        levels = TALTADORLoadScreen.CastleLevels;
                        break;
                 default:
                        break;
             }

             // Gems are matched by position: the n-th level in this chapter's list lights the
             // child named "Gem"+n, so the third level lights "Gem2". Levels with no gems leave
             // their gem child as it is.
             int gemIndex = 0;

             foreach (string level in levels)
             {
                 int gemCount = PlayerPrefs.GetInt(level);
                 if (gemCount > 0)
                 {
                     transform.Find("Gem" + gemIndex).gameObject.SetActive(true);
                 }
                 gemIndex++;
             }



         }
	}

    /// <summary>
    /// Only the product name is checked, and every chapter button above 0 receives this event, so
    /// one such purchase unlocks all of them.
    /// </summary>
    void Instance_OnPurchaseCompletedEvent(string productName)
    {


        if(productName == "Unlock.AllLevelNoAds")
        {
            Debug.Log("Event purchase game complete recived");
            TALTADORAnalytics.Instance.AddChapterUnlockEvent(ChapterName);
            // Writing 99 makes checkChapterAvailability return true on later loads, and Save
            // writes it to storage right away.
            PlayerPrefs.SetInt("UnlockedChapterIndex_" + ChapterIndex, 99);
            PlayerPrefs.Save();

            IsChapterAvailable = true;

             if (LockImage != null)
             {
                 LockImage.SetActive(false);
             }

             if(OnVideoWatchedCompleted != null)
             {
                 OnVideoWatchedCompleted.Invoke();
             }
        }

    }

    /// <summary>
    /// Every subscribed chapter button gets each video-complete event, and only the button whose
    /// own GameObject is the sender unlocks. The ads sender must therefore be set to this button's
    /// object before the video plays.
    /// </summary>
    void Instance_OnWatchVideoCompleteEvent(GameObject sender)
    {
        if(sender == null)
        {
            return;
        }
        Debug.Log("Event video complete recived");
        if(sender == gameObject)
        {
            Debug.Log("Event video complete sender confirmed");

                 TALTADORAnalytics.Instance.AddChapterUnlockEvent(ChapterName);
            PlayerPrefs.SetInt("UnlockedChapterIndex_" + ChapterIndex, 99);
            PlayerPrefs.Save();

            IsChapterAvailable = true;

             if (LockImage != null)
             {
                 LockImage.SetActive(false);
             }

             if(OnVideoWatchedCompleted != null)
             {
                 OnVideoWatchedCompleted.Invoke();
             }
        }
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
