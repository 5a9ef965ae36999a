/*
 * Treats each child as a food slice and gives it a PizzaPiece component if it lacks one, the name
 * and tag that enemies search for, and a link back here. It then keeps count of the uneaten slices
 * for GameLogic; every eaten slice plays a sound and lowers the count by one.
 */
using UnityEngine;

[System.Serializable]
public class PizzaGenerator : MonoBehaviour {
    public SoundManager soundManager;
    public AudioClip sound_Eaten;

    private int currentPiecesQuantity;
    private int piecesQuantity;
	
  public virtual void Start()
	{
    PizzaPiece pizzaPiece = null;
		piecesQuantity = transform.childCount;
    currentPiecesQuantity = piecesQuantity;
    for (int i=0; i<piecesQuantity; i++)
    {
      pizzaPiece = (PizzaPiece)transform.GetChild(i).gameObject.GetComponent(typeof(PizzaPiece));
      if (!pizzaPiece)
        pizzaPiece = (PizzaPiece)transform.GetChild(i).gameObject.AddComponent(typeof(PizzaPiece));
      pizzaPiece.SetPizzaGenerator(this);
      pizzaPiece.name="PizzaPiece";
      pizzaPiece.tag="pizzaPiece";
    }
	}

  public virtual int GetCurrentPiecesQuantity()
	{
		return currentPiecesQuantity;
	}
  
  public virtual void DecCurrentPiecesQuantity()
	{
        soundManager.PlaySound(sound_Eaten);
		currentPiecesQuantity--;
	}

  public virtual int GetInitialPiecesQuantity()
	{
		return piecesQuantity;
	}
}
