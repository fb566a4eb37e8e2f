/*
 * Controls a group of enemies for one set piece. Start registers this trigger with each assigned
 * enemy and counts the non-null ones, and EnemyDied counts down until isDone is set. Each
 * UpdateNpcs call steps every enemy according to its state. Walkers move at a smoothed speed
 * between their left and right bounds and pass through turn states at each end, while after
 * SetGunFight enemies face the hero and fire once per shooting animation. Speed and yaw for each
 * enemy are kept in parallel arrays indexed like enemyMembers.
 */
using UnityEngine;

public class SetPieceTtrigger : MonoBehaviour {
    public bool isDone = false;
	public EnemyAi[] enemyMembers = null;

	/// <summary>
	/// Counts down as enemies die; Start sets it to the number of enemies in the array.
	/// </summary>
	private int enemyCounts = 3;
	private float dirOfShoot = 0;
	private float targetSpeed = 0;
    /// <summary>
    /// Indexed like enemyMembers, so more than fifteen members would run past the end of this
    /// array.
    /// </summary>
    float[] speedFloats = new float[15];
    /// <summary>
    /// Yaw used while an enemy turns; Start sets every entry to 270 degrees.
    /// </summary>
    public float[] YRotation=new float[15];

    public bool rightDirection = true;
	[SerializeField] private float enemyWalkingSpeed = 2.0f;
    int smoothSpeed = 10;
    int smoothTurning = 200;

    void Start()
    {
		// Null slots are not counted, so isDone waits only for enemies that exist. Each real
		// member gets a reference back to this trigger.
		enemyCounts = enemyMembers.Length;
		foreach (EnemyAi member in enemyMembers)
			if (member) member.setPieceTrigger = this; else enemyCounts--;

        for (int i = 0; i < YRotation.Length; i++)
        {
            YRotation[i] = 270f;
        }
    }

	/// <summary>
	/// When the trigger is selected in the editor, draws a green line from 1.2 units above it to
	/// each assigned enemy.
	/// </summary>
	void OnDrawGizmosSelected() {
		if ( enemyMembers.Length < 1 ) 
			return ;
		Gizmos.color = Color.green ;
		for ( int i = 0 ; i < enemyMembers.Length ; i ++ ) {
			if ( enemyMembers [i] != null )
				Gizmos.DrawLine ( transform.position + Vector3.up * 1.2f , enemyMembers[i].transform.position ) ;
		}
	}

	/// <summary>
	/// Switches every assigned enemy to GunFight at once; UpdateNpcs then handles facing and
	/// shooting.
	/// </summary>
	public void SetGunFight() {

		for (int i = 0; i < enemyMembers.Length; i++)
        {
            if (enemyMembers[i] != null)
            {
				enemyMembers[i].animator.SetTrigger("GunFight");
				enemyMembers[i].state = AiState.GunFight;
            }
        }
	}

