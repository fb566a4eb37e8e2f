/*
 * Serializable pair of a scene object and its canShowUI flag, editable in the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class StreetItems
{
    public GameObject item;
    public bool canShowUI;
}
