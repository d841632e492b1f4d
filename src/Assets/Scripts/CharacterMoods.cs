/// <summary>
/// The character's three moods; the tests' LeftControl presses step through them.
/// </summary>
public enum CharacterMoods
{
    Happy,
    Skeptical,
    Brave
}
