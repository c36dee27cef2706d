/*
 * Zooms in on the tagged "UIButton" object that sits inside this object's trigger and makes only
 * its Buttons and Toggles interactive. OnTriggerStay marks the object as zoomInObject and enables
 * its controls; OnTriggerExit disables them and clears the mark. FixedUpdate grows the marked
 * object toward ScaleFactor and eases every other Container child back to scale 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class ENKUIScaler : MonoBehaviour
{

    public Vector3 ScaleFactor;
    public GameObject Container;
    public bool EnableAnimator;
    public bool DisableAllOnStart;
    /// <summary>
    /// Only one object is zoomed at a time; any tagged exit clears it until the next OnTriggerStay
    /// marks an object again.
    /// </summary>
    GameObject zoomInObject;
    // Use this for initialization
    void Start()
    {
        // With this set, every control under Container starts non-interactive until its object
        // enters the trigger.
        if (DisableAllOnStart)
        {
            foreach (Transform child in Container.transform)
            {
                Button[] buttons = child.gameObject.GetComponentsInChildren<Button>();
                foreach (Button btn in buttons)
                {
                    btn.interactable = false;
                }
                Toggle[] toggles = child.gameObject.GetComponentsInChildren<Toggle>();
                foreach (Toggle tgl in toggles)
                {
                    tgl.interactable = false;
                }
            }
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "UIButton")
        {
            if (EnableAnimator)
            {
                // With EnableAnimator set, the object needs at least one Animator below it,
                // inactive ones included; only the first is switched.
                other.gameObject.GetComponentsInChildren<Animator>(true)[0].enabled = true;
            }
            Button[] buttons = other.gameObject.GetComponentsInChildren<Button>();
            foreach (Button btn in buttons)
            {
                btn.interactable = true;
            }
            Toggle[] toggles = other.gameObject.GetComponentsInChildren<Toggle>();
            foreach (Toggle tgl in toggles)
            {
                tgl.interactable = true;
            }
            zoomInObject = other.gameObject;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "UIButton")
        {
            if (EnableAnimator)
            {
                other.gameObject.GetComponentsInChildren<Animator>(true)[0].enabled = false;
            }
            Button[] buttons = other.gameObject.GetComponentsInChildren<Button>();
            foreach (Button btn in buttons)
            {
                btn.interactable = false;
            }
            Toggle[] toggles = other.gameObject.GetComponentsInChildren<Toggle>();
            foreach (Toggle tgl in toggles)
            {
                tgl.interactable = false;
            }
            zoomInObject = null;
        }
    }

    void FixedUpdate()
    {
        if (zoomInObject != null)
        {
            // t = 0.1 covers a tenth of the remaining gap each fixed step; scaling (1,1,1) toward
            // (1.2,1.2,1.2) gives about 1.02 per axis after one step.
            zoomInObject.transform.localScale = Vector3.Slerp(zoomInObject.transform.localScale, ScaleFactor, 0.1f);
        }
        foreach (Transform child in Container.transform)
        {
            // The zoomed object is skipped so its two scale targets don't pull against each other.
            if (child.gameObject != zoomInObject)
            {
                child.localScale = Vector3.Slerp(child.localScale, new Vector3(1f, 1f, 1f), 0.1f);
            }
        }
    }


}
