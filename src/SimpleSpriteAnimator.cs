/*
 * Plays a frame animation from a texture laid out as a grid of framesMatrixSize columns by rows,
 * showing one cell at a time by changing the material's texture scale and offset every
 * framesChangingSpeed seconds.
 */
using UnityEngine;

[System.Serializable]
public class SimpleSpriteAnimator : MonoBehaviour {
	
	public Vector2 framesMatrixSize;
	public float framesChangingSpeed;
	private float framesChangingTime;
	
	private Vector2 currentFrame;
	
	// Use this for initialization
	public virtual void  Start (){
	
		// Copies the material so that offset changes apply only to this renderer.
		renderer.material =	new Material (renderer.material);
		
		renderer.material.mainTextureScale = new Vector2(1/framesMatrixSize.x, 1/framesMatrixSize.y);
		renderer.material.mainTextureOffset = new Vector2(0, 0);
		
		framesChangingTime = Time.time + framesChangingSpeed;

	}
	
	public virtual void  Update (){
	
		if(framesChangingTime <= Time.time) {
		
			if(currentFrame.x < framesMatrixSize.x-1) {
				currentFrame.x = currentFrame.x + 1;
			}
			else {
				currentFrame.x = 0;
				if(currentFrame.y > 0) currentFrame.y = currentFrame.y - 1;
				else currentFrame.y = framesMatrixSize.y-1;
			}
		
			// e.g. column 2 of 4 gives an x offset of 0.5.
			renderer.material.mainTextureOffset = new Vector2(1/framesMatrixSize.x*currentFrame.x, 1/framesMatrixSize.y*currentFrame.y);
			
			framesChangingTime = Time.time + framesChangingSpeed;
		}
	
	}
	
}
