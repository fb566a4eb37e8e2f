/*
 * Holds scene references, score and level flags as plain fields with no logic, plus static flags
 * shared across instances. QuestTexts groups one level's texts and quest stars.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class GameAssets : MonoBehaviour
{
    public static Text scoreBoard_static;

    public Fighter fighter;
    public Text scoreBoard;
    public Text gameQuest;
    public int payFee = 20;

    public int score;
    public GameObject Success;
    public GameObject Specials;
    public Animator questList;
    public bool levelIsComplete;
    public static bool adIsAvailable;
    public static bool OneTimeDead;
}

/// <summary>
/// Serializable lets Unity show and save these fields when this class is used as a component field.
/// </summary>
[Serializable]
public class QuestTexts
{
    public string name;
    public Text levelName;
    public Text mainQuest;
    public GameObject mainQuest_Star;
    public Text questHint;
    public Text secondQuest;
    public GameObject secondQuest_Star;
    public Text thirdQuest;
    public GameObject thirdQuest_Star;
    public Text sideQuest;
    public GameObject sideQuest_Star;


}
