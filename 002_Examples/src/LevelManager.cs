/*
 * Serializable containers grouping per-zone coin objects and named game audio sources.
 */
using UnityEngine;

[System.Serializable]
public class AllCoins
{
	public GameObject[] zone_coins;
	public string name = "Zone ";
}
[System.Serializable]
public class Audios
{
	public AudioSource coin,heart,fail,fly,glyde,start;
}
