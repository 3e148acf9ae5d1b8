/*
 * Controls a breakable egg that hatches one of two prefabs. Each AddDamage call lowers eggHealth
 * and adds a randomly turned crack under eggCracks. Once health drops below zero, Update calls
 * NewBorn(false) and then SC_MainControl.NextLessonCheck(true). NewBorn clears the cracks, hides
 * the shell and throws its rigidbody children outward. It then spawns either PF_SharkEaster with a
 * three-coin reward or PF_Yema, and the egg object is destroyed five seconds later.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SC_EasterEggControl : MonoBehaviour
{
    GameObject mainControl;

    public int cumValue;
    public int eggHealth = 100;

    AudioSource audioSource;

    public GameObject eggCracks;

    void Start ()
    {
        mainControl = GameObject.Find("MainControl");
        audioSource = gameObject.AddComponent<AudioSource>();
    }
	
	void Update ()
    {
        // From 100 in steps of 22, health goes 78, 56, 34, 12, -10, so the fifth hit triggers
        // this. Resetting to 100 keeps it from firing again on every frame before the egg is
        // destroyed.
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
        Quaternion eggRot = Quaternion.Euler(new Vector3(-90, UnityEngine.Random.Range(0, 360), 0));
        // Parenting each crack under eggCracks lets NewBorn remove all of them with one Destroy.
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
        StartCoroutine(DestroyGameObject());
        GetComponent<MeshRenderer>().enabled = false;
        GetComponent<SphereCollider>().enabled = false;
        audioSource.PlayOneShot((AudioClip)Resources.Load("Sfx/Born"));

        foreach (Transform child in transform)
        {
            var relativePoint = child.transform.position;
            var recoilPoint = transform.position - relativePoint;

            if (child.gameObject.GetComponent<Rigidbody>() != null)
            {
                child.gameObject.GetComponent<MeshRenderer>().enabled = true;
                child.gameObject.GetComponent<Rigidbody>().isKinematic = false;
                // The impulse is 20 times the offset from the egg centre to the child, so a piece
                // 0.1 above the centre gets an upward push of 2.
                child.gameObject.GetComponent<Rigidbody>().AddForce(recoilPoint * -20, ForceMode.Impulse);
            }
        }

        if (ready == true)
        {
            GameObject newBorn = Resources.Load("Prefabs/Creatures/PF_SharkEaster") as GameObject;           
            Instantiate(newBorn, newBorn.transform.position, newBorn.transform.rotation);
            mainControl.GetComponent<SC_SaveControl>().NewCoins(3);
        }
        else
        {
            GameObject defBorn = Resources.Load("Prefabs/PF_Yema") as GameObject;
            Instantiate(defBorn, defBorn.transform.position, defBorn.transform.rotation);
        }
    }

    IEnumerator DestroyGameObject()
    {
        yield return new WaitForSeconds(5);
        Destroy(gameObject);
    }
}
