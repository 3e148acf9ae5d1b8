/*
 * Makes an object act as a mine, a reusable trap or an egg mine, depending on weaponType, and
 * reacts through trigger and collision callbacks. inUse is the shared guard: it blocks a second
 * detonation, and for the trap it stays set only until restoreTrap clears it. Each detonation ends
 * in deleteMe, which removes the object two seconds later, after its explosion sound has had time
 * to play.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SC_Weapon_Trigger : MonoBehaviour {
	// 1 Mine - 2 Trap - 3 EasterMine
	public int weaponType;
	private AudioSource audioSource;
	/// <summary>
	/// This is set when the object fires and is cleared only by restoreTrap, so a mine fires at
	/// most once.
	/// </summary>
	public bool inUse;
	// Use this for initialization
	void Start () {
		audioSource = gameObject.AddComponent<AudioSource> ();
	}
	/// <summary>
	/// Type 1 fires on a trigger from objects tagged Pain or Homun. Type 3 fires on any trigger
	/// once SC_Object marks it as used, without checking tags.
	/// </summary>
	void OnTriggerEnter (Collider coll){
		//MINAS
		if (!inUse && weaponType == 1) {
			if (coll.gameObject.tag == "Pain" || coll.gameObject.tag == "Homun") {
				inUse = true;
				// A fired mine tags itself Pain and widens its sphere collider, so other type 1
				// mines that it touches see the Pain tag and fire too.
				gameObject.tag = "Pain";
				Behaviour halo = gameObject.GetComponent("Halo") as Behaviour;
				halo.enabled = false;
				gameObject.GetComponent<Rigidbody> ().isKinematic = true;
				gameObject.GetComponent<SphereCollider> ().radius = 0.5f;
				GameObject smoke = Resources.Load ("Prefabs/ExplosionMobile")  as GameObject;
				Instantiate (smoke, transform.position, smoke.transform.rotation);
				// In Unity, 256 is the lowest audio priority.
				audioSource.priority = 256;
				audioSource.PlayOneShot(Resources.Load("Sfx/Explo") as AudioClip);
				gameObject.GetComponent<MeshRenderer> ().enabled = false;
				gameObject.GetComponents<AudioSource>()[0].enabled = false;
				StartCoroutine (deleteMe ());
			}
		}

		//MINA HUEVO DE PASCUA
		if (!inUse && weaponType == 3 && GetComponent<SC_Object>().used ) {
			// The egg mine follows the mine sequence but has no halo step. It also destroys its
			// first child instead of disabling an AudioSource.
			inUse = true;
			gameObject.tag = "Pain";
			GetComponent<Rigidbody> ().isKinematic = true;
			gameObject.GetComponent<SphereCollider> ().radius = 0.5f;
			GameObject smoke = Resources.Load ("Prefabs/ExplosionMobile")  as GameObject;
			Instantiate (smoke, transform.position, smoke.transform.rotation);
			audioSource.priority = 256;
			audioSource.PlayOneShot(Resources.Load("Sfx/Explo") as AudioClip);
			gameObject.GetComponent<MeshRenderer> ().enabled = false;
			Destroy (transform.GetChild (0).gameObject);
			StartCoroutine (deleteMe ());
		}
	}
	void OnCollisionEnter (Collision collision){
		if (collision.gameObject.tag == "Homun") {
			switch (weaponType) {
				//MINAS
			case 1:
				// A collision with a creature sets this mine off once, as the trigger path does.
				if (inUse) break;
				inUse = true;
				gameObject.tag = "Pain";
				Behaviour halo = gameObject.GetComponent ("Halo") as Behaviour;
				halo.enabled = false;
				gameObject.GetComponent<Rigidbody> ().isKinematic = true;
				gameObject.GetComponent<SphereCollider> ().radius = 0.5f;
				GameObject smoke = Resources.Load ("Prefabs/ExplosionMobile")  as GameObject;
				Instantiate (smoke, transform.position, smoke.transform.rotation);
				audioSource.priority = 256;
				audioSource.PlayOneShot(Resources.Load("Sfx/Explo") as AudioClip);
				gameObject.GetComponent<MeshRenderer> ().enabled = false;
				gameObject.GetComponents<AudioSource>()[0].enabled = false;
				StartCoroutine (deleteMe ());
				break;
				//TRAMPA
			case 2:
				// The trap disables its physics and plays its Use animation. restoreTrap re-arms
				// it 0.8 seconds later.
				if (inUse == false) {
					inUse = true;
					gameObject.GetComponent<Rigidbody> ().isKinematic = true;
					gameObject.GetComponent<Animator> ().enabled = true;
					gameObject.GetComponent<Animator> ().SetTrigger ("Use");
					StartCoroutine (restoreTrap ());
					audioSource.PlayOneShot(Resources.Load("Sfx/Knife/Drop"+Random.Range(1,3)) as AudioClip);
				}
				break;
				//MINA HUEVO PASCUA
			case 3:
				// The egg mine goes off on contact with a creature only after SC_Object has set
				// used.
				if (!inUse && GetComponent<SC_Object> ().used == true) {
					inUse = true;
					gameObject.tag = "Pain";
					gameObject.GetComponent<Rigidbody> ().isKinematic = true;
					gameObject.GetComponent<SphereCollider> ().radius = 0.5f;
					GameObject smokeClone = Resources.Load ("Prefabs/ExplosionMobile")  as GameObject;
					Instantiate (smokeClone, transform.position, smokeClone.transform.rotation);
					audioSource.priority = 256;
					audioSource.PlayOneShot(Resources.Load("Sfx/Explo") as AudioClip);
					gameObject.GetComponent<MeshRenderer> ().enabled = false;
					Destroy (transform.GetChild (0).gameObject);
					StartCoroutine (deleteMe ());
				}
				break;
			}
		}
	}




	// esperar y destruir, tipo corrutina
	public IEnumerator restoreTrap(){
		// The 0.8 second wait sets the trap's cooldown, and the trap cannot fire again before it
		// ends.
		yield return new WaitForSeconds (0.8f);
		inUse = false;
		GetComponent<Animator> ().enabled=false;
		GetComponent<Rigidbody> ().isKinematic = false;
	}
	/// <summary>
	/// This is started by every mine detonation, and the two-second delay lets the explosion sound
	/// finish before the object is destroyed.
	/// </summary>
	public IEnumerator deleteMe(){
		yield return new WaitForSeconds (2);
		Destroy (gameObject);
	}
}
