using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The "LoadScreen" scene: shows the loading panel, loads LevelName and hides the panel once that
/// scene has loaded. Holds each chapter's levels in play order.
/// </summary>
public class TALTADORLoadScreen : MonoBehaviour
{
    public static string[] ForestsLevels = new string[] { "Level_1", "Level_2", "Level_3" };
    public static string[] CavesLevels = new string[] { "Level_4", "Level_5", "Level_6" };
    public static string[] WaterLevels = new string[] { "Level_7", "Level_8", "Level_9" };
    public static string[] SpaceLevels = new string[] { "Level_10", "Level_11", "Level_12" };
    public static string[] CastleLevels = new string[] { "Level_13", "Level_14", "Level_15" };

    /// <summary>
    /// The scene the load screen loads.
    /// </summary>
    public static string LevelName = "MainMenu2";
    public static int ChapterIndex = 0;
    public static bool IsFirstTime = true;
    public static bool IsWinningScreen = false;

    static string[][] chapters()
    {
        return new string[][] { ForestsLevels, CavesLevels, WaterLevels, SpaceLevels, CastleLevels };
    }

    /// <summary>
    /// Index of the chapter whose list holds the level; 0 when none does.
    /// </summary>
    public static int GetChapterIndex(string levelName)
    {
        string[][] lists = chapters();
        for (int i = 0; i < lists.Length; i++)
        {
            if (Array.IndexOf(lists[i], levelName) >= 0)
            {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// Loads the next level in play order through the load screen, and the menu after the last one.
    /// </summary>
    public static void loadNextLevel()
    {
        List<string> levels = new List<string>();
        foreach (string[] chapter in chapters())
        {
            levels.AddRange(chapter);
        }
        int next = levels.IndexOf(LevelName) + 1;
        LevelName = next < levels.Count ? levels[next] : "MainMenu2";
        Application.LoadLevel("LoadScreen");
    }

    void Start()
    {
        // Kept until LevelName has loaded, so that Update can hide the panel.
        DontDestroyOnLoad(gameObject);
        ENKUILoadingCanvas.Instance.ShowLoading();
        Application.LoadLevelAsync(LevelName);
    }

    void Update()
    {
        if (Application.loadedLevelName == LevelName)
        {
            ENKUILoadingCanvas.Instance.HideLoading();
            Destroy(gameObject);
        }
    }
}
