using System;

/// <summary>
/// One answer of a story plane: the short answer on its button, the complete answer, the reaction
/// to it, and the relationship points it gives each actor.
/// </summary>
[Serializable]
public class StoryAnswer
{
	public string short_Answer = "";
	public string complete_Answers_1 = "", complete_Answers_2 = "", complete_Answers_3 = "";
	public string react_1 = "", react_2 = "", react_3 = "";
	public int director_Point, esi_Point, zhila_Point, leyla_Point;
}
