using UnityEngine;

/// <summary>
/// An enemy of a gun-fight set piece. SetPieceTtrigger drives its patrol, turns and gun fight;
/// Shoot fires its bullet at the hero. Bullets (Damage) and grenade blasts in reach (RangedDamage)
/// lower its life, and when it dies it stops and tells its set piece.
/// </summary>
public class EnemyAi : MonoBehaviour
{
	public SetPieceTtrigger setPieceTrigger;
	public Animator animator;
	public Animator animatorAi;
	public float playerSpeed;
	/// <summary>
	/// While it is enabled the enemy walks and does not shoot.
	/// </summary>
	public Behaviour spriteLampAi;
	public AiState state;
	public WalkingDirection walkingDirection = WalkingDirection.Left;
	public GunFightMode gunFightMode;
	public Transform left, right;
	public bool oneTimeShoot;

	[Space(7)]
	public int life = 3;
	public float blastRadius = 4f;
	public Rigidbody bullet;
	public Transform gunPoint;
	public ParticleSystem gunEffect;

	void Update()
	{
		// The patrol lamp is on while it walks its beat and off once the gun fight starts.
		spriteLampAi.enabled = state != AiState.GunFight && state != AiState.Dead;
	}

	public void Shoot(Vector3 heroPose)
	{
		if (state == AiState.Dead) return;
		gunEffect.Play();
		SoundGun.Play(GunSoundsKinds.Fire);
		bullet.transform.position = gunPoint.position;
		bullet.velocity = Vector3.zero;
		bullet.angularVelocity = Vector3.zero;
		bullet.transform.LookAt(heroPose + Vector3.up * 2);
		bullet.AddRelativeForce(Vector3.forward * 500f);
	}

	public void Damage(int damage)
	{
		if (state == AiState.Dead) return;
		life -= damage;
		if (life > 0)
		{
			animator.SetTrigger("gunDamage");
			return;
		}
		state = AiState.Dead;
		animator.SetBool("Shoot", false);
		animator.SetTrigger("gunDie");
		setPieceTrigger.EnemyDied();
	}

	public void RangedDamage(Vector3 pos)
	{
		if (Vector3.Distance(transform.position, pos) <= blastRadius) Damage(life);
	}
}
