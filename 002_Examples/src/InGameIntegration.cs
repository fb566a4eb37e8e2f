/*
 * Shows or hides a text and a button through their animators' "show" flag as the hero object comes
 * near or moves away. It also has a public method that opens an external profile page with
 * Application.OpenURL.
 */
using UnityEngine;

public class InGameIntegration : MonoBehaviour
{
    public Animator textAnimator, buttonAnimator;
    public GameObject hero;

    private void Update()
    {
        // Two thresholds: within 5 units both show, and beyond 7 both hide. At 6 units neither
        // branch runs, so the last state stays and small moves near one edge don't flicker.
        if (Vector3.Distance(transform.position, hero.transform.position) < 5)
            ShowText(true);
        if (Vector3.Distance(transform.position, hero.transform.position) > 7)
            ShowText(false);
    }

    public void GoInstagram()
    {
        Application.OpenURL("http://Instagram.com/_u/examplestudio");
    }

    private void ShowText(bool show)
    {
        textAnimator.SetBool("show", show);
        buttonAnimator.SetBool("show", show);
    }
}
