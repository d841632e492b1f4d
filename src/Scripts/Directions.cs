/// <summary>
/// Two axes, with the same members and order as MainAxes.
/// </summary>
public enum Directions
{
    Horizontal,
    Vertical
}
