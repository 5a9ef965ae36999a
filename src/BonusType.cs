[System.Serializable]
public enum BonusType
{
	KillAllEnemies, //Kills all enemies
	RemovePenalty, //Removes 1 fail
	FreezeEveryone, //Stops everyone's movement
}
