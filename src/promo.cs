/*
 * After delayShowing seconds from Start, OnGUI draws a heading and one image button per Promo
 * entry along the right edge, each opening its url when clicked.
 */
using UnityEngine;

[System.Serializable]
public class Promo
{
    public string name;
    public Texture image;
    public string url = string.Empty;
}

public class promo : MonoBehaviour
{
    public Promo[] promos;
    public float delayShowing;
    public GUISkin guiSkin;
    private float showingTime;

    public virtual void Start() { showingTime = Time.time + delayShowing; }

    public virtual void OnGUI()
    {
        if (showingTime < Time.time)
        {
            if (guiSkin) { GUI.skin = guiSkin; }
            if (promos.Length > 0) { GUI.Label(new Rect(Screen.width - 185, 2, 200, 24), "ПОПРОБУЙ И ДРУГИЕ ИГРЫ:"); }
            // Buttons are 100 pixels tall and start 105 apart from y 30, so entry 2 sits at y 240.
            for (int i = 0; i < promos.Length; i++) { if (GUI.Button(new Rect(Screen.width - 175, 30 + i * 105, 165, 100), new GUIContent(promos[i].name, promos[i].image))) { Application.OpenURL(promos[i].url); } }
        }
    }
}
