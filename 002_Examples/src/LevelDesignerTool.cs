/*
 * Component holding a LevelDesigner reference, a color and a float size as inspector fields.
 */
using UnityEngine;


public class LevelDesignerTool : MonoBehaviour
{
    public LevelDesigner leveldesigner;
    void Start()
    {
    }
    
    public Color myColor = Color.white;
    public float handleSize = 1f;
    void OnDrawGizmos()
    {
    }
}
