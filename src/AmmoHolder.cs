/*
 * Remembers the Inspector ammo count at Start so that Recharge can restore it.
 */
using UnityEngine;

public class AmmoHolder : MonoBehaviour {
	public int ammo;
	private int rechargeAmmo;
	// Use this for initialization
	void Start () {
		rechargeAmmo=ammo;
	}
	public void Recharge(){
		ammo=rechargeAmmo;
	}
}
