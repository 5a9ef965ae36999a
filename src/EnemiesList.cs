/*
 * Keeps a pool of inactive copies of one enemy prefab, parented under the spawner, and releases
 * them last slot first. Initialize has to fill the array before GetEnemy is called, and quantity
 * counts the copies not yet handed out.
 */
using UnityEngine;

[System.Serializable]
public class EnemiesList {
  public string caption;
  public Enemy enemyType;
    public int quantity;
  
  private GameObject[] enemies;
  
  public virtual void Initialize(GameObject parent)
	{
    GameObject tmpGameObject = null;
    enemies = new GameObject[quantity];
    
    for (int i=0; i<enemies.Length; i++)
    {
      tmpGameObject = Object.Instantiate(enemyType.gameObject) as GameObject;
      if (tmpGameObject)
      {
        ResetObjectTransform(tmpGameObject, parent);
        if (tmpGameObject.activeSelf)
          tmpGameObject.SetActive(false);
        enemies[i] = tmpGameObject;
      }
    }
	}

  public virtual GameObject ResetObjectTransform(GameObject obj, GameObject parent)
  {
    if (obj && parent)
    {
      obj.transform.parent = parent.transform;
      obj.transform.localPosition = Vector3.zero;
      obj.transform.localRotation = parent.transform.localRotation;      
      // Kinematic bodies are skipped; dynamic ones lose any velocity left from the prefab.
      if ((obj.rigidbody != null)&&(!obj.rigidbody.isKinematic)) 
      {
        obj.rigidbody.velocity = Vector3.zero;
        obj.rigidbody.angularVelocity = Vector3.zero;
      }
      return obj;
	  } else return null;
  }
  
  public virtual Enemy GetEnemy()
  {
    GameObject tmpGameObject = null;    
    
    if (quantity>0)
    {
      // With quantity 2 the calls return slot 1, then slot 0, then null. A slot left empty by a
      // failed copy returns null and keeps the count unchanged.
      tmpGameObject = enemies[quantity-1];
      if (tmpGameObject)
      {
        tmpGameObject.transform.parent = null;
        if (!tmpGameObject.activeSelf)
          tmpGameObject.SetActive(true);
        quantity--;
        return (Enemy)tmpGameObject.GetComponent(typeof(Enemy));
      }
    }
    return null;
  }
	
}
