/*
 * Keeps a 3x3 ring of tile transforms around a sample camera and records, per distinct tile
 * center, a root object and the points placed on it, each of which may carry a pooled shape.
 * Calculate derives the center tile's bounds from the whole-step offsets stageX and stageY. When
 * the camera leaves those bounds, Tile shifts the offsets, moves tiles that fall more than one
 * step behind to the far side, and SetPoses registers any unseen tile center in world and marks
 * the tile nearest the camera. After each move, shapes outside the 3x3 area are parked under
 * assetsRoot and shapes of points inside it are reattached. Points are looked up by their
 * GameObject within the world entry that CurrentWorldStage picks, so that lookup follows whichever
 * tile SetPoses last marked as nearest.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class OpenWorld : MonoBehaviour
{
    public string objectName;
    public List<LevelShapes> levelShape = new List<LevelShapes>();
    public List<WorldAssets> world = new List<WorldAssets>();
    /// <summary>
    /// This is where CreatePoint puts the next point; Reset and each NextStage call set it to the
    /// center of the current world entry.
    /// </summary>
    public Vector3 lastPosition;

    public int currentObjectList;
    public Transform assetsRoot;

    /// <summary>
    /// Nine tile transforms in a row-major 3x3 grid from the top left: Reset puts index 0 at
    /// (-step, +step), 4 at the origin and 8 at (+step, -step); Tile later moves them but never
    /// reorders the array.
    /// </summary>
    public Transform[]   stages;
    public RectTransform[] bordersRect;
    /// <summary>
    /// One label per tile, written by SetPoses as the 1-based tile index over its floored x and y,
    /// so it needs at least nine entries.
    /// </summary>
    public Text[] info;
    /// <summary>
    /// SetPoses tints every border, then turns the border of the nearest tile yellow.
    /// </summary>
    public Image[] borders;
    /// <summary>
    /// Its position drives tiling, because every bounds check compares it against the center tile.
    /// </summary>
    public Transform camSample;
    /// <summary>
    /// These are the offsets of the center tile from the origin in whole steps; Tile changes them
    /// by one per loop pass and Calculate turns them into world bounds.
    /// </summary>
    int stageX = 0, stageY = 0;

	/// <summary>
	/// OnDrawGizmos reads guideColor[0] through [7], one per neighbouring tile.
	/// </summary>
	public Color[] guideColor = new Color[] {Color.red,Color.blue,Color.green,Color.cyan,Color.magenta,Color.yellow,Color.gray,Color.black};

    /// <summary>
    /// This is the span of the whole 3x3 grid, and one tile step is a third of it, so the default
    /// 300 gives tiles 100 units wide.
    /// </summary>
    public int   stagesStepsY = 300;
    public int   stagesStepsX = 300;
    public bool  showGuides = true;

    /// <summary>
    /// Index into stages of the tile nearest camSample, chosen by SetPoses; CurrentWorldStage
    /// matches world entries against this tile's position.
    /// </summary>
    [HideInInspector] public int centerStage;
    /// <summary>
    /// Calculate derives these: pos is the center tile's middle, bound its half-size, min and max
    /// its edges, step the full tile size, and minipose the inset of the white gizmo box.
    /// </summary>
    float posX, posY, boundX, boundY, minipose,
          minX,  maxX,  minY, maxY, stepX, stepY;

    /// <summary>
    /// These floats are private and not serialized, so they are rebuilt on enable before any bounds
    /// check reads them.
    /// </summary>
    void OnEnable()
    {  
        Calculate();
    }

    /// <summary>
    /// Every pooled shape goes under assetsRoot at y 10000, away from every tile; records keep
    /// their childShape, so PlaceAllinShapes can reattach them later.
    /// </summary>
    public void RemoveAllShapes()
    {
        for(int i = 0; i < levelShape.Count; ++i)
        {
            for(int j = 0; j < levelShape[i].Shape.Count; ++j)
            {
                levelShape[i].Shape[j].obj.transform.parent = assetsRoot;
                levelShape[i].Shape[j].obj.transform.position = new Vector3(0,10000,0);
            }
        }
    }

    /// <summary>
    /// Rebuilds the layout from scratch: tiles return to the origin grid, the camera goes to
    /// (0,0,-10), the offsets are zeroed, world is emptied and every child of this object is
    /// destroyed. Unity also calls Reset from the editor when the component is added or reset.
    /// </summary>
    public void Reset()
    {
        Calculate();
        // This is integer division, so with 300 each step is 100, giving tile centers at -100, 0
        // and 100 on each axis.
        int myStepX = stagesStepsX/3;
        int myStepY = stagesStepsY/3;

        world.Clear();

        stages[0].transform.position = new Vector3(-myStepX,  myStepY, 0);
        stages[3].transform.position = new Vector3(-myStepX,  0, 0);
        stages[6].transform.position = new Vector3(-myStepX, -myStepY, 0);
        stages[1].transform.position = new Vector3(0,  myStepY, 0);
        stages[4].transform.position = new Vector3(0,  0, 0);
        stages[7].transform.position = new Vector3(0, -myStepY, 0);
        stages[2].transform.position = new Vector3(myStepX,  myStepY, 0);
        stages[5].transform.position = new Vector3(myStepX,  0, 0);
        stages[8].transform.position = new Vector3(myStepX, -myStepY, 0);

        foreach(Transform stage in stages)
            stage.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(stagesStepsX/3, stagesStepsY/3);

        // Each rectangle is ten tiles wide and high, e.g. 1000 by 1000 for the default 300.
        foreach(var rect in bordersRect)
            rect.sizeDelta = new Vector2(10*(stagesStepsX/3), 10*(stagesStepsY/3));

        // With the camera on the origin, SetPoses picks tile 4 as the center.
        camSample.position = new Vector3(0,0,-10);
        stageX = 0; stageY = 0;
        // Parks the shapes, then destroys every stage root along with the points under it, since
        // those roots are created as children of this object; from the last, so none is skipped.
        RemoveAllShapes();
        for(int i = transform.childCount - 1; i >= 0; i--)
              DestroyImmediate(transform.GetChild(i).gameObject);

        // Because world was just cleared, Create registers the nine tile centers as world entries
        // 0 to 8 in stage order, so lastPosition becomes the center of entry 4, the origin.
        Create();
        lastPosition = world[CurrentWorldStage()].center;
    }

    /// <summary>
    /// Only the records are emptied; tiles, roots, points and shapes stay in the scene.
    /// </summary>
    public void CrearWorld()
    {
        world.Clear();
    }

    /// <summary>
    /// Runs SetPoses for each of the nine tiles, which both registers their centers and settles
    /// centerStage.
    /// </summary>
    void Create()
    {
        for(int i = 0; i < 9; i++)
            SetPoses(i);
    }

    /// <summary>
    /// If no entry yet has this tile's position as its center, the tile is registered as a world
    /// entry; afterwards the labels are refreshed and the tile nearest camSample becomes
    /// centerStage.
    /// </summary>
    void SetPoses(int currentStage)
    {
        foreach(var bord in borders)
            bord.color = new Color(0.5f,0.5f,0,0.5f);

        // isNew is set when an existing entry already has this center, and only when it stays
        // false is an entry appended. As a result, a position the tiles wrap back to reuses its
        // old entry and its points.
        bool isNew = false;
        for(int i = 0; i < world.Count; i++)
        {
            if(world[i].center == stages[currentStage].position)
                isNew = true;
        }

        if(!isNew)
        {  
            world.Add(new WorldAssets());
            int last = world.Count-1;

            world[last].center = new Vector3(stages[currentStage].position.x, stages[currentStage].position.y, 0);
            // rak is the 1-based index the tile had when its entry was created, so stage 4 gives
            // 5.
            int rak = currentStage+1;
            world[last].rak = rak;
        }

        // The nearest-tile search starts from tile 0 and switches only on a strictly smaller
        // distance, so on a tie the lower index wins.
        centerStage = 0;
        Vector3 differenceValue = stages[0].position;
        for(int i = 0; i < stages.Length; ++i)
        {
            int j = i+1;
            int x =  Mathf.FloorToInt(stages[i].position.x);
            int y = Mathf.FloorToInt(stages[i].position.y);

            // The middle tile after Reset reads 5 over 0 and 0.
            info[i].text = j+"\n"+x+"   "+y;

            var cameraToStageDistance = Vector3.Distance(camSample.position, stages[i].position);
            var difference = Vector3.Distance(camSample.position, differenceValue);

            if(cameraToStageDistance < difference)
            {
                centerStage = i;
                differenceValue = stages[i].position;
            }
        }
        borders[centerStage].color = Color.yellow;
    }

    /// <summary>
    /// Returns the index in world whose center equals the center tile's position. The last match
    /// wins, and 0 is returned when none matches. Vector3 equality allows a tiny tolerance.
    /// </summary>
    public int CurrentWorldStage()
    {
        int worldStage = 0;
        for(int i = 0; i < world.Count; i++)
        {
            if(world[i].center == stages[centerStage].position)
                worldStage = i;
        }
        return worldStage;
    }

    /// <summary>
    /// Returns the GameObject of the shape attached to pointObj in the current world entry, or null
    /// when the point is not found there or has no shape.
    /// </summary>
    public GameObject GetPointShape(GameObject pointObj)
    {
        GameObject myChild = null;
        int currentID = -1;

        // The linear scan keeps the last matching index; ChangeDepth, ChangeShape and DeletePoint
        // use the same lookup.
        for(int k = 0, j = world[CurrentWorldStage()].asset.Count; k < j; k++)
        {
            if(world[CurrentWorldStage()].asset[k].points.gameObject == pointObj)
                currentID = k;
        }

        if(currentID >  -1)
            if(world[CurrentWorldStage()].asset[currentID].childShape != null)
                myChild = world[CurrentWorldStage()].asset[currentID].childShape.gameObject;

        return myChild;
    }

    /// <summary>
    /// Re-sorts the point's shape from the point's current z, and ignores points not found in the
    /// current entry.
    /// </summary>
    public void ChangeDepth(GameObject pointObj)
    {
        int currentID = -1;
        
        for(int k = 0, j = world[CurrentWorldStage()].asset.Count; k < j; k++)
        {
            if(world[CurrentWorldStage()].asset[k].points.gameObject == pointObj)
                currentID = k;
        }


        if(currentID > -1)
        {
            world[CurrentWorldStage()].ChangeDepth(currentID, pointObj.transform.position.z);
        }
    }

    /// <summary>
    /// Records shapeObj as the point's shape, with the sort value taken from the z of the placePose
    /// of category shapeCategory, which must be a valid index into levelShape. It neither moves nor
    /// parents shapeObj.
    /// </summary>
    public void ChangeShape(GameObject pointObj, GameObject shapeObj, int shapeCategory)
    {
        int currentID = -1;
        
        for(int k = 0, j = world[CurrentWorldStage()].asset.Count; k < j; k++)
        {
            if(world[CurrentWorldStage()].asset[k].points.gameObject == pointObj)
                currentID = k;
        }


        if(currentID > -1)
        {
            world[CurrentWorldStage()].ChangeShape(currentID, shapeObj, shapeCategory, levelShape[shapeCategory].placePose.z);
        }
    }

    /// <summary>
    /// Adds a point at lastPosition under the current world entry's root, creating that root on
    /// first use, and returns the point.
    /// </summary>
    public GameObject CreatePoint()
    {
        Calculate();
        // Moving left and then right by one step leaves camSample where it was, so CheckStages
        // retiles only if it already sits outside the center bounds.
        camSample.Translate(Vector3.left*stepX);
        camSample.Translate(Vector3.right*stepX);
        CheckStages();

        // Bounds are recomputed here because Tile may have changed stageX or stageY.
        Calculate();

        GameObject newRoot;

        if(world[CurrentWorldStage()].root == null)
        {
            // The root is a cube stripped of collider, renderer and mesh, leaving a plain
            // transform on layer 11 at the entry's center. It is named after the 1-based entry
            // index, e.g. root 5 for entry 4.
            newRoot = GameObject.CreatePrimitive(PrimitiveType.Cube);
            int j = CurrentWorldStage()+1;
            newRoot.name = "root "+j;
            newRoot.transform.parent = transform;
            newRoot.transform.position = world[CurrentWorldStage()].center;
            DestroyImmediate(newRoot.GetComponent<BoxCollider>());
            DestroyImmediate(newRoot.GetComponent<MeshRenderer>());
            DestroyImmediate(newRoot.GetComponent<MeshFilter>());
            newRoot.layer = 11;

            world[CurrentWorldStage()].root = newRoot.transform;
            world[CurrentWorldStage()].myName = newRoot.name;
        }
        else
        {
            newRoot = world[CurrentWorldStage()].root.gameObject;
        }


        // The point keeps its cube mesh and renderer, so it stays visible, but it loses its
        // collider.
        GameObject newPoint = GameObject.CreatePrimitive(PrimitiveType.Cube);
        newPoint.transform.parent = newRoot.transform;
        newPoint.transform.position = lastPosition;

        DestroyImmediate(newPoint.GetComponent<BoxCollider>());
        newPoint.layer = 11;

        if(world[CurrentWorldStage()].asset == null)
            world[CurrentWorldStage()].asset = new List<Assets>();

        Debug.Log(CurrentWorldStage());

        // The point is named before its record is added, so the first point is point  0. A name
        // matches its index only until an earlier point is deleted and later records shift down.
        newPoint.name = "point  "+world[CurrentWorldStage()].asset.Count;
        newPoint.tag = "point";
        newPoint.isStatic = true;
        world[CurrentWorldStage()].asset.Add(new Assets());
        world[CurrentWorldStage()].asset[world[CurrentWorldStage()].asset.Count-1].points = newPoint.transform;

        return newPoint;
    }

    /// <summary>
    /// Removes a point of the current entry in three steps: its shape is parked, the point is
    /// destroyed and its record is removed. This order is needed because the first two steps read
    /// the record at currentID. An object not found there is destroyed outright.
    /// </summary>
    public void DeletePoint(GameObject deletingObj)
    {
        int currentID = -1;

        for(int k = 0, j = world[CurrentWorldStage()].asset.Count; k < j; k++)
        {
            if(world[CurrentWorldStage()].asset[k].points.gameObject == deletingObj)
                currentID = k;
        }

        if(currentID > -1)
        {
            world[CurrentWorldStage()].DeleteShape(currentID);
            DestroyImmediate(world[CurrentWorldStage()].asset[currentID].points.gameObject);
            world[CurrentWorldStage()].DeletePoint(currentID);
        }
        else
        {
            DestroyImmediate(deletingObj);
        }
    }

    /// <summary>
    /// Direction in which the camera left the center tile.
    /// </summary>
    enum TileKind
    {
        xPlus, xMinus, yPlus, yMins
    }

    /// <summary>
    /// Advances the offset one step per pass until the camera is back within the center bounds on
    /// that axis, recycling tiles on each pass, and then re-registers all nine tiles.
    /// </summary>
    void Tile(TileKind tileKind)
    {
        switch(tileKind)
        {
            case TileKind.xPlus:
            // With 300, camera x 160 and stageX 0: pass one sets stageX 1 and maxX 150, and the
            // tile at -100 (below -50) moves to 200. Pass two sets stageX 2 with minX 150 and maxX
            // 250, and the tile at 0 moves to 300, leaving columns at 100, 200 and 300.
            while(camSample.position.x > maxX)
            {
                stageX ++;
                
                Calculate();

                for(int i = 0; i < stages.Length; ++i)
                {
                    // Only tiles more than one step left of the new left edge are moved, and each
                    // moves by three steps, so the three columns stay contiguous.
                    if(stages[i].position.x < minX - stepX)
                    {
                        var position = stages[i].position;
                        position.x += stepX*3;
                        stages[i].position = position;
                    }
                }
            }
            break;

            // These cases mirror the first one: the offset steps the other way or along y, and
            // tiles more than one step past the far edge jump three steps to the opposite side.
            case TileKind.xMinus:
            while(camSample.position.x < minX)
            {
                stageX --;
                Calculate();
                for(int i = 0; i < stages.Length; ++i)
                {
                    if(stages[i].position.x > maxX + stepX)
                    {
                        var position = stages[i].position;
                        position.x -= stepX*3;
                        stages[i].position = position;
                    }
                }
            }
            break;

            case TileKind.yMins:
            while(camSample.position.y < minY)
            {
                stageY --;
                
                Calculate();

                for(int i = 0; i < stages.Length; ++i)
                {
                    if(stages[i].position.y > maxY + stepY)
                    {
                        var position = stages[i].position;
                        position.y -= stepY*3;
                        stages[i].position = position;
                    }
                }
            }
            break;

            case TileKind.yPlus:
            while(camSample.position.y > maxY)
            {
                stageY ++;
                Calculate();
                for(int i = 0; i < stages.Length; ++i)
                {
                    if(stages[i].position.y < minY - stepY)
                    {
                        var position = stages[i].position;
                        position.y += stepY*3;
                        stages[i].position = position;
                    }
                }
            }
            break;

        }

        // Re-registering after the move gives new positions their world entries and lets
        // centerStage follow the camera.
        for(int i = 0; i < 9; i++)
            SetPoses(i);
    }

    /// <summary>
    /// Parks any shape lying outside the current stage plus one step on each side.
    /// </summary>
    void EraseAllOutShapes()
    {
        for(int i = 0; i < levelShape.Count; i++)
        {
            for(int j = 0; j < levelShape[i].Shape.Count; j++)
            {
                // Pool slots with no object are skipped.
                if(levelShape[i].Shape[j].obj == null)
                    continue;


                // These bounds are inclusive and span the 3x3 area around the center tile; with
                // 300 and stageX 0 that is x from -150 to 150.
                if(levelShape[i].Shape[j].obj.transform.position.x >= minX - stepX &&
                   levelShape[i].Shape[j].obj.transform.position.x <= maxX + stepX &&
                   levelShape[i].Shape[j].obj.transform.position.y >= minY - stepY &&
                   levelShape[i].Shape[j].obj.transform.position.y <= maxY + stepY)
                   continue;


                levelShape[i].Shape[j].obj.transform.parent = assetsRoot;
                levelShape[i].Shape[j].obj.transform.position = new Vector3(0,10000,0);
            }
        }
    }

    /// <summary>
    /// For every point of every world entry that lies inside the 3x3 area, its shape is reattached,
    /// so shapes parked earlier return when their tile comes back into range.
    /// </summary>
    void PlaceAllinShapes()
    {
        if(world.Count > 0)
        {
            for(int i = 0; i < world.Count; i++)
            {
                if(world[i].asset != null)
                {
                    for(int j = 0; j < world[i].asset.Count; j++)
                    {
                        // These bounds are strict, whereas EraseAllOutShapes uses inclusive ones.
                        if(world[i].asset[j].points.position.x > minX - stepX &&
                           world[i].asset[j].points.position.x < maxX + stepX &&
                           world[i].asset[j].points.position.y > minY - stepY &&
                           world[i].asset[j].points.position.y < maxY + stepY)
                        {
                            if(world[i].asset[j].childShape)
                            {
                                world[i].asset[j].childShape.transform.parent = world[i].asset[j].points;
                                // The local offset is the x and y of the placePose of the shape's
                                // category with z 0, so depth comes from the point, and
                                // ChangeDepth then resets the sorting order from the point's z.
                                world[i].asset[j].childShape.transform.localPosition = new Vector3(levelShape[world[i].asset[j].shapeKind].placePose.x,
                                                                                                   levelShape[world[i].asset[j].shapeKind].placePose.y,
                                                                                                   0);
                                world[i].ChangeDepth(j, world[i].asset[j].points.position.z);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// In play mode, crossing any edge of the center tile triggers the matching NextStage call, and
    /// a diagonal move can trigger two in one frame.
    /// </summary>
    void Update()
    {
        if(camSample.position.x > maxX)NextStageRight();
        if(camSample.position.x < minX)NextStageLeft();
        if(camSample.position.y > maxY)NextStageUp();
        if(camSample.position.y < minY)NextStageDown();

    }

    /// <summary>
    /// Outside play mode camSample is first moved one step, so the call can drive the layout by
    /// hand; in play mode the camera has already crossed. After that, tiles are checked, bounds
    /// recomputed, lastPosition moved to the new center entry, and shapes parked or reattached.
    /// </summary>
    public void NextStageLeft()
    {
        Calculate();
        if(!Application.isPlaying)
            camSample.Translate(Vector3.left*stepX);

        CheckStages();
        Calculate();
        lastPosition = world[CurrentWorldStage()].center;

        EraseAllOutShapes();
        PlaceAllinShapes();
    }

    /// <summary>
    /// Same sequence as NextStageLeft, stepping right.
    /// </summary>
    public void NextStageRight()
    {
        Calculate();
        if(!Application.isPlaying)
            camSample.Translate(Vector3.right*stepX);

        CheckStages();
        Calculate();
        lastPosition = world[CurrentWorldStage()].center;
        
        EraseAllOutShapes();
        PlaceAllinShapes();
    }

    /// <summary>
    /// Same sequence as NextStageLeft, stepping up by stepY.
    /// </summary>
    public void NextStageUp()
    {
        Calculate();
        if(!Application.isPlaying)
            camSample.Translate(Vector3.up*stepY);

        CheckStages();
        Calculate();
        lastPosition = world[CurrentWorldStage()].center;

        EraseAllOutShapes();
        PlaceAllinShapes();
    }

    /// <summary>
    /// Same sequence as NextStageLeft, stepping down by stepY.
    /// </summary>
    public void NextStageDown()
    {  
        Calculate();
        if(!Application.isPlaying)
            camSample.Translate(Vector3.down*stepY);

        CheckStages();
        Calculate();
        lastPosition = world[CurrentWorldStage()].center;

        EraseAllOutShapes();
        PlaceAllinShapes();
    }

    /// <summary>
    /// Each direction is checked once, x before y, and Tile loops until its axis is back within
    /// bounds.
    /// </summary>
    void CheckStages()
    {
        if(camSample.position.x > maxX)Tile(TileKind.xPlus);
        if(camSample.position.x < minX)Tile(TileKind.xMinus);
        if(camSample.position.y > maxY)Tile(TileKind.yPlus);
        if(camSample.position.y < minY)Tile(TileKind.yMins);
    }

    /// <summary>
    /// Lines join the four corners, so callers may pass either y value first and get the same box.
    /// </summary>
    void DrawBox(float minX, float minY, float maxX, float maxY, Color color)
    {
        Gizmos.color = color;
        Vector3 boundLU = new Vector3(minX, minY, 0);
        Vector3 boundLD = new Vector3(minX, maxY, 0);
        Vector3 boundRU = new Vector3(maxX, minY, 0);
        Vector3 boundRD = new Vector3(maxX, maxY, 0);
        Gizmos.DrawLine(boundLU, boundLD);
        Gizmos.DrawLine(boundRU, boundRD);
        Gizmos.DrawLine(boundLU, boundRU);
        Gizmos.DrawLine(boundLD, boundRD);
    }

    /// <summary>
    /// Converts stageX and stageY into the center tile's bounds; with 300 and stageX 2 this gives
    /// posX 200, boundX 50, minX 150, maxX 250 and stepX 100.
    /// </summary>
    public void Calculate()
    {
        posX = (stageX * stagesStepsX)/3f;
        posY = (stageY * stagesStepsY)/3f;

        boundX = stagesStepsX/6f;
        boundY = stagesStepsY/6f;

        minipose = 3;

        minX = posX - boundX;
        maxX = posX + boundX;

        minY = posY - boundY;
        maxY = posY + boundY;

        stepX = boundX*2;
        stepY = boundY*2;
    }

    /// <summary>
    /// Draws the eight neighbor tiles in guideColor, the center tile in yellow, a white box inset
    /// by minipose and a green box 18 by 12 around the camera; nothing is drawn when showGuides is
    /// off.
    /// </summary>
    void OnDrawGizmos()
    {
        if(!showGuides)return;

        Calculate();

        DrawBox(maxX,           maxY,           maxX + stepX,       maxY + stepY,   guideColor[0]);
        DrawBox(maxX,           minY,           maxX + stepX,       maxY,           guideColor[1]);
        DrawBox(maxX,           minY,           maxX + stepX,       minY - stepY,   guideColor[2]);
        DrawBox(minX,           maxY,           maxX,               maxY + stepY,   guideColor[3]);
        DrawBox(minX,           minY,           maxX,               maxY,           Color.yellow);
        DrawBox(minX,           minY,           maxX,               minY - stepY,   guideColor[4]);
        DrawBox(minX - stepX,   maxY,           minX,               maxY + stepY,   guideColor[5]);
        DrawBox(minX - stepX,   minY,           minX,               maxY,           guideColor[6]);
        DrawBox(minX - stepX,   minY,           minX,               minY - stepY,   guideColor[7]);

        DrawBox(minX + minipose, minY + minipose, maxX - minipose,  maxY - minipose,Color.white);

        DrawBox(camSample.position.x - 9,  camSample.position.y - 6, 
                camSample.position.x + 9, camSample.position.y + 6,Color.green);
    }
}
