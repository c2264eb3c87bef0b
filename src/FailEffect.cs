/*
 * When triggered, shows this sprite fully opaque and plays its audio. It then fades the sprite,
 * faster once alpha drops below 0.5. At zero it lets the parent Target accept input again.
 */
using UnityEngine;

public class FailEffect : MonoBehaviour
{
    private Color color;

    void Start()
    {
        color = GetComponent<SpriteRenderer>().color;
    }
    void Update()
    {
        if (color.a > 0.0f)
        {
            color.a -= 1.2f * Time.deltaTime;
    
            // Below half alpha both decrements apply, so the fade runs at 4.2 per second.
            if (color.a < 0.5f)
            {
                color.a -= 3.0f * Time.deltaTime;
            }
    
            if (color.a <= 0.0f)
            {
                color.a = 0.0f;

                // The parent object must carry a Target component.
                transform.parent.GetComponent<Target>().ClearFailStatus();
            }

            GetComponent<SpriteRenderer>().color = color;
        }
    }

    public void Trigger()
    {
        audio.Play();

        color.a = 1.0f;
    }
}
