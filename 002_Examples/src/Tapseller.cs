/*
 * Starts the Tapsell ad SDK on Start and plays a non-skippable rewarded video on request.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tapseller : MonoBehaviour
{
	void Start(){
		Init();
	}

	void Init(){
		DeveloperInterface.getInstance().init("YOUR_TAPSELL_APP_KEY");
	}
	
	public void ShowVideo()
		{
		// Video ad buttons stay hidden while the request runs, until ShopSystem's show methods
		// reactivate them.
		if(ShopSystem.videoAdsStatic!=null){
			foreach(GameObject video in ShopSystem.videoAdsStatic){
				video.SetActive(false);
			}
		}

		DeveloperInterface.getInstance().checkCtaAvailability(
		0, //CTA popup zone type
		DeveloperInterface.VideoPlay_TYPE_NON_SKIPPABLE, // Video-play type
		(bool connected, bool isAvailable) => 
			{
			// Check if request succeeded.
			if (isAvailable) {
			DeveloperInterface.getInstance().showNewVideo(
			0, // Zone-type for video
			DeveloperInterface.VideoPlay_TYPE_NON_SKIPPABLE, // Video-play type
			(bool connected2, bool isAvailable2, int award) => {
				// A positive award gives coins through AddCoinTapsel, which must be on a component
				// of this GameObject.
				if(award>0) {
					SendMessage("AddCoinTapsel");
				}
			});}
		});
	}
}
