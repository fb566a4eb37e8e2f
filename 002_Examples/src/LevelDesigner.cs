/*
 * Lays out one fixed set of scene assets stage by stage. Each stage gets a "Stage N" object under
 * PointsParent at x = currentStage * stagesSteps, holding one cube marker per asset, and the
 * assets in objects are then reparented under the current stage's markers with a height and scale
 * fixed per category. CreatePoints builds the markers, Pose attaches the assets (building the
 * stage first if it is missing), and the stage-stepping methods change currentStage and call Pose
 * again. The level list keeps, per stage, marker arrays that line up index for index with the
 * asset arrays in objects, so the same assets move from stage to stage. Release undoes all of it,
 * and OnDrawGizmos draws layout zones and a brush crosshair.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using System;

public class LevelDesigner : MonoBehaviour
{
    public Color zoneBlue;
    public Color zoneRed;
    public Color zoneOrange;
    public Color guideColor1;
    public Color guideColor2;
    public Color guideColor3;
    public Color guideColor4;
    /// <summary>
    /// Its position is the center of the 18 by 12 guide box drawn in OnDrawGizmos.
    /// </summary>
    public Transform camSample;
    //پارامترها:
    //مهم
    public List<Level> level = new List<Level>();
    /// <summary>
    /// World x distance between stage origins; with 300, stage 2 sits at x 600. It also sets the
    /// quarter width used by LeftSide and RightSide, the one-stage limit in SetPose and, divided by
    /// 6, the width of the gizmo zones.
    /// </summary>
    public int stagesSteps = 300;
    public int passage = 50;
    public string test;
    
    //زیاد کسی نیازی به دستکاری نیست
    public int currentStage;
    /// <summary>
    /// Parent of every Stage object; Release destroys all of its children.
    /// </summary>
    public Transform PointsParent;
    /// <summary>
    /// Marker scale, set to 2 on each axis in CreatePoints before any Creates call; SetPose halves
    /// asset scales to offset it.
    /// </summary>
    private Vector3 scale;
    //ابزار های تنظیم
	public int currentCategory = 0;	
 
	/// <summary>
	/// Pose moves it to the current stage origin, and OnDrawGizmos draws crosshairs and rings
	/// around it.
	/// </summary>
	public Transform brush;


    //Assets
    //پارامتر های دکور
    [Space(10)]
    [Header("ﻪﻨﺤﺻ ﻥﻭﺭﺩ ﺀﺎﯿﺷﺍ")] 
    [Tooltip("Filling this arrays with game assets such as building and etc...")]
    public Level objects = new Level();
    /// <summary>
    /// Puts each asset directly under this component's transform; assigning parent this way keeps
    /// world positions.
    /// </summary>
    private void RemoveParent(GameObject[] g)
    {
        foreach (var item in g)
        {
            item.transform.parent = transform;

        }
    }
    /// <summary>
    /// Returns to an empty state: stage 0, no markers and no level entries.
    /// </summary>
    public void Release()
    {
        currentStage = 0;
        // Assets are detached before the markers are destroyed, because DestroyImmediate on a
        // marker also destroys any asset still parented to it.
        RemoveParent(objects.houseA);
        RemoveParent(objects.houseB);
        RemoveParent(objects.houseC);
        RemoveParent(objects.houseD);
        RemoveParent(objects.houseE);
        RemoveParent(objects.houseHalf);
        RemoveParent(objects.treeA);
        RemoveParent(objects.treeB);
        RemoveParent(objects.tirAhan);
        RemoveParent(objects.oldWall);
        RemoveParent(objects.dakal);
        RemoveParent(objects.lights);
        RemoveParent(objects.cars);
        RemoveParent(objects.tablo);
        RemoveParent(objects.nardeh);
        RemoveParent(objects.Passage1);
        RemoveParent(objects.Passage2);
        RemoveParent(objects.Passage3);
        RemoveParent(objects.Grounds);
        RemoveParent(objects.Stair);
        RemoveParent(objects.SimpleStair);
        RemoveParent(objects.Elevator);
        RemoveParent(objects.Evidence);
        RemoveParent(objects.FightSpot);
        RemoveParent(objects.BelongedDoor);
        RemoveParent(objects.HiddenHouse);
        RemoveParent(objects.Wall);
        RemoveParent(objects.Black);
        // Walks the children from last to first, so removing one does not shift the indices still
        // to be visited.
        for (var i = PointsParent.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(PointsParent.GetChild(i).gameObject);
        }
        level = new List<Level>();
    }
    /// <summary>
    /// Fills pose with one cube marker per entry of shape, which is used only for its length, under
    /// roots. pose must be at least shape.Length long, and the callers allocate it at exactly that
    /// size.
    /// </summary>
    private void Creates(GameObject[] shape, GameObject[] pose, GameObject roots, string name, int defaultX, float defaultY, bool autoPlace)
    {
        for (var i = 0; i < shape.Length; i++)
        {
            var point = GameObject.CreatePrimitive(PrimitiveType.Cube);
            point.name = "point " + name + " " + i;
            point.transform.parent = roots.transform;
            if (autoPlace)
            {
                // Auto-placed markers sit in a row 12 units apart, starting at defaultX and at
                // height defaultY, relative to the stage; for Passage2, marker 2 lands at (24, 1,
                // 0).
                point.transform.localPosition = Vector3.zero + Vector3.up * defaultY + Vector3.right * i * 12 + Vector3.right * defaultX;
            }
            else
            {
                // Other markers are parked at height 10000 and take no layout from defaultX or
                // defaultY.
                point.transform.localPosition = new Vector3(0, 10000, 0);
            }
            
            DestroyImmediate(point.GetComponent<BoxCollider>());
            point.transform.localScale = scale;
            point.layer = 11;
            pose[i] = point;
        }
    }
    /// <summary>
    /// Origin of the current stage: x = currentStage * stagesSteps, so stage 2 with 300 gives (600,
    /// 0, 0).
    /// </summary>
    Vector3 pos()
    {
        return new Vector3(currentStage * stagesSteps, 0, 0);
    }
    /// <summary>
    /// Builds the current stage only when level has no entry for it, then always calls Pose. Pose
    /// calls back here only when that entry is missing, and by then it exists, so the pair ends
    /// after one round.
    /// </summary>
    public void CreatePoints()
    {
        Debug.Log("Create!");
        scale = new Vector3(2, 2, 2);

        // level.Add appends at index level.Count, so the level[currentStage] writes below hold
        // only when stages are built in order, with level.Count equal to currentStage. The
        // stepping methods move by one, which keeps that true.
        if (level.Count <= currentStage)
        {
            level.Add(new Level());
            var stage = new GameObject();
            stage.transform.position = pos();
            stage.name = "Stage " + currentStage;
            stage.transform.parent = PointsParent;
            //HOUSES
            level[currentStage].houseA = new GameObject[objects.houseA.Length];
            // Each category gets a marker array sized to its asset array and its own defaultX and
            // defaultY pair; categories that are not auto-placed park their markers anyway.
            Creates(objects.houseA, level[currentStage].houseA, stage, "A", 7, 25, false);
            level[currentStage].houseB = new GameObject[objects.houseB.Length];
            Creates(objects.houseB, level[currentStage].houseB, stage, "B", 7, 50, false);
            level[currentStage].houseC = new GameObject[objects.houseC.Length];
            Creates(objects.houseC, level[currentStage].houseC, stage, "C", 7, 70, false);
            level[currentStage].houseD = new GameObject[objects.houseD.Length];
            Creates(objects.houseD, level[currentStage].houseD, stage, "D", 7, 90, false);
            level[currentStage].houseE = new GameObject[objects.houseE.Length];
            Creates(objects.houseE, level[currentStage].houseE, stage, "E", 7, 110, false);
            level[currentStage].houseHalf = new GameObject[objects.houseHalf.Length];
            Creates(objects.houseHalf, level[currentStage].houseHalf, stage, "Half", 7, 130, false);
            //Trees
            level[currentStage].treeA = new GameObject[objects.treeA.Length];
            Creates(objects.treeA, level[currentStage].treeA, stage, "Tree A", -47, 25, false);
            level[currentStage].treeB = new GameObject[objects.treeB.Length];
            Creates(objects.treeB, level[currentStage].treeB, stage, "Tree B", -47, 50, false);
            //Various Asset
            level[currentStage].tirAhan = new GameObject[objects.tirAhan.Length];
            Creates(objects.tirAhan, level[currentStage].tirAhan, stage, "tirAhan", -47, 70, false);
            level[currentStage].oldWall = new GameObject[objects.oldWall.Length];
            Creates(objects.oldWall, level[currentStage].oldWall, stage, "oldWall", -47, 85, false);
            level[currentStage].dakal = new GameObject[objects.dakal.Length];
            Creates(objects.dakal, level[currentStage].dakal, stage, "dakal", -47, 95, false);
            level[currentStage].lights = new GameObject[objects.lights.Length];
            Creates(objects.lights, level[currentStage].lights, stage, "lights", -47, 110, false);
            level[currentStage].cars = new GameObject[objects.cars.Length];
            Creates(objects.cars, level[currentStage].cars, stage, "cars", -47, 120, false);
            level[currentStage].tablo = new GameObject[objects.tablo.Length];
            Creates(objects.tablo, level[currentStage].tablo, stage, "tablo", -47, 130, false);
            level[currentStage].nardeh = new GameObject[objects.nardeh.Length];
            Creates(objects.nardeh, level[currentStage].nardeh, stage, "nardeh", -47, 145, false);
            //Monoton
            level[currentStage].Passage1 = new GameObject[objects.Passage1.Length];
            // Only the three passage categories are auto-placed, in rows that start at x -100, 0
            // and 100.
            Creates(objects.Passage1, level[currentStage].Passage1, stage, "Passage1", -100, -1, true);
            level[currentStage].Passage2 = new GameObject[objects.Passage2.Length];
            Creates(objects.Passage2, level[currentStage].Passage2, stage, "Passage2", 0, 1, true);
            level[currentStage].Passage3 = new GameObject[objects.Passage3.Length];
            Creates(objects.Passage3, level[currentStage].Passage3, stage, "Passage3", 100, 0, true);
            level[currentStage].Grounds = new GameObject[objects.Grounds.Length];
            Creates(objects.Grounds, level[currentStage].Grounds, stage, "Grounds", -50, -10, false);
            level[currentStage].Stair = new GameObject[objects.Stair.Length];
            Creates(objects.Stair, level[currentStage].Stair, stage, "Stair", 0, -30, false);
            level[currentStage].SimpleStair = new GameObject[objects.SimpleStair.Length];
            Creates(objects.SimpleStair, level[currentStage].SimpleStair, stage, "SimpleStair", -30, -50, false);
            level[currentStage].Elevator = new GameObject[objects.Elevator.Length];
            Creates(objects.Elevator, level[currentStage].Elevator, stage, "Elevator", -50, 12, false);
            level[currentStage].Evidence = new GameObject[objects.Evidence.Length];
            Creates(objects.Evidence, level[currentStage].Evidence, stage, "Evidence", -60, 150, false);
            level[currentStage].FightSpot = new GameObject[objects.FightSpot.Length];
            Creates(objects.FightSpot, level[currentStage].FightSpot, stage, "FightSpot", 60, 50, false);
            level[currentStage].BelongedDoor = new GameObject[objects.BelongedDoor.Length];
            Creates(objects.BelongedDoor, level[currentStage].BelongedDoor, stage, "BelongedDoor", 77, 50, false);
            level[currentStage].HiddenHouse = new GameObject[objects.HiddenHouse.Length];
            Creates(objects.HiddenHouse, level[currentStage].HiddenHouse, stage, "HiddenHouse", 35, 12, false);
            level[currentStage].Wall = new GameObject[objects.Wall.Length];
            Creates(objects.Wall, level[currentStage].Wall, stage, "Wall", 20, -80, false);
            level[currentStage].Black = new GameObject[objects.Black.Length];
            Creates(objects.Black, level[currentStage].Black, stage, "Black", -100, -100, false);
        }
        Pose();
    }
    /// <summary>
    /// Attaches shape[i] under marker pose[i], sets its local scale to half of scaleX and scaleY
    /// with z 1, and puts it at local (0, pivot, z). The markers have scale 2, so the halving
    /// leaves the asset at scaleX by scaleY in stage space; Grounds with 160 and 6 gets local scale
    /// (80, 3, 1).
    /// </summary>
    private void SetPose(GameObject[] shape, GameObject[] pose, float pivot, float scaleX , float scaleY)
    {
        
        var adder = stagesSteps/4f;
        // adder * 4 equals stagesSteps, so posMin is the previous stage's origin; with 300 at
        // stage 1 it is 0.
        var posMin = pos().x - (adder*4);
        var posMax = pos().x + (adder * 4);
        var newScale = new Vector3(scaleX/2, scaleY/2, 1);

        // The loop is bounded by pose.Length, so assets added to objects after a stage's markers
        // were built stay unattached on that stage.
        for (var i = 0; i < pose.Length; i++)
        {
            // In play mode, only assets whose world x is below posMin, more than one stage width
            // left of the current origin, are moved; in edit mode every asset is moved.
            if (Application.isPlaying)
            {
                if (shape[i].transform.position.x < posMin)
                {
                    shape[i].transform.parent = pose[i].transform;
                    shape[i].transform.localScale = newScale;
                    // The z kept is the asset's local z after reparenting, since setting parent
                    // preserves world position.
                    shape[i].transform.localPosition = new Vector3(0, pivot, shape[i].transform.localPosition.z);
                }    
            }else
            {
                shape[i].transform.parent = pose[i].transform;
                shape[i].transform.localScale = newScale;
                shape[i].transform.localPosition = new Vector3(0, pivot, shape[i].transform.localPosition.z);
            }
        }

    }


    /// <summary>
    /// Moves every asset category onto the current stage's markers with its own pivot and scale
    /// constants, building the stage first when level lacks it.
    /// </summary>
    public void Pose()
    {
        if (level.Count > currentStage)
        {
            SetPose(objects.houseA, level[currentStage].houseA, 3.95f, 1, 1);
            SetPose(objects.houseB, level[currentStage].houseB, 3.95f, 1, 1);
            SetPose(objects.houseC, level[currentStage].houseC, 3.95f, 1, 1);
            SetPose(objects.houseD, level[currentStage].houseD, 3.95f, 1, 1);
            SetPose(objects.houseE, level[currentStage].houseE, 3.95f, 1, 1);
            SetPose(objects.houseHalf, level[currentStage].houseHalf, 2.5f, 1, 1);

            SetPose(objects.treeA, level[currentStage].treeA, 3.3f, 1, 1);
            SetPose(objects.treeB, level[currentStage].treeB, 3.3f, 1, 1);

            SetPose(objects.tirAhan, level[currentStage].tirAhan, 4.53f, 1, 1);
            SetPose(objects.oldWall, level[currentStage].oldWall, 1.96f, 0.74f, 0.74f);
            SetPose(objects.dakal, level[currentStage].dakal, 3, 0.7f, 0.7f);
            SetPose(objects.lights, level[currentStage].lights, 1.81f, 1.8f, 1.8f);
            SetPose(objects.cars, level[currentStage].cars, 1.09f, 2.5f, 2.5f);
            SetPose(objects.tablo, level[currentStage].tablo, 1.21f, 0.68f, 0.68f);
            SetPose(objects.nardeh, level[currentStage].nardeh, 1.04f, 0.5f, 0.5f);


            SetPose(objects.Grounds, level[currentStage].Grounds, -0.75f, 160, 6);
            SetPose(objects.Stair, level[currentStage].Stair, 0, 1, 1);
            SetPose(objects.SimpleStair, level[currentStage].SimpleStair, 1.32f, 23.315f, 23.65f);
            SetPose(objects.Elevator, level[currentStage].Elevator, -0.182f, 1, 1);
            SetPose(objects.Evidence, level[currentStage].Evidence, 0.5f, 1, 1);
            SetPose(objects.FightSpot, level[currentStage].FightSpot, 0.5f, 1, 1);
            SetPose(objects.BelongedDoor, level[currentStage].BelongedDoor,  0.5f, 1, 7.5f);
            SetPose(objects.HiddenHouse, level[currentStage].HiddenHouse, -0.152f, 1, 1);
            SetPose(objects.Wall, level[currentStage].Wall, -0.1f, 32, 32);
            SetPose(objects.Black, level[currentStage].Black, -0.1f, 32, 32);
            SetPose(objects.Passage1, level[currentStage].Passage1, -0.877f, 200, 6);
            SetPose(objects.Passage2, level[currentStage].Passage2, -0.877f, 200, 6);
            SetPose(objects.Passage3, level[currentStage].Passage3, -0.877f, 200, 6);
        }
        else
        {
            // CreatePoints ends by calling Pose again, which now finds the stage.
            CreatePoints();
        }
        // Runs in both branches, so the brush always ends at the current stage origin.
        brush.position = new Vector3(currentStage * stagesSteps, 0, 0);
    }

    /// <summary>
    /// Poses the assets on stage 0 again, building that stage if level is empty.
    /// </summary>
    public void ResetStage()
    {
         
        currentStage = 0;
        Pose();
        Setting();
    }
    public void NextStage()
    {
        
        // The increment happens inside the call and Min caps the result at 10; from stage 10 it
        // becomes 11 and is clamped back.
        currentStage = Mathf.Min(currentStage+=1,10);
        Pose();
        Setting();
    }
    public void PreviusStage()
    {

        // Same pattern with a floor of 0, so from stage 0 it stays at 0.
        currentStage = Mathf.Max(0, currentStage -= 1);
        Pose();
        Setting();
    }

    /// <summary>
    /// Translates this transform up one unit and back in the same space, leaving its position
    /// unchanged.
    /// </summary>
    private void Setting()
    {
        transform.Translate(Vector3.up);
        transform.Translate(-Vector3.up);
    }
    /// <summary>
    /// Stage origin plus a quarter of stagesSteps, floored; stage 1 with 300 gives 375.
    /// </summary>
    public int RightSide()
    {
        var adder = stagesSteps / 4f;
        return Mathf.FloorToInt(pos().x + adder);
    }
    /// <summary>
    /// Stage origin minus a quarter of stagesSteps, floored; stage 1 with 300 gives 225.
    /// </summary>
    public int LeftSide()
    {
        var adder = stagesSteps / 4f;
        return Mathf.FloorToInt(pos().x - adder);
    }
    /// <summary>
    /// Draws the outline of an axis-aligned rectangle in the z = 0 plane from its four corners.
    /// Swapping min and max still draws the same rectangle, which matters because callers pass a
    /// larger minY.
    /// </summary>
    void DrawBox(float minX, float minY, float maxX, float maxY, Color color)
    {

        Gizmos.color = color;
        Vector3 v1 = new Vector3(minX, minY, 0);
        Vector3 v2 = new Vector3(minX, maxY, 0);
        Vector3 v3 = new Vector3(maxX, minY, 0);
        Vector3 v4 = new Vector3(maxX, maxY, 0);


        Gizmos.DrawLine(v1, v2);
        Gizmos.DrawLine(v3, v4);
        Gizmos.DrawLine(v1, v3);
        Gizmos.DrawLine(v2, v4);

    }
    void OnDrawGizmos()
    {
        // Zones sit around world x 0, not the current stage origin. With stagesSteps 300, adder is
        // 50: red spans x 50.2 to 150, orange -150 to -50.2 and blue -49.8 to 49.8, each in rows y
        // -150 to -50, -50 to 50 and 50 to 150.
        var adder = stagesSteps / 6f;
        DrawBox(adder + 0.2f, 50, adder * 3, -50, zoneRed);
        DrawBox(adder + 0.2f, 150, adder * 3, 50, zoneRed);
        DrawBox(adder + 0.2f, -150, adder * 3, -50, zoneRed);

        // The middle cell is drawn in yellow and inset to ±49.3 on both axes.
        DrawBox(-adder + 0.7f, 49.3f, adder - .7f, -49.3f,Color.yellow);
        DrawBox(-adder + 0.2f, 150, adder -0.2f, 50.2f, zoneBlue);
        DrawBox(-adder + 0.2f, -150, adder -0.2f, -50.2f, zoneBlue);

        DrawBox(-adder * 3, 50, -adder - 0.2f, -50, zoneOrange);
        DrawBox(-adder * 3, 150, -adder - 0.2f, 50, zoneOrange);
        DrawBox(-adder * 3, -150, -adder - 0.2f, -50, zoneOrange);

        // An 18 by 12 box centered on camSample.
        DrawBox(camSample.position.x - 9, camSample.position.y - 6, camSample.position.x + 9,camSample.position.y + 6, guideColor1);

        Gizmos.color = new Color(0f, 1, 0, 0.3f);
        // A faint crosshair of half-length 10 with rings at radius 5 and 10, then fainter rings at
        // every radius from 1 to 9 except 5, then brighter crosshairs of half-length 2 and 4.
        Gizmos.DrawLine(brush.position + Vector3.up*10,brush.position - Vector3.up * 10);
        Gizmos.DrawLine(brush.position + Vector3.left *10, brush.position + Vector3.right * 10);

        Gizmos.color = new Color(0f, 1, 0, 0.3f);
        Gizmos.DrawWireSphere(brush.position,5);
        Gizmos.DrawWireSphere(brush.position,10);


        Gizmos.color = new Color(0, 1,1, 0.1f);
        Gizmos.DrawWireSphere(brush.position, 1);
        Gizmos.DrawWireSphere(brush.position, 2);
        Gizmos.DrawWireSphere(brush.position, 3);
        Gizmos.DrawWireSphere(brush.position, 4);
        Gizmos.DrawWireSphere(brush.position, 6);
        Gizmos.DrawWireSphere(brush.position, 7);
        Gizmos.DrawWireSphere(brush.position, 8);
        Gizmos.DrawWireSphere(brush.position, 9);


        Gizmos.color = new Color(0.5f, 1, 0, 1);
        Gizmos.DrawLine(brush.position + Vector3.up * 2, brush.position - Vector3.up * 2);
        Gizmos.DrawLine(brush.position + Vector3.left * 2, brush.position + Vector3.right * 2);

        Gizmos.color = new Color(0f, 1, 0, 0.5f);
        Gizmos.DrawLine(brush.position + Vector3.up * 4, brush.position - Vector3.up * 4);
        Gizmos.DrawLine(brush.position + Vector3.left * 4, brush.position + Vector3.right * 4);
    }
}
