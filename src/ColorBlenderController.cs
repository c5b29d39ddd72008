/*
 * Tweens the color of the first renderer found on this object or its children toward a target over
 * one second. TweenTo records the current color and a copy of the material, then Update lerps by a
 * clamped weight that grows by deltaTime. ResetMaterial puts the copy back as the shared material.
 */
using UnityEngine;

public class ColorBlenderController : MonoBehaviour
{
    UnityEngine.Color destinationColor;
    UnityEngine.Color baseColor;

    Renderer ren;

    float time = 0;
    bool bStart = false;
    float weight = 0;

    Material orginalMaterial;

    void Awake()
    {
        ren = GetComponentInChildren<Renderer>();
    }

    void Start()
    {
    }

    void Update()
    {
        time += Time.deltaTime;
        if (bStart)
        {
            weight += Time.deltaTime;
            // Clamping keeps the final frame exactly on the target color, and the tween stops
            // there.
            weight = Mathf.Clamp01(weight);
            ren.material.color = UnityEngine.Color.Lerp(baseColor, destinationColor, weight);
            if (weight >= 1)
            {
                bStart = false;
            }
        }
    }

    public void TweenTo(UnityEngine.Color colorTo)
    {
        baseColor = ren.material.color;
        // The copy holds the color from before the tween, so ResetMaterial restores the look from
        // before TweenTo.
        orginalMaterial = new Material(ren.material);
        destinationColor = colorTo;
        bStart = true;
    }

    public void ResetMaterial()
    {
        ren.sharedMaterial = orginalMaterial;
    }
}
