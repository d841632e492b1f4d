/// <summary>
/// The four on-screen controls, in the order Scene lists the GameController's pads.
/// </summary>
public enum GamepadControllers
{
    LeftButton,
    RightButton,
    JumpButton,
    MoodButton
}
