/*
 * Main menu. After one frame, Start reads WentHome: when it is missing or above 0, gameLogic stays
 * off and the menu shows; when it is 0, gameLogic turns on and the menu and its enemy spawner are
 * hidden. Play hides the menu and shows the help window. The next click destroys that window, and
 * the following Update finds it gone, deactivates this object and enables gameLogic.
 */
using UnityEngine;

public class UI_MainMenu : MonoBehaviour
{
    public float UI_LayerOffsetZ;
    public GameLogic gameLogic;
    public EnemySpawner menuEnemySpawner;
    public TextMesh record;
    public UI_Button playButton;
    public UI_Button musicButton;
    public UI_Button soundButton;
    public UI_Button exitButton;
    public GameObject helpWindow;
    public SoundManager soundManager;
    public AudioClip sound_Click;
    bool modesMenuVisible;

    public virtual System.Collections.IEnumerator Start()
    {
        if (!soundManager.GetMusicEnabled()) { musicButton.SwapTextures(); }
        if (!soundManager.GetSoundsEnabled()) { soundButton.SwapTextures(); }
        yield return new WaitForEndOfFrame();
        if (!PlayerPrefs.HasKey("WentHome")) { gameLogic.enabled = false; } else { if (PlayerPrefs.GetInt("WentHome") > 0) { gameLogic.enabled = false; } else { gameLogic.enabled = true; menuEnemySpawner.gameObject.SetActive(false); transform.gameObject.SetActive(false); } }
        if (record && PlayerPrefs.HasKey("TopScore")) { record.text = "РЕКОРД: " + PlayerPrefs.GetInt("TopScore"); }
        helpWindow.SetActive(false);
    }

    public virtual void Update()
    {
        if (!helpWindow)
        {
            gameObject.SetActive(false);
            gameLogic.enabled = true;
        }
        if (Input.GetMouseButtonUp(0))
        {
            if (helpWindow.activeSelf) { Destroy(helpWindow); return; }
            // The depth is the layer z minus the camera z. Example: layer 0 with the camera at -10
            // gives 10.
            Vector3 touchPos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, UI_LayerOffsetZ - Camera.main.gameObject.transform.position.z));
            if (playButton.IsPressed(touchPos)) {
                soundManager.PlaySound(sound_Click);
                playButton.SendMessage("Scale", SendMessageOptions.DontRequireReceiver);
                menuEnemySpawner.gameObject.SetActive(false);
                // Without the includeInactive flag this returns only active objects, so the still
                // hidden help window is skipped. It does include this object's own Transform,
                // which is why the next lines reactivate this object before showing help.
                Component[] transforms = GetComponentsInChildren(typeof(Transform));
                for (int i = 0; i < transforms.Length; i++)
                    ((Transform)transforms[i]).gameObject.SetActive(false);
                gameObject.SetActive(true);
                helpWindow.SetActive(true);
            }
            if (musicButton.IsPressed(touchPos)) { soundManager.MusicSwitch(); soundManager.PlaySound(sound_Click); musicButton.SendMessage("Scale", SendMessageOptions.DontRequireReceiver); }
            if (soundButton.IsPressed(touchPos)) { soundManager.SoundsSwitch(); soundManager.PlaySound(sound_Click); soundButton.SendMessage("Scale", SendMessageOptions.DontRequireReceiver); }
            if (exitButton.IsPressed(touchPos)) { soundManager.PlaySound(sound_Click); exitButton.SendMessage("Scale", SendMessageOptions.DontRequireReceiver); Application.Quit(); }
        }
    }

    public virtual void ShowModesMenu(bool visible)
    {
    }
}
