using System;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the program as the example does, from clean saved values, and drives it with the
/// example's commands. An exception the engine logged fails the test.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly StringWriter m_Log = new StringWriter();
    readonly TextWriter m_Out = Console.Out;

    protected GameTest()
    {
        Console.SetOut(m_Log);
        PlayerPrefs.DeleteAll();
        string resources = Path.Combine(Application.dataPath, "Resources");
        if (Directory.Exists(resources)) Directory.Delete(resources, true);
        Store.AnswersPaid = false;
        Social.localUser.authenticated = false;
        Social.Progress.Clear();
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        AudioListener.pause = false;
        NewStart();
    }

    /// <summary>Starts again with the game's static values as a new process has them.</summary>
    protected void NewStart()
    {
        TALTADORLoadScreen.LevelName = "MainMenu2";
        TALTADORLoadScreen.IsFirstTime = true;
        TALTADORLoadScreen.ChapterIndex = 0;
        TALTADORLastCheckPoint.Replay = false;
        TALTADORLastCheckPoint.ResetChecks();
        TALTADORUnityAds.Instance.SetSenderObject(null);
        TALTADORDontDestroy.MusicVolume = TALTADORDontDestroy.SfxVolume = 1f;
        Host.Start();
    }

    protected string Log { get { return m_Log.ToString(); } }
    protected int Count(string text) { return Log.Split(text).Length - 1; }
    protected void Run(params string[] commands) { foreach (string command in commands) Host.Run(command); }
    protected GameObject Obj(string name) { return Host.Find(name); }
    protected bool Active(string name) { return Host.Find(name).activeInHierarchy; }
    protected T Get<T>(string name) { return Host.Find(name).GetComponent<T>(); }
    protected bool Locked(int chapter) { return Obj("Chapter" + chapter).transform.Find("LockImage").gameObject.activeSelf; }

    public void Dispose()
    {
        Console.SetOut(m_Out);
        Assert.DoesNotContain("Exception", Log);
    }
}