	public void UpdateNpcs(Vector3 heroPose)
	{
		
		for (int i = 0; i < enemyMembers.Length; i++)
		{
			if (enemyMembers[i] != null)
			{
				
				// Runs for every state, including Dead, before the state switch.
				enemyMembers[i].animatorAi.SetFloat("speed", enemyMembers[i].playerSpeed);
                
				switch (enemyMembers[i].state)
				{
					case AiState.Walking:
						// A walker advances only while its spriteLampAi is enabled; otherwise it
						// eases to a stop.
						if (enemyMembers[i].spriteLampAi.enabled)
						{
							targetSpeed = enemyWalkingSpeed;  

						}
						else
							targetSpeed = 0;

                            // The animator gets the speed from the previous call before the Lerp
                            // updates it. With deltaTime 0.02 and smoothSpeed 10, each call closes
                            // a fifth of the gap, so going from 0 toward 2 gives 0.4 and then
                            // 0.72.
                            enemyMembers[i].animator.SetFloat("speed", speedFloats[i]);
                            speedFloats[i] = Mathf.Lerp(speedFloats[i],
                                                         targetSpeed,
                                                         Time.deltaTime * smoothSpeed);

                            enemyMembers[i].transform.Translate(Vector3.forward * Time.deltaTime * speedFloats[i]);

                        // Once an enemy heading left passes its left bound, it switches to
                        // TurnRight and seeds YRotation with its current yaw, so the turn starts
                        // from the way it faces.
                        if (enemyMembers[i].transform.position.x < enemyMembers[i].left.position.x
                            && enemyMembers[i].walkingDirection == WalkingDirection.Left) {
                            enemyMembers[i].state = AiState.TurnRight;
                        YRotation[i] = enemyMembers[i].transform.eulerAngles.y;

                        }
							

						if (enemyMembers[i].transform.position.x > enemyMembers[i].right.position.x
                            && enemyMembers[i].walkingDirection == WalkingDirection.Right) {
                            enemyMembers[i].state = AiState.TurnLeft;
                        YRotation[i] = enemyMembers[i].transform.eulerAngles.y;
                        }


						// The two +2 offsets cancel, so this is the enemy's height minus the
						// hero's height; heights of 3 and 1 give 2.
						dirOfShoot = (enemyMembers[i].transform.position.y + 2) - (heroPose.y + 2);
						enemyMembers[i].animator.SetFloat("dirOfShoot", dirOfShoot);

                        // Walkers never hold the shoot flag.
                        enemyMembers[i].animator.SetBool("Shoot", false);
						break;

					case AiState.GunFight:
						{
                            enemyMembers[i].animator.SetBool("standing", (enemyMembers[i].gunFightMode == GunFightMode.Standing));
                            // Facing is chosen from this trigger's x position against the hero,
                            // not from each enemy's own position, so all gun-fighting members turn
                            // the same way. A yaw of -90 reads back as 270 in eulerAngles.
                            if (transform.position.x > heroPose.x)
                            {
                                enemyMembers[i].walkingDirection = WalkingDirection.Left;
                                enemyMembers[i].transform.eulerAngles = new Vector3(0, -90, 0);
                            }
                            else
                            {
                                enemyMembers[i].walkingDirection = WalkingDirection.Right;
                                enemyMembers[i].transform.eulerAngles = new Vector3(0, 90, 0);
                            }

							// An enabled spriteLampAi holds fire; a disabled one sets the shoot
							// flag.
							if (enemyMembers[i].spriteLampAi.enabled)
							{
								enemyMembers[i].animator.SetBool("Shoot", false);
							}
							else
								enemyMembers[i].animator.SetBool("Shoot", true);
							
								// oneTimeShoot allows one Shoot per pass through a state tagged
								// shooting, and reaching a state tagged aim re-arms it.
								if (enemyMembers[i].animator.GetCurrentAnimatorStateInfo(0).IsTag("shooting"))
							{
								if (!enemyMembers[i].oneTimeShoot)
								{
									enemyMembers[i].Shoot(heroPose);
									enemyMembers[i].oneTimeShoot = true;
								}
							}
							if (enemyMembers[i].animator.GetCurrentAnimatorStateInfo(0).IsTag("aim"))
							{
								enemyMembers[i].oneTimeShoot = false;
							}
							break;
						}
					case AiState.LokkingAround:

						break;
					case AiState.Dead:
						break;
                    case AiState.TurnLeft:
                        // Turns at 200 degrees per second until the yaw passes 270, then snaps to
                        // 270 and walks left. Starting from 90, this takes about 0.9 seconds.
                        YRotation[i] += Time.deltaTime * smoothTurning;
                        if (YRotation[i] > 270)
                        {
                            YRotation[i] = 270;
                            enemyMembers[i].state = AiState.Walking;
                            enemyMembers[i].walkingDirection = WalkingDirection.Left;
                        }
                        enemyMembers[i].transform.eulerAngles = new Vector3(0, YRotation[i], 0);
                        break;
                    case AiState.TurnRight:
                        // The mirror of TurnLeft: the yaw falls to 90, then the enemy walks right.
                        YRotation[i] -= Time.deltaTime * smoothTurning;
                        if (YRotation[i] < 90)
                        {
                            YRotation[i] = 90;
                            enemyMembers[i].state = AiState.Walking;
                            enemyMembers[i].walkingDirection = WalkingDirection.Right;
                        }
                        enemyMembers[i].transform.eulerAngles = new Vector3(0, YRotation[i], 0);
                        break;


                }

				
					

			}
		}
	}

	public void EnemyDied() {
		// Further calls keep counting below zero, and isDone stays true.
		enemyCounts -- ;

		// isDone becomes true after as many deaths as there are members.
		if ( enemyCounts < 1 ) {
			isDone = true;
		}
	}
}
