/*
 * Runs the credits transition. On start it moves the listed objects to the Ignore Raycast layer,
 * so they stop receiving mouse events. Each frame it then lowers the alpha of the listed sprites
 * and texts. Once all of them reach zero, it schedules the fadeIn elements to fade in one after
 * another, and it does this only once.
 */
using UnityEngine;

public class Credits : MonoBehaviour
{
    public float fadeSpeed = 0.5f;
    public GameObject[] disableInput;
    public SpriteRenderer[] fadeOut;
    public GUIText[] fadeOutText;
    public FadeInAndOut[] fadeIn;

    bool doneFadingOut = false;
    
    void Start()
    {
        foreach (GameObject obj in disableInput)
        {
            obj.layer = 2;  // Ignore Raycast
        }
    }
    void Update()
    {
        if (!doneFadingOut)
        {
            bool doneFadingOutFlag = true;

            foreach (SpriteRenderer spriteRenderer in fadeOut)
            {
                Color imageColor = spriteRenderer.color;
                // With fadeSpeed 0.5, a fully opaque sprite reaches zero after about two seconds.
                imageColor.a -= fadeSpeed * Time.deltaTime;
                spriteRenderer.color = imageColor;

                if (imageColor.a > 0.0f)
                {
                    doneFadingOutFlag = false;
                }
            }

            foreach (GUIText guiText in fadeOutText)
            {
                Color guiTextColor = guiText.color;
                guiTextColor.a -= fadeSpeed * Time.deltaTime;
                guiText.color = guiTextColor;

                if (guiTextColor.a > 0.0f)
                {
                    doneFadingOutFlag = false;
                }
            }

            // This is true only when every sprite and text is at or below zero alpha, so empty
            // arrays finish on the first frame.
            if (doneFadingOutFlag)
            {
                doneFadingOut = true;

                // Each element starts after the previous one's full fade-in time, which is
                // 1/fadeSpeedUp seconds for one unit of alpha. For example, speeds 6 and 2 give
                // delays 0, about 0.167 s, then about 0.667 s for a third element.
                float delaySum = 0.0f;
                foreach (FadeInAndOut fadeInAndOut in fadeIn)
                {
                    fadeInAndOut.FadeInLater(delaySum);
                    delaySum += 1.0f / fadeInAndOut.fadeSpeedUp;
                }
            }
        }
    }
}
