/*
 * Serializable holder of UI Image and Text references, grouped so that one instance can be
 * serialized as a unit.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

	[Serializable]
	public class Amar
	{
		public Image backImage;
		public Image RutineDifficultyImage;
		public Image MovieDifficultyImage;
		public Text MovieNumber;
		public Text QuestSideQuest_Name;
		public Image Film1QuestLine;
		public Image Film2QuestLine;
		public Image Film3QuestLine;
		public Image Film4QuestLine;
		public Image FilmSideQuest;
		public Image QuestLinesBack;
	}
