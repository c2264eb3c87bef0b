/*
 * Loads the scene named InGame when this object's collider is clicked.
 */
using UnityEngine;

public class PlayButton : MonoBehaviour
{
    private void OnMouseDown()
    {
        Application.LoadLevel("InGame");
    }
}
