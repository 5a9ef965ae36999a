/*
 * Keeps a fixed pool of inactive copies of one bonus prefab under a parent object and hands them
 * out one at a time from the end of the array. Initialize must run before GetBonus, and quantity
 * then doubles as the count of copies still available.
 */
using UnityEngine;

[System.Serializable]
public class BonusesList {
  public string caption;
  public Bonus bonusType;
    public int quantity;
  
  private GameObject[] bonuses;
  
  public virtual void Initialize(GameObject parent)
	{
    GameObject tmpGameObject = null;
    bonuses = new GameObject[quantity];
    
    for (int i=0; i<bonuses.Length; i++)
    {
      tmpGameObject = Object.Instantiate(bonusType.gameObject) as GameObject;
      if (tmpGameObject)
      {
        ResetObjectTransform(tmpGameObject, parent);
        if (tmpGameObject.activeSelf)
          tmpGameObject.SetActive(false);
        bonuses[i] = tmpGameObject;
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
      // Leftover motion is cleared only on dynamic bodies, so a pooled copy starts at rest.
      if ((obj.rigidbody != null)&&(!obj.rigidbody.isKinematic)) 
      {
        obj.rigidbody.velocity = Vector3.zero;
        obj.rigidbody.angularVelocity = Vector3.zero;
      }
      return obj;
	  } else return null;
  }
  
  public virtual Bonus GetBonus()
  {
    GameObject tmpGameObject = null;    
    
    if (quantity>0)
    {
      // Takes the last remaining slot: with quantity 3 the calls return slots 2, 1, 0, then null.
      // An empty slot returns null without using up the count.
      tmpGameObject = bonuses[quantity-1];
      if (tmpGameObject)
      {
        tmpGameObject.transform.parent = null;
        if (!tmpGameObject.activeSelf)
          tmpGameObject.SetActive(true);
        quantity--;
        return (Bonus)tmpGameObject.GetComponent(typeof(Bonus));
      }
    }
    return null;
  }
	
}
