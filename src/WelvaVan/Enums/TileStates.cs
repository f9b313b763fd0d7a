/// <summary>
/// Two tile states; Tile is 0 and the default value, and Gap is 1.
/// </summary>
public enum TileStates
{
    Tile,
    Gap
}
