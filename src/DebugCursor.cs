/*
 * Each frame moves this object to the mouse position in world space, flattened onto the z = 0
 * plane.
 */
using UnityEngine;

public class DebugCursor : MonoBehaviour
{
    void Start()
    {

    }
    void Update()
    {
        Vector3 mouseInWorld = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        mouseInWorld.z = 0;
        transform.position = mouseInWorld;
    }
}
