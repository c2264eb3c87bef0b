/*
 * Loads the scene named TitleScreen when this object's collider is clicked.
 */
using UnityEngine;

public class MenuButton : MonoBehaviour
{
    private void OnMouseDown()
    {
        Application.LoadLevel("TitleScreen");
    }
}
