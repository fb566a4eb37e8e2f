/*
 * A named, numbered integer that sorts by value in ascending order. CompareTo returns this value
 * minus the other's, and any instance sorts after null.
 */
using System;

[Serializable]

public class QuestValues : IComparable<QuestValues>
{
	public string name ;
	public int id ;
	public int value ;

	public QuestValues ( string newName , int newValue , int newId )
	{
		name  = newName ;
		value = newValue ;
		id = newId ;
	}

	public int CompareTo ( QuestValues other )
	{

		if ( other == null ) 
			return 1 ;

		return ( value - other.value ) ;

	}
}
