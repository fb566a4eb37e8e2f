using System;

/// <summary>
/// One part of a film: its quest and count, the kind of level it plays in, and the enemy pattern
/// of a fight.
/// </summary>
[Serializable]
public class Film
{
	public QuestKind questKind;
	public int quest_Count;
	public GameLevelKind gameLevelKind;
	public EnemyKind[] enemyPattern = new EnemyKind[Pattern.count];
}
