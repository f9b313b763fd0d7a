/// <summary>
/// Seven color values; the default value is Red, not None, because None is declared last.
/// </summary>
public enum CColor
{
    Red,
    Green,
    Blue,
    Purple,
    White,
    Dark,
    None
}
