/// <summary>
/// The two music tracks: the main menu's and the game's.
/// </summary>
public enum Music {
    Main,
    Game
}
