// Stand-in for the rate-this-app asset UniRate: opens the store's rating page when the network is
// reachable and does nothing when it is not.
using UnityEngine;

public class UniRate
{
    static readonly UniRate s_Instance = new UniRate();
    public static UniRate Instance { get { return s_Instance; } }
    public string RateURL = "market://details?id=com.example.game";

    public void RateIfNetworkAvailable()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable) Application.OpenURL(RateURL);
    }
}
