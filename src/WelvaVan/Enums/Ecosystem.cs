/// <summary>
/// Four ecosystem kinds numbered 0 to 3; the default value is Ruins.
/// </summary>
public enum Ecosystem
{
    Ruins,
    Swamp,
    Snow,
    Chasm
}
