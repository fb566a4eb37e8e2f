/*
 * Colors its image once: later Highlight calls do nothing while FaceRecognazation's flag stays
 * set.
 */
using UnityEngine;
using UnityEngine.UI;

public class Card : MonoBehaviour
{
	public FaceRecognazation faceRecognazation;
	public Image myImage;
	public Color highLightColor;

	public void Highlight ()
	{
		if (!faceRecognazation.OneTimeHighLigh)
		{
			myImage.color = highLightColor;
			Debug.Log("color changed to " + myImage.color);
			faceRecognazation.OneTimeHighLigh = true;			// ONLY ONCE HIGHLIGHT
		}
	}
}
