/*
 * Opens and closes a tool box menu, and spawns tools that its buttons ask for. Interact toggles
 * the opened flag together with the menu canvas and the animator. CreateTool always closes the
 * menu, then creates the prefab chosen by the tool number. The new instance uses the position and
 * rotation stored on the prefab itself, so every tool appears at the same fixed point.
 */
using UnityEngine;

public class SC_ToolBox : MonoBehaviour {
	private AudioSource audioSource;
	public GameObject toolBoxCanvas;
	bool opened;
	// Use this for initialization
	void Start () {
		audioSource = gameObject.AddComponent<AudioSource> ();
	}

	public void Interact(){
		// opened holds the state, and CreateTool also clears it, so the next Interact after a
		// purchase opens the box again.
		if (!opened) {
			audioSource.PlayOneShot(Resources.Load("Sfx/ToolBox/Open") as AudioClip);
			GetComponent<Animator> ().SetTrigger ("Open");
			toolBoxCanvas.SetActive (true);
			opened = true;
		} else {
			audioSource.PlayOneShot(Resources.Load("Sfx/ToolBox/Close") as AudioClip);
			GetComponent<Animator> ().SetTrigger ("Cancel");
			toolBoxCanvas.SetActive (false);
			opened = false;
		}
	}

	public void CreateTool(int tool){
		audioSource.PlayOneShot(Resources.Load("Sfx/ToolBox/Buy") as AudioClip);
		GameObject newElement = Resources.Load (string.Empty)  as GameObject;
		GetComponent<Animator> ().SetTrigger ("Buy");
		toolBoxCanvas.SetActive (false);
		opened = false;
		// Tool numbers 5 and 6 both load the laser prefab.
		switch (tool) {
		case 1:
			newElement = Resources.Load ("Prefabs/Tools/PF_Knife")  as GameObject;
			break;
		case 2:
			newElement = Resources.Load ("Prefabs/Tools/PF_Hammer")  as GameObject;
			break;
		case 3:
			newElement = Resources.Load ("Prefabs/Tools/PF_Mine")  as GameObject;
			break;
		case 4:
			newElement = Resources.Load ("Prefabs/Tools/PF_Trap")  as GameObject;
			break;
		case 5:
			newElement = Resources.Load ("Prefabs/Tools/PF_Laser")  as GameObject;
			break;
		case 6:
			newElement = Resources.Load ("Prefabs/Tools/PF_Laser")  as GameObject;
			break;
		case 8:
			newElement = Resources.Load ("Prefabs/Tools/PF_Baseball")  as GameObject;
			break;
		case 9:
			newElement = Resources.Load ("Prefabs/Tools/PF_MineEaster")  as GameObject;
			break;
		}

		// The spawn point comes from the prefab's own transform, not from the tool box.
		Instantiate (newElement, newElement.transform.position, newElement.transform.rotation);
	}
}
