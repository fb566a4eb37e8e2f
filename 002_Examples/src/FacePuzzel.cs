using System;

/// <summary>
/// A face as the variant index (0 to 3) of each part, and how many parts it shares with the
/// quest face and the three wrong faces (Value1 to Value4).
/// </summary>
[Serializable]
public class FacePuzzel
{
	public int hair, eye, nose, mouth;
	public int Value1, Value2, Value3, Value4;
}
