/// <summary>
/// The top-level windows; Scene's ChangeWindow buttons name all but Game.
/// </summary>
public enum GGJ2014Windows
{
    MainMenu,
    LevelSelection,
    Game,
    Credits,
    Instructions,
    Puzzle
}
