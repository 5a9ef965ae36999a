/*
 * Runs the in-game HUD and the pause and end menus. Update reads Escape and left-button releases,
 * turns the click into a world point and hit-tests the UI_Button fields. Pausing is carried by
 * Time.timeScale: ShowPauseMenu sets it to 0 or 1 and shows or hides the menu renderers, and
 * Update checks the menu buttons only while it is 0. SetInitStats lays out the bars from the
 * starting values and SetStats refreshes them. SetStats also writes the end-screen score texts,
 * which ShowEndWindow later parses to decide whether a new top score goes into PlayerPrefs.
 */
using UnityEngine;

public class UI_Ingame : MonoBehaviour
{
    /// <summary>
    /// Depth passed as z to ScreenToWorldPoint, so clicks are tested at the depth of the UI
    /// buttons.
    /// </summary>
    public float UI_LayerOffset;
    public MeshRenderer overlay;
    public TextMesh loading;
    public TextMesh scoreUI;
    public TextMesh timeUI;
    public TextMesh GameOverUI;
    public TextMesh GO_ScoreValue_UI;
    public TextMesh GO_LifeBonusValue_UI;
    public TextMesh GO_TimeBonusValue_UI;
    public TextMesh GO_TotalScoreValue_UI;
    public Simple3DTextAnimator recordText;
    public UI_ProgressBar failsUI;
    public UI_ProgressBar lifesUI;
    public UI_Button pauseButton;
    public UI_Button resumeButton;
    public UI_Button restartButton;
    public UI_Button musicButton;
    public UI_Button soundButton;
    public UI_Button exitButton;
    public SoundManager soundManager;
    public AudioClip sound_Click;
    public AudioClip sound_Record;
    public AudioClip sound_Lose;
    public AudioClip sound_Win;
    /// <summary>
    /// Set by ShowEndWindow and not cleared here; it blocks Escape, pause, resume, music and sound,
    /// while restart and exit still work.
    /// </summary>
    bool gameOver;
    /// <summary>
    /// When true, the resume button is neither shown by ShowPauseMenu nor tested for clicks.
    /// </summary>
    bool disabledResume;
    /// <summary>
    /// Values from the previous stats call, compared so the Scale animation plays only when a value
    /// changes.
    /// </summary>
    int oldScore, oldLifes;
    /// <summary>
    /// Best score read from TopScore in Start and raised by SetStats and ShowEndWindow.
    /// </summary>
    int currentRecord;
    /// <summary>
    /// Set the first time SetStats passes the record, so the record sound and label play once and
    /// later rises are saved silently.
    /// </summary>
    bool recordBeaten;

    /// <summary>
    /// WentHome 1 is the value for which UI_MainMenu.Start keeps gameLogic disabled and stays on
    /// the menu.
    /// </summary>
    public virtual void OnApplicationQuit() { PlayerPrefs.SetInt("CurrentLevel", 1); PlayerPrefs.SetInt("WentHome", 1); }

    public virtual void ShowLoadingLabel() { loading.gameObject.SetActive(true); }

    /// <summary>
    /// Flips the music and sound button textures when those channels are off, loads the stored
    /// record, and after one frame calls ShowPauseMenu(false), which sets timeScale to 1 and hides
    /// the menu.
    /// </summary>
    public virtual System.Collections.IEnumerator Start()
    {
        GameOverUI.gameObject.SetActive(false);
        if (loading.gameObject.activeSelf) { loading.gameObject.SetActive(false); }
        if (!soundManager.GetMusicEnabled()) { musicButton.SwapTextures(); }
        if (!soundManager.GetSoundsEnabled()) { soundButton.SwapTextures(); }
        if (PlayerPrefs.HasKey("TopScore")) { currentRecord = PlayerPrefs.GetInt("TopScore"); }
        yield return new WaitForEndOfFrame();
        ShowPauseMenu(false);
    }

