/// <summary>
/// Four game states numbered 0 to 3; the default value is MainMenu.
/// </summary>
public enum GameState
{
    MainMenu,
    ArcadeMode,
    StoryMode,
    Off
}
