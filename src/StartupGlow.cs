/*
 * Plays one fade-in and fade-out pulse on this object's FadeInAndOut at start.
 */
using UnityEngine;

public class StartupGlow : MonoBehaviour
{
    void Start()
    {
        GetComponent<FadeInAndOut>().FadeInOut();
    }
}
