/*
 * Serializable pair of GameObject arrays, one for stars and one for icons.
 */
using UnityEngine;

[System.Serializable ()]
public class FilmPrt {
	public GameObject[] stars;
	public GameObject[] gameKindIcons;
}
