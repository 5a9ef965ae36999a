/*
 * A mesh button that tests whether a point lies over it and switches between a default texture and
 * a pressed texture.
 */
using UnityEngine;

[System.Serializable]
public class UI_Button : MonoBehaviour {
	
	public Texture pressedStateTexture;
	
	private MeshRenderer meshRenderer;
	private Texture defaultStateTexture;
	
	// Use this for initialization
	public virtual void  Start (){

		meshRenderer = (MeshRenderer) gameObject.GetComponent(typeof(MeshRenderer));
		defaultStateTexture = meshRenderer.material.mainTexture;
	}
	
	public virtual bool  IsPressed ( Vector3 point   ){
	
		Vector3 originalPoint = point;
		// Swaps y and z so that a point on the x-z plane can be tested against a 2D Rect.
		point.y = originalPoint.z;
		point.z = originalPoint.y;
		
		// The rect is centred on the object's x and z, with its local x and y scale as its size;
		// e.g. position x 2 and scale x 1 spans 1.5 to 2.5.
		Rect buttonRect = new Rect (transform.position.x-transform.localScale.x/2, gameObject.transform.position.z-transform.localScale.y/2, transform.localScale.x, transform.localScale.y);
		if(buttonRect.Contains(point)) {
			if(pressedStateTexture) {
				if(meshRenderer.material.mainTexture == defaultStateTexture) {
					meshRenderer.material.mainTexture = pressedStateTexture;
				}
				else {
					meshRenderer.material.mainTexture = defaultStateTexture;
				}	
			}
			return true; 
		}
		else return false;
	}
	
	public virtual MeshRenderer GetMeshRenderer (){
		return meshRenderer;
	}
	
	public virtual Texture GetDefaultTexture (){
		
		return defaultStateTexture;
		
	}
	
	public virtual void SetDefaultTexture ( Texture newTexture ){
	
		defaultStateTexture = newTexture;

	}
	
	public virtual void SwapTextures(){
	
		Texture backupTexture = defaultStateTexture;
		// Swaps the two textures and shows the new default one.
		defaultStateTexture = pressedStateTexture;
		meshRenderer.material.mainTexture = pressedStateTexture;
		pressedStateTexture = backupTexture;
	}

}
