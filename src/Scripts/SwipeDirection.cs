/// <summary>
/// Four swipe directions: left, right, up and down.
/// </summary>
public enum SwipeDirection
{
    Left,
    Right,
    Up,
    Down
}
