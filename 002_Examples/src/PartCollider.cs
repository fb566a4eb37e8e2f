/*
 * Routes trigger hits by the other collider's tag to fighter: player parts strike on Head and Mid,
 * enemy parts take damage on MyHead and MyMid, with head mapped to Up and mid to Down.
 */
using UnityEngine;

public class PartCollider : MonoBehaviour
{

	public Fighter fighter;
	public BeatingPart part;
	public bool isEnemy;
	void OnTriggerEnter(Collider other)
	{
		switch(other.tag)
		{
			case "Head":
			if(!isEnemy)
				fighter.Beat(Direction.Up,other.transform.position,part);
			break;
			case "Mid":
			if(!isEnemy)
				fighter.Beat(Direction.Down,other.transform.position,part);
			break;
			case "MyHead":
			if(isEnemy)
				fighter.Damage(Direction.Up,other.transform.position,part);
			break;
			case "MyMid":
			if(isEnemy)
				fighter.Damage(Direction.Down,other.transform.position,part);
			break;
		}
	}
}
