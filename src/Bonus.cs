/*
 * Applies a power-up to every enemy in the scene and returns a score change for the caller to add.
 * Killing all living hostile enemies pays their summed cost, and removing the penalty returns the
 * negated parameter.
 */
using UnityEngine;

[System.Serializable]
public class Bonus : MonoBehaviour {
public BonusType bonusType;
public int parameter;


	public virtual int ActivateBonus()
	{
		GameObject[] tmpEnemies = GameObject.FindGameObjectsWithTag("enemy");
		int earnedScore=0;
		Enemy tmpScript = null;
		switch (bonusType)
		{
		case BonusType.KillAllEnemies:
			foreach(GameObject tmpEnemy in tmpEnemies)
				if (tmpEnemy.activeSelf)
				{
					tmpScript = (Enemy)tmpEnemy.GetComponent(typeof(Enemy));
					if (!tmpScript.friendly && tmpScript.collider.enabled)
					{
						earnedScore+=tmpScript.cost;
						tmpScript.Die();
					}
				}
			return earnedScore;
		case BonusType.RemovePenalty:
			return -parameter;
		// Freezing also slows friendly enemies, for parameter seconds.
		case BonusType.FreezeEveryone:
			foreach(GameObject tmpEnemy in tmpEnemies)
				if (tmpEnemy.activeSelf)
				{
					tmpScript = (Enemy)tmpEnemy.GetComponent(typeof(Enemy));
					tmpScript.Freeze(parameter);
				}
			return 0;
		}
		return 0;
	}
}
