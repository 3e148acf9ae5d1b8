/*
 * Runs a tool box button that hands out a tool, either for free when it is already unlocked or for
 * coins. Unlocks are stored under "Weapon" plus btnValue, so a btnValue of 3 uses "Weapon3". A
 * button whose item is not unique works once per scene and is then greyed out. A unique item can
 * be bought again each time and is never recorded as unlocked.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class SC_ToolBoxBtn : MonoBehaviour {

	public GameObject toolBox;
	private GameObject mainControl;
	private AudioSource audioSource;

	public  bool avaliable = true;
	public int btnValue;
	public int price;
	public bool uniqueItem;

	private  DateTime currentDate;
	private  DateTime oldDate;
	private  TimeSpan difference;
	private int minuteDifference;

	// Use this for initialization
	void Start () {
		mainControl = GameObject.Find ("MainControl");
		audioSource = gameObject.AddComponent<AudioSource> ();
		ValidatePrice ();
	}

	public void Interact(){
		// After a non-unique item is taken, avaliable is false, so later presses only play the
		// refusal sound.
		if (avaliable) {
			// An unlocked non-unique item is handed out without charging any coins.
			if (!uniqueItem && mainControl.GetComponent<SC_SaveControl> ().ValidateWeapon ("Weapon" + btnValue)) {
				avaliable = false;
				GetComponent<Image> ().color = new Color(0.5f,0.5f, 0.5f, 0.8f);
				toolBox.GetComponent<SC_ToolBox> ().CreateTool (btnValue);						

			} else {
				// Here the item is either unique or not yet unlocked, so the price is charged.
				if (mainControl.GetComponent<SC_SaveControl> ().GetCoins () >= price) {
					audioSource.PlayOneShot(Resources.Load("Sfx/Coins/BuyWithCoins") as AudioClip);
					mainControl.GetComponent<SC_SaveControl> ().BuyWithCoins (price);
					toolBox.GetComponent<SC_ToolBox> ().CreateTool (btnValue);
					// A unique item stays available and keeps its price label, so it can be bought
					// over and over.
					if (!uniqueItem) {
						avaliable = false;
						mainControl.GetComponent<SC_SaveControl> ().UnlockSystem ("Weapon" + btnValue);
						GetComponent<Image> ().color = new Color(0.5f,0.5f, 0.5f, 0.8f);
						transform.GetChild (0).transform.gameObject.GetComponent<Text> ().text = string.Empty;
					}
				} else {
					audioSource.PlayOneShot(Resources.Load("Sfx/inGame/Nope") as AudioClip);
					// This uses the same rule as the shop button: the message appears when more
					// than 4 minutes have passed or when no time is stored.
					if (GetDifference () > 4) {
						GameObject.Find ("Torture_Msj").GetComponent<Animator> ().SetBool ("Show", true);
					}
				}
			}
		}else{
			audioSource.PlayOneShot(Resources.Load("Sfx/inGame/Nope") as AudioClip);
		}
	}

	void ValidatePrice(){
		// A price of 0 leaves the label untouched and never hides it.
		if (price != 0) {
			GameObject priceObject = transform.GetChild (0).transform.gameObject;
			priceObject.GetComponent<Text> ().text = "$ " + price;
			// An item that is already unlocked hides its price label, which matches the free
			// hand-out in Interact.
			if (mainControl.GetComponent<SC_SaveControl> ().ValidateWeapon ("Weapon" + btnValue)) {
				priceObject.SetActive (false);
			}
		}
	}

	/// <summary>
	/// Same rule as in the shop button: whole minutes count, and 9999 when no time is stored.
	/// </summary>
	int GetDifference(){
		if (PlayerPrefs.HasKey("sysString")){
			
			currentDate = DateTime.UtcNow;
			string sysString = PlayerPrefs.GetString ("sysString");
			oldDate = DateTime.FromBinary (Convert.ToInt64 (sysString));
			difference = currentDate.Subtract (oldDate);
			minuteDifference = (int)difference.TotalMinutes;

		} else {
			minuteDifference = 9999;
		}
		return (minuteDifference);

	}
}
