using UnityEngine;

/// <summary>
/// Sits on a face under its card and holds the face's parts, which FaceRecognazation.FindFaces
/// copies into its face list.
/// </summary>
public class FaceParts : MonoBehaviour
{
	public Face face = new Face();
}
