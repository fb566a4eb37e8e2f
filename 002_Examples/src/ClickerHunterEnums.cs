/*
 * Declares the program's shared enumerations, which are plain named integer constants with no
 * behaviour. They serve as values for input, character, level, quest, sound and story choices.
 * Members without an explicit value count up from zero or from the previous explicit value.
 * Reordering or inserting members therefore changes the integers that any stored or cast value
 * relies on.
 */
using System;

public enum CarInput
{
	/// <summary>
	/// None is the last member (6), so a default CarInput value is TopGear, not None.
	/// </summary>
	TopGear, Go, Stop, Grip, TakeOff, Turn, None
}

public enum CharacterMode
{
	Looti, Detective
}

public enum Direction
{
	Up, Down
}
public enum EnemyKind
{
	Jahel, Boos1, OO7, n
}

public enum ExploreDirection
{
	Center, Right, Left
}
public enum FighterState
{
	Guard,ToBeatUp,ToBeatDown,ToJoking,ToKickUp,ToShootPistol
}

public enum GameLevelKind
{
	/// <summary>
	/// Null is 0, so a default GameLevelKind value is Null.
	/// </summary>
	Null,Fight,Polici,Stunt,Face
}
public enum GameMode
{
	LootiWarLastLevel,LootiWarReplay,Endless,DetectiveLastLevel,DetectiveReplay
}
public enum GameState
{
	Explore,Combat,GunFight
}
public enum GetTimeMode
{
	Getting, Done, NoInternet, NotRegistered
}
public enum GunFightMode
{
	CoverDown,Standing
}
public enum GunSoundsKinds
{
	Fire, Reload, Impact
}
public enum ItemCategory
{
	Assets, Techninques, Accessories,
}
public enum ItemEffects
{
	Defender, LuckyItem, Attacker, Healer
}
public enum ItemKinds
{
	Evidence, Keys
}
public enum MousePose
{
	Not_Clicked, Up_damage,Up_Block, Down_damage, Down_Block
}



public enum MovingDirection
{
	Left, Right, Zero, Up, Down
}

public enum PedalDir
{
	ForwardRight, ForwardLeft, BackwardRight, BackwardLeft
}


public enum QuestKind
{
	/// <summary>
	/// Technique is pinned to 7, so 6 is unused; KickAvoid follows as 8, and FaceRecognize ends the
	/// list at 18.
	/// </summary>
	Null, Kill, Chack, Pekhe, Zaye, Arbade, Technique = 7, KickAvoid, PistolAvoid, St_TopSpeed, St_EndLine,// Stunt
	St_Nitro,St_NoDamage,Po_Key,Po_Evidence,St_StopAtEnd,Po_HiddenHouse,FaceRecognize
}

public enum RandomQuestKind
{
	A,B,C,D,E,F,G,H
}

public enum SwipeDirection
{
	/// <summary>
	/// none is 4, so a default SwipeDirection value is Up, not none.
	/// </summary>
	Up, Down,Forward,Back,none
}

public enum RoomProbsMode
{
	Button, Probs, Loader
}

public enum SoundsKinds
{
	EnemyDie,Block,Beat,Reborn,Click,Counter,Hero_01,Hero_02,Hero_03,Enemy,Slap,Action,Cut,
	Clapper,WinMusic,gold,wrapped,Zaye,Arbade,Pekhe,Scream,Evidence,
	Stairs,SlideDown,Grenade,Failed
}

public enum soundKinds {Explode}

public enum SpecialKinds{
	/// <summary>
	/// NoSpecials is -1, so Chak is 0 through Asset at 5, and a default SpecialKinds value is Chak
	/// rather than NoSpecials.
	/// </summary>
	NoSpecials=-1, Chak,Pekhe,Zaye,Arbade,Technique,Asset
}

public enum SteerDestination
{
	Forward, Up, Down
}

public enum StoryTellingKind
{
	QuestAnswer, AutoSelect,NoStory, Releationship, Chat_4, Chat_3, Chat_2, Chat_1
}



public enum Touches
{
	/// <summary>
	/// Null is 2, so a default Touches value is Left.
	/// </summary>
	Left, Right, Null
}

public enum WalkingDirection
{
	Left, Right
}

/// <summary>
/// The attack phase of an animator state or hit collider: Guard re-arms the next hit, the hands
/// punch, BossKick is the boss's kick.
/// </summary>
public enum BeatingPart
{
	Guard, RightHand, LeftHand, BossKick
}

/// <summary>
/// Supporting actors; the value indexes StoryManager's actor arrays and the name is a prefs key.
/// </summary>
public enum ActorKind
{
	/// <summary>
	/// Director is 0 and Anahita is 6; renaming a member changes its prefs key.
	/// </summary>
	Director, Zhila, Leyla, Esi, Ramin, Sohrab, Anahita
}

/// <summary>
/// The value indexes StoryManager.Backgrounds.
/// </summary>
public enum BackgroundKind
{
	Studio, Cafe, BackStreet, Darakeh, Naderi, Bazaar, Alley, Street, Toopkhooneh, Cafe_Lalehzar, Bazdashtgah, Garage, CityA, CityB
}

public enum ActivityKinds
{
	Heal, Progress
}

public enum AnimationStateMode
{
	Enter, Exit
}

public enum CarDir
{
	Stay, Right, Left
}

public enum CarDirection
{
	Left, Right
}

public enum AiState
{
	Walking, TurnLeft, TurnRight, GunFight, LokkingAround, Dead
}
