/*
 * Passes a mouse click on the elevator to the static Fighter.ClickedOnElevator, and offers calls
 * that show the up arrow, show the down arrow or hide both.
 */
using UnityEngine;

public class Elevator : MonoBehaviour
{
    public Transform up;
    public GameObject upArrow,downArrow;

    void OnMouseDown()
    {
        Fighter.ClickedOnElevator(this);
    }

    public void ShowUp()
    {
        upArrow.SetActive(true);
    }

    public void ShowDown()
    {
        downArrow.SetActive(true);
    }

    public void HideAll()
    {
        upArrow.SetActive(false);
        downArrow.SetActive(false);
    }
}
