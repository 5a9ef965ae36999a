/*
 * Tracks one slice's state through its object name: "PizzaPiece" while free and findable by
 * enemies, "grabbedPizzaPiece" while carried. Grabbing parents the slice to the enemy and dropping
 * unparents it. An eaten slice counts only if it was being carried.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PizzaPiece : MonoBehaviour {
private PizzaGenerator pizza;
private Vector3 startPosition;
	
	public virtual void Start()
	{
		startPosition = transform.position;
	}

  public virtual void SetPizzaGenerator(PizzaGenerator pizzaGenerator)
	{
		pizza = pizzaGenerator;
	}

  public virtual IEnumerator Eaten()
	{
    		// The decrement happens before the first yield, so it still runs when the enemy
    		// destroys itself right after starting this coroutine.
    		if (gameObject.name=="grabbedPizzaPiece")
    		{
      		pizza.DecCurrentPiecesQuantity();
      		yield return new WaitForEndOfFrame();
    		}
  }
    
  public virtual void Grabbed(GameObject enemy)
	{
		transform.parent = enemy.transform;
		Vector3 tmpPosition = transform.localPosition;
		tmpPosition.y = 1;
		transform.localPosition = tmpPosition;
		gameObject.name="grabbedPizzaPiece";
	}
	
  public virtual void Dropped()
	{
		transform.parent = null;
		Vector3 tmpPosition = transform.localPosition;
		tmpPosition.y = 0.9f;
		transform.localPosition = tmpPosition;
		gameObject.name="PizzaPiece";
	}
	
  public virtual void Return()
	{
		if (startPosition != transform.position && gameObject.name!="grabbedPizzaPiece")
		{
			transform.position = startPosition;
			transform.parent = pizza.gameObject.transform;
			gameObject.name="PizzaPiece";
		}	
	}
}
