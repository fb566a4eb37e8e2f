/*
 * Collects UI references (images, texts, animators, a toggle and panels) in one serializable
 * class, so they can be assigned in Unity's Inspector and reached through a single field.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class StuntUI {

    public Image coinFiller;
    public Image chronometer;
    public Image carHealtFiller;

    public Text countDownText;
    public Text coinsText;
    public Text screwsAllText;
    public Text topSpeed;
    public Text moviesCount_Text;
    public Text nitrosCount;

    public Animator speedometer;
    public Animator chronometerAnimator;
    public Animator screwSparkle ;
    public Animator coinSparkle ;

    public Toggle graphicDetailToggle ;

    /// <summary>
    /// These are plain GameObjects, so they are shown or hidden by changing their active state.
    /// </summary>
    public GameObject startPanel;
    public GameObject ingameUIPanel;
    public GameObject tutorialPanel;
    public GameObject successPanel;
    public GameObject nitroButton;
    public GameObject stargGasGuide;

}
