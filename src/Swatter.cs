/*
 * Handles clicks: on the frame the left button goes down, it casts a ray from the mouse up to 100
 * units and acts on the tag of the collider it hits. Enemies return points from ApplyDamage, pizza
 * pieces are sent back, bonuses return points and are destroyed, and anything else counts as a
 * miss. Effects and sounds follow each case, and the returned points then update the score and the
 * kill counters.
 */
using UnityEngine;

[System.Serializable]
public class Swatter : MonoBehaviour {
	
	public ParticleSystem swatFX_hit;
	public ParticleSystem swatFX_miss;
	public ParticleSystem swatFX_pizza;
	public ParticleSystem swatFX_bonus;
	
	public SoundManager soundManager;
	public AudioClip sound_Splat;
	public AudioClip sound_SplatMiss;
	public AudioClip sound_Wrong;
	public AudioClip sound_Return;
	public AudioClip sound_Bonus;
	
	
	
	private int score;
	private int killedEnemiesNum;
	private int killedFriendsNum;
	private int missesNum;
	
	public virtual int GetScore(){ return score; }
	public virtual int GetKilledEnemiesNum(){ return killedEnemiesNum; }
	/// <summary>
	/// Clamps the count to zero when read, since negative points from targets that are not enemies
	/// are added into it.
	/// </summary>
	public virtual int GetKilledFriendsNum(){ if(killedFriendsNum < 0) killedFriendsNum = 0; return killedFriendsNum; }
	public virtual int GetMissesNum(){ return missesNum; }
	
	public virtual void  Update (){


		if(Input.GetMouseButton(0)) Swat();
		
	}
	
	public virtual void  Swat () {
		
	// Update calls this every frame the mouse is held, and this check limits it to one swat per
	// press.
	if(Input.GetButtonDown("Fire1")) {
			
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit = new	RaycastHit();
			int pointsToAdd = 0;
			
			if(Physics.Raycast(ray, out hit, 100f)) {

			if(hit.collider.tag == "enemy") {
				pointsToAdd = ((Enemy) hit.collider.gameObject.GetComponent(typeof(Enemy))).ApplyDamage();
				
				swatFX_hit.transform.position = hit.point;
				swatFX_hit.Emit(50);
				}
			else {
				if(hit.collider.tag == "pizzaPiece") {
					((PizzaPiece) hit.collider.gameObject.GetComponent(typeof(PizzaPiece))).Return();
					soundManager.PlaySound(sound_Return);
					swatFX_pizza.transform.position = hit.point;
					swatFX_pizza.Emit(50);
				}
				else {
					if(hit.collider.tag == "bonus") {
						pointsToAdd = ((Bonus) hit.collider.gameObject.GetComponent(typeof(Bonus))).ActivateBonus();
						soundManager.PlaySound(sound_Bonus);
						swatFX_bonus.transform.position = hit.point;
						swatFX_bonus.Emit(50);
						GameObject.Destroy(hit.collider.gameObject);
					}
					else {
						soundManager.PlaySound(sound_SplatMiss);
						swatFX_miss.transform.position = hit.point;
						swatFX_miss.Emit(50);
						missesNum++;
					}
				}
			}
		
			// Any positive return counts as an enemy kill, including points from a bonus. A ray
			// that hits nothing leaves pointsToAdd at 0 and changes nothing.
			if(pointsToAdd > 0) {
				score += pointsToAdd;
				soundManager.PlaySound(sound_Splat);
				killedEnemiesNum++;
			}
			else {
				if(pointsToAdd < 0) {
					if(hit.collider.tag == "enemy") {
						score += pointsToAdd;
						killedFriendsNum++;
						soundManager.PlaySound(sound_Wrong);
					}
					else {
						killedFriendsNum += pointsToAdd;
					}
				}
			}
			
		}
		
	}
}
}
