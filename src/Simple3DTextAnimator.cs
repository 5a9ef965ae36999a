/*
 * Shows a TextMesh message for a limited time, optionally growing it from zero scale and raising
 * its rotation's z component toward its starting value. Start caches the renderer, the text mesh
 * and their starting scale and rotation, then hides the text. Show fills in the text and starts
 * the timer, and Update animates each frame and hides the text once the timer runs out.
 */
using UnityEngine;

[System.Serializable]
public class Simple3DTextAnimator : MonoBehaviour {
	
	public string firstPartOfText;
	
	public float stayOnScreenDelay;
	
	private float hideTime;
	
	public float scalingSpeed;
	public float rotationSpeed;
	
	private MeshRenderer textMeshRenderer;
	private TextMesh textMesh;
	private Vector3 defaultScale;
	private Quaternion defaultRotation;
	
	// Use this for initialization
	public virtual void  Start (){
		textMeshRenderer = (MeshRenderer) gameObject.GetComponent(typeof(MeshRenderer));
		textMesh = (TextMesh) gameObject.GetComponent(typeof(TextMesh));
		defaultScale = textMesh.gameObject.transform.localScale;
		defaultRotation = textMesh.gameObject.transform.rotation;
		
		// Show only acts while the renderer is disabled, so a message already on screen is not
		// replaced until it hides.
		textMeshRenderer.enabled = false;
	}
	
	
	public virtual void  Update (){

	if(textMeshRenderer.enabled) {
	
	 	if(hideTime < Time.time) {
	 		textMeshRenderer.enabled = false;
	 		return;
	 	}
		
		// Only x and y grow, and only x is checked; e.g. scalingSpeed 2 with a default x of 1
		// reaches full width in about half a second, and the last step can pass it slightly.
		if(textMesh.gameObject.transform.localScale.x < defaultScale.x) {
			Vector3 scale = textMesh.gameObject.transform.localScale;
			scale.x += scalingSpeed*Time.deltaTime;
			textMesh.gameObject.transform.localScale = scale;
			scale = textMesh.gameObject.transform.localScale;
			scale.y += scalingSpeed*Time.deltaTime;
			textMesh.gameObject.transform.localScale = scale;
		}
		
		if(textMesh.gameObject.transform.rotation.z < defaultRotation.z) {
			Quaternion rotation = textMesh.gameObject.transform.rotation;
			rotation.z += rotationSpeed*Time.deltaTime;
			textMesh.gameObject.transform.rotation = rotation;
		}	
	}
	
	}
	
	public virtual void  Show ( string secondPartOfText   ){
	
	if(textMeshRenderer && !textMeshRenderer.enabled) {
		textMesh.text = firstPartOfText + secondPartOfText;
		hideTime = Time.time + stayOnScreenDelay;
		
		textMeshRenderer.enabled = true;
		
		// A zero speed leaves the current scale as it is instead of collapsing it to zero.
		if(scalingSpeed != 0) {
			textMesh.gameObject.transform.localScale = Vector3.zero;
		}
		
		if(rotationSpeed != 0) {
			
			Quaternion rotation = textMesh.gameObject.transform.rotation;
			rotation.z = 0;
			textMesh.gameObject.transform.rotation = rotation;
	}	


	}
	
	}
	
	public virtual bool  IsEnabled (){
	
		return textMeshRenderer.enabled;
	
	}
}
