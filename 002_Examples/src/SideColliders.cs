/*
 * Serializable bundle of four SideCollider references, assignable together in Unity's Inspector.
 */
using UnityEngine;
[System.Serializable]
public class SideColliders   {
    public SideCollider right;
    public SideCollider left;
    public SideCollider downRight;
    public SideCollider downLeft;
}
