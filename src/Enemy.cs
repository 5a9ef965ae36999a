/*
 * Drives one walking creature. It heads for the pizza and picks a free slice by name, then carries
 * it home at half speed and eats it there; it goes back empty-handed when no slice is left or when
 * it is friendly. Hits lower its life and briefly widen it. Death drops the carried slice, shows
 * the score text, swaps to a dead skin and stops all movement by disabling the collider. The
 * spawner must call setLookForPizzaLocation before the first Update, and Update later undoes the
 * timers that Freeze and hits set.
 */
using UnityEngine;

[System.Serializable]
public class Enemy : MonoBehaviour {
public bool friendly;
public int life;
public int speed;
public int cost;
public float rotationDamping;
public float deadTime;
public Vector2 scaleOnHit;
public Material[] enemySkins;
public Material[] deadSkins;

private Transform pizza;
private bool gotPiece;
private Vector3 home;
private PizzaPiece pizzaPiece;
private MeshRenderer meshRenderer;
private int enemyCurrentSkin;
private Vector3 initialScale;
private float timeToInitialScale;
private int initialSpeed;
private float timeToUnfreeze;
private TextMesh scoreText;

	public Enemy()
	{
    rotationDamping = 3;
    deadTime = 3;
    scaleOnHit = new Vector2(0.1f,0.1f);
	}

	
	public virtual void Start()
	{
			home = transform.position;
      if (!meshRenderer) meshRenderer = (MeshRenderer)GetComponentInChildren(typeof(MeshRenderer));
      // The chosen index is reused for deadSkins, so both arrays are matched by position.
      enemyCurrentSkin = Random.Range(0,enemySkins.Length);
      if ((enemySkins.Length>0)&&(enemySkins[enemyCurrentSkin])) meshRenderer.material=enemySkins[enemyCurrentSkin];
      initialScale = transform.localScale;
      foreach(TextMesh tmpText in GetComponentsInChildren(typeof(TextMesh)))
        if (tmpText!=gameObject)
        {
          scoreText=tmpText;
          if (cost>0) scoreText.text="+"+cost; else scoreText.text=cost.ToString();
          scoreText.gameObject.SetActive(false);
        }
      initialSpeed = speed;
	}
	

	public virtual void LookTo(Vector3 target, float damping)
	{
		Quaternion targetRotation = Quaternion.LookRotation(target - transform.position);
		// Turns a share of the remaining angle each frame: with damping 3 at 60 frames per second,
		// about 5% per frame.
		transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime*damping);
	}

	

	public virtual void Update()
	{
    if ((Time.time>timeToUnfreeze)&&(speed<initialSpeed)) speed=initialSpeed;
    
    if ((Time.time>=timeToInitialScale)&&(transform.localScale!=initialScale)) transform.localScale = initialScale;
    
		// A dead enemy has its collider disabled, which halts all movement here.
		if (collider.enabled)
      if (!gotPiece)
      {
        if ((Vector3.Distance(pizza.position, transform.position) >= 2) && (!pizzaPiece))
          LookTo(pizza.position, rotationDamping);
        else if (!pizzaPiece)
        {
          // Only free slices keep the name "PizzaPiece", so carried ones are never picked; finding
          // none sends the enemy home.
          pizzaPiece = LookForPizzaPiece();
          if ((!pizzaPiece) || (friendly))
          {
            gotPiece = true;
            pizzaPiece = null;
          }
        }
        else LookTo(pizzaPiece.gameObject.transform.position, rotationDamping);
        
        transform.Translate(Vector3.forward * Time.deltaTime * speed);
      }
      else
      {
        if (Vector3.Distance(home, transform.position) >= 2)
        {
          LookTo(home, rotationDamping);
          transform.Translate(Vector3.forward * Time.deltaTime * speed / 2);
          // A held piece with no children left on the enemy clears the carry state, so the enemy
          // heads for the pizza again.
          if ((transform.childCount < 1) && (pizzaPiece))
          {
            gotPiece = false;
            pizzaPiece=null;
          }
        }
        else
          EatPizza();
      }
	}
	

	public virtual void OnTriggerEnter(Collider other)
	{
    if ((!friendly)&&(other.tag == "pizzaPiece")&&(!gotPiece)&&(other.name!="grabbedPizzaPiece"))
		{
			pizzaPiece = (PizzaPiece)other.GetComponent(typeof(PizzaPiece));
			pizzaPiece.Grabbed(gameObject);
			gotPiece = true;
		}
	}
	
	public virtual void EatPizza()
	{
		if (pizzaPiece)
      StartCoroutine(pizzaPiece.Eaten());
      Destroy(gameObject);
	}

	public virtual PizzaPiece LookForPizzaPiece()
	{
		GameObject tmpPizzaPiece = GameObject.Find("PizzaPiece");
		return (tmpPizzaPiece==null)?null:(PizzaPiece)tmpPizzaPiece.GetComponent(typeof(PizzaPiece));
	}
	
	public virtual void Freeze(int time)
	{
		// This is integer division: a speed of 25 drops to 2, and anything below 10 stops the
		// enemy until Update restores initialSpeed after the given seconds.
		speed/=10;
		timeToUnfreeze = Time.time + time;
	}
	
	public virtual int ApplyDamage()
	{
		life--;
		if (life<=0)
		{
			Die();
			return cost;
		} else
    {
      Vector3 tmpScale = transform.localScale;
      tmpScale.x = transform.localScale.x + transform.localScale.x*scaleOnHit.x;
      transform.localScale = tmpScale;
      tmpScale = transform.localScale;
      tmpScale.z = transform.localScale.z + transform.localScale.x*scaleOnHit.y;
      transform.localScale = tmpScale;
      // Example: with scaleOnHit 0.1, an x scale of 1 grows to 1.1, and Update restores the
      // initial scale 0.1 seconds later.
      timeToInitialScale = Time.time + 0.1f;
			return 0;
    }
	}
	
	public virtual void Die()
	{
    if (scoreText)
    {
      // Detaching keeps the score text alive after this object is destroyed.
      scoreText.gameObject.transform.parent = null;
      scoreText.gameObject.SetActive(true);
      scoreText.gameObject.transform.rotation = Quaternion.identity;
      scoreText.gameObject.transform.Rotate(new Vector3(90,-scoreText.gameObject.transform.rotation.y-5,0));
    }
    if (pizzaPiece)
      pizzaPiece.Dropped();
    if (meshRenderer)
    {
      meshRenderer.material = null;
      if (deadSkins.Length>0)
      {
        if (deadSkins[enemyCurrentSkin]) meshRenderer.material=deadSkins[enemyCurrentSkin];
      }
      else meshRenderer.gameObject.transform.localScale = Vector3.zero;
      ((SimpleSpriteAnimator)meshRenderer.gameObject.GetComponent(typeof(SimpleSpriteAnimator))).enabled = false;
      collider.enabled=false;        
      Vector3 tmpPosition = transform.position;
      tmpPosition.y = 0.1f;
      transform.position = tmpPosition;
			// The corpse stays visible for deadTime seconds before it is removed.
			Destroy(gameObject, deadTime);
    } else
  		Destroy(gameObject);
	}
	
	public virtual void setLookForPizzaLocation(Transform location)
	{
		pizza = location;
	}
}
