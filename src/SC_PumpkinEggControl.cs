/*
 * Controls a breakable pumpkin egg. AddDamage lowers eggHealth by 22 and attaches a crack, turned
 * at random about its vertical axis, to eggCracks. When health falls below zero, Update calls
 * NewBorn(false) and SC_MainControl.NextLessonCheck(true). NewBorn removes the cracks, hides and
 * disables the shell and blows its rigidbody children outward. It spawns PF_Pumpkin with three
 * coins when ready is true, otherwise PF_Yema, and the object is destroyed five seconds later.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SC_PumpkinEggControl : MonoBehaviour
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
        // Hits take health 100, 78, 56, 34, 12, -10, so the fifth one hatches. The reset prevents
        // a second hatch on later frames before destruction.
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
        eggCrack = Instantiate(eggCrack, eggCrack.transform.position, eggRot);
        // Keeping all cracks under eggCracks lets NewBorn remove them together.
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
                // Multiplying the egg-to-child offset by -20 pushes each piece away from the
                // centre, so an offset of 0.1 gives an impulse of 2.
                child.gameObject.GetComponent<Rigidbody>().AddForce(recoilPoint * -20, ForceMode.Impulse);
            }
        }

        if (ready == true)
        {
            GameObject newBorn = Resources.Load("Prefabs/Creatures/PF_Pumpkin") as GameObject;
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
