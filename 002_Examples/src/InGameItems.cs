/*
 * When this object's collider is clicked, it logs the item kind and sets Fighter's static flag for
 * Evidence or Keys. Other kinds are only logged.
 */
using UnityEngine;

public class InGameItems : MonoBehaviour
{
    public Animator itemAnimation;
    public ParticleSystem effect;
    public ItemKinds kind;

    void OnMouseDown()
    {
        Debug.Log("OnMouseDown " + kind);
        if (kind == ItemKinds.Evidence)
            Fighter.clickedOnEvidence = true;
        if (kind == ItemKinds.Keys)
            Fighter.clickedOnKey = true;
    }

    private void Show()
    {
        itemAnimation.SetTrigger("show");
        // Places the effect 3 units above the animated item before playing it.
        effect.transform.position = itemAnimation.transform.position + Vector3.up * 3;
        effect.Play();
    }
}
