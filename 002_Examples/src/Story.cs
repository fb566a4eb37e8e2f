using System;
using System.Collections.Generic;

/// <summary>
/// One level's film as StoryManager tells it: its name, how the story is told, its background,
/// the dialogue planes and the films (parts 0 to 3 and the side quest at 4).
/// </summary>
[Serializable]
public class Story
{
	public string filmName = "";
	public StoryTellingKind storyTellingKind;
	public BackgroundKind bakgroundKind;
	public List<StoryPlane> plane = new List<StoryPlane> { new StoryPlane(), new StoryPlane(), new StoryPlane(), new StoryPlane() };
	public List<Film> films = new List<Film> { new Film(), new Film(), new Film(), new Film(), new Film() };
}
