/*
 * Moves scene objects carrying ENKUIElement to positions read from a per-scene XML layout, and can
 * also write that layout from the current scene. Update starts the load once, when LoadUI is set.
 * LoadUIForm reads the Resources asset "GeneratedUI/<scene name>" into data, then updateUI matches
 * each entry to scene objects by GameObject name. GenerateUIForm collects every scene
 * ENKUIElement's mElement and serializes the list into Resources/GeneratedUI/<scene name>.xml
 * under Application.dataPath, which is the asset LoadUIForm later reads.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;
using System.Xml.Serialization;


public class ENKUIForm : MonoBehaviour
{
    public bool LoadUI;

    /// <summary>
    /// Filled only by a successful LoadUIForm; if deserializing throws, it keeps its earlier value
    /// and updateUI is not run.
    /// </summary>
    List<TALTADORElement> data;
    bool isLoaded;

    void Start()
    {
    }

    public void LoadUIForm()
    {
        try
        {
            string sceneName = Application.loadedLevelName;
            string path = "GeneratedUI/" + sceneName;

            TextAsset textAsset = (TextAsset)Resources.Load(path, typeof(TextAsset));

            // A scene with no generated layout is logged and skipped, so the objects keep their
            // positions.
            if (textAsset == null)
            {
                Debug.Log("Null");
                return;
            }

            XmlSerializer serializer = new XmlSerializer(typeof(List<TALTADORElement>));
            data = (List<TALTADORElement>)serializer.Deserialize(new StringReader(textAsset.text));

            updateUI();

            Debug.Log("Load Completed");
        }
        catch (Exception ex)
        {
            Debug.Log(ex);
        }
    }

    void updateUI()
    {
        // FindObjectsOfTypeAll also returns inactive objects, so hidden elements are placed too.
        // It returns prefab assets as well; those are in no scene and are skipped.
        GameObject[] all = Resources.FindObjectsOfTypeAll<GameObject>();
        List<ENKUIElement> elements = new List<ENKUIElement>();

        foreach (GameObject go in all)
        {
            if (go.scene.IsValid() && go.GetComponent<ENKUIElement>() != null)
            {
                elements.Add(go.GetComponent<ENKUIElement>());
            }
        }

        // Each entry is compared with every element, so all objects sharing a name are moved, and
        // a later entry with the same name overrides an earlier one.
        foreach (TALTADORElement dataElement in data)
        {
            foreach (ENKUIElement element in elements)
            {
                if (element.gameObject.name == dataElement.ObjectName)
                {
                    Vector3 mp = Camera.main.ViewportToWorldPoint(dataElement.NormalizedScreenPosition);
                    // Only x is scaled, by the larger screen side over 1255; on 1920x1080 the
                    // factor is 1920/1255 ≈ 1.53, so x = 2 becomes about 3.06.
                    mp.x *= Mathf.Max(Screen.width, Screen.height) / 1255f;
                    Debug.Log(mp);
                    element.gameObject.transform.position = mp;
                }
            }
        }
    }

    /// <summary>
    /// Writes every ENKUIElement's tracked data to the layout file that LoadUIForm reads.
    /// </summary>
    public void GenerateUIForm()
    {
        List<TALTADORElement> elements = new List<TALTADORElement>();
        foreach (GameObject go in Resources.FindObjectsOfTypeAll<GameObject>())
        {
            if (go.scene.IsValid() && go.GetComponent<ENKUIElement>() != null)
            {
                elements.Add(go.GetComponent<ENKUIElement>().mElement);
            }
        }
        string folder = Path.Combine(Application.dataPath, "Resources/GeneratedUI");
        Directory.CreateDirectory(folder);
        using (StreamWriter writer = new StreamWriter(Path.Combine(folder, Application.loadedLevelName + ".xml")))
        {
            new XmlSerializer(typeof(List<TALTADORElement>)).Serialize(writer, elements);
        }
    }

    void Update()
    {
        if (!isLoaded && LoadUI)
        {
            // The flag is set before loading, so a failed load is not retried every frame.
            isLoaded = true;
            LoadUIForm();
        }
    }
}
