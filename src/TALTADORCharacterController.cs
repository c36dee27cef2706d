using UnityEngine;

/// <summary>
/// The player's character. When its level starts it records the level and shows the in-level menu.
/// </summary>
public class TALTADORCharacterController : MonoBehaviour
{
    /// <summary>
    /// The knight rig whose part sprites the character selection swaps.
    /// </summary>
    public GameObject Knight;
    public float JumpSpeed = 10f;
    Rigidbody2D m_Body;
    Animator m_Animator;

    void Awake()
    {
        TALTADORGameData.MainCharacterController = this;
        m_Body = GetComponent<Rigidbody2D>();
        m_Animator = GetComponent<Animator>();
    }

    void Start()
    {
        TALTADORLoadScreen.LevelName = Application.loadedLevelName;
        TALTADORLoadScreen.IsFirstTime = false;
        TALTADORLastCheckPoint.PlaceAtCheck(transform);
        TALTADORGameData.ContextMenuController.gameObject.SetActive(true);
        TALTADORGameData.ContextMenuController.ShowSelectedCharacter();
        TALTADORGameData.ContextMenuController.ShowCharacterSelection();
    }

    public GameObject getKnightObject()
    {
        return Knight;
    }

    public void OnJumpButtonDown()
    {
        m_Body.velocity = new Vector2(m_Body.velocity.x, JumpSpeed);
    }

    public void OnAttackButtonDown()
    {
        m_Animator.SetTrigger("Attack");
    }
}
