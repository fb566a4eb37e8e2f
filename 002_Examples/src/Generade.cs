/*
 * On striking an object tagged Ground or Wall, tells the Fighter to explode here, then plays the
 * effect at this spot and parks itself far away.
 */
using UnityEngine;

public class Generade : MonoBehaviour {

	public Rigidbody rigidBody;
	public ParticleSystem effect;
	public Fighter detective;
	// Use this for initialization
	void Start () {
		rigidBody.isKinematic = true;
	}
	void OnCollisionEnter(Collision other) {
		Debug.Log (other.transform.tag + other.transform.name);
		if(other.transform.tag == "Ground" || other.transform.tag == "Wall"){
			detective.Explode (transform.position);
			rigidBody.isKinematic = false;
			// The effect is moved before the grenade, so it plays where the impact happened.
			effect.transform.position = transform.position;
			transform.position = new Vector3(-100,100,0);
			effect.Play ();
			Sound.Play(SoundsKinds.Grenade);
		}
	}


}
