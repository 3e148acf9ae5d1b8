/*
 * At Start, sends a "gameOver" analytics event that carries the current coin count, read from
 * SC_SaveControl on the object named MainControl.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class SC_Analytics : MonoBehaviour {
	private GameObject mainControl;
	// Use this for initialization
	void Start () {
		mainControl = GameObject.Find ("MainControl");

		Analytics.CustomEvent("gameOver", new Dictionary<string, object>{ 
			{ "coins", mainControl.GetComponent<SC_SaveControl>().GetCoins() }});
	}
}
