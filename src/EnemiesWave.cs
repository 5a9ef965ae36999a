/*
 * Holds one wave's settings plus its runtime progress. That progress is the next time a spawn is
 * allowed and how many enemies have been spawned so far, which the spawner compares against
 * totalQuantity.
 */
using UnityEngine;

[System.Serializable]
public class EnemiesWave {
    public Enemy[] enemyTypes;
    public int totalQuantity;
    public float delay;
    
    private float spawnTime;
    private int currentQuantity;

  public virtual float GetSpawnTime()
	{
		return spawnTime;
	}

  public virtual void SetSpawnTime(float newTime)
	{
    spawnTime = newTime;
	}

  public virtual int GetCurrentQuantity()
	{
    return currentQuantity;
	}

  public virtual void SetCurrentQuantity(int newQuantity)
	{
    currentQuantity = newQuantity;
	}
  
  public virtual void IncCurrentQuantity()
	{
		currentQuantity++;
	}
}
