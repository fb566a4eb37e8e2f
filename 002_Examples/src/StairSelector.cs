/*
 * Switches a stair between usable and blocked. ChangeDown disables the upper collider and tints
 * the stair sprites gray, and ChangeUp enables it and tints them black. The class runs in edit
 * mode, so Start hides the buttons in the editor too; null entries are skipped.
 */
using UnityEngine;

[ExecuteInEditMode]
public class StairSelector : MonoBehaviour
{
    public BoxCollider stairUp;
    public BoxCollider stairDown;
    public GameObject[] buttons; 

    public SpriteRenderer[] stairs ;

    public Color grayColor;
    // Use this for initialization
    void Start()
    {
        ShowIcons(false);
    }

    public void ShowIcons(bool show)
    {
        foreach(var button in buttons)
            if(button)
                button.SetActive(show);
    }

    public void ChangeDown()
    {
        stairUp.enabled = false;

        foreach (SpriteRenderer stair in stairs)
        {
            if (stair != null)
            {
                stair.color = grayColor;
            }
        }
    }

    public void ChangeUp()
    {
        stairUp.enabled = true;

        foreach (SpriteRenderer stair in stairs)
        {
            if (stair != null)
            {
                stair.color = Color.black;
            }
        }
    }
}
