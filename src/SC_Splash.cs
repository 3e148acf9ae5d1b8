/*
 * Seeds missing PlayerPrefs entries for weapons, Homun slots, AddFree and Coins with 0, then waits
 * four seconds and loads the scene at build index 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class SC_Splash : MonoBehaviour {

	void startVariables ()
	{
		for (int x = 2; x<7; x++) 
		{
			if(!PlayerPrefs.HasKey("Weapon" + x))
			{
				PlayerPrefs.SetInt("Weapon" + x, 0);
			}
		}
		// Weapon1 and Homun1 are written without a HasKey check, so they are reset to 1 on every
		// launch.
		PlayerPrefs.SetInt("Weapon" + 1, 1);

		PlayerPrefs.SetInt("Homun" + 1, 1);
		if(!PlayerPrefs.HasKey("Homun" + 2))
		{
			PlayerPrefs.SetInt("Homun" + 2, 0);
		}
		if(!PlayerPrefs.HasKey("Homun" + 3))
		{
			PlayerPrefs.SetInt("Homun" + 3, 0);
		}
		if(!PlayerPrefs.HasKey("AddFree"))
		{
			PlayerPrefs.SetInt("AddFree", 0);
		}

		if(!PlayerPrefs.HasKey("Coins"))
		{
			PlayerPrefs.SetInt("Coins", 0);
		}

	
	}
	
	void Start () {
	
		startVariables ();
		StartCoroutine (GoToNextScene ());
	
	}

	IEnumerator GoToNextScene ()
	{
		yield return new WaitForSeconds (4f);
		SceneManager.LoadScene(1);
	}

}
