/*
 * Spawns pooled enemies wave by wave around its child spawn points and sends them towards the
 * pizza. Start builds the spawn point list and fills every pool. Update then releases one enemy
 * per wave delay until the wave's total is reached, waits nextWaveDelay and moves to the next
 * wave. After the last wave currentWave becomes -1, which GameLogic reads as the end of the level.
 */
using UnityEngine;

[System.Serializable]
public class EnemySpawner : MonoBehaviour {
    public EnemiesList[] enemiesPool;
    public EnemiesWave[] waves;
    public int generationRange;
    public float nextWaveDelay;
    public Transform pizza;
    public Transform customParent;

    private Transform[] spawnPoints;
	private int rndLocation;
  private float nextWaveTime;
  private int currentWave;
  
  public virtual int GetCurrentWave()
	{
    return currentWave;
	}
	
  public virtual void Start()
	{
		spawnPoints = new Transform[transform.childCount];
    // With no children, the spawner itself is the only spawn point.
    if (spawnPoints.Length==0)
    {
      spawnPoints = new Transform[1];
      spawnPoints[0] = transform;
    }
    else
    {
      int i = 0;
      foreach(Transform tmpTransform in GetComponentsInChildren(typeof(Transform)))
      if (tmpTransform != gameObject.transform)
      {
        spawnPoints[i] = tmpTransform;
        i++;
      }
    }
    for (int i=0; i<enemiesPool.Length; i++)
    enemiesPool[i].Initialize(gameObject);
    
    waves[currentWave].SetSpawnTime(Time.time + waves[currentWave].delay);
	}
	

	public virtual void Update()
	{
    if (currentWave == waves.Length || currentWave < 0) currentWave = -1;
    else if (nextWaveTime < Time.time)
      if (waves[currentWave].GetCurrentQuantity()<waves[currentWave].totalQuantity)
      {
	      if (waves[currentWave].GetSpawnTime() < Time.time)
    		{
    			rndLocation=Random.Range(0, spawnPoints.Length);
          
          int enemyID = Random.Range(0, waves[currentWave].enemyTypes.Length);
          // Maps the wave's randomly chosen type to the pool that holds the same prefab.
          for (int i=0; i<enemiesPool.Length; i++)
            if (enemiesPool[i].enemyType==waves[currentWave].enemyTypes[enemyID])
            {
              enemyID = i;
              break;
            }
    			Enemy enemy = enemiesPool[enemyID].GetEnemy();
          if (enemy)
    			{
    				enemy.gameObject.transform.position=new Vector3(spawnPoints[rndLocation].position.x+Random.insideUnitCircle.x*generationRange,spawnPoints[rndLocation].position.y,spawnPoints[rndLocation].position.z+Random.insideUnitCircle.y*generationRange);
                    enemy.setLookForPizzaLocation(pizza);
                    if(customParent != null){
                        enemy.transform.parent = customParent;
                    }
    			}
    			
          // The count advances even when the pool is exhausted and no enemy appears, so an empty
          // pool cannot stall the wave.
          waves[currentWave].SetSpawnTime(Time.time + waves[currentWave].delay);
          waves[currentWave].IncCurrentQuantity();			
    		}
      }
      else
      {
        // A later wave's spawn time is still unset, so its first enemy appears as soon as this
        // delay has passed.
        nextWaveTime = Time.time + nextWaveDelay;
        currentWave++;
      }
	}
}
