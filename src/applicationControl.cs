/*
 * Desktop shortcuts checked every frame: Alt+Enter toggles fullscreen, and Alt with F4 quits.
 */
using UnityEngine;

public class applicationControl : MonoBehaviour
{
    private bool allowQuitting = true;

    public virtual void Start() { }

    public virtual void Update()
    {
        // GetKeyDown makes a held Return toggle once rather than every frame.
        if (Input.GetKeyDown(KeyCode.Return)) { if (Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt)) { Screen.fullScreen = !Screen.fullScreen; } }
        if (Input.GetKey(KeyCode.F4)) { if (Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt)) { Application.Quit(); } }
    }
}
