using System;
using UnityEngine;

/// <summary>
/// Games services: the leaderboard and achievements screens, and the characters' achievements.
/// Signs in first when needed.
/// </summary>
public class ENKGPS
{
    static readonly ENKGPS m_Instance = new ENKGPS();
    public static ENKGPS Instance
    {
        get { return m_Instance; }
    }

    public void ShowLeaderboard()
    {
        signIn(Social.ShowLeaderboardUI);
    }

    public void ShowAchievements()
    {
        signIn(Social.ShowAchievementsUI);
    }

    /// <summary>
    /// Reports at 100 the achievement of each character the player has, named after it.
    /// </summary>
    public void CheckMeetingAchievements()
    {
        signIn(delegate
        {
            foreach (ENKUICharacterButton character in TALTADORGameData.ContextMenuController.CharactersPanel.GetComponentsInChildren<ENKUICharacterButton>(true))
            {
                if (character.IsAvailable)
                {
                    Social.ReportProgress(character.CharacterName, 100.0, null);
                }
            }
        });
    }

    void signIn(Action then)
    {
        if (Social.localUser.authenticated)
        {
            then();
        }
        else
        {
            Social.localUser.Authenticate(delegate(bool success)
            {
                if (success)
                {
                    then();
                }
            });
        }
    }
}
