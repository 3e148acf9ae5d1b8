/*
 * Sells one unlockable item for coins, which it reads from SC_SaveControl on the object named
 * MainControl. A purchase charges price, unlocks unlockString the first time, and spawns an egg
 * prefab just above the object named _NewEggsPlace. A purchase the player cannot afford plays a
 * refusal sound and may show a message. ValidatePrice runs after Start and after every click,
 * which keeps the label and the stored price in line with the unlock state.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Random = UnityEngine.Random;


public class SC_ShopBtn : MonoBehaviour {

	private GameObject mainControl;
	private AudioSource audioSource;

	public string unlockString;
	public int price;
	public int unitPrice;
	public bool avaliable;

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


	public void ClickToBuy(){
		string eggType = " ";
		// The coins are checked before BuyWithCoins is called, so a player with 50 coins cannot
		// buy an item priced at 60.
		if (mainControl.GetComponent<SC_SaveControl> ().GetCoins () >= price) {
			mainControl.GetComponent<SC_SaveControl> ().BuyWithCoins (price);
			// UnlockSystem is called only on the first purchase, and later purchases just spawn
			// another egg.
			if (!avaliable) {
				avaliable = true;
				mainControl.GetComponent<SC_SaveControl> ().UnlockSystem (unlockString);

			}

			if (unlockString.Equals("Homun88")){
				Debug.Log ("Compra huevo de tipo: HALLOWEEN desde objeto "+gameObject.name);
				Vector3 eggPosition = GameObject.Find ("_NewEggsPlace").transform.position;
				// Each spawned egg is raised by a random 0 to 0.5 units, so that repeated
				// purchases do not land at exactly the same point.
				eggPosition = new  Vector3 (eggPosition.x, eggPosition.y + Random.Range (0,0.5f),eggPosition.z);
				GameObject eggObject = Resources.Load ("Prefabs/Pumpkin_BowlEgg")  as GameObject;

				Instantiate (eggObject, eggPosition, eggObject.transform.rotation);


			}else if (unlockString.Equals("Homun999")){
				Debug.Log ("Compra huevo de tipo: EASTER desde objeto "+gameObject.name);
				Vector3 eggPosition = GameObject.Find ("_NewEggsPlace").transform.position;
				eggPosition = new  Vector3 (eggPosition.x, eggPosition.y + Random.Range (0,0.5f),eggPosition.z);
				GameObject eggObject = Resources.Load ("Prefabs/Easter_BowlEgg")  as GameObject;

				Instantiate (eggObject, eggPosition, eggObject.transform.rotation);

			}else{

				// Any other unlock string leaves eggType as a single space, and that is then
				// sent as the egg material.
				switch (unlockString) {
				case "Homun1":
					eggType = "Default";
					break;
				case "Homun2":
					eggType = "Sea";
					break;
				case "Homun3":
					eggType = "Rat";
					break;
				}

				Debug.Log ("Compra huevo de tipo: "+eggType+" desde objeto "+gameObject.name);
				Vector3 eggPosition = GameObject.Find ("_NewEggsPlace").transform.position;
				eggPosition = new  Vector3 (eggPosition.x, eggPosition.y + Random.Range (0,0.5f),eggPosition.z);
				GameObject eggObject = Resources.Load ("Prefabs/PF_BowlEgg")  as GameObject;
				// The material is set on the loaded prefab before Instantiate, so the new clone is
				// created with that material.
				eggObject.GetComponent<SC_EggMaterial>().eggMaterial=eggType;
				eggObject.GetComponent<SC_EggMaterial>().ValidateMaterial();

				Instantiate (eggObject, eggPosition, eggObject.transform.rotation);
			}
				

				audioSource.PlayOneShot(Resources.Load("Sfx/Coins/BuyWithCoins") as AudioClip);
		}else{
			audioSource.PlayOneShot(Resources.Load("Sfx/inGame/Nope") as AudioClip);
			// The message is shown only when more than 4 minutes have passed since the stored
			// time. When no time is stored, the value 9999 also shows it, while a gap of 3 minutes
			// does not.
			if (GetDifference () > 4) {
				GameObject.Find ("Torture_Msj").GetComponent<Animator> ().SetBool ("Show", true);
			}
		}
		// This runs after both outcomes, so a first purchase that unlocks the item switches the
		// label and price at once.
		ValidatePrice ();
	}


	public void ValidatePrice(){
		int workPrice = price;
		// Once ValidateWeapon reports the string as unlocked, price is overwritten with unitPrice
		// and stays that way. With price 100 and unitPrice 20, the first purchase costs 100 and
		// later ones cost 20.
		if (mainControl.GetComponent<SC_SaveControl> ().ValidateWeapon (unlockString)) {
			avaliable = true;
			transform.GetChild (1).transform.gameObject.GetComponent<Image> ().enabled = true;
			workPrice = unitPrice;
		}
		price = workPrice;
		transform.GetChild (0).transform.gameObject.GetComponent<Text> ().text = "$ " + workPrice;

	}

	/// <summary>
	/// Whole minutes since the stored time, as SC_TimeControl counts them, so 1 h 3 min gives 63.
	/// </summary>
	int GetDifference(){
		if (PlayerPrefs.HasKey("sysString")){

			currentDate = DateTime.UtcNow;
			string sysString = PlayerPrefs.GetString ("sysString");
			oldDate = DateTime.FromBinary (Convert.ToInt64 (sysString));
			difference = currentDate.Subtract (oldDate);
			// The cast truncates toward zero, so 4 minutes 59 seconds counts as 4 and does not
			// pass the greater-than-4 test.
			minuteDifference = (int)difference.TotalMinutes;
		} else {
			minuteDifference = 9999;
		}
		return (minuteDifference);

	}


}
