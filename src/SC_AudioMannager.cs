/*
 * Maps an object kind and a sound class to a clip path under Resources/Sfx and plays it once on
 * the target's AudioSource.
 */
using UnityEngine;

public class SC_AudioMannager : MonoBehaviour {
	public void GiveMeASound(GameObject targetGameObject, string objectString, string soundClass){
		
		string audioFile = "NULL";
		switch (objectString) {
		case "Book":
			switch (soundClass) {
			case "Hit":
				audioFile ="Book/Hit";
				break;
			}
			GiveMeASound(targetGameObject,audioFile);
			break;
		case "Knife":
			switch (soundClass) {
			case "Hit":
				// The int overload of Random.Range excludes its upper bound, so this picks Hit1 or
				// Hit2, and the Hammer hits below pick from Hit1 to Hit3.
				audioFile ="Knife/Hit"+Random.Range(1,3);
				break;
			case "Drop":
				audioFile ="Knife/Drop"+Random.Range(1,3);
				break;
			}
			GiveMeASound(targetGameObject,audioFile);
			break;
		case "Hammer":
			switch (soundClass) {
			case "Hit":
				audioFile ="Hammer/Hit"+Random.Range(1,4);
				break;
			case "Drop":
				audioFile ="Hammer/Drop"+Random.Range(1,3);
				break;
			}
			GiveMeASound(targetGameObject,audioFile);
			break;
		}

	}

	/// <summary>
	/// The path is joined with the "Sfx/" prefix, so "Knife/Drop2" loads Resources/Sfx/Knife/Drop2
	/// as an AudioClip.
	/// </summary>
	private void GiveMeASound(GameObject targetGameObject, string audioFile){
		targetGameObject.GetComponent<AudioSource> ().PlayOneShot(Resources.Load("Sfx/"+audioFile) as AudioClip);
	}
}
