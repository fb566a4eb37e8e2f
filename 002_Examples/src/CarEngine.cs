/*
 * Drives a stunt car along a road laid out on the world x axis, with side-to-side steering on z
 * limited to a band of ±roadWidth. UI handlers (TouchGas, TouchBrake, TouchUp/TouchDown,
 * ChangeDirection, NitroButton) only set the carInput state, the steering destination and
 * airInput. FixedUpdate reads these to set wheel torques, push the car sideways, pitch it in the
 * air, clamp it to the road and move the camera. Update runs the level countdown, estimates speed
 * from x displacement, drives the speedometer, traffic warning icons and engine sounds. Trigger
 * and collision callbacks change health, coins, nitros and the end-line state; carShotDown,
 * stopAtEnd or gameOver take control away, and GameOver is invoked a second later. Pause makes the
 * rigidbody kinematic, so both update loops pin the car to the pose saved in the last FixedUpdate
 * until Resume.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Needs a Rigidbody on the same object, fetched in Start. It also needs four wheel colliders
/// paired by index with four wheel meshes.
/// </summary>
public class CarEngine :  MonoBehaviour {

	public GameManager gameManager;
	public Transform spawnPoint;
	public GameObject[] DetailsGraphic;
	// References
	[SerializeField] private WheelCollider[] m_WheelColliders = new WheelCollider[4];
	/// <summary>
	/// Mesh i is moved to the world pose of collider i on every physics step, and Start reads four
	/// entries, so the array needs at least four.
	/// </summary>
	[SerializeField] private GameObject[] m_WheelMeshes = new GameObject[4];
	private Quaternion[] m_WheelMeshLocalRotations;
    /// <summary>
    /// The code also uses index 6 (played on brake and in EndTurn) and index 7 (played in
    /// ChangeDirection). Start unparents 3 and 4 so they stay where they were placed in world
    /// space.
    /// </summary>
    public ParticleSystem[] effects; // 0 = CarShotDown , 1 = Crashdown , 2 = Nitro , 3 = NitroTorch;4 = Explode , 5 = Wheel Dust
    public GameObject[] uiElements;
    public Transform maskKeeper;
    public Light mainLight;

    /// <summary>
    /// Serves both as the x-distance beyond which a warning icon re-arms and as the 3D distance
    /// inside which it fires.
    /// </summary>
    public int showUiDistance = 50;

    public SteerDestination destination;
    /// <summary>
    /// Copied into gripTimer by a Grip trigger. Move's Grip case drains it at twice the step time,
    /// so the default 1 lasts about 0.5 s of simulation.
    /// </summary>
    private float gripLenght = 1f;
    /// <summary>
    /// Main driving state. Move maps each value to a gas multiplier and brake torque, and Update
    /// and the camera also branch on it.
    /// </summary>
    public CarInput carInput;
    /// <summary>
    /// Written by the touch handlers before their ground and state guards, so it still changes
    /// while airborne. AirControl reads it to pitch the car.
    /// </summary>
    public CarInput airInput;
    /// <summary>
    /// Multiplied by maxMotorTorque in Move. With the defaults, Go gives 400*1 = 400 torque per
    /// wheel, TopGear 4000, Turn 20000 and TakeOff 20000.
    /// </summary>
    public int go_Gas = 1;
    public int topGear_Gas = 10;
    public int takeOff_Gas = 50;
    public float maxSteeringAngle = 15f;
    public int turn_Gas = 50;
    private float accel;
    public float maxMotorTorque = 400f;
    /// <summary>
    /// Sideways force equals steerSlidePower * speed, where speed is metres moved on x per 0.1 s
    /// sample. At speed 0.5 that gives 2000 along ±z.
    /// </summary>
    public float steerSlidePower = 4000f;
    /// <summary>
    /// Half-width of the road. RoadLimits clamps z to [-2.5, 2.5] with the default, and the same
    /// value is the radius of both explosion forces.
    /// </summary>
    public float roadWidth = 2.5f;
	private Rigidbody rigidBody;
    /// <summary>
    /// Full brake torque for Stop and CoolDownCar. Grip uses it divided by 1.5, about 667 with the
    /// default.
    /// </summary>
    [SerializeField] private float maxBreakPower = 1000f;
    [SerializeField] private float m_Downforce = 100f;
    public int fixRotationPower = 20000;
    public float crashDeadTime = 0.5f;
    public float roadDeadEnd = 0.5f;
	/// <summary>
	/// Torque last written to all four wheels, recomputed on every Move call.
	/// </summary>
	public float thrustTorque;

    public StuntUI stuntUi = new StuntUI();
    public CarSounds carsounds = new CarSounds();
    public SideColliders sidecollider = new SideColliders();

    public Text Debugger;
    /// <summary>
    /// Set during contact by OnCollisionStay and by SetDamage, and cleared by OnCollisionExit.
    /// </summary>
    public bool crashing = false;//crashing on car
    private float afterCrashTimer;
    /// <summary>
    /// Only counts down inside Move's Grip case. While it is above 0 and the car is not turning,
    /// FixedUpdate forces Grip; once below 0, Grip falls back to Go. At exactly 0, the starting
    /// value, neither switch fires.
    /// </summary>
    private float gripTimer;
    /// <summary>
    /// Whole seconds spent inside the End trigger. Reaching 3 makes the next stay set stopAtEnd.
    /// </summary>
    private int endTimer;
    /// <summary>
    /// Earliest Time.time at which endTimer may count up again, one second after the last count.
    /// </summary>
    private float e_timer;
  
    /// <summary>
    /// Refreshed every physics step from the wheel ground hits. CanNotTouch refuses ground input
    /// while it is false.
    /// </summary>
    public bool onGround;
    // Camera
    [Header("Camera")]
    public Transform carForward;
    /// <summary>
    /// Only x and y follow the car; z stays where the holder was placed.
    /// </summary>
    public Transform camHolder_car;
    /// <summary>
    /// Look-ahead distance in front of the car is |speed * camPanner|, smoothed over time.
    /// </summary>
    public float camPanner = 7;
    private float camPanSmoothTimer;
    public int cameraSmooth = 10;
    private float lerpCameraRotationY;
    /// <summary>
    /// When true, CamPoser overrides the camera x with a fixed offset from the car.
    /// </summary>
    public bool forceCameraPoseMode = true;
    /// <summary>
    /// Left subtracts it and Right adds it. With the default -3 the camera sits 3 units ahead of
    /// the car in the direction it faces (+x for Left, -x for Right).
    /// </summary>
    public float forceXCamera = -3;

    /// <summary>
    /// Seconds elapsed in the level, computed as 100 - levelTimer.
    /// </summary>
    private int countDown;
    // ----
    public int minimumSpeedToSteer = 10;
    /// <summary>
    /// Highest smoothed speedometer value, floored to an int.
    /// </summary>
    public ObscuredInt topSpeed = 0;

    /// <summary>
    /// Not a per-second speed: it is |x displacement| over the most recent 0.1 s sample taken by
    /// GetSpeed.
    /// </summary>
    public ObscuredFloat speed;

    /// <summary>
    /// CrashTester clears it once any end state is set. From then on Move is replaced by
    /// CoolDownCar every step.
    /// </summary>
    public bool canControlCar = true;

    /// <summary>
    /// The first setter (ExplodeCar or a Bomb) plays the shot-down effect. Later calls see true and
    /// skip the effect and the extra force.
    /// </summary>
    private bool carShotDown = false;
    private bool gameOver;
    // Spawn point -------------------
    public CarDirection carDirection;
    public RectTransform CanvasRect;

    /// <summary>
    /// Set by any non-obstacle collision. Update restarts the engine loop only after
    /// engineMuteDelayer has passed and the car is above minimumSpeedToSteer.
    /// </summary>
    private bool oneTimeEngineMute;
    public ObscuredBool stopAtEnd = false;
    /// <summary>
    /// Makes AirControl swap the engine sounds once per airborne stretch; landing clears it.
    /// </summary>
    private bool oneTimeinAir;
    /// <summary>
    /// Time.time after which a muted engine may resume: the collision time plus
    /// engineMuteDelayeTime (1 s).
    /// </summary>
    float engineMuteDelayer = 0;
    float engineMuteDelayeTime = 1f;

    // Coins ---
    int coinSounds;
    /// <summary>
    /// Coins collected toward the next score point; every 5 turn into 1 score and reset to 0.
    /// </summary>
    int screws = 0;
    public ObscuredInt allScrews = 0;
    /// <summary>
    /// Added to the saved "money" pref when Success runs.
    /// </summary>
    public ObscuredInt score = 0;
    /// <summary>
    /// Counts each accepted ChangeDirection call.
    /// </summary>
    public ObscuredInt handBrakeCount = 0;
    /// <summary>
    /// Counted in GetSpeed each time the car, after exceeding 30 on the km scale, drops nearly to a
    /// standstill.
    /// </summary>
    public ObscuredInt brakeCount = 0;
    /// <summary>
    /// Nitro pickups currently held. The nitro button is shown only while this is above 0.
    /// </summary>
    int nitros = 0;
    /// <summary>
    /// Seconds per levelTimer tick.
    /// </summary>
    public float secTime = 1;
    /// <summary>
    /// Time.timeSinceLevelLoad at which the next tick is due; 0 at start, so the first tick happens
    /// on the first counted frame.
    /// </summary>
    public float totTime;
    /// <summary>
    /// Ticks left, starting at 100. The chronometer fill is levelTimer / 100.
    /// </summary>
    int levelTimer = 100;

    /// <summary>
    /// Set to 1 when the End trigger is entered. It is not cleared on exit.
    /// </summary>
    public ObscuredInt crossedEndLine = 0;

	/// <summary>
	/// Applied in a single AddForce call with the default force mode, so the speed it adds depends
	/// on the physics step and the car's mass.
	/// </summary>
	public int nitroPower = 400000;


    /// <summary>
    /// Nitros fired so far, returned by GetNitros.
    /// </summary>
    ObscuredInt usedNitro = 0;

    /// <summary>
    /// Converts the per-sample displacement to the displayed scale: 0.4 units per 0.1 s times 25
    /// gives 10.
    /// </summary>
    private float speedKmFaktor = 25f;



    /// <summary>
    /// Each set holds one animator per warning type. trafficIcons plays while facing Left and
    /// trafficIconsMirror while facing Right, and both are repositioned together.
    /// </summary>
    [Space(30)]
    public TrafficIcons trafficIcons = new TrafficIcons();

    public TrafficIcons trafficIconsMirror = new TrafficIcons();

    /// <summary>
    /// Filled once in Start from tagged scene objects. Each entry keeps its object and a flag that
    /// stops the icon from firing twice in one approach.
    /// </summary>
    public List<StreetItems> nitroStreetItems = new List<StreetItems>();
    public List<StreetItems> bombStreetItems = new List<StreetItems>();
    public List<StreetItems> dangerStreetItems = new List<StreetItems>(); // danger-one
    public List<StreetItems> stopStreetItems = new List<StreetItems>(); // danger-one
    /// <summary>
    /// Items tagged "Head". Update shows their icon only while facing Left.
    /// </summary>
    public List<StreetItems> wallStreetItems = new List<StreetItems>();// danger-one
    /// <summary>
    /// Items tagged "MyHead". Update shows their icon only while facing Right.
    /// </summary>
    public List<StreetItems> wallReverseStreetItems = new List<StreetItems>();// danger-one

    /// <summary>
    /// Stays true until the first TouchGas from Stop. Until then the level timer does not run and
    /// the idle and brake sounds are skipped.
    /// </summary>
    bool firstTimeEngineStart = true;

    /// <summary>
    /// 100 is full. SetDamage and OnCollisionStay explode the car once it drops below 0.
    /// </summary>
    public ObscuredFloat carHealth = 100;

    /// <summary>
    /// A contact counts for damage only when it lies this far above the car origin.
    /// </summary>
    public float minimumHeightToDamage = 0.5f;

	/// <summary>
	/// Helper transform that is moved onto a contact point and parented to the car so the contact
	/// height can be read in the car's local frame.
	/// </summary>
	public Transform crashSamplerer;
	public Animator fader;
    public GameObject waitingText;


    public void StartGame()
    {
        // Only swaps the start panel for the in-game panel and plays sounds. Driving still waits
        // for TouchGas, since Start left carInput at Stop.
        carsounds.engine_Idle.Play();
        carsounds.switch_sound.Play();
        stuntUi.startPanel.SetActive(false);
        stuntUi.ingameUIPanel.SetActive(true);

    }
    // -------------------

    // Tutorial handle -----
    public void Pause(){
		// Making the body kinematic is what pauses play. Update and FixedUpdate both return early
		// after pinning the car to the pose saved in the last non-kinematic FixedUpdate.
		ShopSystem.ShowPause(true);

        AudioListener.volume = 0;
		rigidBody.isKinematic = true;
		Debug.Log(rigidBody.isKinematic + "    kinematic car?");
	}
	public void Resume(){
		// StopMyPose put the body to sleep, so it is woken before the velocity saved by
		// FixedUpdate is restored.
		rigidBody.isKinematic  = false;
		rigidBody.WakeUp ();
		rigidBody.velocity = resumeVel;
	}
    public void ShowTutorial(bool show)
    {
        // Plays the nitro sound as a UI cue and swaps the start panel for the tutorial panel, or
        // back when show is false.
        Sound_Nitro();
        stuntUi.startPanel.SetActive(!show);
        stuntUi.tutorialPanel.SetActive(show);
    }
    void PayToRestartGame()
    {
        RestartGame();
    }
	// restart
	public void RestartGame(){
		// Reloading the current scene rebuilds this component, so every field goes back to its
		// initial value.
		Application.LoadLevel(Application.loadedLevel);
	}
	// go home
	public void GoHome(){
		// The time scale is reset first so the next scene does not start frozen or sped up. "Home"
		// is stored under targetLevel before the Loading scene is opened.
		Time.timeScale = 1;
		ObscuredPrefs.SetString("targetLevel","Home");
		Application.LoadLevel("Loading");
	}

	// back button effect
	void OnApplicationQuit(){
		// An unfinished level burns its film part before the prefs are saved, so the change
		// survives the quit.
		BurnCurrentFilm ();
		ObscuredPrefs.Save ();
	}
	// Burn unclassified mew films
	void BurnCurrentFilm(){
		// A completed level has already saved its part.
		if (Application.isEditor || gameManager.levelIsComplete)
			return;
		// Example: with currentFilmPart 2, filmPartStars2 becomes 0 and currentFilmPart becomes 3.
		ObscuredPrefs.SetInt ("FilmBurned",1);
		ObscuredInt currentFilmPart = ObscuredPrefs.GetInt ("currentFilmPart");
		ObscuredPrefs.SetInt ("filmPartStars" + currentFilmPart,0);
		ObscuredPrefs.SetInt ("currentFilmPart",currentFilmPart + 1);

	}
    // Stunt UI  -------
    public void HideStuntUIs()
    {
        // Despite the method's name, this shows the success panel while hiding the in-game panel.
        stuntUi.successPanel.SetActive(true);
        stuntUi.ingameUIPanel.SetActive(false);
    }
    void QuitGame()
    {
        Application.Quit();
    }
    public void Success()
    {

        // Freezes the car in place and banks the level score into the saved money.
        gameOver = true;
        MuteCarSounds();
        HideStuntUIs();
        rigidBody.isKinematic = true;
        rigidBody.velocity = Vector3.zero;
        rigidBody.angularVelocity = Vector3.zero;
        SaveCoins(score);

    }
    void SaveCoins(int coins)
    {
            // Example: a stored money of 40 and 3 coins store 43.
            ObscuredInt money = ObscuredPrefs.GetInt("money");
            money += coins;
            ObscuredPrefs.SetInt("money", money);
    }

    void GameOver()
    {
        // Reached through Invoke one second after an explosion, a bomb hit or the timer running
        // out. It also clears any time scale left from elsewhere.
        gameOver = true;
        Time.timeScale = 1;
        ShopSystem.ShowGameOver(true);

        rigidBody.isKinematic = true;
        stuntUi.ingameUIPanel.SetActive(false);


    }


    /// <summary>
    /// Releases a detached set-piece chunk after a delay and pushes it with explosion force 300
    /// from a random point within 1 unit, radius 3. The chunk is destroyed a second later.
    /// </summary>
    IEnumerator SetKinematicOff(Rigidbody currentSetPieceRig, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        // The piece may already be destroyed during the wait, and a destroyed Unity object tests
        // false here.
        if (currentSetPieceRig)
        {
            currentSetPieceRig.isKinematic = false;
            currentSetPieceRig.AddExplosionForce(300, currentSetPieceRig.transform.position + new Vector3(Random.Range(-1f,1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f)), 3);
            Destroy(currentSetPieceRig.gameObject,1f);
        }
    }

    /// <summary>
    /// Activates a child effect after a delay and destroys it one second later. The null test
    /// covers an object destroyed during the wait.
    /// </summary>
    IEnumerator SetParticleOn(GameObject currentParticleSystem, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        if (currentParticleSystem)
        {
            currentParticleSystem.SetActive(true);
            Destroy(currentParticleSystem.gameObject,1f);
        }
    }
    /// <summary>
    /// Time of the last accepted trigger. Each case stores the current Time.time and requires
    /// Time.time to be greater, so only a second trigger in the same step is dropped.
    /// </summary>
    float trigerEnterTime=0;
    // Situation Detector ---------
    void OnTriggerEnter(Collider collider)
    {

        // SetPiece and End react on every entry. Bomb, Nitro, Grip and Coin go through the
        // same-step guard.
        switch (collider.tag)
        {
            case "SetPiece":
                carsounds.obstacle.Play();
                float delayTime = 0.5f;
                float delayOffset = 0.1f, delayNext = 0.4f;
                // Each child with a rigidbody is unparented and released after 0.5–0.9 s. Children
                // with particle systems are activated after the same delay. The root is destroyed
                // after 3 s, which leaves the unparented pieces to their own 1 s destroy. The children
                // are taken from the last, so unparenting one does not skip the next.
                for (int i = collider.transform.childCount - 1; i >= 0; i--)
                {
                    Transform child = collider.transform.GetChild(i);
                    if (child.gameObject.GetComponent<Rigidbody>())
                    {
                        StartCoroutine(SetKinematicOff(child.gameObject.GetComponent<Rigidbody>(), delayTime + Random.Range(delayOffset, delayNext)));
                        child.transform.parent = null;

                    }

                    if (child.gameObject.GetComponent<ParticleSystem>())
                    {
                        StartCoroutine(SetParticleOn(child.gameObject, delayTime + Random.Range(delayOffset, delayNext)));
                        
                    }

                }


                Destroy(collider.gameObject, 3);


                break;
            case "Bomb":
                if (Time.time > trigerEnterTime)
                {
                    trigerEnterTime = Time.time;

                    // Costs 120 health, so a full 100 drops to -20. The shot-down state and the
                    // delayed GameOver are set directly here rather than through SetDamage.
                    carHealth -= 120;
                    if (!carShotDown)
                    {
                        effects[0].Play();
                    }
                    carShotDown = true;
                    Invoke("GameOver", 1);

                    // Explosion centred one unit below the bomb, with radius roadWidth, so the car
                    // is thrown up and away.
                    rigidBody.AddExplosionForce(1000000, collider.transform.position - Vector3.up, roadWidth);
                    /// car explosion particle !
                    effects[4].transform.position = collider.transform.position;
                    // Stopping first restarts the explosion effect even if it was still playing.
                    effects[4].Stop();
                    effects[4].Play();
                    carsounds.explode.Play();
                    MuteCarSounds();
                    Destroy(collider.gameObject);
                }

                break;
            case "Nitro":
                if (Time.time > trigerEnterTime)
                {
                    trigerEnterTime = Time.time;
                    // The nitro is stored, not fired. NitroButton spends it.
                    nitros++;
                    ShowNitroButton();
                    Sound_Shift();
                    Destroy(collider.gameObject);
                }

                break;
            case "Grip":
                if (Time.time > trigerEnterTime)
                {
                    trigerEnterTime = Time.time;

                    carsounds.splash.Play();
                    effects[5].Play();
                    // From the next physics step FixedUpdate switches carInput to Grip, unless the
                    // car is turning.
                    gripTimer = gripLenght;
                }
                break;
            case "Coin":
                // Coins no longer count once control has been taken away.
                if (!canControlCar)
                    return;
                if (Time.time > trigerEnterTime)
                {
                    trigerEnterTime = Time.time;

                    Destroy(collider.gameObject);
                    screws++;
                    allScrews++;
                    // Example: screws going from 4 to 5 add 1 to score and reset screws to 0. The
                    // fill then shows 0, and because score rose the coin sparkle and gold sound
                    // play.
                    int golden = 5;
                    int lastScore = score;
                    if (screws == golden)
                    {
                        score++;
                        screws = 0;

                    }


                    stuntUi.coinFiller.fillAmount = (float)screws / (float)golden;
                    stuntUi.coinsText.text = "+ " + score;
                    stuntUi.screwsAllText.text = string.Empty + allScrews;
                    if (score > lastScore)
                    {
                        stuntUi.coinSparkle.SetTrigger("show");
                        Sound.Play(SoundsKinds.gold);
                    }
                    stuntUi.screwSparkle.SetTrigger("show");
                    // coinSounds steps through a six-coin cycle of bits_01, 02, 03, 02, 03, 04 and
                    // wraps back to 0 after the sixth coin.
                    if (coinSounds == 0)
                    {
                        carsounds.bits_01.Play();
                    }
                    if (coinSounds == 1)
                    {
                        carsounds.bits_02.Play();
                    }
                    if (coinSounds == 2)
                    {
                        carsounds.bits_03.Play();
                    }
                    if (coinSounds == 3)
                    {
                        carsounds.bits_02.Play();
                    }
                    if (coinSounds == 4)
                    {
                        carsounds.bits_03.Play();
                    }
                    if (coinSounds == 5)
                    {
                        carsounds.bits_04.Play();
                    }
                    coinSounds++;
                    if (coinSounds == 6)
                        coinSounds = 0;
                }
                break;
            case "End":
                
                crossedEndLine = 1;

                break;
        }
    }

    void ShowNitroButton()
    {

        // The button is visible only while nitros are held, and the label shows the count.
        stuntUi.nitroButton.SetActive(nitros > 0);

        stuntUi.nitrosCount.text = nitros + string.Empty;
    }
    // for ui
    public ObscuredInt GetNitros()
    {
        return usedNitro;
    }

    public void NitroButton()
    {
        // Fires one nitro: effects and sound, a forward push of nitroPower, and one fewer nitro
        // held.
        usedNitro++;
        effects[2].Play();
        effects[3].transform.position = transform.position;
        effects[3].Play();
        Sound_Nitro();
        rigidBody.AddForce(transform.forward * nitroPower);
        nitros--;
        ShowNitroButton();

        // A nitro fired while stopped puts the car into Go so Move drives the wheels again.
        if (carInput == CarInput.Stop)
        {
            carInput = CarInput.Go;
        }
    }
    private void OnTriggerStay(Collider other){
		// Counts seconds spent inside the End zone. Trace: entering adds 1 and sets e_timer one
		// second ahead, so the counts reach 3 after about 2 s and the next stay sets stopAtEnd,
		// which then ignores both stay and exit.
		if (other.tag == "End") {
            if (stopAtEnd)
                return;
            
            if (endTimer < 3) {
				if (Time.time > e_timer) {

					e_timer = Time.time + 1;
					endTimer++;
				}
			} else {
				stopAtEnd = true;
			}
		} 
	}
	private void OnTriggerExit(Collider other){
		if (other.tag == "End") {
            if (stopAtEnd)
                return;
            // Leaving the zone before the stop resets the count.
            endTimer = 0;
		}
	}
	public void ChangeDirection(){

        // A turn is refused when RoadMasked reports the car has no road on its side. Otherwise
        // Move's Turn case rotates the car until EndTurn runs.
        if (!canControlCar || RoadMasked())
			return;

		carInput = CarInput.Turn;
		MuteCarSounds ();
        handBrakeCount++;
        effects[7].Play(); // wheel dust when turning
        Sound_HandBrake();

	}// ChangeDirection()

    public void EndTurn()
    {


        // Called from Move once the yaw has swung past the opposite heading. It flips the facing
        // and hands over to TakeOff, whose length depends on whatever takeoffTimer still holds.
        if (carDirection == CarDirection.Left)
        {
            carDirection = CarDirection.Right;
        }
        else
        {
            carDirection = CarDirection.Left;
        }
        carInput = CarInput.TakeOff;
        Sound_TakeOff();
        effects[6].Play();

        // The engine loop sound starts two seconds after the turn finishes.
        Invoke("Sound_EngineLoop", 2f);
    }
    //--------------------------
	void OnCollisionEnter(Collision collision){

        if (collision.transform.tag == "Obstacle")
        {
            // Obstacles only play a sound and are removed a second later; they cause no damage.
            carsounds.obstacle.Play();
            // tough the obstacle
            // destroy section
            Destroy(collision.gameObject, 1);
        }
        else
        {


            // Any other hit mutes the driving sounds. oneTimeEngineMute and engineMuteDelayer let
            // Update restart the loop one second later once the car moves again.
            MuteCarSounds();
            Sound_EngineIdle();
            oneTimeEngineMute = true;
            engineMuteDelayer = engineMuteDelayeTime + Time.time;
            float rigthestVelocity = collision.relativeVelocity.x;
            // DeltaAngle maps 0..360 to -180..180. Example: a pitch of 200 gives -160, whose
            // magnitude is over 90, so a car flipped on either axis explodes.
            if (Mathf.Abs(Mathf.DeltaAngle(0, transform.eulerAngles.x)) > 90 || Mathf.Abs(Mathf.DeltaAngle(0, transform.eulerAngles.z)) > 90)
            {
                ExplodeCar();
            }

            // Impact tiers by relative speed: above 30, any high enough contact sets health to -1
            // so the car explodes; above 20, the first high contact costs 20; above 10, it costs
            // 10; 10 or less costs nothing.
            if (collision.relativeVelocity.magnitude > 30)
            {
                carsounds.impact3.Play();
                if (!carShotDown)
                {
                    foreach (ContactPoint cp in collision.contacts)
                    {
                        effects[1].transform.position = cp.point;
                        effects[1].Play();
                        if (CrashHeightEnough(cp.point))
                        {
                            carHealth = -1;
                            SetDamage();
                        }

                    }


                }
            }
            else
                if (collision.relativeVelocity.magnitude > 20)
            {
                Debug.Log("oncollision magnitude = " + collision.relativeVelocity.magnitude);

                carsounds.impact2.Play();
                foreach (ContactPoint cp in collision.contacts)
                {
                    if (CrashHeightEnough(cp.point))
                    {
                        carHealth -= 20;
                        SetDamage();
                        break;
                    }
                }
                
            }
            else
            if (collision.relativeVelocity.magnitude > 10)
            {
                carsounds.impact.Play();
                foreach (ContactPoint cp in collision.contacts)
                {
                    if (CrashHeightEnough(cp.point))
                    {
                        carHealth -= 10;
                        SetDamage();
                        break;
                    }
                }
                
            }
        }
        

    }

    /// <summary>
    /// Updates the health bar, explodes below 0 and marks the car as crashing.
    /// </summary>
    void SetDamage()
    {
        // The fill is clamped at 0, so health -1 shows an empty bar rather than a negative fill.
        stuntUi.carHealtFiller.fillAmount = Mathf.Max(0, carHealth / 100);
        if (carHealth < 0)
        {
            ExplodeCar();
        }
        crashing = true;
    }
    // an object should be higher to count for damage
    bool CrashHeightEnough( Vector3 point)
    {
        // put a sampler as a child for car
		crashSamplerer.position = point;
		// Parenting after setting the world position keeps the sampler in place. Its
		// localPosition.y is then the contact height along the car's up axis, in local units. With
		// the default 0.5, a contact 0.7 above the origin counts and one at 0.3 does not.
		crashSamplerer.parent = transform;
        return crashSamplerer.localPosition.y > minimumHeightToDamage;
    }
    /// <summary>
    /// The explosion force and effect play and GameOver is scheduled only if the car was not
    /// already shot down; the first call shoots it down.
    /// </summary>
    void ExplodeCar()
    {
        if (!carShotDown)
        {
            effects[0].Play();
            rigidBody.AddExplosionForce(100000, transform.position - Vector3.up, roadWidth);
            carShotDown = true;
            Invoke("GameOver", 1);
        }
    }
    /// <summary>
    /// Runs every physics step while in contact, so the damage here adds up over time.
    /// </summary>
    void OnCollisionStay(Collision collision)
    {

        if (gameOver ||carShotDown || stopAtEnd)
            return;       
        foreach (ContactPoint cp in collision.contacts)
        {
            // Each contact above the threshold costs 1 health per step. The contact's world y is
            // compared with the car's localPosition y.
            if (cp.point.y > transform.localPosition.y + minimumHeightToDamage)
            {
                carHealth--;
            }
        }
  
        // A pitch or roll beyond 90 degrees costs 30 per axis per step. A car resting on its roof
        // loses 60 a step and explodes within two steps from full health.
        if (Mathf.Abs(Mathf.DeltaAngle(0, transform.eulerAngles.x)) > 90)
        {
            carHealth -= 30;

        }

        if (Mathf.Abs(Mathf.DeltaAngle(0, transform.eulerAngles.z)) > 90)
        {
            carHealth -= 30;

        }
        if (carHealth < 0)
        {
            ExplodeCar();
        }

        crashing = true;
      
	}
	void OnCollisionExit(){
		crashing = false;
	}


    /// <summary>
    /// Plays one warning icon per street item as the car approaches it, using the animator for the
    /// current facing. One-way lists are skipped for the other facing.
    /// </summary>
    void ShowNitroUi(List<StreetItems> sItem, Animator uiAnimator, Animator uiAnimatorMirror,bool oneWay, bool isRightWay)
    {
        Animator lastAnimator = uiAnimator;
        if (carDirection == CarDirection.Right)
        {
            lastAnimator = uiAnimatorMirror;
        }
        if (oneWay)
        {
            bool isRightDir = carDirection == CarDirection.Right;
            if (isRightDir && !isRightWay)
                return;
            if (!isRightDir && isRightWay)
                return;
        }



        for (int i = 0; i < sItem.Count; i++)
        {
            if (sItem[i].item != null)
            {

                // Re-arms an item once it is more than showUiDistance away on x. The firing test
                // uses the full 3D distance, which is never smaller, so an item fires only once
                // per approach.
                if (Mathf.Abs(transform.position.x - sItem[i].item.transform.position.x) > showUiDistance)
                {
                    sItem[i].canShowUI = true;
                }
                // should as signed only once [0]
                if (sItem[i].canShowUI && Vector3.Distance(transform.position, sItem[i].item.transform.position) < showUiDistance)
                {
                    // Items on the positive-z half of the road trigger "show" and the rest trigger
                    // "down".
                    if (sItem[i].item.transform.position.z > 0)
                    {
                        lastAnimator.SetTrigger("show");
                    }
                    else
                    {
                        lastAnimator.SetTrigger("down");
                    }
                    sItem[i].canShowUI = false;


                    Vector2 ViewportPosition = (Vector2)gameManager.sceneCamera.WorldToViewportPoint(sItem[i].item.transform.position);

                    // Converts the item's viewport y to a canvas offset from the centre, with x
                    // fixed at -57. Example: viewport y 0.75 on an 800-high canvas gives 600 - 400
                    // = 200.
                    Vector2 WorldObject_ScreenPosition = new Vector2(-57, ((ViewportPosition.y * CanvasRect.sizeDelta.y) - (CanvasRect.sizeDelta.y * 0.5f)));
                    uiAnimator.GetComponent<RectTransform>().anchoredPosition = WorldObject_ScreenPosition;
                    uiAnimatorMirror.GetComponent<RectTransform>().anchoredPosition = WorldObject_ScreenPosition;
                }
            }
        }
    }


    void FindStreetItem(List<StreetItems> sItem, string sTag)
    {
        // Appends without clearing, so each call adds every object that currently has the tag.
        GameObject[] tempItems = GameObject.FindGameObjectsWithTag(sTag);
        foreach (GameObject t in tempItems)
        {
            sItem.Add(new StreetItems());
            sItem[sItem.Count - 1].item = t;
            sItem[sItem.Count - 1].canShowUI = true;
        }
    }


 



    // restart
    public void ButtonRestart()
    {
        // Same reload as RestartGame.
        Application.LoadLevel(Application.loadedLevel);
    }

    // return to Home of game
    public void ButtonExit()
    {
        // Loads Home directly, unlike GoHome, which goes through the Loading scene.
        Application.LoadLevel("Home");
    }
    // sounds -------
    void Sound_EngineIdle()
    {
        // Stays silent until the engine has first been started with TouchGas.
        if (firstTimeEngineStart)
            return;
        carsounds.engine_Idle.Play();
    }
    void Sound_TakeOff()
    {
        carsounds.takeOff.Play();
    }
    void Sound_Brake()
    {
        // Plays the brake and idle sounds and stops the driving loop, but only after the first
        // engine start.
        if (firstTimeEngineStart)
            return;
        carsounds.break_sound.Play();
        carsounds.engine_Idle.Play();
        carsounds.engine_sound.Stop();

    }
    void Sound_HandBrake()
    {

        carsounds.handBreak.Play();

    }
    void Sound_Nitro()
    {
        carsounds.nitro.Play();
    }
    void Sound_Shift(){
		carsounds.shift.Play ();
	}
	void MuteCarSounds(){
		// Only the take-off and driving-loop sounds stop; idle keeps playing if it was on.
		carsounds.takeOff.Stop ();
		carsounds.engine_sound.Stop ();
	}
    void Sound_EngineLoop()
    {
        // Swaps the idle sound for the driving loop.
        carsounds.engine_Idle.Stop();
        carsounds.engine_sound.Play();
    }
	void Awake(){
        // In the editor the car is placed at spawnPoint before Start runs.
        if (Application.isEditor)
        {
            transform.position = spawnPoint.position;
        }
    }
    // Use this for initialization
    void Start () {
		// Prepares the UI and finds the street items. It also unparents two effects and sets
		// carInput to Stop, so the car waits for TouchGas.
		fader.SetTrigger ("show");
        Sound_Nitro();
        stuntUi.carHealtFiller.fillAmount = carHealth / 100;
        ShowNitroButton();
        stuntUi.tutorialPanel.SetActive(false);
        stuntUi.successPanel.SetActive(false);
        stuntUi.startPanel.SetActive(true);
        stuntUi.ingameUIPanel.SetActive(false);
        // "End" objects feed the stop icon list and "Grip" objects the danger list.
        FindStreetItem(nitroStreetItems, "Nitro");
        FindStreetItem(bombStreetItems, "Bomb");
        FindStreetItem(stopStreetItems, "End");
        FindStreetItem(dangerStreetItems, "Grip");
        FindStreetItem(wallStreetItems, "Head");
        FindStreetItem(wallReverseStreetItems, "MyHead");

        DetailsGraphic = GameObject.FindGameObjectsWithTag("Details");
        QualitySettings.shadowDistance = 30;

            // show hide
            foreach (GameObject uiElement in uiElements)
            {
                uiElement.SetActive(false);
            }


        m_WheelMeshLocalRotations = new Quaternion[4];
        // Reads exactly four wheel meshes.
        for (int i = 0; i < 4; i++)
        {
            m_WheelMeshLocalRotations[i] = m_WheelMeshes[i].transform.localRotation;
        }

        destination = SteerDestination.Forward;
        // Update and FixedUpdate dereference rigidBody, which is assigned only here.
        rigidBody = GetComponent<Rigidbody>();
        canControlCar = true;
        afterCrashTimer = 0;
        carInput = CarInput.Stop;
        carShotDown = false;
        // Unparented, the nitro-torch and explosion effects stay where they are placed instead of
        // moving with the car.
        effects[3].transform.parent = null;
        effects[4].transform.parent = null;
        stuntUi.chronometer.fillAmount = 1;
        stuntUi.countDownText.text = 0 + string.Empty;
        stuntUi.coinFiller.fillAmount = 0;
        DebugingInfo();
        ChangeGraphicDetail();

    }

    void ChangeGraphicDetail()
    {
        // Details stay on only when the saved string is exactly "true"; any other or missing value
        // turns them off and disables shadows.
        bool showDetails = ObscuredPrefs.GetString("ShowDetails") == "true";
        foreach (GameObject g in DetailsGraphic)
        {
            g.SetActive(showDetails);
        }
        if (showDetails)
        {
            mainLight.shadows = LightShadows.Hard;

        }
        else
        {
            mainLight.shadows = LightShadows.None;
        }
    }

    // Update is called once per frame
    void Update(){

        // While paused, the car is pinned and nothing else in the frame runs.
        if (rigidBody.isKinematic)
        {
            StopMyPose();
            return;
        }
        if (waitingText.activeSelf)
        {
            waitingText.SetActive(false);
        }

        // Nitro, bomb, stop and grip icons show for either facing. The two wall lists are one-way
        // and show for opposite facings.
        ShowNitroUi(nitroStreetItems, trafficIcons.gasIcon, trafficIconsMirror.gasIcon,false,true);
        ShowNitroUi(bombStreetItems, trafficIcons.BombIcon, trafficIconsMirror.BombIcon, false, true);
        ShowNitroUi(stopStreetItems, trafficIcons.stopIcon, trafficIconsMirror.stopIcon, false, true);
        ShowNitroUi(dangerStreetItems, trafficIcons.dangerIcon, trafficIconsMirror.dangerIcon, false, true);
        ShowNitroUi(wallStreetItems, trafficIcons.wallIcon, trafficIconsMirror.wallIcon,true, false);
        ShowNitroUi(wallReverseStreetItems, trafficIcons.wallIcon, trafficIconsMirror.wallIcon,true, true);

        
        if (!gameOver)
        {
            // Called every frame until the level ends.
            gameManager.GameQuest(false);
        }

        // Editor keyboard test: positive Vertical calls TouchUp and negative calls TouchDown.
        // keyboardMode skips the CanNotTouch check in both, and R reloads the scene.
        if (Application.isEditor)
        {

            bool keyboardSpeedControl = false;
            if (Input.GetAxis("Vertical") != 0)
                keyboardSpeedControl = true;


            if (keyboardSpeedControl)
            {
                if (Input.GetAxis("Vertical") > 0)
                    TouchUp(true);
               

                if (Input.GetAxis("Vertical") < 0)
                    TouchDown(true);

            }



            if (Input.GetKeyDown(KeyCode.R))
            {
                Application.LoadLevel(Application.loadedLevel);
            }
        }
        

        // The countdown runs only after the first engine start and before any end state.
        if (!carShotDown && !stopAtEnd && !gameOver && !firstTimeEngineStart)
        {
            

            // One tick per secTime. From 100, the 101st tick makes levelTimer negative; it is
            // clamped to 0 and GameOver follows a second later, about 100 s after the first gas.
            if (Time.timeSinceLevelLoad > totTime)
            {
                levelTimer--;
                totTime = Time.timeSinceLevelLoad + secTime;
            }

            if (levelTimer < 0)
            {
                levelTimer = 0;
                gameOver = true;
            
                Invoke("GameOver", 1); // out of time
            }
            stuntUi.chronometer.fillAmount = (float)levelTimer / 100;
            int lastCountDown = countDown;
            countDown = 100 - levelTimer;
            // In the last ten seconds (countDown above 90), each new second triggers the
            // chronometer animation, a red tint and a click.
            if (countDown > 90 && lastCountDown != countDown)
            {
                stuntUi.chronometerAnimator.SetTrigger("show");
                stuntUi.chronometer.color = new Color(0.7f, 0.0f, 0.0f, 0.6f);
                stuntUi.countDownText.color = new Color(0.7f, 0.0f, 0.0f, 1.0f);
                Sound.Play(SoundsKinds.Click);
            }

            stuntUi.countDownText.text = countDown + string.Empty;
            // At zero the count text is replaced with the converted string.
            if (levelTimer == 0)
                stuntUi.countDownText.text = Fa.faConvert("تمام");


        }




        speed = GetSpeed();


        Speedometer();
        // Once the level is over the driving sounds are muted every frame, and the rest of Update
        // is skipped.
        if (gameOver ||carShotDown || stopAtEnd)
        {
            MuteCarSounds();
            return;
        }

		// Restarts the driving loop when the car is moving fast enough in Go or None and the loop
		// has stopped.
		if (speed * speedKmFaktor > minimumSpeedToSteer) {
			
			if (carInput == CarInput.Go || carInput == CarInput.None) {

				if (!carsounds.engine_sound.isPlaying) {
					Sound_EngineLoop ();
				}
			}
		}





        // Below 10 on the km scale while braking, the driving loop is silenced.
        if (speed * speedKmFaktor < 10 && carInput == CarInput.Stop)
        {
            carsounds.engine_sound.Stop();
        }


        // After a collision, the engine loop waits for both the delay and enough speed before it
        // restarts.
        if (oneTimeEngineMute) {
			if(speed * speedKmFaktor > minimumSpeedToSteer)
			{
				if (Time.time > engineMuteDelayer) {
					oneTimeEngineMute = false;
					Sound_EngineLoop();
				}

			}
        }
      
    }
	 

    // speedometer
    float speedKm = 0;
    void Speedometer()
    {
        // A lerp factor of deltaTime makes the needle slow. At 60 fps it closes about 1.7% of the
        // gap each frame.
        speedKm = Mathf.Lerp(speedKm, speed * speedKmFaktor, Time.deltaTime * 1);
        stuntUi.speedometer.SetFloat("speed", speedKm);
        if (speedKm > topSpeed)
        {
            // The record holds the floored smoothed value. Example: speedKm 47.8 raises topSpeed
            // to 47.
            topSpeed = Mathf.FloorToInt(speedKm);
        }

        stuntUi.topSpeed.text = string.Empty + topSpeed;
       
    }

    float timer = 0;
    float oldposeX = 0;
    float ticktime = 0.1f;
    float movingdiff = 0;
    bool oneTimeBrake = true;

    /// <summary>
    /// Samples the x displacement every ticktime (0.1 s) and returns the previous value between
    /// samples, so speed changes in steps. Only x motion counts; steering on z does not.
    /// </summary>
    float GetSpeed()
    {
        float fspeed = speed;
        if (rigidBody.isKinematic)
        {
            return fspeed;
        }
        if (Time.time > timer)
        {
            timer = Time.time + ticktime;
            movingdiff = transform.position.x - oldposeX;
            fspeed = Mathf.Abs(movingdiff);
            oldposeX = transform.position.x;
        }

        // Above 30 on the km scale (fspeed above 1.2) a brake becomes countable. The next sample
        // below 0.05 (1.25 km) adds one to brakeCount and waits for another fast stretch.
        if (fspeed * speedKmFaktor > 30)
        {
            oneTimeBrake = false;
        }
        if (fspeed < 0.05f)
        {
            if (!oneTimeBrake)
            {
                brakeCount++;
                oneTimeBrake = true;
            }
        }

        return fspeed;
    }

    /// <summary>
    /// Snapshot written on every non-kinematic FixedUpdate, used by StopMyPose and Resume.
    /// </summary>
    Vector3 resumePose, resumeVel, resumeRotation;
    void AirControl()
    {
      
        // Pitches the car at 40 degrees per second from airInput. Go tilts one way and Stop the
        // other, with the signs mirrored for Left and Right. At a 0.02 s step that is 0.8 degrees
        // per step.
        Vector3 euler = transform.eulerAngles;
        if (!oneTimeinAir)
        {
            oneTimeinAir = true;
            MuteCarSounds();
            Sound_EngineIdle();
        }
        int rotationPower = 0;
        if (carDirection == CarDirection.Right)
        {
            if (airInput == CarInput.Go)
                rotationPower = -1;
            if (airInput == CarInput.Stop)
                rotationPower = 1;
        }else
        {
            if (airInput == CarInput.Go)
                rotationPower = 1;
            if (airInput == CarInput.Stop)
                rotationPower = -1;
        }
        rotationPower = Mathf.Clamp(rotationPower, -1, 1);
         euler.x = euler.x + Time.deltaTime * 40 * rotationPower;
        transform.eulerAngles = euler;
    }
    void StopMyPose()
    {
        // Forces the car back onto the saved pose and puts the body to sleep each frame while
        // paused.
        transform.position = resumePose;
        transform.eulerAngles = resumeRotation;
        rigidBody.Sleep();
    }

    void FixedUpdate()
    {

        // Order each step: save the resume state, ground check and air control, grip transitions,
        // end-state check, steering on the ground, drive or freeze, wheel visuals, road clamp,
        // camera.
        if (rigidBody.isKinematic)
        {
            StopMyPose();
            return;
        }
        resumeVel = rigidBody.velocity;
        resumePose = transform.position;
        resumeRotation = transform.eulerAngles;
        DebugingInfo();
        

        maskKeeper.position = transform.position;
        maskKeeper.rotation = transform.rotation;

        // The distance from the road centre line on z. Beyond 0.3, FixRotation zeroes the roll.
        float heightToFixNeededAngle = Mathf.Abs(transform.position.z);
        bool rolling = heightToFixNeededAngle >0.3f;


		// Check on Ground HERE!

		onGround = Grounded();

        if (!onGround)
        {

            AirControl();


        }
        else
        {
            // On landing in Go, the driving loop that AirControl muted comes back.
            if (oneTimeinAir)
            {
                oneTimeinAir = false;
                if (carInput == CarInput.Go)
                {
                    Sound_EngineLoop();
                }
            }
        }




        // Grip overrides every state except Turn while gripTimer is positive, and hands back to Go
        // once it goes below 0.
        if (gripTimer > 0 && carInput != CarInput.Turn)
        {
            carInput = CarInput.Grip;
        }
        if (carInput == CarInput.Grip && gripTimer < 0)
        {
            carInput = CarInput.Go;
        }
  
        // Runs before Move, so the same step that sets an end state already uses CoolDownCar.
        CrashTester();

        if (canControlCar && onGround)
        {
            Steer();
			FixRotation (rolling);
        }


        if (canControlCar)
        {
            Move();
        }
        else
        {
            CoolDownCar();
        }


        WheelsVisual();

        RoadLimits();

        CamPoser();

    }

    void CrashTester()
    {
        if (carShotDown || stopAtEnd || gameOver)
        {
            // Control is never given back within the level.
            canControlCar = false;
        }
    }

    void AddDownForce()
    {
        for (int w = 0; w < 4; w++)
        {
            m_WheelColliders[w].attachedRigidbody.AddForce
                (-transform.up * m_Downforce *
                m_WheelColliders[w].attachedRigidbody.velocity.magnitude);
        }
    }
    /// <summary>
    /// Reports whether the car sits on a side of the road whose side probe is masked or whose lower
    /// probe is not masked. Which z half counts as left or right flips with the facing.
    /// ChangeDirection, Steer and the touch handlers refuse to steer while it returns true.
    /// </summary>
    bool RoadMasked()
    {
        bool carMissed = false;
        switch (carDirection)
        {
            // Facing Left (+x), the left side is at negative z.
            case CarDirection.Left://+++
                if (sidecollider.left.masked || !sidecollider.downLeft.masked)
                {
                     if (transform.position.z < 0)
                     {
                         carMissed = true;
                     }
                }
                if (sidecollider.right.masked || !sidecollider.downRight.masked)
                {
                    if (transform.position.z > 0)
                    {
                         carMissed = true;
                    }
                }
                break;
            // Facing Right (-x), the sides swap: the left side is at positive z.
            case CarDirection.Right:// ---
                if (sidecollider.left.masked || !sidecollider.downLeft.masked)
                {
                    if (transform.position.z > 0)
                    {
                        carMissed = true;
                    }
                }
                if (sidecollider.right.masked || !sidecollider.downRight.masked)
                {
                    if (transform.position.z < 0)
                    {
                        carMissed = true;
                    }
                }

                break;
        }

        return carMissed;
    }
    void DebugingInfo()
    {

        // Shows the first state that applies: shot down, then done, then game over, otherwise the
        // current carInput name.
        if (!Debugger.enabled)
            Debugger.enabled = true;
        if (carShotDown)
        {
            Debugger.text = "Game Over!";
        }
        else
        if (stopAtEnd)
        {
            Debugger.text = "Done!";
        }

           
        else if(gameOver)
        {
            Debugger.text = "Game over!";
        }
        else
        {
            Debugger.text = string.Empty + carInput;
        }
            
    }

	void WheelsVisual(){

        // Update visual wheels to reflect toe angle, and local position.
        for (int i = 0; i < 4; i++)
        {
            Quaternion quat;
            Vector3 position;

            // The visual wheels copy the collider poses, so they show suspension travel, steering
            // and spin without any extra work here.
            m_WheelColliders[i].GetWorldPose(out position, out quat);

            m_WheelMeshes[i].transform.position = position;
            m_WheelMeshes[i].transform.rotation = quat;

        }

    }

    // Road Limits!
    void RoadLimits()
    {
        // Pins the car to the road edge. Example: z -2.7 becomes -2.5, and a Down steer, which
        // pushes toward -z, is reset to Forward so it stops pushing into the limit.
        if (rigidBody.position.z < -roadWidth)
        {
            rigidBody.position = new Vector3(rigidBody.position.x, rigidBody.position.y, -roadWidth);
            if (destination == SteerDestination.Down)
            {
                destination = SteerDestination.Forward;
            }
        }
        if (rigidBody.position.z > roadWidth)
        {
            rigidBody.position = new Vector3(rigidBody.position.x, rigidBody.position.y, roadWidth);
            if (destination == SteerDestination.Up)
            {
                destination = SteerDestination.Forward;
            }
        }
    }

    void Steer()
    {
        if (RoadMasked())
        {
        
            return;
        }
        int onlyOnMove = 1;
        // Below 0.3 per sample the slide force is zeroed, so a nearly stopped car cannot slide
        // sideways.
        if (speed < 0.3f)
        {
            onlyOnMove = 0;
        }
        switch (destination)
        {
            case SteerDestination.Down:
               
                // Down pushes toward -z. Example: speed 0.5 with the default power gives a force
                // of 2000.
                rigidBody.AddForce(Vector3.forward * -(steerSlidePower * speed * onlyOnMove));
                

                break;
            case SteerDestination.Forward:
                // Forward does not push; it cancels any sideways velocity each step, holding the
                // current lane.
                rigidBody.velocity = new Vector3(rigidBody.velocity.x, rigidBody.velocity.y, 0);
                break;
            case SteerDestination.Up:
                

                rigidBody.AddForce(Vector3.forward * (steerSlidePower * speed * onlyOnMove));
                break;
        }

    }


	bool Grounded(){
        WheelHit hit;
		// The car counts as on the ground if any one of the four wheels has a ground hit.
		return
			m_WheelColliders [0].GetGroundHit(out hit) ||
			m_WheelColliders [1].GetGroundHit(out hit) ||
			m_WheelColliders [2].GetGroundHit(out hit) ||
			m_WheelColliders [3].GetGroundHit(out hit);
	}

	private void FixRotation(bool rolling){

        // Leaves the rotation free during a turn so Move can swing the yaw.
        if (carInput == CarInput.Turn)
            return;

        Vector3 transformedEulerAngles = transform.eulerAngles;
        if (rolling)
        {
            transformedEulerAngles.z = 0;
        }
        if (onGround)
        {
            if (carDirection == CarDirection.Left)
            {
                // On the ground the yaw is snapped to the facing, which cancels any drift from
                // collisions.
                transformedEulerAngles.y = 90;
            }
            else
            {
                transformedEulerAngles.y = 270;
            }
        }
        transform.eulerAngles = transformedEulerAngles;

    }

  
    // +++++
    void Move()
    {

		
		// accel is a field. For states without a case here, such as None, it keeps its last value
		// while the brake is released.
		float currentBreakPower = 0;
		switch (carInput) {
		case CarInput.Stop:
			accel = 0;
			currentBreakPower = maxBreakPower;
			break;
		case CarInput.Go:
			accel = go_Gas;
			break;
		case CarInput.TopGear:
			accel = topGear_Gas;
			break;
		case CarInput.Turn:
			accel = turn_Gas;
            int turnspeed = 5;

            // Facing Right (yaw 270) turns by -5 degrees per step until the yaw is 90 or less.
            // Facing Left turns by +5 until 270 or more, so a half turn takes 36 steps.
            if (carDirection == CarDirection.Right)// looking to right now
            {
                
                if (transform.eulerAngles.y <= 90)
                {
                    EndTurn();
                   
                }

                turnspeed = -5;
                
            }
            if (carDirection == CarDirection.Left)
            {

                if (transform.eulerAngles.y >= 270)
                {
                    EndTurn();

                }
                turnspeed = 5;

            }
            transform.Rotate(Vector3.up * turnspeed);

				break;
		case CarInput.TakeOff:
			accel = takeOff_Gas;
			// TouchGas sets the timer to 1. Counting down by the physics step, TakeOff lasts about
			// one second before switching to Go.
			takeoffTimer -= Time.deltaTime;
			if(takeoffTimer < 0)
			{
				takeoffTimer = 0;
				carInput = CarInput.Go;

			}
			
			break;
		case CarInput.Grip:
			// Grip drives the wheels backwards at -400 torque while braking at about 667, slowing
			// the car hard.
			accel = -1;
			currentBreakPower = maxBreakPower/1.5f;
			gripTimer -= Time.deltaTime*2;
			break;
		}
		
		// tour 
		thrustTorque = maxMotorTorque * accel;

		// Every wheel gets the same torque and brake each step.
		for (int w = 0; w < 4; w++) {
			m_WheelColliders[w].motorTorque = thrustTorque;
		}

		for (int b = 0; b < 4; b++) {
			m_WheelColliders[b].brakeTorque = currentBreakPower; 
		}

	}
	float takeoffTimer = 0;
	void CoolDownCar(){
		for (int b = 0; b < 4; b++) {
			// Called each step once control is lost: full brakes, and the velocity zeroed, so the
			// car is held still where it ended.
			m_WheelColliders[b].brakeTorque = maxBreakPower; 

		}
		rigidBody.velocity = Vector3.zero;
		rigidBody.angularVelocity = Vector3.zero;
	}

	bool CanNotTouch(){
		bool ret = false;
		// Touch input counts only while the primary mouse button or touch is held at the moment of
		// the UI call, and only on the ground outside a turn and end states.
		if (!Input.GetMouseButton (0) || gameOver || stopAtEnd || carShotDown || carInput == CarInput.Turn || onGround == false) {
			ret = true;
		}
		return ret;
	}
	bool CanNotTouchKeyboarMode() {
        bool ret = false;
        if (gameOver || stopAtEnd || carShotDown || carInput == CarInput.Turn || onGround == false)
        {
            ret = true;
        }
        return ret;
    }


	public void TouchDown(bool keyboardMode){
		
		// airInput is set before the guard so air pitch responds even though ground steering is
		// refused in the air.
		airInput = CarInput.Go;
		
		if (!keyboardMode)
		if (CanNotTouch ())
			return;

		// Steering toward -z is refused when the car has no road on its side.
		if (!RoadMasked ()) {
			destination = SteerDestination.Down;
		}

        if (speed * speedKmFaktor > minimumSpeedToSteer)
        {
            Sound_Shift();
        }
	}

	// on drag end
	public void TouchUp(bool keyboardMode){
		
		// Mirrors TouchDown: Stop pitches the car the other way in the air, and the steer goes
		// toward +z.
		airInput = CarInput.Stop;
		if(!keyboardMode)
		if (CanNotTouch ())
			return;
		if (!RoadMasked ()) {
			destination = SteerDestination.Up;
		}

        if (speed * speedKmFaktor >  minimumSpeedToSteer)
        {
            Sound_Shift();
        }
			
	}
	public void TouchGas(){

		// From Stop, gas starts a one-second TakeOff. The first start also unlocks the level timer
		// and the engine sounds. From any other accepted state it switches straight to Go, which
		// ends a Grip early.
		airInput = CarInput.Go;
		if (CanNotTouch ())
			return;

		if (carInput == CarInput.Stop) {
			carInput = CarInput.TakeOff;
            Sound_TakeOff();
            if (firstTimeEngineStart)
            {
                firstTimeEngineStart = false;
                stuntUi.stargGasGuide.SetActive(false);
                Sound_EngineLoop();
                
            }

			takeoffTimer = 1;
        }
		else {
			carInput = CarInput.Go;
        }
		

	}

    public void TouchBrake()
    {
        // airInput is set before the guard. On the ground the car changes to Stop, which Move
        // turns into full brake torque.
        airInput = CarInput.Stop;
        if (CanNotTouch())
            return;
        carInput = CarInput.Stop;
        effects[6].Play();
        Sound_Brake();
    }

    /// <summary>
    /// Smoothed camera x used when forceCameraPoseMode is on.
    /// </summary>
    private float carXTurnCamera;
    private void CamPoser()
    {

        // Runs from FixedUpdate, so Time.deltaTime here is the physics step. The look-ahead point
        // eases toward |speed * camPanner| in front of the car.
        camPanSmoothTimer = Mathf.Lerp(camPanSmoothTimer, Mathf.Abs(speed * camPanner), Time.deltaTime);
        carForward.position = transform.position + transform.forward * camPanSmoothTimer;
        // change this value according to camera height
        Vector3 camHolderTarget = new Vector3(carForward.position.x, transform.position.y + 0.37f, camHolder_car.position.z);
        camHolder_car.position = Vector3.Lerp(camHolder_car.position, camHolderTarget, Time.deltaTime * cameraSmooth);

        if (forceCameraPoseMode)
        {

            if (carDirection == CarDirection.Left)
            {
                camHolderTarget.x = transform.position.x - forceXCamera;
            }
            else
            {
                camHolderTarget.x = transform.position.x + forceXCamera;
            }
            // During a turn or after the level ends, the camera recentres on the car instead of
            // leading it.
            if (carInput == CarInput.Turn || carShotDown || stopAtEnd || gameOver)
            {
                camHolderTarget.x = transform.position.x;
            }
            carXTurnCamera = Mathf.Lerp(carXTurnCamera, camHolderTarget.x, Time.deltaTime * 5);


            // In forced mode the smoothed x replaces the x from the lerp above, while y and z keep
            // the target values.
            camHolder_car.position = new Vector3(carXTurnCamera, camHolderTarget.y, camHolderTarget.z); 
        }
    }

}
