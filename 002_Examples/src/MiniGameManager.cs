/*
 * Drives a hint menu over a paused mini game and lets stored balances pay for hints. The money and
 * movie counts live in ObscuredPrefs, are redrawn every frame, and either one can pay for UseHint.
 * NextLevel records a star for the current film part and sends the game to the loading scene.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class MiniGameManager : MonoBehaviour
{
    public FaceRecognazation miniGame;
    public GameObject hintIcon;
    public GameObject videoAds;
    public Animator hintMenu;
    public Text moneyText;

    public Text movieText;

    public void ShowVideoAds()
    {
        ShopSystem.tapsellerStatic.ShowVideo();
        videoAds.SetActive(false);
    }
    public void OpenShop()
    {
        ShopSystem.ShowShop(true);
    }

	/// <summary>
	/// Showing the menu pauses the game and hides the hint icon, while hiding it resumes the game;
	/// the video button is visible only while the menu is.
	/// </summary>
	public void ShowHintMenu(bool show)
	{
		hintMenu.SetBool("show",show);
		hintIcon.SetActive(!show);
		if (show) miniGame.Pause(); else miniGame.Resume();
		videoAds.SetActive(show);
	}
	/// <summary>
	/// A hint costs 50: with 120 stored, the hint is used and 70 is saved; below 50 nothing
	/// happens.
	/// </summary>
	public void Use_Money(){
		ObscuredInt money = ObscuredPrefs.GetInt("money");
		if (money >= 50) {
			UseHint();
			money -= 50;
			print("money " + money);
			ObscuredPrefs.SetInt("money", money);
		}
	}
	/// <summary>
	/// Each hint spends one stored movie; at zero or below nothing happens.
	/// </summary>
	public void Use_MOVIE(){
		ObscuredInt mov = ObscuredPrefs.GetInt("movie");
		if (mov < 1) {
			return;
		}
		if (mov > 0) {
			UseHint();
			mov--;
			ObscuredPrefs.SetInt("movie", mov);
		}
	}
    void Update()
    {
		ObscuredInt money=ObscuredPrefs.GetInt("money");
		moneyText.text = money+"";
		ObscuredInt mov=ObscuredPrefs.GetInt("movie");
		movieText.text = mov+"";

    }
    public void UseHint()
    {
		miniGame.UseHelp();
		miniGame.Resume();
		hintMenu.SetBool("show",false);
		hintIcon.SetActive(false);
	}

    /// <summary>
    /// Stores 1 star on success or 0 otherwise under the key for the current part, e.g.
    /// filmPartStars3, then advances the part to 4.
    /// </summary>
    public void NextLevel(bool success)
    {
       
		ObscuredInt curFilm = ObscuredPrefs.GetInt ("currentFilmPart");
		string filmPartStars="filmPartStars"+curFilm;
		ObscuredInt yourStar = 0;
		if (success)
			yourStar = 1;
		ObscuredPrefs.SetInt (filmPartStars, yourStar);

		ObscuredPrefs.SetInt ("currentFilmPart", curFilm+1);
		ObscuredPrefs.SetString("targetLevel","Home");
		Application.LoadLevel("Loading");
    }

    public static void SaveCoins(int coins)
    {
        ObscuredInt money=ObscuredPrefs.GetInt("money");

        money+=coins;
        ObscuredPrefs.SetInt("money", money);
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
