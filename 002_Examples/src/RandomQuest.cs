using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// A random side goal of a film part. Initialize rolls a kind that GameManager checks for the
/// level kind (Fight A-H, Polici A-B, Stunt A-D), a count that fits it and the goal's text.
/// Every level kind has at least two kinds, since GameManager re-rolls until two goals differ.
/// </summary>
[System.Serializable]
public class RandomQuest
{
	public RandomQuestKind kind;
	public ObscuredInt count;
	public ObscuredBool done;
	public ObscuredString Name = "";

	public void Initialize(GameLevelKind gameLevelKind)
	{
		done = false;
		switch (gameLevelKind)
		{
		case GameLevelKind.Polici:
			kind = (RandomQuestKind)Random.Range(0, 2);
			switch (kind)
			{
			case RandomQuestKind.A: count = 10; Name = Fa.faConvert("جونت زیر ۱۰ نره"); break;
			case RandomQuestKind.B: count = 1; Name = Fa.faConvert("یکی رو یواشکی نفله کن"); break;
			}
			break;

		case GameLevelKind.Stunt:
			kind = (RandomQuestKind)Random.Range(0, 4);
			switch (kind)
			{
			case RandomQuestKind.A: count = Random.Range(2, 7); Name = Fa.faConvert(" امتیاز بگیر") + count; break;
			case RandomQuestKind.B: count = Random.Range(1, 4); Name = Fa.faConvert(" بار ترمز دستی بکش") + count; break;
			case RandomQuestKind.C: count = Random.Range(2, 6); Name = Fa.faConvert(" بار ترمز کن") + count; break;
			case RandomQuestKind.D: count = Random.Range(10, 31); Name = Fa.faConvert(" تا پیچ جمع کن") + count; break;
			}
			break;

		default:
			kind = (RandomQuestKind)Random.Range(0, 8);
			switch (kind)
			{
			case RandomQuestKind.A: count = 10; Name = Fa.faConvert("جونت زیر ۱۰ نره"); break;
			case RandomQuestKind.B: count = Random.Range(1, 4); Name = Fa.faConvert(" نفر رو با حرکت ویژه نفله کن") + count; break;
			case RandomQuestKind.C: count = Random.Range(2, 6); Name = Fa.faConvert(" بار جاخالی بده عقب") + count; break;
			case RandomQuestKind.D: count = Random.Range(2, 6); Name = Fa.faConvert(" بار بپر") + count; break;
			case RandomQuestKind.E: count = 1; Name = Fa.faConvert("یه وسیله استفاده کن"); break;
			case RandomQuestKind.F: count = Random.Range(2, 6); Name = Fa.faConvert(" بار بشین") + count; break;
			case RandomQuestKind.G: count = 1; Name = Fa.faConvert("جوش نیار"); break;
			case RandomQuestKind.H: count = Random.Range(1, 4); Name = Fa.faConvert(" بار کری بخون") + count; break;
			}
			break;
		}
	}
}
