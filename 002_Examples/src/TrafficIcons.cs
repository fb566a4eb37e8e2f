/*
 * Serializable group of five icon Animator references, assigned in the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class TrafficIcons
{
    public Animator gasIcon;
    public Animator dangerIcon;
    public Animator BombIcon;
    public Animator stopIcon;
    public Animator wallIcon;
}
