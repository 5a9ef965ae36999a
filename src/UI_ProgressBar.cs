/*
 * Shows an integer as a horizontal bar: x scale becomes value times the starting width, and when
 * tiled the texture repeats value times. The left edge stays fixed at the remembered position.
 * Start captures the starting scale, position and texture scale, and SetInitialPosition moves the
 * anchor.
 */
using UnityEngine;

public class UI_ProgressBar : MonoBehaviour
{
    public int currentValue;
    public int maxValue;
    public bool tiled = true;
    MeshRenderer meshRenderer;
    Vector3 initialScale;
    Vector3 initialPosition;
    Vector2 initialTextureScale;

    public virtual void Start()
    {
        meshRenderer = (MeshRenderer)gameObject.GetComponent(typeof(MeshRenderer));
        initialScale = transform.localScale;
        initialPosition = transform.localPosition;
        initialTextureScale = meshRenderer.material.mainTextureScale;
        // SetValue skips a value equal to the stored one, so the stored value is cleared first and
        // the bar is laid out for its starting value.
        int startValue = currentValue;
        currentValue = -1;
        SetValue(startValue);
    }

    public virtual void SetInitialPosition(Vector3 newInitialPosition) { initialPosition = newInitialPosition; }

    /// <summary>
    /// Ignores values above maxValue and repeats of the current value. Example: width 1 and value 3
    /// give scale 3 and x = initial.x - 0.5 + 1.5, keeping the left edge at initial.x - 0.5.
    /// </summary>
    public virtual void SetValue(int newValue) {
        if (newValue <= maxValue && currentValue != newValue)
        {
            currentValue = newValue;
            Vector2 texScale;
            if (tiled) { texScale = meshRenderer.material.mainTextureScale; texScale.x = initialTextureScale.x * currentValue; meshRenderer.material.mainTextureScale = texScale; }
            else { texScale = meshRenderer.material.mainTextureScale; texScale.x = initialTextureScale.x; meshRenderer.material.mainTextureScale = texScale; }
            Vector3 scale = transform.localScale;
            scale.x = currentValue * initialScale.x;
            transform.localScale = scale;
            Vector3 localPosition = transform.localPosition;
            localPosition.x = initialPosition.x - initialScale.x / 2 + transform.localScale.x / 2;
            transform.localPosition = localPosition;
        }
    }
}
