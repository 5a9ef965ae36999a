/*
 * Runs a level. It turns the swatter, in-game UI and spawner on or off along with itself, and
 * reads the level number and carried score from PlayerPrefs. Each frame it compares score,
 * friendly kills, elapsed time and remaining slices with the thresholds to show the win or lose
 * window. When the spawner reports its waves are done, it saves the next level and running score
 * and reloads the scene, so progress carries over only through those keys.
 */
using UnityEngine;

[System.Serializable]
public class WinLoseCondition {
  public int pizzaLife;
  public int killedFriends;
  public int score;
  public int time;
}

[System.Serializable]
public class GameLogic : MonoBehaviour {
public PizzaGenerator pizzaGenerator;
public Swatter swatter;
public EnemySpawner enemiesSpawner;
public UI_Ingame IngameUI;
public WinLoseCondition winConditionTreshhold;

private int pizzaInitialLife;
private int pizzaLife;
private int killedFriends;
private int score;
private float time;
private int levelScore;
private GameStates gameState;
private float timeScale;
private int currentLevel;

	public GameLogic()
	{
		timeScale = 1;
		currentLevel = 1;
	}
	
  public virtual void OnEnable()
	{
      {
        swatter.gameObject.SetActive(true);
          swatter.enabled = true;
        IngameUI.gameObject.SetActive(true);
        IngameUI.enabled = true;

        enemiesSpawner.gameObject.SetActive(true);
      }
    Time.timeScale = timeScale;

    pizzaInitialLife = pizzaGenerator.GetInitialPiecesQuantity();
    // Converts the allowed seconds into an absolute deadline; the UI later shows the remaining
    // time, time minus Time.time, rounded.
    time = winConditionTreshhold.time+Time.time;

    IngameUI.SetInitStats(score, winConditionTreshhold.killedFriends, winConditionTreshhold.time, pizzaGenerator.GetCurrentPiecesQuantity() );
	}
	
  public virtual void OnDisable()
	{
      {
        if (swatter)
        {
            swatter.enabled = false;
          swatter.gameObject.SetActive(false);
        }
          if (IngameUI)
          {
              IngameUI.enabled = false;
              IngameUI.gameObject.SetActive(false);
          }
          if (enemiesSpawner)
              enemiesSpawner.gameObject.SetActive(false);
      }
	}

  public virtual void Start()
	{
		if (PlayerPrefs.HasKey("CurrentLevel"))
			currentLevel = PlayerPrefs.GetInt("CurrentLevel");
    // Each level speeds the game up by a fifth: level 1 runs at 1.0 and level 6 at 2.0.
    timeScale = 1 + (currentLevel-1)/5.0f;
		if ((currentLevel>1) && (PlayerPrefs.HasKey("CurrentScore")))
			levelScore = PlayerPrefs.GetInt("CurrentScore");
    if ((IngameUI.recordText)&&(currentLevel>1))
			{
				IngameUI.recordText.Show("LEVEL "+currentLevel);
			}
	}
		
	public virtual void Update()
	{
    // A zero timeScale is left alone, so a pause that holds it at zero is not undone here.
    if (Time.timeScale>0)
      Time.timeScale = timeScale;
    
    pizzaLife=pizzaGenerator.GetCurrentPiecesQuantity();
    score = levelScore + swatter.GetScore();
    if (winConditionTreshhold.killedFriends>0)
      killedFriends=swatter.GetKilledFriendsNum();

    // Win is tested first, so reaching the score wins even on a frame where a loss condition also
    // holds.
    if (((score>=winConditionTreshhold.score)||(winConditionTreshhold.score==0)))
      SetGameState(GameStates.Win);
    else if (((killedFriends>=winConditionTreshhold.killedFriends)&&(winConditionTreshhold.killedFriends>0))||
          ((Time.time>time)&&(winConditionTreshhold.time>0))||(pizzaLife<winConditionTreshhold.pizzaLife))
      SetGameState(GameStates.Lose);
    else
      SetGameState(GameStates.Ingame);
      
    if (enemiesSpawner.GetCurrentWave()<0)
    {
      currentLevel++;
			IngameUI.ShowLoadingLabel();
      PlayerPrefs.SetInt("WentHome",0);
      PlayerPrefs.SetInt("CurrentLevel", currentLevel);
      PlayerPrefs.SetInt("CurrentScore", score);
      Application.LoadLevel(Application.loadedLevel);
    }
      IngameUI.SetStats(score, killedFriends, Mathf.RoundToInt(time-Time.time), pizzaLife);
	}
	
	public virtual void SetGameState(GameStates newState)
	{
		gameState = newState;
		
		switch (gameState)
		{
			case GameStates.Win:
        IngameUI.ShowEndWindow(true);
        break;
			case GameStates.Lose:
        IngameUI.ShowEndWindow(false);
        break;
		}
	}

}
