using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Video ads. A rewarded video watched to the end raises OnWatchVideoCompleteEvent with the sender
/// object set before it.
/// </summary>
public class TALTADORUnityAds
{
    public delegate void OnWatchVideoCompleteEventHandler(GameObject sender);
    public event OnWatchVideoCompleteEventHandler OnWatchVideoCompleteEvent;

    static readonly TALTADORUnityAds m_Instance = new TALTADORUnityAds();
    public static TALTADORUnityAds Instance
    {
        get { return m_Instance; }
    }

    GameObject m_Sender;
    public GameObject CurrentSender
    {
        get { return m_Sender; }
    }

    public void SetSenderObject(GameObject obj)
    {
        m_Sender = obj;
    }

    public void ShowVideoAd()
    {
        Advertisement.Show("rewardedVideo", delegate(ShowResult result)
        {
            if (result == ShowResult.Finished && OnWatchVideoCompleteEvent != null)
            {
                OnWatchVideoCompleteEvent(CurrentSender);
            }
        });
    }

    /// <summary>
    /// A video between levels, with no reward.
    /// </summary>
    public void ShowInGameVideo()
    {
        Advertisement.Show("video", null);
    }
}
