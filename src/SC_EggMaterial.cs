/*
 * Picks and applies an egg's mesh material. With randomize set, Start keeps drawing one of three
 * egg kinds until SC_SaveControl on MainControl reports that kind's Homun key as unlocked. It then
 * stores the kind name in eggMaterial and loads the matching material. SC_MainControl copies
 * eggMaterial into the spawned PF_Egg, so this field carries the choice from one object to the
 * next.
 */
using UnityEngine;

public class SC_EggMaterial : MonoBehaviour {

    private GameObject mainControl;
    public string eggMaterial;
    public bool randomize;

	void Start () {
        mainControl = GameObject.Find("MainControl");
        if(randomize) {
            GoRandom();
        }
	}

    private void GoRandom() {
        int randomEgg = 0;
        string checkEgg = "Homun1";
        string randomMaterial = "Default";

        bool found = false;
        while (!found) {
            // The integer overload of Random.Range excludes its upper bound, so this gives 1, 2 or
            // 3, one per case.
            randomEgg = Random.Range(1, 4);
            
            switch (randomEgg) {
                case 1:
                    checkEgg = "Homun1";
                    randomMaterial = "Default";
                break;
                case 2:
                    checkEgg = "Homun2";
                    randomMaterial = "Sea";
                break;
                case 3:
                    checkEgg = "Homun3";
                    randomMaterial = "Rat";
                break;
            }

            // The loop needs at least one of Homun1, Homun2 and Homun3 stored as 1 before it can
            // end; SC_SaveControl.LockAll sets Homun1 to 1.
            if (mainControl.GetComponent<SC_SaveControl>().ValidateWeapon(checkEgg)) {
                found = true;
                eggMaterial = randomMaterial;
                ValidateMaterial();
            }
        }
    }

    public void ValidateMaterial() {
        // Only Default, Sea and Rat map to a material name; any other value keeps the single
        // space.
        string MatName = " ";
        switch(eggMaterial) {
            case "Default":
                MatName = "Mat_Egg_Default";
            break;
            case "Sea":
                MatName = "Mat_Egg_Sea";
            break;
            case "Rat":
                MatName = "Mat_Egg_Rat";
            break;
        }

        GetComponent<MeshRenderer>().material = Resources.Load("Mats/Eggs/" + MatName) as Material;
    }
}
