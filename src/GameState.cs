/// <summary>
/// playing is the only game state, with value zero.
/// </summary>
public enum GameState
{
	playing
}
