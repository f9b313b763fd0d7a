/// <summary>
/// Six power-ups plus None; the default value is RadialBlast, not None.
/// </summary>
public enum PowerUp
{
    RadialBlast,
    Shield,
    RapidFire,
    SpreadShot,
    BeamShot,
    SpiralShot,
    None
}
