/*
 * Keeps one loading overlay alive across scene loads and reachable through Instance, which each
 * Awake overwrites with the newest copy. ShowLoading turns on its camera and panel; HideLoading
 * turns the camera off, fires the animator's "FadeTrigger", and hides the panel 0.5 s later.
 */
using UnityEngine;
using System.Collections;

public class ENKUILoadingCanvas : MonoBehaviour
{
   public GameObject LoadingPanel;
   public GameObject FadePanel;
   public GameObject m_Camera;

    private static ENKUILoadingCanvas m_Instance;
    public static ENKUILoadingCanvas Instance
    {
        get { return m_Instance; }
    }

    Animator anim;
    
    public void ShowLoading()
    {
        m_Camera.SetActive(true);
        LoadingPanel.SetActive(true);
    }

    IEnumerator delayedLoadingPanelDeactivate(bool activate)
    {
        yield return new WaitForSeconds(0.5f);
        LoadingPanel.SetActive(activate);
    }

    public void HideLoading()
    {
        m_Camera.SetActive(false);
        // anim is assigned in Awake, so HideLoading needs Awake to have run first.
        anim.SetTrigger("FadeTrigger");
        StartCoroutine(delayedLoadingPanelDeactivate(false));
    }

    void Awake()
    {
        m_Instance = this;
        DontDestroyOnLoad(this.gameObject);
        anim = GetComponent<Animator>();
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
