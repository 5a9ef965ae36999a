/// <summary>
/// Serializable set of three states: still playing, won, or lost.
/// </summary>
[System.Serializable]
public enum GameStates
{
	Ingame,
	Win,
	Lose
}
