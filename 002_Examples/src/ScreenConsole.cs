/*
 * Turns the screen logger on for messages and errors but not warnings, and remembers its width so
 * Hide can set it to zero and Show can restore it.
 */
using UnityEngine;
using AClockworkBerry;


public class ScreenConsole : MonoBehaviour {


	private float w ;


	// Use this for initialization
	void Start () {
		
		ScreenLogger.Instance.ShowLog = true ;
		
		ScreenLogger.Instance.LogMessages = true ;


		ScreenLogger.Instance.LogWarnings = false ;


		ScreenLogger.Instance.LogErrors = true ;


		w = ScreenLogger.Instance.Width ;
		
	}
	
	
	public void Hide ( ) {

		ScreenLogger.Instance.Width = 0.0f ;

	}

	public void Show ( ) {

		ScreenLogger.Instance.Width = w ;

	}

}
