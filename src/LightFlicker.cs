/*
 * Random-walks the attached light's intensity each frame, kept between 30% and 130% of its
 * starting value.
 */
using UnityEngine;

public class LightFlicker : MonoBehaviour
{
    private float lowerLimit;
    private float higherLimit;
    private float changeSpeedMax;  // per second
    void Start()
    {
        lowerLimit = light.intensity * 0.3f;
        higherLimit = light.intensity * 1.3f;
        // A light starting at 1 gives limits 0.3 and 1.3 and a maximum change of 3 per second.
        changeSpeedMax = (higherLimit - lowerLimit) * 3.0f;
    }
    void Update()
    {
        light.intensity += (2.0f * Random.value - 1.0f) * changeSpeedMax * Time.deltaTime;
        light.intensity = Mathf.Clamp(light.intensity, lowerLimit, higherLimit);
    }
}
