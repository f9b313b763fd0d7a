/// <summary>
/// Menus are numbered 0 to 23 by position, as the side notes show. Inserting or reordering members
/// renumbers every later member, so those notes and any stored numbers must be kept in step.
/// </summary>
public enum GameMenus
{
    MainMenu,       // 0
    Pause,          // 1
    Options,        // 2
    ModeSelect,     // 3
    ArenaSelect,    // 4
    HighScores,     // 5
    ScoreEntry,     // 6
    Credits,        // 7
    WaveComplete,   // 8
    WaveBegin,      // 9
    LevelComplete,  // 10
    LevelBegin,     // 11
    Lose,           // 12
    Controls,       // 13
    Display,        // 14
    Sound,          // 15
    HowTo,          // 16
    HowToPlay_1,    // 17
    HowToPlay_2,    // 18
    Illustration_1, // 19
    Illustration_2, // 20
    Illustration_3, // 21
    DeleteConfirm,  // 22
    Loading         // 23
}
