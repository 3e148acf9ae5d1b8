/*
 * Makes a melee weapon draggable by touch. While held it eases toward SC_TouchInput's touch
 * position, and Drop throws it with the last lag vector. Contact with a Homun-tagged object while
 * held wounds that body part through PainTime. Hard impacts while it is loose request a drop sound
 * from SC_AudioMannager.
 */
using UnityEngine;

public class SC_Weapon : MonoBehaviour
{
    GameObject mainControl;

    AudioSource audioSource;

    Vector3 initialPosition;
    Quaternion initialRotation;

    bool onMove;

    public string objectID;

    Vector3 dragDirection = Vector3.zero;

    void Start ()
	{
        mainControl = GameObject.Find("MainControl");
        audioSource = gameObject.AddComponent<AudioSource>();
        initialPosition = transform.position;
        initialRotation = transform.rotation;
	}
	
	void Update ()
	{
        if (onMove == true)
        {
            transform.position = Vector3.Lerp(transform.position, mainControl.GetComponent<SC_TouchInput>().touchPosition, 0.5f);

            dragDirection = mainControl.GetComponent<SC_TouchInput>().touchPosition - transform.position;
            // Scaling the remaining gap by 20 gives the throw impulse, so a gap of 0.05 units
            // throws with strength 1.
            dragDirection *= 20.0f;
        }
    }

    public void Click()
    {
        GetComponent<Rigidbody>().isKinematic = true;
        transform.localRotation = new Quaternion(0, 0, 0, 1);
        GetComponent<Animator>().enabled = true;
        onMove = true;

        audioSource.PlayOneShot((AudioClip)Resources.Load("Sfx/inGame/PickUp"));
    }

    public void Use()
    {
        GetComponent<Animator>().SetTrigger("Use");
        // SC_AudioMannager picks the actual sound from objectID and the Hit key.
        mainControl.GetComponent<SC_AudioMannager>().GiveMeASound(gameObject, objectID, "Hit");
    }

    public void Drop()
    {
        onMove = false;
        GetComponent<Animator>().enabled = false;
        GetComponent<Rigidbody>().isKinematic = false;
        GetComponent<Rigidbody>().AddForce(dragDirection, ForceMode.Impulse);
        audioSource.PlayOneShot((AudioClip)Resources.Load("Sfx/inGame/Drop"));
    }

    void OnCollisionEnter(Collision coll)
    {
        if(onMove == true)
        {
            if (coll.gameObject.tag == "Homun")
            {
                // The other object must carry SC_HomunPart, and the wound is placed at the first
                // contact point.
                coll.transform.GetComponent<SC_HomunPart>().PainTime(coll.contacts[0].point);
            }
        }

        // Only collisions at a relative speed of at least 1.5 while not held play the drop sound,
        // so gentle settling stays silent.
        if (coll.relativeVelocity.magnitude >= 1.5f && onMove == false)
        {
            mainControl.GetComponent<SC_AudioMannager>().GiveMeASound(gameObject, objectID, "Drop");
        }
    }

    void OnTriggerEnter(Collider coll)
	{
		if (coll.gameObject.tag == "DeadPlace")
		{
			RestoreObjectPosition();
		}
    }

    void RestoreObjectPosition()
    {
        GetComponent<Rigidbody>().isKinematic = true;
        transform.position = new Vector3(initialPosition.x, initialPosition.y + 1.0f, initialPosition.z);
        transform.rotation = initialRotation;
        GetComponent<Rigidbody>().isKinematic = false;
    }
}
