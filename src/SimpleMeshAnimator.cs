/*
 * Plays one of a set of timed scale-and-rotation animations on a mesh. Each simpleAnimation sets
 * its starting scale, rotation and finish time in Start, then adds its per-second speeds each
 * frame in Animate. When time runs out it sets its finish time to 0, which SimpleMeshAnimator
 * reads as finished, optionally hiding the mesh. The first animation starts automatically.
 */
using UnityEngine;

[System.Serializable]
public class simpleAnimation {
	public Vector3 initialScale;
	public Vector3 initialRotation;
	
	public float duration;
	
	public Vector3 scalingSpeed;
	public Vector3 rotationSpeed;
	
	private float finishTime;
	
	public virtual float  GetFinishTime (){
	
		return finishTime;

	}
	
	public virtual void  SetFinishTime ( float newTime   ){
	
		finishTime = newTime;

	}
	
	public virtual void  Start ( Transform transform   ){
		
		transform.localScale = initialScale;
		
		// Rotation is set by writing quaternion components directly, not Euler angles, so
		// initialRotation holds raw x, y and z quaternion values while w is kept.
		Quaternion rotation = transform.rotation;
		rotation.x = initialRotation.x;
		transform.rotation = rotation;
		rotation = transform.rotation;
		rotation.y = initialRotation.y;
		transform.rotation = rotation;
		rotation = transform.rotation;
		rotation.z = initialRotation.z;
		transform.rotation = rotation;
	
		finishTime = Time.time+duration;
		
	}
	
	public virtual void  Animate ( Transform transform   ){
	
		// A zero finish time is the done signal read through GetFinishTime; the frame that finds
		// the time expired applies no change.
		if(finishTime < Time.time) {finishTime = 0; return;}
		

		Vector3 scale = transform.localScale;
		scale.x += scalingSpeed.x*Time.deltaTime;
		transform.localScale = scale;
		scale = transform.localScale;
		scale.y += scalingSpeed.y*Time.deltaTime;
		transform.localScale = scale;
		scale = transform.localScale;
		scale.z += scalingSpeed.z*Time.deltaTime;
		transform.localScale = scale;
		
		Quaternion rotation = transform.rotation;
		rotation.x += rotationSpeed.x*Time.deltaTime;
		transform.rotation = rotation;
		rotation = transform.rotation;
		rotation.y += rotationSpeed.y*Time.deltaTime;
		transform.rotation = rotation;
		rotation = transform.rotation;
		rotation.z += rotationSpeed.z*Time.deltaTime;
		transform.rotation = rotation;

	}
}

[System.Serializable]
public class SimpleMeshAnimator : MonoBehaviour {
	
	public simpleAnimation[] animations;
	
	public bool changeVisibility;
	
	private int currentAnimationID = -1;
	
	private MeshRenderer meshRenderer;
	
	// Use this for initialization
	public virtual void  Start (){
	
		meshRenderer = (MeshRenderer) gameObject.GetComponent(typeof(MeshRenderer));
		
		// Requires at least one entry in animations.
		StartAnimation(0);

	}
	
	public virtual void  Update (){
	
		if(currentAnimationID >= 0) {
	
			if(animations[currentAnimationID].GetFinishTime() > 0) {
				animations[currentAnimationID].Animate(gameObject.transform);
			}
			else {
				if(changeVisibility) SetVisible(false);
				// -1 means idle, and Update does nothing until StartAnimation is called again.
				currentAnimationID = -1;
			}
		

		}

	}
	
	public virtual void  StartAnimation ( int animationID   ){
	
		currentAnimationID = animationID;
		animations[currentAnimationID].Start(gameObject.transform);
		
		if(changeVisibility) SetVisible(true);

	}
	
	public virtual void  SetVisible ( bool visibility   ){
	
		meshRenderer.enabled = visibility;

	}
	
}
