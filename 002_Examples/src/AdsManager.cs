/*
 * Starts the game's ad services behind a loading screen and keeps static flags that say whether
 * skippable and non-skippable videos are on offer. Start, SoomlaInit, TapselInit and LoadTarget
 * run as a chain, each scheduled 0.5 s after the last with Invoke. Along the way the bar's x scale
 * grows from 0.1 to 0.4, 0.7 and 1, and then MainMenu is loaded. The video calls report through
 * callbacks that overwrite the shared availability and connection flags.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    
	public static ObscuredString status;
	
	/// <summary>
	/// Passed as the minimum award to every availability check and video request.
	/// </summary>
	static ObscuredInt MinimumAward=3;
	
	/// <summary>
	/// The availability check answers through a callback, so this returns what the latest answer
	/// set.
	/// </summary>
	public static bool GetTapselAvailableSkippable()
	{
		// Off Android no check is made and the last stored value is returned.
		if (Application.platform==RuntimePlatform.Android)
		{
			DeveloperInterface.getInstance().checkCtaAvailability(MinimumAward,DeveloperInterface.VideoPlay_TYPE_SKIPPABLE, 
			                                                      (bool connected,bool isAvailable)=>{
				TapselSkippableAvailable= isAvailable;
				TapselConnected=connected;
			});	
		}
		return TapselSkippableAvailable;
	}
	
	private static ObscuredBool con ;
	private static ObscuredBool tapsellAvailable ;

	public static bool TapselShow()
	{
		// shown is returned as soon as showNewVideo returns, so it reads true only if the callback
		// has already run by then.
		ObscuredBool shown=false;
        DeveloperInterface.getInstance().showNewVideo(MinimumAward, DeveloperInterface.VideoPlay_TYPE_SKIPPABLE, 
			                                               (bool connected, bool isAvailable, int award)=>{

				TapselSkippableAvailable= isAvailable;
                TapselConnected = connected;
                shown = true;
            });
        return shown;
	}

    public static bool TapselShowNonSkipable()
    {
        ObscuredBool shown = false;
        DeveloperInterface.getInstance().showNewVideo(MinimumAward, DeveloperInterface.VideoPlay_TYPE_NON_SKIPPABLE,
                                                       (bool connected, bool isAvailable, int award) => {
                                                           TapselNonSkippableAvailable = isAvailable;
                                                           TapselConnected = connected;
                                                           shown = true;
                                                       });
        return shown;
    }

	public static ObscuredInt aw;
	
	public static ObscuredBool TapselNonSkippableAvailable=false;
	public static ObscuredBool TapselSkippableAvailable=false;
	public static bool TapselConnected=false;
	
	
	void Awake ()
	{
		// Keeps this object alive across the MainMenu load that LoadTarget starts.
		DontDestroyOnLoad(gameObject);
    }
	
	void Start () 
	{
        ObscuredPrefs.SetInt("CanCalCulateHealing",1);
        rewardBase = true;
        bar.localScale = new Vector3(0.1f,1f,1f);
        Invoke("SoomlaInit",0.5f);
    }
    public RectTransform bar;
    public GameObject Soomla;
    void SoomlaInit()
    {
        Soomla.SetActive(true);
        bar.localScale = new Vector3(0.4f, 1f, 1f);
        Invoke("TapselInit", 0.5f);
    }
    void TapselInit()
    {
        // The bar only reaches 0.7 on Android; elsewhere it goes from 0.4 straight to 1 in
        // LoadTarget.
        if (Application.platform == RuntimePlatform.Android)
        {
            DeveloperInterface.getInstance().init("tapselldeveloperkey");
            // Both video kinds are checked right after init, so the flags get filled in without
            // waiting for GetTapselAvailableSkippable to be called.
            DeveloperInterface.getInstance().checkCtaAvailability(MinimumAward, DeveloperInterface.VideoPlay_TYPE_SKIPPABLE,
                   (bool connected, bool isAvailable) => {
                       TapselSkippableAvailable = isAvailable;
                       TapselConnected = connected;
                   });
            DeveloperInterface.getInstance().checkCtaAvailability(MinimumAward, DeveloperInterface.VideoPlay_TYPE_NON_SKIPPABLE,
                   (bool connected, bool isAvailable) =>
                   {
                       TapselNonSkippableAvailable = isAvailable;
                       TapselConnected = connected;
                   });
            bar.localScale = new Vector3(0.7f, 1f, 1f);
        }
        Invoke("LoadTarget", 0.5f);
    }
	void LoadTarget () 
	{
        bar.localScale = new Vector3(1f, 1f, 1f);
        // Clears the stored FirstTimeAds flag before leaving the loading scene.
        ObscuredPrefs.SetInt("FirstTimeAds", 0);
        Application.LoadLevel("MainMenu");
    }
    static ObscuredBool rewardBase = true;
}