    public virtual void Update()
    {
        // Escape toggles the menu: a timeScale above 0 means running, so it pauses, otherwise it
        // resumes.
        if (Input.GetKeyUp(KeyCode.Escape) && !gameOver) { soundManager.PlaySound(sound_Click); pauseButton.SendMessage("Scale", SendMessageOptions.DontRequireReceiver); if (Time.timeScale > 0) { ShowPauseMenu(true); } else { ShowPauseMenu(false); } }
        if (Input.GetMouseButtonUp(0))
        {
            Vector3 touchPos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, UI_LayerOffset));
            // The pause button toggles the same way as Escape.
            if (!gameOver && pauseButton.IsPressed(touchPos)) { soundManager.PlaySound(sound_Click); pauseButton.SendMessage("Scale", SendMessageOptions.DontRequireReceiver); if (Time.timeScale > 0) { ShowPauseMenu(true); } else { ShowPauseMenu(false); } }
            // ShowEndWindow also sets timeScale to 0, so restart and exit react on the end screen
            // as well.
            if (Time.timeScale == 0)
            {
                if (!disabledResume) { if (resumeButton.IsPressed(touchPos)) { if (!gameOver) { soundManager.PlaySound(sound_Click); resumeButton.SendMessage("Scale", SendMessageOptions.DontRequireReceiver); ShowPauseMenu(false); } } }
                    // Time.timeScale is global and is not reset by loading a scene, so it is set
                    // back to 1 before reloading. WentHome 0 is the value for which
                    // UI_MainMenu.Start enables gameLogic and hides the menu.
                    if (restartButton.IsPressed(touchPos)) { soundManager.PlaySound(sound_Click); restartButton.SendMessage("Scale", SendMessageOptions.DontRequireReceiver); loading.gameObject.SetActive(true); ShowPauseMenu(false); Time.timeScale = 1; PlayerPrefs.SetInt("WentHome", 0); Application.LoadLevel(Application.loadedLevel); }
                if (musicButton.IsPressed(touchPos)) { if (!gameOver) { soundManager.PlaySound(sound_Click); musicButton.SendMessage("Scale", SendMessageOptions.DontRequireReceiver); soundManager.MusicSwitch(); } }
                if (soundButton.IsPressed(touchPos)) { if (!gameOver) { soundManager.PlaySound(sound_Click); soundButton.SendMessage("Scale", SendMessageOptions.DontRequireReceiver); soundManager.SoundsSwitch(); } }
                // Loads scene index 1 with WentHome 1, so UI_MainMenu keeps gameLogic disabled.
                if (exitButton.IsPressed(touchPos)) { soundManager.PlaySound(sound_Click); exitButton.SendMessage("Scale", SendMessageOptions.DontRequireReceiver); loading.gameObject.SetActive(true); Time.timeScale = 1; PlayerPrefs.SetInt("WentHome", 1); Application.LoadLevel(1); }
            } }
    }

    /// <summary>
    /// Freezes time, hides the HUD and shows the end panel. On a loss it hides the bonus and total
    /// rows and moves restart to the centre. On a win it relabels the header and puts restart one
    /// unit right of the pause button, at the exit button's scale.
    /// </summary>
    public virtual void ShowEndWindow(bool win)
    {
        gameOver = true;
        Time.timeScale = 0;
        overlay.enabled = true;
        exitButton.GetMeshRenderer().enabled = true;
        pauseButton.GetMeshRenderer().enabled = false;
        restartButton.GetMeshRenderer().enabled = true;
        scoreUI.SendMessage("SetScalerActive", false, SendMessageOptions.DontRequireReceiver);
        lifesUI.SendMessage("SetScalerActive", false, SendMessageOptions.DontRequireReceiver);
        failsUI.gameObject.SetActive(false);
        lifesUI.gameObject.SetActive(false);
        scoreUI.gameObject.SetActive(false);
        timeUI.gameObject.SetActive(false);
        GameOverUI.gameObject.SetActive(true);
        int bonusScore;
        if (!win) {  //If player failed
            GO_TimeBonusValue_UI.gameObject.SetActive(false);
            GO_TimeBonusValue_UI.transform.parent.gameObject.SetActive(false);
            GO_LifeBonusValue_UI.gameObject.SetActive(false);
            GO_LifeBonusValue_UI.transform.parent.gameObject.SetActive(false);
            GO_TotalScoreValue_UI.gameObject.SetActive(false);
            GO_TotalScoreValue_UI.transform.parent.gameObject.SetActive(false);
            restartButton.gameObject.transform.localPosition = Vector3.zero;
        }
        else {  //If player won
            GameOverUI.text = "YOU WON!";
            restartButton.gameObject.transform.localScale = exitButton.gameObject.transform.localScale;
            restartButton.gameObject.transform.localPosition = pauseButton.gameObject.transform.localPosition;
            Vector3 restartPosition = restartButton.gameObject.transform.localPosition;
            restartPosition.x += 1;
            restartButton.gameObject.transform.localPosition = restartPosition;
        }
        // Total from the last SetStats call, parsed even when the row is hidden. Example: score
        // 120, time 5, lives 2 gives 120 + 50 + 2 = 172.
        bonusScore = int.Parse(GO_TotalScoreValue_UI.text);
        // SetStats has already raised currentRecord to the plain score, so this fires only when
        // bonuses push the total higher. Example: record 150 and score 160 set the record to 160,
        // then 172 > 160 plays the sound again and stores 172.
        if (currentRecord < bonusScore) { soundManager.PlaySound(sound_Record); currentRecord = bonusScore; PlayerPrefs.SetInt("TopScore", bonusScore); if (recordText) { recordText.Show("NEW RECORD!"); } }
        // Hides the time-bonus row when no time was left or the level had no timer.
        if (int.Parse(GO_TimeBonusValue_UI.text) <= 0) { GO_TimeBonusValue_UI.transform.parent.gameObject.SetActive(false); }
    }

    /// <summary>
    /// The pause button's renderer is not touched here, so it stays visible while paused.
    /// </summary>
    public virtual void ShowPauseMenu(bool visible) {
        if (visible)
        {
            Time.timeScale = 0;
        } else {
            Time.timeScale = 1;
        }
        overlay.enabled = visible;
        if (!disabledResume) { resumeButton.GetMeshRenderer().enabled = visible; }
        restartButton.GetMeshRenderer().enabled = visible;
        musicButton.GetMeshRenderer().enabled = visible;
        soundButton.GetMeshRenderer().enabled = visible;
        exitButton.GetMeshRenderer().enabled = visible;
    }

    /// <summary>
    /// With fails, the bar gets initFails as its maximum and shifts left by (initFails - 1) times
    /// its world x scale; that spot becomes its anchor for SetValue. Example: 3 fails at
    /// lossyScale.x 0.5 move it 1.0 left. Zero fails hides the bar, and a time of 0 or less hides
    /// the timer.
    /// </summary>
    public virtual void SetInitStats(int initScore, int initFails, int initTime, int initLifes) {
        if (initFails > 0)
        {
            failsUI.maxValue = initFails;
            Vector3 failsPosition = failsUI.gameObject.transform.localPosition;
            failsPosition.x -= (initFails - 1) * failsUI.gameObject.transform.lossyScale.x;
            failsUI.gameObject.transform.localPosition = failsPosition;
            failsUI.SetInitialPosition(failsUI.gameObject.transform.localPosition);
        } else {
            failsUI.gameObject.SetActive(false);
        }
        if (initTime <= 0) { timeUI.gameObject.SetActive(false); }
        lifesUI.SetValue(initLifes);
        if (scoreUI) { scoreUI.text = initScore + ""; }
        oldLifes = initLifes;
        oldScore = initScore;
    }

    /// <summary>
    /// Time bonus is time times 10, life bonus is the life count, and the total adds time only when
    /// positive. Example: 80 points, 0 time, 3 lives gives 83.
    /// </summary>
    public virtual void SetStats(int newScore, int newFails, int newTime, int newLifes) {
        if (newTime > 0) { timeUI.text = newTime + ""; } else { timeUI.gameObject.SetActive(false); }
        lifesUI.SetValue(newLifes);
        if (oldLifes != newLifes) { lifesUI.SendMessage("Scale", SendMessageOptions.DontRequireReceiver); }
        failsUI.SetValue(newFails);
        scoreUI.text = newScore + "";
        if (oldScore != newScore) { scoreUI.SendMessage("Scale", SendMessageOptions.DontRequireReceiver); }
        GO_ScoreValue_UI.text = newScore + "";
        GO_TimeBonusValue_UI.text = newTime * 10 + "";
        GO_LifeBonusValue_UI.text = newLifes + "";
        if (newTime > 0) { GO_TotalScoreValue_UI.text = newScore + newTime * 10 + newLifes + ""; } else { GO_TotalScoreValue_UI.text = newScore + newLifes + ""; }
        // After the first beat, later rises only update the stored record; otherwise passing the
        // record plays the sound and shows the label.
        if (recordBeaten && currentRecord < newScore) {
            currentRecord = newScore;
            PlayerPrefs.SetInt("TopScore", newScore);
        } else if (newScore > currentRecord) {
            soundManager.PlaySound(sound_Record);
            if (recordText) { recordText.Show("NEW RECORD!"); }
            currentRecord = newScore;
            recordBeaten = true;
            PlayerPrefs.SetInt("TopScore", newScore);
        }
        oldLifes = newLifes;
        oldScore = newScore;
    }
}
