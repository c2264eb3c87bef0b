/*
 * Fades the first child's sprite in while the mouse is over this collider and out when it leaves.
 */
using UnityEngine;

public class Button : MonoBehaviour
{
    private void OnMouseEnter()
    {
        this.transform.GetChild(0).GetComponent<FadeInAndOut>().FadeIn();
    }

    private void OnMouseExit()
    {
        this.transform.GetChild(0).GetComponent<FadeInAndOut>().FadeOut();
    }
}
