/*
 * Handles a click on a creature, a shop item or a canvas element.
 */
using UnityEngine;

public class SC_PopClick : MonoBehaviour {

	AudioSource audioSource;
	public bool imCanvas;
	public int optionClick;
	public bool imShop;

	void Start () {
		audioSource = gameObject.AddComponent<AudioSource> ();
	}
	/// <summary>
	/// A non-canvas click opens the popup chosen by optionClick, and only non-shop objects are
	/// knocked back along negative z and play Pain1 to Pain4. A canvas click hides its parent's
	/// animated panel instead.
	/// </summary>
	void OnMouseDown(){
		if (!imCanvas) {
			if (!imShop) {
				GetComponent<Rigidbody> ().AddForce (new Vector3 (0, 0, -40), ForceMode.Impulse);

				audioSource.PlayOneShot (Resources.Load ("Sfx/Homun/Pain"+Random.Range(1,5)) as AudioClip);
			}
			GameObject.Find ("MainControl").GetComponent<SC_PopPups> ().GotoThePopPup (optionClick);	
		} else {
			transform.parent.GetComponent<Animator> ().SetBool("Show", false);
		}

	}
}
