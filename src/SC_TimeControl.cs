/*
 * Every frame, enables this object's Button only when more than four whole minutes have passed
 * since the UTC time that SetLastTime saved. With no saved time, the gap counts as 9999 minutes.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class SC_TimeControl : MonoBehaviour {

	DateTime currentDate;
	DateTime oldDate;
	TimeSpan difference;
	int minuteDifference;

	void Update () {
		if (GetDifference () > 4) 
		{
			GetComponent<Button>().interactable = true;
		}
		else
		{
			GetComponent<Button>().interactable = false;
		}
	}

	int GetDifference ()
	{
		if(PlayerPrefs.HasKey("sysString")){
			currentDate = System.DateTime.UtcNow;
			// The string holds a DateTime.ToBinary value, so it is parsed back to Int64 first. For
			// example, a time saved 5 minutes ago gives 5 and enables the button.
			oldDate = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("sysString")));
			difference = currentDate.Subtract(oldDate);
			minuteDifference = (int)difference.TotalMinutes;
		}
		else
		{
			minuteDifference = 9999;
		}

		return minuteDifference;
	}

	public void SetLastTime ()
	{
		Debug.Log ("Guardar Fecha");
		PlayerPrefs.SetString("sysString", System.DateTime.UtcNow.ToBinary().ToString());
	}
}
