/*
 * Serializable records for the tiled world: pooled shapes grouped into categories, each with a
 * placement offset, and per-tile entries holding a root and the points placed on it, with each
 * point's shape, category and sort value.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class LevelShapes
{
    public string name;
    public Vector3 placePose;
    public List<Shapes> Shape = new List<Shapes>();
}

[System.Serializable]
public class Shapes
{
    public string name;
    public GameObject obj;

}

[System.Serializable]
public class WorldAssets
{
    public string myName;
    public int rak;
    public Transform root;
    public Vector3 center;
    public List<Assets> asset;

    public void ChangeShape(int current, GameObject shapeObj, int shapeCategory, float sortZ)
    {
        asset[current].childShape = shapeObj.transform;
        asset[current].shapeKind = shapeCategory;
        asset[current].shapeSort = Mathf.FloorToInt(sortZ);
    }

    /// <summary>
    /// Sets sortingOrder to floor(-depth*10) on the shape's own SpriteRenderer and on those of its
    /// direct children only; depth 2.35 gives -24 and depth -1.5 gives 15. Without a shape, nothing
    /// happens.
    /// </summary>
    public void ChangeDepth(int current, float depth)
    {
        var newDepth = Mathf.FloorToInt(-depth*10.0f);

        if(asset[current].childShape == null)
            return;

        SpriteRenderer uniR = asset[current].childShape.gameObject.GetComponent<SpriteRenderer>();
        if(uniR)
            uniR.sortingOrder = newDepth;

        foreach(Transform child in asset[current].childShape)
        {
            SpriteRenderer multiR = child.gameObject.GetComponent<SpriteRenderer>();
            if(multiR)
                multiR.sortingOrder = newDepth;
        }
        
    }

    /// <summary>
    /// The shape is parked under the object tagged assetsRoot at y 10000, and the record keeps its
    /// reference.
    /// </summary>
    public void DeleteShape(int current)
    {
        if(asset[current].childShape != null)
        {
            asset[current].childShape.parent = GameObject.FindWithTag("assetsRoot").transform;
            asset[current].childShape.position = new Vector3(0, 10000, 0);
        }
    }

    /// <summary>
    /// Later entries shift down one index.
    /// </summary>
    public void DeletePoint(int current)
    {
        asset.RemoveAt(current);
    }
}

[System.Serializable]
public class Assets
{
    public Transform points;
    public Transform childShape;
    public int shapeKind;
    public int shapeSort;
}
