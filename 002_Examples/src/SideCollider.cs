/*
 * Tracks whether this trigger overlaps any Ground collider. Enter and exit keep a count, stay sets
 * masked, and masked clears only when the count drops back to zero.
 */
using UnityEngine;

public class SideCollider : MonoBehaviour {

	public bool masked = false ;
	private int maskCount = 0 ;

	void OnTriggerEnter ( Collider other ) {

		if ( other.tag == "Ground" ) {
			maskCount ++ ;
		}
	}

	void OnTriggerStay ( Collider other ) {

		if ( other.tag == "Ground" ) {
			masked = true ;
		}
	}

	bool debugMe;
	void OnTriggerExit ( Collider other ) {

		if ( other.tag == "Ground" ) {
		    if	(debugMe)
			    Debug.Log(other.gameObject.name) ;
			maskCount -- ;
			if ( maskCount < 1 ) {
				maskCount = 0 ;
				masked = false ;

			} 

		}

	}

}
