/// <summary>
/// Four input directions plus None; the default value is Up, not None.
/// </summary>
public enum InputDir
{
    Up,
    Down,
    Left,
    Right,
    None
}
