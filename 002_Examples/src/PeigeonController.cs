/*
 * Runs a pigeon flying minigame. Start restores saved lives, picks which coins and hearts are
 * visible, holds the body kinematic and shows the intro page. After StartIntro, FixedUpdate first
 * drives the intro climb, then hands over to physics and Fly, which turns left or right input into
 * force and torque. Pickups raise the score or lives, and the first solid collision saves the
 * reduced life count and shows the result page. Restart reloads the scene, while End banks the
 * score into money and leaves through the Loading scene.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PeigeonController : MonoBehaviour {
    
    public Audios sound = new Audios();
    public List<int> rands = new List<int>();
    public List<AllCoins> allCoins = new List<AllCoins>();

    public Animator coinEffect;
    public Animator heartEffect;

    Rigidbody2D bird;

    public Vector2 frontForce = new Vector2(5, 10);
    Vector2 backForce = new Vector2(-5, 10);
    public float rotationForce = 50;

    public float rotationForceMultiplyer = 10;

    float currentRotationForce = 50;


    public float timer = 0;
    public float maxReverseTime = 0.5f;

    bool firstTime_Right_Pressed;
    bool firstTime_Left_Pressed;

    public GameObject pigeonImageObj;
    public Animator pigeonAnimator;
    public ParticleSystem explode;

    bool gameOver = false;

    ObscuredInt score;
    ObscuredInt life;

    public Text score_Text;
    public Text life_Text;

    public GameObject resultPage;
    public GameObject restartButton;
    public GameObject introPage;
    public GameObject canvasObj;
    public GameObject backObj;

    bool gameStarted = false;
    bool introMode = true;

    public GameObject[] hearts;
    public GameObject continueText;
    public GameObject repeatText;
    public GameObject ingameHearts;
    public GameObject ingameScores;

    public ActivityData activitiesPigeon;
    public Text resultScoreText;

    public GameObject[] heartObjects;
    /// <summary>
    /// Shows at most one heart pickup, then hides ten random coins in each zone.
    /// </summary>
    void RandomCoins ()
    {
        ObscuredInt homanyHeart = ObscuredPrefs.GetInt("homanyHeartPigeon");

        // Integer Random.Range excludes 4, so rnd is 0 to 3. A roll of 3 matches no heart and
        // leaves all three hidden, one time in four.
        var rnd = Random.Range(0, 4);

        for (int x = 0; x < 3; x++)
        {
            heartObjects[x].SetActive(x == rnd);

            // After any heart pickup the saved flag hides every heart, and this class never clears
            // it.
            if (homanyHeart > 0)
                heartObjects[x].SetActive(false);
        }

        for (int i = 0; i < allCoins.Count; i++)
        {
            // Adding and then indexing only lines up while the list is empty, which the Clear at
            // the end of each zone keeps. The result is the indices 0 to 14.
            for (int ii = 0; ii < 15; ii++)
            {
                rands.Add(0);
                rands[ii] = ii;
            }

            // Picks without replacement, so ten distinct coins among indices 0 to 14 are hidden.
            // Each zone needs at least fifteen coins.
            for (int j = 0; j < 10; j++)
            {
                var pick = Random.Range(0, rands.Count);
                allCoins[i].zone_coins[rands[pick]].SetActive(false);
                rands.RemoveAt(pick);
            }

            rands.Clear();
        }
    }
    // Use this for initialization
    void Start () {
        activitiesPigeon.Load();

        canvasObj.SetActive(true);
        backObj.SetActive(true);

        life = ObscuredPrefs.GetInt("PigeonLife");

        currentRotationForce = rotationForce / rotationForceMultiplyer;

        // Mirrors frontForce, so (5, 10) gives (-5, 10) for the left push.
        backForce = new Vector2(-frontForce.x, frontForce.y);

        bird = GetComponent<Rigidbody2D>();

        resultPage.SetActive(false);

        ShowScore();

        ShowAndSaveLife();
        
        bird.isKinematic = true;
        introPage.SetActive(true);

        RandomCoins();
    }

    public void StartIntro()
    {
        introPage.SetActive(false);

        gameStarted = true;

        sound.start.Play();
    }
    void OnCollisionEnter2D(Collision2D Other)
    {
        // Only the first hit of a run plays the effects, takes a life and shows the result page.
        if (!gameOver)
        {
            pigeonImageObj.SetActive(false);
            // Making the body kinematic and zeroing both velocities freezes the pigeon where it
            // hit.
            bird.isKinematic = true;
            bird.velocity = Vector2.zero;
            bird.angularVelocity = 0;
            explode.Play();

            sound.fail.Play();
            sound.fly.Stop();

            gameOver = true;

            life--;

            ShowAndSaveLife();

            ShowResultPage();
        }
    }

    void ShowResultPage()
    {
        resultPage.SetActive(true);

        // Restart needs a life count of zero or more. A count of 1 before the crash leaves 0 and
        // offers a restart, while 0 leaves -1 and shows the continue text instead.
        restartButton.SetActive(life > -1);

        continueText.SetActive(life < 0);
        repeatText.SetActive(life > -1);

        resultScoreText.text = score.ToString() + "+ ";

        ingameHearts.SetActive(false);
        ingameScores.SetActive(false);
    }

    public void Restart()
    {
        SceneManager.LoadScene("Pigeon");
    }

    public void End()
    {
        ObscuredInt money = ObscuredPrefs.GetInt("money");
        money = money + score;
        ObscuredPrefs.SetInt("money", money);

        // Clears the activity's present value and saves it before leaving.
        activitiesPigeon.present = 0;
        activitiesPigeon.Save();

        ObscuredPrefs.SetString("targetLevel", "Home");
        SceneManager.LoadScene("Loading");
    }
    void ShowAndSaveLife()
    {
        life_Text.text = life.ToString();

        // Saved on every change, so lives lost or gained persist even if End is never called.
        ObscuredPrefs.SetInt("PigeonLife", life);

        // Heart i shows while i is below life: 2 lives show hearts 0 and 1, and zero or less shows
        // none.
        for (int i = 0; i < 3; i++)
        {
            hearts[i].SetActive(i < life);
        }
    }

    /// <summary>
    /// Every trigger entered is destroyed afterwards, whatever its tag, so each pickup counts once.
    /// </summary>
    void OnTriggerEnter2D(Collider2D Other)
    {
        if (Other.tag == "Coin")
        {
            score++;

            ShowScore();

            sound.coin.Play();

            coinEffect.transform.position = Other.transform.position;
            coinEffect.SetTrigger("show");
        }

        if (Other.tag == "Head")
        {
            life++;

            ShowAndSaveLife();

            ObscuredPrefs.SetInt("homanyHeartPigeon", 1);

            sound.heart.Play();

            heartEffect.transform.position = Other.transform.position;
            heartEffect.SetTrigger("show");
        }

        Destroy(Other.gameObject);
    }

    void ShowScore()
    {
        score_Text.text = score.ToString() + "+ ";
    }

    /// <summary>
    /// Nothing runs before StartIntro. The intro then runs to its end, and Fly runs until the first
    /// collision.
    /// </summary>
    void FixedUpdate()
    {
        if (!gameStarted)
            return;

        if (introMode)
        {
            Intro();
            return;
        }

        if (!gameOver)
            Fly();
    }

    void Intro()
    {
        // Moves 5 units per second along the local down axis. The y check only passes when that
        // axis points up in the world, as it does when the pigeon is turned near 180 degrees.
        transform.Translate(Vector3.up * Time.deltaTime * -5);

        if (transform.position.y > 5)
            EndIntro();
    }

    void EndIntro()
    {
        bird.isKinematic = false;
        introMode = false;
    }

    /// <summary>
    /// Seconds without input, capped at 1; the flap animation stops once it reaches 0.9.
    /// </summary>
    float timerToGlyde = 0;

    void Fly()
    {
        Touches Touch_Pose = Touch_Input();

        if (Touch_Pose == Touches.Right)
        {
            // The first step of a right press clears any spin left over from the other direction.
            if (!firstTime_Right_Pressed)
            {
                bird.angularVelocity = 0;
            }

            firstTime_Right_Pressed = true;

            // Force and torque are added on every physics step while the press is held, giving
            // steady thrust rather than a single flap.
            bird.AddForce(frontForce);
            bird.AddTorque(-rotationForce);
            firstTime_Left_Pressed = false;
        }

        else if (Touch_Pose == Touches.Left)
        {
            if (!firstTime_Left_Pressed)
            {
                bird.angularVelocity = 0;
            }

            firstTime_Left_Pressed = true;

            bird.AddForce(backForce);
            bird.AddTorque(rotationForce);
            firstTime_Right_Pressed = false;
        }
        else
        {
            firstTime_Right_Pressed = false;

            firstTime_Left_Pressed = false;
        }

        var angle = transform.eulerAngles;

        // eulerAngles.z lies in 0 to 360, so this clamp keeps the tilt within 20 degrees of 180.
        angle.z = Mathf.Clamp(angle.z, 160f, 200f);

        transform.eulerAngles = angle;

        if (Touch_Pose == Touches.Null)
            timerToGlyde = Mathf.Clamp(timerToGlyde += Time.deltaTime, 0f, 1f);
        else
            timerToGlyde = 0;

        pigeonAnimator.SetBool("fly", timerToGlyde < 0.9f);

        // Restarts the flap sound on each new press: an arrow key in the editor, a mouse or touch
        // press on a device.
        if (Application.isEditor)
        {
            if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.LeftArrow))
            {
                sound.fly.Stop();
                sound.fly.Play();
            }
        }
        else
        {
            if (Input.GetMouseButtonDown(0))
            {
                sound.fly.Stop();
                sound.fly.Play();
            }
        }
    }

    Touches Touch_Input()
    {
        Touches Touch_Pose = Touches.Null;

        if (Application.isEditor)
        {
            if (Input.GetKey(KeyCode.RightArrow))
                Touch_Pose = Touches.Right;
            else if (Input.GetKey(KeyCode.LeftArrow))
                Touch_Pose = Touches.Left;
        }
        else
        {
            if (Input.GetMouseButton(0))
            {
                // Integer division: on a screen 1080 wide, x above 540 is Right and 540 or less is
                // Left. In the editor the right arrow wins when both arrows are held.
                if (Input.mousePosition.x > Screen.width / 2)
                {
                    Touch_Pose = Touches.Right;
                }
                else
                    Touch_Pose = Touches.Left;
            }
        }

        return Touch_Pose;
    }
}
