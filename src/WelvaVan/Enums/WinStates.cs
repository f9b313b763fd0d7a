/// <summary>
/// Three win conditions numbered 0 to 2; the default value is Survival.
/// </summary>
public enum WinStates
{
    Survival,
    EndPoint,
    DefeatBoss
}
