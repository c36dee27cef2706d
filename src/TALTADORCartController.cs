using UnityEngine;

/// <summary>
/// The kart of the cave levels, driven by the kart buttons.
/// </summary>
public class TALTADORCartController : MonoBehaviour
{
    public float JumpSpeed = 8f;
    public float SpeedStep = 2f;
    Rigidbody2D m_Body;

    void Awake()
    {
        m_Body = GetComponent<Rigidbody2D>();
    }

    public void OnCartJumpButtonDown()
    {
        m_Body.velocity = new Vector2(m_Body.velocity.x, JumpSpeed);
    }

    public void OnCartBrakeButtonDown()
    {
        m_Body.velocity = new Vector2(0f, m_Body.velocity.y);
    }

    public void OnCartSpeedButtonDown()
    {
        m_Body.velocity = new Vector2(m_Body.velocity.x + SpeedStep, m_Body.velocity.y);
    }
}
