using UnityEngine;

/// <summary>
/// Runs in the editor as well. Applying Order every frame undoes any manual reordering in the
/// hierarchy.
/// </summary>
[ExecuteInEditMode]
public class ENKUIOrder : MonoBehaviour
{
    public int Order;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        transform.SetSiblingIndex(Order);
    }
}
