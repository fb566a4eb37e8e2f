/*
 * Serializable group of UI texts and a FilmPrt list, editable in the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[System.Serializable ()]
public class FilmMenu {
	public Text levelNumber;
	public Text filmName;
	public Text minimumStarsWantedText;
	public List<FilmPrt> filmPart = new List<FilmPrt>();
}
