/*
 * Button handlers for the menu popups, the external pages and quitting. Each popup is an Animator
 * whose Show bool shows or hides it. GotoThePopPup, imANoob and MoreCoins first clear panels
 * through hideEverything and then show a single one. Panels are found by name at call time.
 * Because GameObject.Find skips inactive objects, each named panel must exist and be active.
 */
using UnityEngine;

public class SC_PopPups : MonoBehaviour {

    public void Exit() {
        Application.Quit();
    }

	public void GoToFACEBOOK() {
		Application.OpenURL("https://www.facebook.com/SampleGameMaker");
	}

	public void GoToTWITTER() {
		Application.OpenURL("https://twitter.com/SampleGameMaker");
	}

	public void GoToAndroidPage() {
		Application.OpenURL("https://play.google.com/store/apps/dev?id=DEVELOPER_ID_PLACEHOLDER");
	}

	public void closeShop() {

		GameObject.Find("Homun_Shop").GetComponent<Animator>().SetBool("Show", false);
	}

    public void openGiftCC() {
        // Grants 10 coins and stores Gift_CC as 1, which makes SC_GiftCC remove gift objects at
        // later Starts. The scene's gift cube and gift message are destroyed before the store page
        // opens.
        GameObject.Find("MainControl").GetComponent<SC_SaveControl>().OpenGift("Gift_CC", 10);

        Destroy(GameObject.Find("Cube_Gift"));
        Destroy(GameObject.Find("Gift_Msj"));
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.SampleGameMaker.CubeColiseum");
    }

	/// <summary>
	/// Options 1 to 4 show FB_Msj, TW_Msj, Homun_Shop and Gift_Msj. Any other number only hides the
	/// panels.
	/// </summary>
	public void GotoThePopPup(int option) {
		hideEverything();
		switch (option) {
		case 1:
			GameObject.Find("FB_Msj").GetComponent<Animator>().SetBool("Show", true);
			break;
		case 2:
			GameObject.Find("TW_Msj").GetComponent<Animator>().SetBool("Show", true);
			break;
		case 3:
			GameObject.Find("Homun_Shop").GetComponent<Animator>().SetBool("Show", true);
			break;
		case 4:
			GameObject.Find("Gift_Msj").GetComponent<Animator>().SetBool("Show", true);
			break;
		}
	}

	public void imANoob() {
		hideEverything();
		GameObject.Find("NOOB_Help").GetComponent<Animator>().SetBool("Show", true);
	}

	public void MoreCoins() {
		hideEverything();
		GameObject.Find("Torture_Msj").GetComponent<Animator>().SetBool("Show", true);
	}

	//Esconde cada una de las ventanas.
	private void hideEverything() {
		// Gift_Msj is not in this list, so an open gift message stays up when another panel is
		// shown.
		GameObject.Find("Homun_Shop").GetComponent<Animator>().SetBool("Show", false);
		GameObject.Find("Torture_Msj").GetComponent<Animator>().SetBool("Show", false);
		GameObject.Find("TW_Msj").GetComponent<Animator>().SetBool("Show", false);
		GameObject.Find("FB_Msj").GetComponent<Animator>().SetBool("Show", false);
		GameObject.Find("NOOB_Help").GetComponent<Animator>().SetBool("Show", false);
	}
}
