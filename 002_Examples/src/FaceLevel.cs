using System;

/// <summary>
/// One case of the face recognition: the wanted face, the four witness faces and the three wrong
/// suspects.
/// </summary>
[Serializable]
public class FaceLevel
{
	public FacePuzzel quest = new FacePuzzel();
	public FacePuzzel face1 = new FacePuzzel(), face2 = new FacePuzzel(), face3 = new FacePuzzel(), face4 = new FacePuzzel();
	public FacePuzzel wrong1 = new FacePuzzel(), wrong2 = new FacePuzzel(), wrong3 = new FacePuzzel();
}
