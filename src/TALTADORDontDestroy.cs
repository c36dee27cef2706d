using UnityEngine;

/// <summary>
/// Kept across scenes with the music's AudioSource. Holds the volumes that the menu's sliders store.
/// </summary>
public class TALTADORDontDestroy : MonoBehaviour
{
    public static float MusicVolume = 1f;
    public static float SfxVolume = 1f;
    AudioSource m_Music;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        MusicVolume = PlayerPrefs.GetFloat("MusicVolume", 1f);
        SfxVolume = PlayerPrefs.GetFloat("SfxVolume", 1f);
        m_Music = GetComponent<AudioSource>();
    }

    void Start()
    {
        m_Music.volume = MusicVolume;
        m_Music.Play();
    }

    // The music follows the volume that the menu's slider sets.
    void Update()
    {
        m_Music.volume = MusicVolume;
    }
}
