/*
 * Fades a full-screen splash texture in, holds it, fades it out and then loads scene 1. A small
 * state machine drives this: 0 fading in, 1 holding, 2 fading out, 3 loading. Alt+Enter toggles
 * full screen at any time.
 */
using UnityEngine;


[System.Serializable]
public class Splash : MonoBehaviour {
	
	public GUITexture splashTexture;
	
	public float appearanceTime = 1;
	public float stayTime = 2;
	
	private float appearanceAtTime;
	private float stayAtTime;
	
	private int state = -1;
	
	public virtual  void Start (){
		// Sets timeScale to 1 so that Time.time advances and the timers and fades run.
		Time.timeScale = 1;
		Rect inset = splashTexture.pixelInset;
		inset.width = Screen.width;
		splashTexture.pixelInset = inset;
		inset = splashTexture.pixelInset;
		inset.height = Screen.height;
		splashTexture.pixelInset = inset;
		Color splashColor = splashTexture.color;
		splashColor.a = 0;
		splashTexture.color = splashColor;
		appearanceAtTime = Time.time + appearanceTime;
		state = 0;
	}
	
	public virtual void Update (){ 

		if(Input.GetKeyDown(KeyCode.Return)) {
			if( Input.GetKey(KeyCode.LeftAlt) ||
				Input.GetKey(KeyCode.RightAlt) ) {
				Screen.fullScreen = !Screen.fullScreen;
			}
		}

		if(state == 0) {
		
			if(Time.time > appearanceAtTime) {
				state = 1;
				stayAtTime = Time.time + stayTime;
			}
			else {
				Color splashColor = splashTexture.color;
				// Alpha rises from 0 to about 1 over appearanceTime.
				splashColor.a = splashTexture.color.a + Time.deltaTime / appearanceTime;
				splashTexture.color = splashColor;
			}
		}
		
		if(state == 1) {
			if(Time.time > stayAtTime) {
				state = 2;
				appearanceAtTime = Time.time + appearanceTime;
			}
		}
		
		if(state == 2) {
			if(Time.time > appearanceAtTime) {
				state = 3;
			}
			else {
				Color splashColor = splashTexture.color;
				splashColor.a = splashTexture.color.a - Time.deltaTime / appearanceTime;
				splashTexture.color = splashColor;
			}
		}
		
		if(state == 3) Application.LoadLevel(1);


		}
}
