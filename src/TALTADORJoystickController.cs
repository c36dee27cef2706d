using UnityEngine;

/// <summary>
/// The on-screen joystick: a knob and the direction it gives.
/// </summary>
public class TALTADORJoystickController : MonoBehaviour
{
    public Transform Knob;
    public Vector3 Output;

    void Awake()
    {
        TALTADORGameData.JoystickCtrl = this;
    }

    /// <summary>
    /// Puts the knob back at the centre and the output to zero.
    /// </summary>
    public void ResetJoystick()
    {
        Knob.position = transform.position;
        Output = new Vector3();
    }
}
