using System;
using UnityEngine;

/// <summary>
/// One enemy kind's body in the fight scene: its animator, hit colliders and the hand and foot
/// objects that Fighter copies into the enemy's Life. Fighter indexes these by EnemyKind.
/// </summary>
[Serializable]
public class EnemyParts
{
	public Animator animator;
	public BoxCollider body_Col;
	public SphereCollider head_Col;
	public GameObject EnemyLeftHandRef, EnemyRightHandRef;
	public GameObject EnemyLeftFootRef, EnemyRightFootRef;
}
