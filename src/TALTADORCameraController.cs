using UnityEngine;

/// <summary>
/// The level's camera: still until Go is pressed, then it follows the character.
/// </summary>
public class TALTADORCameraController : MonoBehaviour
{
    public bool pause = true;

    void Update()
    {
        if (!pause)
        {
            Vector3 target = TALTADORGameData.MainCharacterController.transform.position;
            transform.position = new Vector3(target.x, target.y, transform.position.z);
        }
    }

    /// <summary>
    /// Restarts the level by loading it again.
    /// </summary>
    public void Replay()
    {
        Application.LoadLevel(Application.loadedLevelName);
    }
}
