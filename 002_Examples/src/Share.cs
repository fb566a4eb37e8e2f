/*
 * Shares a screenshot with a fixed title and message. The button is hidden and the share assets
 * shown while the library's coroutine posts the image, and both are swapped back when the app
 * pauses mid-share.
 */
using UnityEngine;

public class Share : MonoBehaviour {
	
	private const string TITLE = "تصویری از بازی لوتی وار";
	private const string MESSAGE = "lootiwar";
	
	public GameObject shareButton;
	public GameObject shareAssets;
	bool sharingProccess = false;
	
	bool paused = false;

    public void shareScreenShot( )
    {
		sharingProccess = true;
		shareButton.SetActive (false);
		shareAssets.SetActive (true);
		StartCoroutine( FrispGames.Social.ScreenshotSharer.Instance().PostScreenshot( TITLE, MESSAGE ) );	
	}
	
	void OnApplicationPause (bool pauseStatus) {
		paused = pauseStatus;
		
		if (paused && sharingProccess) {
			shareButton.SetActive (true);
			shareAssets.SetActive (false);
			sharingProccess = false;
		}
	}
}
