/*
 * Fades the GUIText alpha along a sine of its lifetime: it peaks near 1.57 s, and this component
 * is removed once alpha turns negative, after about 3.14 s.
 */
using UnityEngine;

public class TimingTextFader : MonoBehaviour
{
    private Color color;
    private float lifetime = 0.01f;

    void Start()
    {
        color = guiText.color;
    }

    void Update()
    {
        lifetime += Time.deltaTime;

        float alpha = Mathf.Sin(lifetime);
        color.a = alpha;
        guiText.color = color;

        if (alpha < 0)
        {
            Destroy(this);
        }
    }
}
