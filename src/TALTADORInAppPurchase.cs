using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Purchases through the store. A paid one stores 99 under its key and raises
/// OnPurchaseCompletedEvent with the product's name.
/// </summary>
public class TALTADORInAppPurchase
{
    public delegate void OnPurchaseCompletedEventHandler(string productName);
    public event OnPurchaseCompletedEventHandler OnPurchaseCompletedEvent;

    static readonly TALTADORInAppPurchase m_Instance = new TALTADORInAppPurchase();
    public static TALTADORInAppPurchase Instance
    {
        get { return m_Instance; }
    }

    /// <summary>
    /// Unlocks every chapter: ENKUIChapterButton reads "UnlockGame".
    /// </summary>
    public static void BuyGame()
    {
        buy("Unlock.AllLevelNoAds", "UnlockGame");
    }

    /// <summary>
    /// Unlocks the character: ENKUICharacterButton reads the 99 under its name.
    /// </summary>
    public static void BuyCharacter(string name)
    {
        buy(name, name);
    }

    static void buy(string productName, string key)
    {
        Store.Purchase(productName, delegate(bool paid)
        {
            if (!paid)
            {
                return;
            }
            PlayerPrefs.SetInt(key, 99);
            PlayerPrefs.Save();
            if (Instance.OnPurchaseCompletedEvent != null)
            {
                Instance.OnPurchaseCompletedEvent(productName);
            }
        });
    }
}
