/// <summary>
/// Two-valued play state: Gaming while a game runs, NotGaming otherwise.
/// </summary>
public enum GameState
{
    Gaming,
    NotGaming
}
