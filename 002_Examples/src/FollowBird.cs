/*
 * Each physics step eases this object toward the target's x and y while keeping its own z.
 */
using UnityEngine;

public class FollowBird : MonoBehaviour
{
    public Transform target;
    public int smooth = 15;

    void FixedUpdate()
    {
        Vector3 pos = new Vector3(target.position.x, target.position.y, transform.position.z);

        transform.position = Vector3.Lerp(transform.position, pos, Time.deltaTime * smooth);
    }
}
