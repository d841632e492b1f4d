/// <summary>
/// The character's vertical state, signed like its motion: down -1, resting 0, up 1.
/// </summary>
public enum CharacterInteractions
{
    Falling = -1,
    OnGround = 0,
    Rising = 1
}
