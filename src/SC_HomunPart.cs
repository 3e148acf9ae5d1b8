/*
 * Models one body part that bleeds, cries out and can tear off when hurt. A Pain-tagged trigger,
 * or a direct PainTime call such as SC_Weapon's, rolls for a hit that spawns blood and lowers
 * health. A breakable part whose health falls below zero drops its ConfigurableJoint and moves
 * under mainMesh's parent.
 */
using UnityEngine;
using System;

public class SC_HomunPart : MonoBehaviour
{
    AudioSource hitAudioSource;
    AudioSource painAudioSource;

    int randomValue;

    public int health = 100;

    public bool produceSound;
    public bool isBreakable;
    public bool randomLarge;
    public bool isHead;

    public GameObject mainMesh;

    void Start ()
    {
        hitAudioSource = gameObject.AddComponent<AudioSource>();

        // painAudioSource exists only when produceSound is set, and every use of it below checks
        // produceSound first.
        if(produceSound)
        {
            painAudioSource = gameObject.AddComponent<AudioSource>();
        }    
    }

    void OnTriggerEnter(Collider coll)
    {
        if (coll.gameObject.tag == "Pain")
        {
            PainTime(transform.position);
            PainTime(transform.position);
            PainTime(transform.position);
            PainTime(transform.position);
            PainTime(transform.position);
            PainTime(transform.position);
            PainTime(transform.position);
            PainTime(transform.position);
        }
    }
		
    public void PainTime(Vector3 fleshPos)
    {
        // Range(1, 6) gives 1 to 5, so only 1 and 2 land a hit, a 2 in 5 chance per call.
        randomValue = UnityEngine.Random.Range(1, 6);
        if (randomValue < 3)
        {
            GameObject blood = Resources.Load("Prefabs/PF_Blood") as GameObject;
            Instantiate(blood, fleshPos, blood.transform.rotation);
            hitAudioSource.PlayOneShot((AudioClip)Resources.Load("Sfx/Blood/Flesh" + UnityEngine.Random.Range(1, 3)));

            if (isBreakable)
            {
                // A breakable part starting at 100 loses 22 per hit and breaks on the fifth hit,
                // at -10.
                health -= 22;
            }
            else
            {
                health -= 35;
            }                
        }

        if(produceSound == true && health > 0)
        {
            painAudioSource.PlayOneShot((AudioClip)Resources.Load("Sfx/Homun/Pain" + UnityEngine.Random.Range(1, 5)));
        }

        if (isBreakable == true && health < 0)
        {
            if (GetComponent<ConfigurableJoint>() != null)
            {
                if(isHead == true && produceSound == true)
                {
                    painAudioSource.PlayOneShot((AudioClip)Resources.Load("Sfx/Homun/Dead"));
                }

                transform.parent = mainMesh.transform.parent;
                Destroy(GetComponent<ConfigurableJoint>());
            }           
        }
    }
}
