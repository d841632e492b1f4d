/// <summary>
/// Axis of a contact given to OnCollide: vertical lands or bumps, horizontal blocks.
/// </summary>
public enum MainAxes
{
    Horizontal,
    Vertical
}
