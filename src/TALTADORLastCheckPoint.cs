using UnityEngine;

/// <summary>
/// A checkpoint of a level. The last one the character reached is where a level starts, unless
/// Replay is set.
/// </summary>
public class TALTADORLastCheckPoint : MonoBehaviour
{
    public static bool Replay = false;
    static bool m_HasCheck;
    static Vector3 m_CheckPosition;

    /// <summary>
    /// Forgets the checkpoint reached.
    /// </summary>
    public static void ResetChecks()
    {
        m_HasCheck = false;
    }

    public static void PlaceAtCheck(Transform character)
    {
        if (!Replay && m_HasCheck)
        {
            character.position = m_CheckPosition;
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.GetComponent<TALTADORCharacterController>() != null)
        {
            m_HasCheck = true;
            m_CheckPosition = transform.position;
        }
    }
}
