/*
 * Moves a SpriteRenderer's alpha toward a target each frame, rising at fadeSpeedUp and falling at
 * fadeSpeedDown per second. The public methods only set the target. FadeInOut makes the alpha fall
 * back to lowerLimit after it reaches upperLimit, giving one pulse. The color is cached in Awake,
 * so color changes made to the renderer elsewhere are overwritten on the next fade step.
 */
using UnityEngine;

public class FadeInAndOut : MonoBehaviour
{
    public float fadeSpeedUp = 6f;
    public float fadeSpeedDown = 3f;
    public float upperLimit = 1;
    public float lowerLimit = 0;
    /// <summary>
    /// When this is set, reaching the target on the way up retargets to lowerLimit.
    /// </summary>
    private bool fadeBounceDown = false;
    private float targetAlpha = 0.0f;
    private Color color;

    void Awake()
    {
        color = GetComponent<SpriteRenderer>().color;
        // The target starts equal to the current alpha, so nothing animates until one of the
        // public methods is called.
        targetAlpha = color.a;
    }

    void Update()
    {
        bool needUpdate = false;

        if (color.a < targetAlpha)
        {
            needUpdate = true;
    
            color.a += fadeSpeedUp * Time.deltaTime;

            if (color.a >= targetAlpha)
            {
                color.a = targetAlpha;

                if (fadeBounceDown)
                {
                    targetAlpha = lowerLimit;
                }
            }
        }
        // This is not an else: after a bounce retargets to lowerLimit, the decrease starts in the
        // same frame.
        if (color.a > targetAlpha)
        {
            needUpdate = true;

            color.a -= fadeSpeedDown * Time.deltaTime;

            if (color.a <= targetAlpha)
            {
                color.a = targetAlpha;
            }
        }

        if (needUpdate)
        {
            GetComponent<SpriteRenderer>().color = color;
        }
    }

    public void FadeInOut()
    {
        fadeBounceDown = true;
        targetAlpha = upperLimit;
    }

    public void FadeIn()
    {
        fadeBounceDown = false;
        targetAlpha = upperLimit;
    }

    public void FadeOut()
    {
        fadeBounceDown = false;
        targetAlpha = lowerLimit;
    }

    public void FadeInLater(float delay)
    {
        // Invoke finds FadeIn by name after delay seconds, so renaming FadeIn breaks this call
        // without a compile error.
        Invoke("FadeIn", delay);
    }
}
