/*
 * Each public method sends one custom event carrying a single key and value through send, which
 * builds a new dictionary for Analytics.CustomEvent; e.g. AddSelectedCharacter("Elf") sends
 * "SelectedCharacter" with Character set to "Elf". The shared Instance holds no state.
 */
using System.Collections.Generic;
using UnityEngine.Analytics;

/// <summary>
/// Sends the game's custom events to the analytics service.
/// </summary>
public class TALTADORAnalytics
{
    static readonly TALTADORAnalytics m_Instance = new TALTADORAnalytics();
    public static TALTADORAnalytics Instance
    {
        get { return m_Instance; }
    }

    public void AddChapterUnlockEvent(string chapterName)
    {
        send("ChapterUnlock", "Chapter", chapterName);
    }

    public void AddSelectedCharacter(string characterName)
    {
        send("SelectedCharacter", "Character", characterName);
    }

    public void AddCharacterUnlockEvent(string characterName)
    {
        send("CharacterUnlock", "Character", characterName);
    }

    void send(string eventName, string key, string value)
    {
        Analytics.CustomEvent(eventName, new Dictionary<string, object> { { key, value } });
    }
}
