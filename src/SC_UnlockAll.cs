/*
 * Unlocks a fixed list of save keys through SC_SaveControl on mainControl and refreshes the prices
 * of two shop buttons. When AddFree is already unlocked at start, the same unlock runs again after
 * one second.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class SC_UnlockAll : MonoBehaviour {

	public GameObject item1;
	public GameObject item2;
	public GameObject item3;
	public GameObject item4;

	public GameObject mainControl;
	public GameObject addFreeBtn;

	void Start () {
		// ValidateWeapon is also used for the AddFree key, so an earlier unlock is re-applied each
		// time this scene starts.
		if (mainControl.GetComponent<SC_SaveControl> ().ValidateWeapon ("AddFree")) {
			StartCoroutine (UnlockAllinStart ());
		}
	}

	public void UnlockAll ()
	{
		addFreeBtn.GetComponent<Button> ().interactable = false;
		mainControl.GetComponent<SC_SaveControl> ().UnlockSystem ("AddFree");
		mainControl.GetComponent<SC_SaveControl> ().UnlockSystem ("Weapon2");
		mainControl.GetComponent<SC_SaveControl> ().UnlockSystem ("Weapon5");
		mainControl.GetComponent<SC_SaveControl> ().UnlockSystem ("Homun2");
		mainControl.GetComponent<SC_SaveControl> ().UnlockSystem ("Homun3");

		item3.GetComponent<SC_ShopBtn> ().ValidatePrice ();
		item4.GetComponent<SC_ShopBtn> ().ValidatePrice ();
	}

	public IEnumerator UnlockAllinStart ()
	{
		// The delay lets UnlockAll run after the other components' Start methods have completed.
		yield return new WaitForSeconds (1f);
		UnlockAll ();
	}
}
