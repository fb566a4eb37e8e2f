/*
 * Serializable containers whose fields Unity shows in the Inspector. PlayerStats holds a score
 * text and medal objects, and Level groups scene objects into arrays by kind.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class PlayerStats
{
    public Text infoAndScore;
    public GameObject[] medals;
}

[Serializable]
public class Level
{
    public GameObject[] houseA, houseB, houseC, houseD, houseE, houseHalf, treeA, treeB, tirAhan, oldWall, dakal, lights, cars, tablo,
        nardeh, Passage1, Passage2, Passage3, Grounds, Stair,
        SimpleStair, Elevator, Evidence, FightSpot,
        BelongedDoor, HiddenHouse, Wall, Black;
}
