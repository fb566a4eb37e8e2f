/*
 * Keeps one object alive across scene loads that owns the shop, pause and game-over panels, the
 * sound and graphics toggles, and the coin and film counts stored in ObscuredPrefs. Awake copies
 * inspector references into static fields so static calls such as ShowPause, ShowShop and
 * ShowGameOver work from other scripts, which means Awake must run before those calls. Update
 * mirrors the stored counts into every listed text each frame and opens or closes the pause panel
 * on Escape. Purchase awards arrive as an Ok message and are credited through Add, behind a short
 * cooldown.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class ShopSystem : MonoBehaviour
{	
	[SpaceAttribute(7)]
	public QuestTexts pauseQuestText=new QuestTexts();
	public static QuestTexts pauseQuestText_static=new QuestTexts();
	
    public ShopAssets assets;
	public static ShopAssets assets_static;
	public Text pauseHint;
	public static Text pauseHint_static;
	public Text gameOverHint;
	public static Text gameOverHint_static;
	
	[SpaceAttribute(7)]
	public Text coins_added_text;
	public Text movies_added_text;	
	
	public Text addedCoinTxt;
	public Animator CoinAddedPage;
	public Text addedMovieTxt;
	public Animator MovieAddedPage;
	
	public float timeUntilNextPurchase;
	
	public Animator filmBurnedNotification;
	
	public bool test=false;
	
	/// <summary>
	/// Replaced in Awake by this object's own component; the static Sound method calls AudioToggle
	/// through it.
	/// </summary>
	static ShopSystem shop=new ShopSystem();
	static MainMenu menu=new MainMenu();
	
	public Text[] moneyCountTexts;
	public Text[] movieCountTexts;
	
	public Animator buttonSHopLeftDown;
	public Animator buttonSHop_Center_Down;
	public static Animator buttonSHopLeftDown_Static;
	public static Animator buttonSHop_Center_Down_Static;
	/// <summary>
	/// Remember whether each bottom shop button was last shown, so Show can bring it back after the
	/// shop panel closes.
	/// </summary>
	private static bool downLeftShopButtonOpened=false;
	private static bool down_Center_ShopButtonOpened=false;
	public Color	offColor=Color.gray;	
	
	public Image	soundBotton;
	public Sprite	muteSprites;
	public Sprite	playSprites;
	
	public GameObject[] videoAds;
	public static GameObject[] videoAdsStatic;
	
	public Image[] graphicDetailIcon; 
	public Text graphicText; 
	
	public Text soundText; 
	
	public Tapseller tapseller;
	public static Tapseller tapsellerStatic;
	
	public static bool pauseOpened=false;
    void Awake()
    {	
		ObscuredPrefs.SetInt("CanCalCulateHealing",1);
    	DontDestroyOnLoad(gameObject);
		
		// Passing false only reapplies the stored sound and graphics settings to the UI without
		// flipping them.
		AudioToggle(false);
		ToggleGraphicDetail(false);
		
		//-------------------->> filmparts Asset prefab activeness
		videoAdsStatic=videoAds;
		buttonSHopLeftDown_Static=buttonSHopLeftDown;
		buttonSHop_Center_Down_Static=buttonSHop_Center_Down;
		//-------------------->> filmparts Asset prefab activeness
		
		//-------------------->> tapsell video ads
		tapsellerStatic=tapseller;
		//-------------------->> tapsell video ads
		
		pauseQuestText_static=pauseQuestText;
		
		pauseHint_static=pauseHint;
		gameOverHint_static=gameOverHint;
		
		assets_static=assets;
		shop=gameObject.GetComponent<ShopSystem>();
    }
	
	void Start(){
		
		// A burn recorded on the previous run is cleared here, and its notification plays one
		// second after start.
		if(ObscuredPrefs.GetInt("FilmBurned")==1){
			ObscuredPrefs.SetInt("FilmBurned",0);
			Invoke("ShowburnedAnimation",1);
		}
		
		// Until firsttimePlay is stored as 1, each start flips the stored Mute flag once.
		if(ObscuredPrefs.GetInt("firsttimePlay")!=1){
			AudioToggle(true);			
		}
	    	
		// All three panels are activated before the scene switch; which one is visible is then
		// driven by each animator's show flag.
		assets.p_Shop.gameObject.SetActive(true);
        assets.p_Pause.gameObject.SetActive(true);
        assets.p_GameOver.gameObject.SetActive(true);
		
		// With test set, the menu scene is skipped and the CarStunt scene loads directly.
		if(!test){
			Application.LoadLevel("MainMenu");
		}else{
			Application.LoadLevel("CarStunt");
		}
		pauseOpened=false;
	}
	
	void Update(){
		
		// Read from prefs every frame, so a change to money or movie made anywhere appears on all
		// counter texts by the next frame.
		ObscuredInt money=ObscuredPrefs.GetInt("money");	
		foreach(Text txt in moneyCountTexts){
			txt.text=money+"";
		}
		
		ObscuredInt movie=ObscuredPrefs.GetInt("movie");	
		foreach(Text txt in movieCountTexts){
			txt.text=movie+"";
		}
		
		// Counts down the cooldown that Ok sets and stops at zero; 2 seconds after a credited
		// purchase, new awards are accepted again.
		timeUntilNextPurchase-=Time.deltaTime;
		if(timeUntilNextPurchase<0f){timeUntilNextPurchase=0f;}
		
		
		//;;;;;;;;;;;;;;;;;;;;;;;;;;;;;;;;;;
		// testing
		//;;;;;;;;;;;;;;;;;;;;;;;;;;;;;;;;;;
		if(Application.isEditor && Input.GetKeyDown(KeyCode.L)){
			ObscuredPrefs.SetInt("money",500);
			print("Add coin");
		}	
		if(Application.isEditor && Input.GetKeyDown(KeyCode.K))	{
			print("Clear coin");
			ObscuredPrefs.SetInt("money",0);
		}		
		if(Application.isEditor && Input.GetKeyDown(KeyCode.J))	{
			ObscuredPrefs.SetInt("movie",500);
			print("Add movie");
		}	
		if(Application.isEditor && Input.GetKeyDown(KeyCode.H))	{
			print("Clear movie");
			ObscuredPrefs.SetInt("movie",0);
		}
		
		// esc for open pause menu
		if(Input.GetKeyDown(KeyCode.Escape) && GameObject.FindGameObjectWithTag("Player"))
			{
				// The first Escape pauses the player's CarEngine when present and shows the pause
				// panel; the next one resumes and clears pauseOpened, which ShowPause(false)
				// itself leaves set.
				if(!pauseOpened){
					if(GameObject.FindGameObjectWithTag("Player").GetComponent<CarEngine>()){
						GameObject.FindGameObjectWithTag("Player").GetComponent<CarEngine>().Pause();
					}
					ShowPause(true);	
				}else{
					Resume();
					pauseOpened=false;
				}
				Debug.Log(pauseOpened);
			}
		
	}
	
	
	/// <summary>
	/// Stores the given menu so AudioToggle can refresh its sound button, then flips the mute
	/// setting through the instance captured in Awake.
	/// </summary>
	public static void Sound(MainMenu mainMenu){
		menu=mainMenu;
		shop.AudioToggle(true);
    }
	
	/// <summary>
	/// With changeIt true the stored Mute flag flips between 0 and 1 first; the flag is then reread
	/// and applied to the listener volume, the sound button's sprite and colour, and its label.
	/// </summary>
	public void AudioToggle(bool changeIt){
		bool mute=ObscuredPrefs.GetInt("Mute")==1;
		if(changeIt){
			if(mute){
				ObscuredPrefs.SetInt("Mute",0);
			}else{
				ObscuredPrefs.SetInt("Mute",1);
			}
		}
		
		mute=ObscuredPrefs.GetInt("Mute")==1;
		// if mute
		if(mute){
			AudioListener.volume=1f;
			soundBotton.sprite=playSprites;
			soundBotton.color=Color.white;
			soundText.text=Fa.faConvert("صدا پخش");
		}else{
			AudioListener.volume=0f;
			soundBotton.sprite=muteSprites;
			soundBotton.color=offColor;
			soundText.text=Fa.faConvert("صدا قطع");
		}
		menu.ShowSoundButton();
	}
	
	/// <summary>
	/// Works like AudioToggle but stores the flag as the text true or false under ShowDetails, so
	/// any other stored text counts as false. The Player, if one exists, gets ChangeGraphicDetail
	/// only after the new value is saved.
	/// </summary>
	public void ToggleGraphicDetail(bool changeIt){
		bool graphicDetails=ObscuredPrefs.GetString("ShowDetails")=="true";
		GameObject player=GameObject.FindGameObjectWithTag("Player");
		if(changeIt){
			graphicDetails=!graphicDetails;
		}
		
		// if show graphics
		if(graphicDetails){
			ObscuredPrefs.SetString("ShowDetails","true");
			graphicText.text=Fa.faConvert("گرافیک بالا");
			
			foreach(Image img in graphicDetailIcon){
				img.color=Color.white;
			}
			
		}else{
			ObscuredPrefs.SetString("ShowDetails","false");
			graphicText.text=Fa.faConvert("گرافیک پایین");
			
			foreach(Image img in graphicDetailIcon){
				img.color=offColor;
			}		
		}
		
		if(player){
			player.SendMessage("ChangeGraphicDetail");
		}
	}
	
	/// <summary>
	/// Only sends QuitGame to the Player; with no Player nothing happens.
	/// </summary>
	public void ExitGame(){
		GameObject player=GameObject.FindGameObjectWithTag("Player");
		if(player){
			player.SendMessage("QuitGame");	
		}
	}

	/// <summary>
	/// Mode Coin costs 50 coins and Film costs one film: 120 coins become 70, while 40 coins return
	/// early with no restart. Any other mode restarts at no cost, and nothing happens without a
	/// Player.
	/// </summary>
	public void RestartGame(string movieMode){
		GameObject player=GameObject.FindGameObjectWithTag("Player");	
		if(player){
			if(movieMode=="Coin")
				{
					ObscuredInt money=ObscuredPrefs.GetInt("money");
					if(money>=50){
						money-=50;
						print("money "+money);
						ObscuredPrefs.SetInt("money",money);
					}else{
						return;
					}
				}
				if(movieMode=="Film")
				{
					ObscuredInt movie=ObscuredPrefs.GetInt("movie");
					if(movie>=1){
						movie-=1;
						print("movie "+movie);
						ObscuredPrefs.SetInt("movie",movie);
					}else{
						return;
					}
				}
			
			// Both panels close before the Player is told to restart, and Resume then reapplies
			// the stored sound setting.
			ShowPause(false);
			ShowGameOver(false);
			
			player.SendMessage("PayToRestartGame");
			Resume();
		}
	}
	
	/// <summary>
	/// Also reactivates every video ad object, which Tapseller.ShowVideo deactivates before
	/// requesting a video.
	/// </summary>
	public static void ShowDownLeftShopButton(bool show){
		if(buttonSHopLeftDown_Static){
			buttonSHopLeftDown_Static.SetBool("show", show);			
		}
		downLeftShopButtonOpened=show;
		
		foreach(GameObject video in videoAdsStatic){
			video.SetActive(true);
		}
	}
	
	public static void ShowDown_Center_ShopButton(bool show){
		if(buttonSHop_Center_Down_Static){
			buttonSHop_Center_Down_Static.SetBool("show", show);			
		}
		down_Center_ShopButtonOpened=show;		
	}
	
	/// <summary>
	/// Leaving the run burns the current film part, closes both panels and sends the Player home
	/// through its Fighter or CarEngine, whichever it has.
	/// </summary>
	public void ExitToHome()
		{
		BurnCurrentFilm();
		ShowPause(false);
		ShowGameOver(false);
		
		GameObject player=GameObject.FindGameObjectWithTag("Player");	
		if(player){
		print(player.name);
			if(player.GetComponent<Fighter>()){
				player.GetComponent<Fighter>().GoHome();
			}
			if(player.GetComponent<CarEngine>()){
				player.GetComponent<CarEngine>().GoHome();
			}
		}
	}	
	
	/// <summary>
	/// Example: with currentFilmPart 3, filmPartStars3 is reset to 0 and currentFilmPart becomes 4,
	/// and the notification plays one second later.
	/// </summary>
	void BurnCurrentFilm()
		{
		Invoke("ShowburnedAnimation",1.0f);
		//film should be burned
		ObscuredInt currentFilmPart=ObscuredPrefs.GetInt("currentFilmPart");
		string filmPartStars="filmPartStars"+currentFilmPart;
		ObscuredPrefs.SetInt(filmPartStars,0);
		ObscuredPrefs.SetInt("currentFilmPart",currentFilmPart+1);
		}
	
	void ShowburnedAnimation()
		{
		filmBurnedNotification.SetTrigger("show");	
		}
	
	/// <summary>
	/// While the shop shows, game-over and pause effects are hidden and both bottom buttons slide
	/// away; on close, each button returns only if it was open before.
	/// </summary>
	public void Show(bool show)
		{
		assets.p_Shop.SetBool("show", show);
		foreach(GameObject obj in assets.GameOverEffects){
			obj.SetActive(!show);
		}
		foreach(GameObject obj in assets.PauseEffects){
			obj.SetActive(!show);
		}
		
		if(show){		
			if(buttonSHopLeftDown_Static){
				buttonSHopLeftDown_Static.SetBool("show", false);
			}
			if(buttonSHop_Center_Down){
				buttonSHop_Center_Down.SetBool("show", false);
			}
		}else{		
			if(downLeftShopButtonOpened && buttonSHopLeftDown_Static){
				buttonSHopLeftDown_Static.SetBool("show", true);
			}
			if(down_Center_ShopButtonOpened && buttonSHop_Center_Down){
				buttonSHop_Center_Down.SetBool("show", true);
			}
		}
	}
		
	/// <summary>
	/// Static variant for other scripts; it leaves the bottom buttons alone but reactivates the
	/// video ad objects.
	/// </summary>
	public static void ShowShop(bool show)
	{
		assets_static.p_Shop.SetBool("show", show);
		foreach(GameObject obj in assets_static.GameOverEffects){
			obj.SetActive(!show);
		}
		foreach(GameObject obj in assets_static.PauseEffects){
			obj.SetActive(!show);
		}
		foreach(GameObject vid in videoAdsStatic){
			vid.SetActive(true);
		}
	}
	
	/// <summary>
	/// AudioToggle(false) reapplies the stored volume after the pause panel hides.
	/// </summary>
	public void Resume()
		{
		ShowPause(false);
		AudioToggle(false);
	}
	
	/// <summary>
	/// Does nothing when there is no Player or when the Player has a MiniGameManager. Hiding sends
	/// Resume to the Player, which need not handle it, and showing sets pauseOpened.
	/// </summary>
	public static void ShowPause(bool show)
	{
		GameObject player=GameObject.FindGameObjectWithTag("Player");
		
		if(player && player.GetComponent<MiniGameManager>()!=null){
			return;
		}
		
		
		if(player){
			if(!show){
				player.SendMessage("Resume",SendMessageOptions.DontRequireReceiver);
			}
		}else{
			return;
		}
		
		if(show){
			pauseOpened=true;
		}
		
		assets_static.p_Pause.SetBool("show", show);
		foreach(GameObject obj in videoAdsStatic){
			obj.SetActive(true);
		}
	}
	
	public static void ShowGameOver(bool show)
	{
		assets_static.p_GameOver.SetBool("show", show);
		foreach(GameObject obj in videoAdsStatic){
			obj.SetActive(true);
		}
	}	
	
	void Ok(string award)
	{
		// The label reads OK even when the cooldown then rejects the award.
		addedCoinTxt.text="OK";
		
		// An award arriving within 2 seconds of a credited one is dropped, so a message repeated
		// inside that window adds nothing.
		if(timeUntilNextPurchase>0f){return;}
		timeUntilNextPurchase=2f;
		
		ObscuredInt money=0;
		ObscuredInt movie=0;
		// Maps store item ids to coins and films: coin3 gives 7000 coins and 60 films, coin1 gives
		// coins only, and an unknown id gives nothing yet still starts the cooldown.
		switch(award)
			{
			case "coin1":
			money=1000;
			break;
			
			case "coin2":
			money=2000;			
			movie=10;
			break;
			
			case "coin3":
			money=7000;
			movie=60;
			break;
			
			case "coin4":
			money=10000;
			movie=100;			
			break;
			
			case "coin5":
			money=12000;			
			movie=100;			
			break;
			}
		
		if(money>0)
			{
			Add(money,"money",coins_added_text);
			addedCoinTxt.text=money+"";
			CoinAddedPage.SetTrigger("show");
			}
		
		if(movie>0)
			{
			Add(movie,"movie",movies_added_text);
			addedMovieTxt.text=movie+"";
			MovieAddedPage.SetTrigger("show");
			}
	}
	
	/// <summary>
	/// Adds award to the count stored under id, shows the new total on textObj when one is given,
	/// then saves it; a zero award changes nothing.
	/// </summary>
	void Add(ObscuredInt award,string id,Text textObj)
	{
		if(award==0){return;}
		ObscuredInt result=ObscuredPrefs.GetInt(id);
		result+=award;
		

		if(textObj)
			{
			textObj.text=result+"";
			}
		ObscuredPrefs.SetInt(id,result);
	}
	
	/// <summary>
	/// Rewards a watched video with a fixed 50 coins and, unlike Ok, applies no cooldown.
	/// </summary>
	void AddCoinTapsel()
	{
		ObscuredInt award=50;
		
		ObscuredInt result=ObscuredPrefs.GetInt("money");
		
		result+=award;
		
		if(coins_added_text)
			{
			coins_added_text.text=result+"";
			}
		ObscuredPrefs.SetInt("money",result);
		
		addedCoinTxt.text=award+"";
		CoinAddedPage.GetComponent<Animator>().SetTrigger("show");		
	}
}
