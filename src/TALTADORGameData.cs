/// <summary>
/// The controllers that scripts in other scenes reach; each registers itself in Awake.
/// </summary>
public class TALTADORGameData
{
    public static ENKUIContextMenuController ContextMenuController;
    public static TALTADORCharacterController MainCharacterController;
    public static TALTADORJoystickController JoystickCtrl;
}
