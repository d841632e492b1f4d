/// <summary>
/// The three overlays of the game window: pause, game over, congratulations.
/// </summary>
public enum GameChildWindows
{
    PauseMenu,
    GameOverMenu,
    CongratulationsMenu
}
