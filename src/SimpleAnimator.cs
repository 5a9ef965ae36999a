/*
 * Runs a list of timed moves or rotations on its own transform, each lasting cycleTime seconds,
 * repeating and advancing through the list. Frames with a timeScale of zero are skipped.
 */
using UnityEngine;

[System.Serializable]
public class Movement {
	public Vector3 direction;
	public bool isRotation;
	public float speed;
	public float cycleTime;
	public int cycles;
	
	public float endTime;
	
	public Movement(){
		speed = 1;
		cycleTime = 1;
		cycles = 1;
	}
}

[System.Serializable]
public class SimpleAnimator : MonoBehaviour {
	
	public bool cycled;
	public Movement[] movements;
	
	private int cycle;
	private int currentMovement;
	
	public virtual void  OnEnable (){
		ChangeMovement(currentMovement);
	}
	
	public virtual void  Update (){

	// do nothing if game is paused
	if(!(Time.timeScale > 0)) { return; }
	
	// A movement with cycles 0 does not move and is passed over at once.
	if(movements[currentMovement].endTime > Time.time && movements[currentMovement].cycles != 0) {
			//Move
		if(! movements[currentMovement].isRotation)
			transform.Translate(movements[currentMovement].direction * movements[currentMovement].speed * Time.deltaTime, Space.World);
		else
			transform.Rotate(movements[currentMovement].direction * movements[currentMovement].speed * Time.deltaTime);
	}
	else {
		if(cycle > 0) {
			cycle--;
			ChangeMovement(currentMovement);
		}
		else {
			// Negative cycles repeat the current movement forever.
			if(movements[currentMovement].cycles < 0) {
				ChangeMovement(currentMovement);
			}
			else {
				if(currentMovement < movements.Length -1)	ChangeMovement(currentMovement+1);
				else {
					if(cycled) ChangeMovement(0);
				}
			}
		}
	}
	}
	
	public virtual void  ChangeMovement ( int newMovement   ){
		// The repeat counter is loaded from the movement entered: one with cycles 2 runs three
		// times in all.
		if(currentMovement != newMovement) cycle = movements[newMovement].cycles;
		currentMovement = newMovement;
		movements[currentMovement].endTime = Time.time + movements[currentMovement].cycleTime;
	}
	
}
