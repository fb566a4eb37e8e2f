/*
 * Moves a UI finger image to the cursor while the left mouse button is held and toggles the
 * animator's "show" flag, polling input each physics step.
 */
using UnityEngine;
using UnityEngine.UI;

public class Capture : MonoBehaviour
{
    public Animator finger;

    private RectTransform fingerRectTrans;

    void Start()
    {

        fingerRectTrans = finger.GetComponent<RectTransform>();
    }

    void FixedUpdate()
    {
        Camera camera = Camera.main;
        if (Input.GetMouseButton(0))
        {
            // Subtracting half the screen size measures the cursor from the screen centre; the
            // finger then shifts right by half its width and down by half its height.
            Vector2 point = new Vector2(Input.mousePosition.x - Screen.width/2+fingerRectTrans.rect.width/2, Input.mousePosition.y - Screen.height/2 - fingerRectTrans.rect.height/2);
            fingerRectTrans.anchoredPosition = point;
            finger.SetBool("show", true);
        }
        else
        {
            finger.SetBool("show", false);
        }
    }
}
