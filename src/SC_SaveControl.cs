/*
 * Keeps coins and unlock flags in PlayerPrefs under string keys, where 1 means unlocked or opened
 * and any other value means not. Each coin call reads, changes and writes the stored value, so
 * there is no cached copy to keep in sync; SC_MainControl reads the coins every frame.
 * LockEverything must be started as a coroutine; it restores the starting state after one second.
 */
using UnityEngine;
using System.Collections;

public class SC_SaveControl : MonoBehaviour {
    /*
    Weapon1: Primera equipable, siempre en 1 no se puede bloquear.
    Weapon2: Segunda equipable
    Weapon3: Tercera equipable
    Weapon4: Cuarta equipable
    Weapon5: Quinta equipable
    Weapon6: Sexta equipable
    Homun1: El defecto.
    Homun2: Homunculo 2
    Homun3: Homunculo 3
    AddFree: Sin publicidad
    Gift_CC: Link de CC Gratis.
    */

    private void DebugTime() {
        // Writes each listed key's unlock state to the log.
        Debug.Log("| Weapon1: " + ValidateWeapon("Weapon1"));
        Debug.Log("| Weapon2: " + ValidateWeapon("Weapon2"));
        Debug.Log("| Weapon3: " + ValidateWeapon("Weapon3"));
        Debug.Log("| Weapon4: " + ValidateWeapon("Weapon4"));
        Debug.Log("| Weapon5: " + ValidateWeapon("Weapon5"));
        Debug.Log("| Weapon6: " + ValidateWeapon("Weapon6"));
        Debug.Log("| Weapon8: " + ValidateWeapon("Weapon8"));
        Debug.Log("| Homun1: " + ValidateWeapon("Homun1"));
        Debug.Log("| Homun2: " + ValidateWeapon("Homun2"));
        Debug.Log("| Homun3: " + ValidateWeapon("Homun3"));
        Debug.Log("| Gift_CC: " + ValidateWeapon("Gift_CC"));
    }

    void Start () {
    }

    public bool BuyWithCoins(int cost) {
        // PlayerPrefs.GetInt returns 0 for a missing key, so a fresh install starts with 0 coins.
        int myCoins = PlayerPrefs.GetInt("Coins");
        // A purchase succeeds only when the balance covers the whole cost. With 10 coins, a cost
        // of 10 succeeds and leaves 0, while a cost of 11 fails and deducts nothing.
        if (myCoins >= cost) {
            myCoins -= cost;
            PlayerPrefs.SetInt("Coins", myCoins);
            return true;
        } else {
            return false;
        }
    }

    public void NewCoins(int ingresaCoins) {
        int myCoins = PlayerPrefs.GetInt("Coins");
        // A negative amount subtracts, and there is no floor at 0.
        myCoins += ingresaCoins;
        PlayerPrefs.SetInt("Coins", myCoins);
    }

    public int GetCoins() {
        return PlayerPrefs.GetInt("Coins");
    }

    public bool ValidateWeapon(string weaponName) {
        // A key that was never set reads as 0, so it reports false.
        if (PlayerPrefs.GetInt(weaponName) == 1) {
            return true;
        } else {
            return false;
        }
    }

    public void UnlockSystem(string weaponName) {
        PlayerPrefs.SetInt(weaponName, 1);
    }

    public IEnumerator LockEverything() {
        yield return new WaitForSeconds(1f);
        LockAll();
    }

    public void OpenGift(string nameGift, int coins) {
        NewCoins(coins);
        PlayerPrefs.SetInt(nameGift, 1);
    }

    /// <summary>
    /// The same check as ValidateWeapon; gifts and unlocks share one key space.
    /// </summary>
    public bool GetStatusGift(string nameGift) {
        if (PlayerPrefs.GetInt(nameGift) == 1) {
            return true;
        } else {
            return false;
        }
    }

    /// <summary>
    /// The loop clears Weapon2 through Weapon6, since its bound of 7 is exclusive. It then clears
    /// Homun2, Homun3, AddFree and Coins, and leaves Gift_CC as it is. Weapon1 and Homun1 are set
    /// to 1, which the random egg draw in SC_EggMaterial depends on.
    /// </summary>
    private void LockAll() {
        for (int i = 2; i < 7; i++) {
            string weaponName = "Weapon" + i;
            PlayerPrefs.SetInt(weaponName, 0);
        }

        PlayerPrefs.SetInt("Homun2", 0);
        PlayerPrefs.SetInt("Homun3", 0);
        PlayerPrefs.SetInt("AddFree", 0);
        PlayerPrefs.SetInt("Coins", 0);

        PlayerPrefs.SetInt("Weapon1", 1);
        PlayerPrefs.SetInt("Homun1", 1);
    }
}
