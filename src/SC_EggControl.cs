/*
 * Controls a breakable egg whose look and offspring depend on the eggMaterial string. Start
 * applies the matching shell material through UpdateMaterial. Each AddDamage call lowers eggHealth
 * by 22 and adds a crack, and once health is below zero Update runs NewBorn(false) and notifies
 * SC_MainControl. NewBorn hides the shell and scatters its rigidbody children wearing the same
 * material. It then spawns either the creature chosen by eggMaterial with a three-coin reward or
 * PF_Yema, and destroys the egg object five seconds later.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SC_EggControl : MonoBehaviour
{
    GameObject mainControl;
    AudioSource audioSource;

    public string eggMaterial;
    public int cumValue;
    public int eggHealth = 100;

    Material newMaterial;

    public GameObject eggCracks;

    void Start ()
    {
        mainControl = GameObject.Find("MainControl");
        audioSource = gameObject.AddComponent<AudioSource>();
		UpdateMaterial();
	}
	
	void Update ()
    {
        // Five hits of 22 take health from 100 to -10. The reset stops this check from repeating
        // each frame while the object waits to be destroyed.
        if (eggHealth < 0)
        {
            NewBorn(false);
            mainControl.GetComponent<SC_MainControl>().NextLessonCheck(true);
            eggHealth = 100;
        }
    }

    public void AddDamage()
    {
        eggHealth -= 22;

        GameObject eggCrack = Resources.Load("Prefabs/PF_EggCrack") as GameObject;
        Quaternion eggRot = Quaternion.Euler(new Vector3(-90, UnityEngine.Random.Range(0,360), 0));
        eggCrack = Instantiate(eggCrack, eggCrack.transform.position, eggRot);
        eggCrack.transform.parent = eggCracks.transform;
    }

    public void AddCum()
    {
        cumValue += 20;
    }

    public void NewBorn(bool ready)
    {
        Destroy(eggCracks);
        // The coroutine keeps running after the renderer and collider are disabled, because the
        // GameObject itself stays active until it is destroyed.
        StartCoroutine(DestroyGameObject());
        GetComponent<MeshRenderer>().enabled = false;
        GetComponent<SphereCollider>().enabled = false;
        audioSource.PlayOneShot((AudioClip)Resources.Load("Sfx/Born"));

        foreach (Transform child in transform)
        {
            var relativePoint = child.transform.position;
            var recoilPoint = transform.position - relativePoint;

            if(child.gameObject.GetComponent<Rigidbody>() != null)
            {
                // newMaterial was set by UpdateMaterial in Start, so the fragments match the shell
                // material.
                child.GetComponent<MeshRenderer>().material = newMaterial;
                child.gameObject.GetComponent<MeshRenderer>().enabled = true;
                child.gameObject.GetComponent<Rigidbody>().isKinematic = false;
                child.gameObject.GetComponent<Rigidbody>().AddForce(recoilPoint * -20, ForceMode.Impulse);
            }               
        }

        if(ready == true)
        {
            GameObject newBorn = Resources.Load(" ") as GameObject;
            // Keys match exactly, case included: Default, Sea and Rat pick PF_Homunculo, PF_Shark
            // and PF_Rat. Any other value leaves newBorn as returned by the first load.
            switch (eggMaterial)
            {
                case "Default":
                    newBorn = Resources.Load("Prefabs/Creatures/PF_Homunculo") as GameObject;
                    break;
                case "Sea":
                    newBorn = Resources.Load("Prefabs/Creatures/PF_Shark") as GameObject;
                    break;
                case "Rat":
                    newBorn = Resources.Load("Prefabs/Creatures/PF_Rat") as GameObject;
                    break;
            }
            Instantiate(newBorn, newBorn.transform.position, newBorn.transform.rotation);
            mainControl.GetComponent<SC_SaveControl>().NewCoins(3);
        }
        else
        {
            GameObject defBorn = Resources.Load("Prefabs/PF_Yema") as GameObject;
            Instantiate(defBorn, defBorn.transform.position, defBorn.transform.rotation);
        }
    }

    void UpdateMaterial()
    {
		newMaterial = Resources.Load(" ") as Material;
		mainControl = GameObject.Find("MainControl");
		audioSource = gameObject.AddComponent<AudioSource>();
		// This runs only from Start, so the shell shows eggMaterial as it was then, while NewBorn
		// reads eggMaterial again at hatch time.
		switch (eggMaterial)
        {
			case "Default":
				newMaterial = Resources.Load("Mats/Eggs/Mat_Egg_Default") as Material;
				break;
			case "Sea":
				newMaterial = Resources.Load("Mats/Eggs/Mat_Egg_Sea") as Material;
				break;
			case "Rat":
				newMaterial = Resources.Load("Mats/Eggs/Mat_Egg_Rat") as Material;
				break;
		}

        GetComponent<MeshRenderer>().material = newMaterial;
	}

    IEnumerator DestroyGameObject()
    {
        yield return new WaitForSeconds(5);
        Destroy(gameObject);
    }
}
