/*
 * Removes its object after timeToDelete seconds, and a bomb instance also pushes its own body once
 * at Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SC_DeleteMe : MonoBehaviour {
	public bool imBomb;
	public int timeToDelete=2;
	// Use this for initialization
	void Start () {
		StartCoroutine (DeleteAfterTime ());
		if (imBomb) {
			// The force is centred on the object's own position with a 0.3 radius, so the push is
			// applied to this body itself.
			GetComponent<Rigidbody> ().AddExplosionForce (50f, transform.position, 0.3f);
		}
	}
	IEnumerator DeleteAfterTime(){
		yield return new WaitForSeconds (timeToDelete);
		Destroy (gameObject);
	}
}
