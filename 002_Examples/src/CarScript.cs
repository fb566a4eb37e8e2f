/*
 * Drives a side-view car that the character can board and leave, with the car's yaw held at 90 or
 * 270 degrees. Start parks the car and frees the character. Clicking the car sets the fighter's
 * goToCar flag. Update calls GetInCar once the fighter is within one unit on x, and RotateFighter
 * then blends it into the seat before driving resumes. FixedUpdate turns mouse clicks into motor
 * or brake torque, samples x movement each tick to classify direction, and pins depth to an eased
 * lane value. Update runs the turn button's 180-degree swing, body tilt and engine pitch, and
 * contact lasting longer than DamageTime reloads the level.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AxleInfo
{
	public WheelCollider leftWheel;
	public WheelCollider rightWheel;
	/// <summary>
	/// Only axles with motor set receive motor and brake torque in FixedUpdate, but every axle gets
	/// its wheel visuals updated.
	/// </summary>
	public bool motor;
}

/// <summary>
/// Played on events: smoke while someone drives, breakParicle on a turn press or a hard brake, and
/// impactF or impactB when front or back wheels land hard.
/// </summary>
[System.Serializable]
public class CarEffects
{
	public ParticleSystem smoke;
	public ParticleSystem breakParicle;
	public ParticleSystem impactF;
	public ParticleSystem impactB;
}

public class CarScript : MonoBehaviour
{

	// PUBLIC VARS

	public CarSounds sounds = new CarSounds();
	public CarEffects effects = new CarEffects ();
	/// <summary>
	/// Right is held at yaw 90 and Left at yaw 270 by Update.
	/// </summary>
	public CarDir carDir;
	/// <summary>
	/// The tilt switch in FixedUpdate reads the value left by the previous step, before this step's
	/// click overwrites it.
	/// </summary>
	public PedalDir carPedalDir;
	public Transform seatPose;
	public Fighter fighter;
	public GroundTest characterPoser;
	public Rigidbody rigidBody;
	public GameObject GetOfButton;
	public Transform carForward;
	public Transform cameraTrans;
	public Transform camHolder_car;
	public GameObject TurnCarButton;
	public Transform CarBody;
	public List<AxleInfo> axleInfos;
	public Transform[] frwWheels;
	/// <summary>
	/// Beyond this depth either way, the body tilt target becomes 0 and its cap doubles.
	/// </summary>
	public float steeringArea = 1.2f;
	public float steerindgSpeed = 5f;
	public float speedLimitForSteer = 0.2f;
	public float carBodyRotateSpeed = 7f;
	public float carBodyRotateMaximumSpeed = 3f;
	public float maxRoadZ = 1.8f;
	public float enginePitchController = 1f;
	public float enginePitchMinimum = 0.4f;
	public float enginePitchMaximum = 1.5f;
	public float maxMotorTorque = 400f;
	public float maxMotorBreak = 6000f;
	public float maxMotorReverse = 200f;
	/// <summary>
	/// Used as degrees per second of yaw during a turn: at 300, a 180-degree swing takes about 0.6
	/// s.
	/// </summary>
	public float maxSteeringAngle = 300f;
	public float airRotationPower = 200f;
	public float landRotationPower = 50f;
	public float DamageTime = 5f;
	/// <summary>
	/// Compared with the x distance per tick times 100: at 3, moving less than 0.03 units in 0.1 s
	/// counts as Stay.
	/// </summary>
	public float stayDiff = 3f;
	public int cameraSmooth = 10;
	public bool havetoRotateLeft;
	public bool canRotateLeft;
	public bool havetoRotateRight;
	public bool canRotateRight;
	public bool isBreaking;
	public bool turnButtonPressed;
	public CarDir movingDirection = CarDir.Stay;

	private RigidbodyConstraints originalConstaints;
	private float rotationPwer = 100f;
	private float oldposeX;
	private float timer;
	private float ticktime = 0.1f;
	/// <summary>
	/// Seconds of unbroken contact, reset whenever any collision ends.
	/// </summary>
	private float colTimer;
	private float movingdiff;
	private bool startingEngine;
	private bool rotatingLeft;
	private bool rotatingRight;
	private float speed;
	private bool carIsOff;
	/// <summary>
	/// Engine pitch factor: set to 0.1 when not all four wheels touch, to 0 while braking, and
	/// eased back toward 1 every frame.
	/// </summary>
	private float groundSpeedDetector = 1f;
	private bool oneTimeFrontOnAir;
	private bool oneTimeBackOnAir;
	private bool carGrounded;
	private bool carPartGrounded;
	/// <summary>
	/// Current lane depth, eased toward roadZDestination (±maxRoadZ) while a wheel is grounded.
	/// </summary>
	private float roadZ = 1.8f;
	private float roadZDestination = 1.8f;
	private bool oneTimeRotateSound;
	/// <summary>
	/// Target local yaw for CarBody, eased toward in Update.
	/// </summary>
	private float angleDest;
	public float center_Mass = -0.05f;			// center of rigidbody - check transom in game
	private float steerSpeed;
	/// <summary>
	/// Smoothed distance the camera leads ahead of the car.
	/// </summary>
	private float camPanSmoothTimer;
	public float camPanner = 7f;

	// Use this for initialization
	void Start ()
	{
		// Replaces the collider-derived centre of mass with one offset center_Mass along local y.
		rigidBody.centerOfMass = new Vector3(0f, center_Mass, 0f);

		transform.position = new Vector3 (transform.position.x, transform.position.y, roadZ);

		originalConstaints = rigidBody.constraints;
		// The car starts facing right, which Update then holds at yaw 90.
		carDir = CarDir.Right;
		havetoRotateLeft = true;
		canRotateRight = false;
		turnButtonPressed = false;
		havetoRotateLeft = false;
		havetoRotateRight = false;

		GetOfTheCar();					// START NOT ON THE CAR
		// GetOfTheCar just played the door sound, so it is silenced for the initial park.
		sounds.door_sound.Stop();
		// The body is non-kinematic for 2 seconds so the car can settle, then SetCarStart freezes
		// it unless someone is already driving.
		rigidBody.isKinematic = false;	// START GAME WHEN THE SCENE IS FULLY LOADED
		Invoke("SetCarStart", 2f);
	}


	// TURN RIGIDBODY KINEMATIC
	void SetCarStart ()
	{
		// carIsOff is false only if GetInCar ran during the two-second settle.
		if (carIsOff)
			rigidBody.isKinematic = true;	
	}
		
	void OnCollisionEnter ()
	{
	}

	void OnCollisionExit ()
	{
		// Any ending contact resets the count, so only unbroken contact reaches DamageTime in
		// FixedUpdate.
		colTimer = 0;
	}

	void OnCollisionStay ()
	{
		// TIMER FOR DESTROYING THE CAR
		colTimer += Time.deltaTime;
	}



	/// <summary>
	/// Ignored mid-turn or while parked (kinematic); the flag lives until the end of the next
	/// Update.
	/// </summary>
	public void PressTurn ()
	{
		// TAKE AN ACTION WHEN THE BUTTON PRESSED
		if (havetoRotateRight || havetoRotateLeft || rigidBody.isKinematic)
			return;
		
		turnButtonPressed = true;
		effects.breakParicle.Play();
	}








	// ENTER AND EXIT FUNC
	public void GetOfTheCar ()
	{
		carIsOff = true;
		rigidBody.isKinematic = true;
		TurnCarButton.SetActive(false);
		effects.smoke.Stop();
		fighter.enabled = true;
		characterPoser.enabled = true;
		fighter.attachments.camAnimator.SetTrigger("Explore");
		fighter.fighter.animator.SetBool("driveCar", false);
		// The character faces the same way as the car: car yaw 270 gives 270, yaw 90 gives 90.
		if (transform.eulerAngles.y > 180)
		{
			fighter.transform.eulerAngles = new Vector3(0, 270, 0);
		}
		else 
		{
			fighter.transform.eulerAngles = new Vector3(0, 90, 0);	
		}

		// FOR SETTING ON THE ROAD
		fighter.transform.position = new Vector3(fighter.transform.position.x, fighter.transform.position.y, 0);

		sounds.door_sound.Play();
		sounds.engine_sound.Stop();
		// Zeroing speed drops the engine pitch that Update keeps computing to its minimum.
		speed = 0f;
		groundSpeedDetector = 1f;

		// TURN COLLISION ON GROUND TEST
		fighter.TurnAllCollisions_On();
	}

	/// <summary>
	/// Only records the target; Update boards the car when the fighter comes within one unit on x.
	/// </summary>
	void OnMouseDown ()
	{
		// GO TO CAR
		fighter.exploreSetting.goToCar = true;
		fighter.exploreSetting.carPose = transform.position;
	}

	/// <summary>
	/// Each frame closes 5*deltaTime of the gap to the seat and to the car's yaw; once yaw is
	/// within 0.5 degrees, startingEngine clears and driving resumes.
	/// </summary>
	void RotateFighter ()
	{
		Vector3 destPose = seatPose.position;
		Vector3 newStPose = Vector3.Lerp (fighter.transform.position, destPose, Time.deltaTime * 5f);
		fighter.transform.position = newStPose;
		fighter.fighter.animator.SetBool("driveCar", true);

		float angleGet = Mathf.LerpAngle(fighter.transform.eulerAngles.y, transform.eulerAngles.y, Time.deltaTime * 5f);
		fighter.transform.eulerAngles = new Vector3(0, angleGet, 0);

		if (Mathf.Abs(fighter.transform.eulerAngles.y - transform.eulerAngles.y) < 0.5f)
		{
			startingEngine = false;
		}
	}

	/// <summary>
	/// Setting startingEngine makes Update return early and FixedUpdate zero motor torque until
	/// RotateFighter finishes.
	/// </summary>
	void GetInCar ()
	{
		fighter.attachments.camAnimator.SetTrigger("CarMode");
		startingEngine = true;

		rigidBody.isKinematic = false;
		carIsOff = false;

		TurnCarButton.SetActive(true);
		effects.smoke.Play();

		// TURN COLLISIONS OFF
		fighter.TurnAllCollisions_Off();

		// SCRIPT ON FIGHTER OFF
		fighter.enabled = false;
		characterPoser.enabled = false;

		sounds.door_sound.Play();
		// Chains door, then switch after 0.5 s, then engine after another 0.5 s.
		Invoke("PlaySwitchSound", 0.5f);
	}

	void PlaySwitchSound ()
	{
		sounds.switch_sound.Play();
		Invoke("PlayEngineSound", 0.5f);
	}

	void PlayEngineSound ()
	{
		sounds.engine_sound.Play();	
	}






	public void PressRestart ()
	{
		// Reloads the current scene, as the damage timer does.
		Application.LoadLevel(Application.loadedLevel);
	}




	/// <summary>
	/// Latch: an airborne frame arms it, and the next grounded frame disarms it, playing a crash
	/// only when speed exceeds 10; e.g. velocity (8,-7,0) has magnitude about 10.6 and triggers.
	/// </summary>
	void ImpactSound (bool isGrounded)
	{
		if (!oneTimeFrontOnAir && !isGrounded)
		{
			oneTimeFrontOnAir = true;
		}

		if (isGrounded && oneTimeFrontOnAir)
		{
			oneTimeFrontOnAir = false;
			float impactMagnitude = Vector3.Magnitude(rigidBody.velocity);
			if (impactMagnitude > 10)
			{
				// The integer Range excludes its maximum, so the index is 0 or 1 and crash_sound
				// needs at least two entries.
				int soundIndex = Random.Range(0, 2);
				sounds.crash_sound[soundIndex].Play();
				effects.impactF.Play();
			}
		}
	}

	void ImpactSoundBack (bool isGrounded)
	{
		if (!oneTimeBackOnAir && !isGrounded)
		{
			oneTimeBackOnAir = true;
		}

		if (isGrounded && oneTimeBackOnAir)
		{
			oneTimeBackOnAir = false;

			// Dividing x by 5 makes landing speed mostly vertical: velocity (20,-5,0) becomes
			// (4,-5) with magnitude about 6.4, below the threshold, although the full speed is
			// about 20.6.
			Vector3 impactVelVol = new Vector3 (rigidBody.velocity.x / 5, rigidBody.velocity.y, 0);
			float impactMagnitude = Vector3.Magnitude(impactVelVol);
			if (impactMagnitude > 10)
			{
				int soundIndex = Random.Range(0, 2);
				sounds.crash_sound[soundIndex].Play();
				effects.impactB.Play();
			}
		}
	}

	/// <summary>
	/// part false needs all four wheels and also lowers the pitch factor and runs the landing
	/// checks; part true needs any wheel. Index 0 is read as front and index 1 as back.
	/// </summary>
	bool CarGrounded (bool part)
	{
		bool getGround;

		// 4 WHEELS ON GROUND TEST
		bool frontLeft = false;
		bool frontRight = false;
		bool backLeft = false;
		bool backRight = false;

		frontLeft = axleInfos[0].leftWheel.isGrounded;
		frontRight = axleInfos[0].rightWheel.isGrounded;
		backLeft = axleInfos[1].leftWheel.isGrounded;
		backRight = axleInfos[1].rightWheel.isGrounded;

		if (!part)
		{
			getGround = frontLeft && frontRight && backLeft && backRight;
			if (!getGround)
			{
				// SOMETHING ON THE GROUND FOR SPEEDING / NO SPEED IN THE AIR
				groundSpeedDetector = 0.1f;
			}
			ImpactSound (frontRight);
			ImpactSoundBack (backRight);
		}

		else 
		{
			getGround = frontLeft || frontRight || backLeft || backRight;
		}


		return getGround;
	}





	// Update is called once per frame
	void Update ()
	{

		// Runs every frame, parked or not, so the impact latches and pitch factor track all the
		// time.
		carGrounded = CarGrounded (false);

		// GO TO AND GET IN THE CAR
		if (fighter.exploreSetting.goToCar)
		{
			// IF CLOSER THAN 1
			if (Mathf.Abs(transform.position.x - fighter.transform.position.x) < 1)
			{
				// Clearing the flag first makes GetInCar run once.
				fighter.exploreSetting.goToCar = false;

				GetInCar();
			}
		}
		// CHARACTER ROTATES
		if (startingEngine)
		{
			RotateFighter();
			// While boarding, no turning, tilt or pitch logic runs.
			return;
		}



		// CAR GET OF BUTTON
		GetOfButton.SetActive(movingDirection == CarDir.Stay && ! rigidBody.isKinematic);


		// Yaw 90 faces right and 270 faces left; a turn may start only within 0.2 degrees of one
		// of them.
		float angleRight = 270f;
		float angleLeft = 90f;
		canRotateLeft = Mathf.Abs(transform.eulerAngles.y - angleLeft) < 0.2f;
		canRotateRight = Mathf.Abs(transform.eulerAngles.y - angleRight) < 0.2f;

		// ROTATION BUTTON PRESSED
		if (turnButtonPressed && canRotateLeft)
		{
			havetoRotateLeft = true;

			// ROTATION SOUND
			if (!oneTimeRotateSound)
			{
				sounds.tire_sound.Play();
				oneTimeRotateSound = true;
			}
		}

		// The swing begins only with all four wheels down, so a press in the air waits in
		// havetoRotateLeft until landing.
		if (carGrounded && havetoRotateLeft)
		{
			rotatingLeft = true;
		}

		if (rotatingLeft)
		{
			// Yaw grows from 90 at maxSteeringAngle degrees per second until it passes 270.
			transform.Rotate(Vector3.up * maxSteeringAngle * Time.deltaTime);
		}

		// LEFT TEST
		if (transform.eulerAngles.y > angleRight)
		{
			havetoRotateLeft = false;
			oneTimeRotateSound = false;
			rotatingLeft = false;
			transform.position = new Vector3(transform.position.x, transform.position.y, roadZ);
			rigidBody.constraints = originalConstaints;
			carDir = CarDir.Left;
		}

		// RIGHT ROTATE
		if (turnButtonPressed && canRotateRight)
		{
			havetoRotateRight = true;

			// ROTATION SOUND
			if (!oneTimeRotateSound)
			{
				sounds.tire_sound.Play();
				oneTimeRotateSound = true;
			}
		}

		if (carGrounded && havetoRotateRight)
		{
			rotatingRight = true;
		}

		if (rotatingRight)
		{
			// Vector3.down lowers yaw from 270 until it drops below 90.
			transform.Rotate(Vector3.down * maxSteeringAngle * Time.deltaTime);
		}

		// RIGHT TEST
		if (transform.eulerAngles.y < angleLeft)
		{
			havetoRotateRight = false;
			oneTimeRotateSound = false;
			rotatingRight = false;
			transform.position = new Vector3(transform.position.x, transform.position.y, roadZ);
			rigidBody.constraints = originalConstaints;
			carDir = CarDir.Right;
		}

		// IF NOT MOVING KEEP DIRECTION
		if (carDir == CarDir.Right && !havetoRotateLeft)
		{
			transform.eulerAngles = new Vector3(transform.eulerAngles.x, angleLeft, 0);
		}

		if (carDir == CarDir.Left && !havetoRotateRight)
		{
			transform.eulerAngles = new Vector3(transform.eulerAngles.x, angleRight, 0);
		}

		// wheels steering done, only car body should turn correctly
		if (!rotatingLeft && !rotatingRight)
		{

			Vector3 poseCar = CarBody.localEulerAngles;

			// IF FAR FROM ROAD RETURN TO CENTER
			int multiplier = 1;
			// Far off the lane centre, the body straightens with twice the cap.
			if (transform.position.z > steeringArea || transform.position.z < -steeringArea)
			{
				angleDest = 0;
				multiplier = 2;

			}

			// E.g. deltaTime 0.02, steerSpeed 0.5 and carBodyRotateSpeed 7 give 0.07 of the
			// remaining angle this frame.
			float angleOver = Mathf.Min(Time.deltaTime * steerSpeed * carBodyRotateSpeed ,carBodyRotateMaximumSpeed * multiplier);
			poseCar.y = Mathf.LerpAngle(poseCar.y, angleDest, angleOver);

			CarBody.localEulerAngles = poseCar;
		}

		if (turnButtonPressed)
		{
			// A press is consumed in one frame whether or not a turn could start.
			turnButtonPressed = false;
		}

		// WHEN A BREAK AGAIN
		if (isBreaking)
		{
			// Braking zeroes the pitch factor, and the Lerp below starts it back toward 1.
			groundSpeedDetector = 0;
		}
		// NORMAL GROUND SPEED VARIATION. IF NOT GROUNDED DO NOT INCLUDE SPEED INCREASE
		groundSpeedDetector = Mathf.Lerp(groundSpeedDetector, 1, Time.deltaTime * 5);
		// Pitch is clamped between the minimum and maximum: factor 1 and speed 0.8 give 0.8, while
		// speed 2 gives 2, capped at 1.5.
		sounds.engine_sound.pitch = Mathf.Max(enginePitchMinimum, groundSpeedDetector *speed / enginePitchController);
		sounds.engine_sound.pitch = Mathf.Min(sounds.engine_sound.pitch, enginePitchMaximum);
	}











	/// <summary>
	/// Each physics step pins the fighter to the seat's x and y at lane depth, with characterPoser
	/// one unit above.
	/// </summary>
	void MoveCharacter ()
	{
		// FOR CHARACTER POSE

		Vector3 poseIt = new Vector3 (seatPose.position.x, seatPose.position.y, roadZ);
		fighter.transform.position = poseIt;
		characterPoser.transform.position = poseIt + Vector3.up;
		fighter.transform.eulerAngles = seatPose.eulerAngles;
	}

	void FixedUpdate()
	{
		float thrustTorque = 0;
		float breakTorq = 0;
		float breakPower = 700;
		float wheelTurnCoef = 20f;					// LERPING BETWEEN LR

		// While boarding, motor torque is zeroed on all axles and the rest of the step is skipped.
		if (startingEngine)
		{
			foreach (AxleInfo axle in axleInfos) 
			{
				axle.leftWheel.motorTorque = 0;
				axle.rightWheel.motorTorque = 0;
			}
			return;
		}

		if (carIsOff)
			return;


		MoveCharacter();
			
		CamPoser ();

		if (Time.time > timer)
		{
			// Every ticktime the x change is sampled: moving 0.05 gives movingdiff 5, which is at
			// least 3, so Right; -0.02 gives -2, so Stay.
			timer = Time.time + ticktime;

			movingdiff = transform.position.x - oldposeX;
			speed = Mathf.Abs(movingdiff);
			movingdiff = movingdiff * 100;

			if (movingdiff < stayDiff && movingdiff > -stayDiff)
			{
				movingDirection = CarDir.Stay;
			}
			else if (movingdiff >= stayDiff)
			{
				movingDirection = CarDir.Right;
			}
			else if (movingdiff <= -stayDiff)
			{
				movingDirection = CarDir.Left;
			}
			oldposeX = transform.position.x;
		}

		// Contact lasting longer than DamageTime reloads the level.
		if (colTimer > DamageTime)
		{
			Application.LoadLevel(Application.loadedLevel);
		}


		// ///////// //////// CAR GROUNDED TEST
		carPartGrounded = CarGrounded (true);


		// Scales with tick speed: speed 0.5 gives 0.5*0.2*5 = 0.5, so a stopped car neither
		// changes lanes nor tilts.
		steerSpeed = Mathf.Abs(speed * speedLimitForSteer) * steerindgSpeed;

		if (carPartGrounded)
		{
			roadZ = Mathf.Lerp(roadZ, roadZDestination, Time.deltaTime * steerSpeed);
		}

		// PRESS THE PEDALS (CLICKS)
		if (Input.GetMouseButton(0))
		{
			// The upper screen half sends the car toward +maxRoadZ and the lower half toward
			// -maxRoadZ; backward pedals tilt half as far (10 degrees).
			if (Input.mousePosition.y > Screen.height / 2)
			{
				roadZDestination = maxRoadZ;
				switch (carPedalDir)
				{
				case PedalDir.ForwardRight:
					angleDest = -wheelTurnCoef;
					break;
				case PedalDir.ForwardLeft:
					angleDest = wheelTurnCoef;
					break;
				case PedalDir.BackwardRight:
					angleDest = wheelTurnCoef / 2;
					break;
				case PedalDir.BackwardLeft:
					angleDest = -wheelTurnCoef / 2;
					break;
				}
			}
			else
			{
				roadZDestination = -maxRoadZ;
				switch (carPedalDir)
				{
				case PedalDir.ForwardRight:
					angleDest = wheelTurnCoef;
					break;
				case PedalDir.ForwardLeft:
					angleDest = -wheelTurnCoef;
					break;
				case PedalDir.BackwardRight:
					angleDest = -wheelTurnCoef / 2;
					break;
				case PedalDir.BackwardLeft:
					angleDest = wheelTurnCoef / 2;
					break;
				}
			}

			// STATE 1: RIGHT
			if (carDir == CarDir.Right)
			{
				// RIGHT FORWARD
				if (Input.mousePosition.x > Screen.width / 2)
				{
					// Facing right, the right half is forward: it brakes while still moving left,
					// otherwise it drives.
					carPedalDir = PedalDir.ForwardRight;

					// BREAK
					if (movingDirection == CarDir.Left)
					{
						breakTorq = breakPower;
					}
					else 
					{
						thrustTorque = maxMotorTorque;
					}
				}
					// RIGHT BACKWARD
				else
				{
					// The left half is backward: it brakes while moving right, otherwise it
					// reverses.
					carPedalDir = PedalDir.BackwardRight;

					// BREAK
					if (movingDirection == CarDir.Right)
					{
						breakTorq = breakPower;
					}
					else 
					{
						thrustTorque = - maxMotorReverse;
					}
				}
			}

			// STATE 2: RIGHT TO LEFT, LEFT
			if (carDir == CarDir.Left)
			{
				// LEFT FORWARD
				if (Input.mousePosition.x <= Screen.width / 2)
				{
					// Facing left mirrors this, with the left half as forward.
					carPedalDir = PedalDir.ForwardLeft;

					// BREAK
					if (movingDirection == CarDir.Right)
					{
						breakTorq = breakPower;
					}
					else 
					{
						thrustTorque = maxMotorTorque;
					}
				}
					// LEFT BACKWARD
				else
				{
					carPedalDir = PedalDir.BackwardLeft;

					// BREAK
					if (movingDirection == CarDir.Left)
					{
						breakTorq = breakPower;
					}
					else 
					{
						thrustTorque = -maxMotorReverse;
					}
				}
			}
		}

		// WHEN YOU BREAK THE SOUND AND SPEED OF THE CAR
		if (!isBreaking && breakTorq > 0 && carGrounded)
		{
			// Sound and particles play only on the first braking step, and only above 1.5 units
			// per 0.1 s tick.
			if (speed > 1.5f)
			{
				sounds.break_sound.Play();
				effects.breakParicle.Play();
			}
			isBreaking = true;
		}
		// Releasing the brake re-arms the one-time brake effects.
		if (breakTorq == 0)		// no break
		{
			isBreaking = false;
		}

		foreach (AxleInfo axleInfo in axleInfos) 
		{

			if (axleInfo.motor) 
			{
				// With no click, both torques are 0 and the car coasts.
				axleInfo.leftWheel.motorTorque = thrustTorque;
				axleInfo.rightWheel.motorTorque = thrustTorque;
				axleInfo.leftWheel.brakeTorque = breakTorq;
				axleInfo.rightWheel.brakeTorque = breakTorq;
			}
			ApplyLocalPositionToVisuals(axleInfo.leftWheel);
			ApplyLocalPositionToVisuals(axleInfo.rightWheel);

		}
		// UPDATE POSITION BECAUSE OF THE WHEEL COLLIDER
		Vector3 trans = transform.position;
		// Depth is overwritten each step with roadZ clamped to ±maxRoadZ, cancelling sideways
		// drift from the wheel colliders.
		trans.z = roadZ;
		if (trans.z > maxRoadZ)
		{
			trans.z = maxRoadZ;
		}
		if (trans.z < -maxRoadZ)
		{
			trans.z = -maxRoadZ;
		}
		transform.position = trans;
	}

	public void ApplyLocalPositionToVisuals(WheelCollider collider)
	{
		// Wheel colliders without a child mesh are skipped; only the first child is moved.
		if (collider.transform.childCount == 0) 
		{
			return;
		}

		Transform visualWheel = collider.transform.GetChild (0);

		Vector3 position;
		Quaternion rotation;
		collider.GetWorldPose(out position, out rotation);

		visualWheel.transform.position = position;
	}

	void CamPoser ()
	{
		// Lead eases toward |speed*camPanner|: speed 0.5 leads 3.5 units along forward; the holder
		// follows 0.37 above the car, keeping its own z.
		camPanSmoothTimer = Mathf.Lerp(camPanSmoothTimer, Mathf.Abs(speed * camPanner), Time.deltaTime * 2);
		carForward.position = transform.position + transform.forward * camPanSmoothTimer;

		Vector3 camPose = new Vector3 (carForward.position.x, transform.position.y + 0.37f, camHolder_car.position.z);

		camHolder_car.position = Vector3.Lerp (camHolder_car.position, camPose, Time.deltaTime * cameraSmooth);
	}

}
