/*
 * Briefly enlarges an object when Scale is called, then restores it after scaledDelay seconds, or
 * at once while timeScale is 0. It works on customObject, or on its own object when none is set.
 */
using UnityEngine;

[System.Serializable]
public class SimpleScaleBlinkAnimation : MonoBehaviour {
	
	public Vector3 scaleIncrement = Vector3.one;
	public float scaledDelay = 0.2f;
	
	public GameObject customObject;
	
	private Vector3 newScale;
	private Vector3 initialScale;
	private float scaledTime;
	
	public virtual void  Start (){
	
		if(! customObject) customObject = gameObject;
		// The local scale captured here is written back after each blink.
		initialScale = customObject.transform.localScale;
		newScale = (initialScale + scaleIncrement); 

	}
	
	public virtual void  Update (){
	
		if( ( customObject.transform.localScale == newScale && scaledTime < Time.time ) || 
				( customObject.transform.localScale == newScale && Time.timeScale == 0 ) ) {
				
			customObject.transform.localScale = initialScale; 
		
		}
	
	}
	
	public virtual void  Scale (){
		customObject.transform.localScale = newScale; 
		scaledTime = Time.time + scaledDelay;
	}
	
	public virtual void  SetScalerActive ( bool isActive   ){

		customObject.SetActive(isActive);
	}
}
