/*
 * Scales the GUIText font size in proportion to screen height, taking a 540-pixel-high screen as
 * the reference size.
 */
using UnityEngine;

public class TextScaler : MonoBehaviour
{
    private float initialSize;

    void Start()
    {
        initialSize = guiText.fontSize;

        Refresh();
    }

    void Refresh()
    {
        guiText.fontSize = (int)(initialSize * Screen.height / 540.0f);
    }
}
