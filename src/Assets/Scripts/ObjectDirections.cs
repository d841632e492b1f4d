/// <summary>
/// A facing or walking direction as a sign: left -1, none 0, right 1.
/// </summary>
public enum ObjectDirections
{
    Left = -1,
    None = 0,
    Right = 1
}
