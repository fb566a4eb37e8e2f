using System;

/// <summary>
/// One page of a story's dialogue: the supporting actor, the three lines of the question and the
/// four answers.
/// </summary>
[Serializable]
public class StoryPlane
{
	public ActorKind supportActor;
	public string mainQuestLine1 = "", mainQuestLine2 = "", mainQuestLine3 = "";
	public StoryAnswer[] answer = { new StoryAnswer(), new StoryAnswer(), new StoryAnswer(), new StoryAnswer() };
}
