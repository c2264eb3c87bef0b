/*
 * Quits the application when this object's collider is clicked.
 */
using UnityEngine;

public class ExitButton : MonoBehaviour
{
    private void OnMouseDown()
    {
        Application.Quit();
    }
}
