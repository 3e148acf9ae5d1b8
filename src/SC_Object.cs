/*
 * Makes a scene object draggable by touch and usable as a tool. While held it eases toward
 * SC_TouchInput's touch position and records a throw vector. Drop releases it with that impulse
 * and, if it is inside the WorkPlace trigger, reports it to SC_MainControl. Interact applies the
 * Tool or Syringe action to the egg through SC_MainControl. A DeadPlace trigger either restores
 * the object or destroys it.
 */
using UnityEngine;
using System;

public class SC_Object : MonoBehaviour
{
	bool onMove;
	public bool inPlace;

	AudioSource audioSource;

	Vector3 initialPosition;
	Quaternion initialRotation;

    GameObject mainControl;

    Vector3 dragDirection = Vector3.zero;

    public bool canRestore;
    public string objectID;

    public bool used;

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

            // The gap left after the half-way step, times 20, becomes the throw impulse used by
            // Drop, so a gap of 0.1 units gives an impulse of 2.
            dragDirection = mainControl.GetComponent<SC_TouchInput>().touchPosition - transform.position;
            dragDirection *= 20.0f;
        }
    }

	public void Click()
	{
		onMove = true;
        // PF_WorkPlace's capsule collider is enabled while an object is held, and Drop turns it
        // off again.
        GameObject.Find("PF_WorkPlace").GetComponent<CapsuleCollider>().enabled = true;
        audioSource.PlayOneShot((AudioClip)Resources.Load("Sfx/inGame/PickUp"));
        GetComponent<Rigidbody>().isKinematic = true;
    }

    public void SetOnMove()
    {
        GameObject.Find("PF_WorkPlace").GetComponent<CapsuleCollider>().enabled = true;
        GetComponent<Rigidbody>().isKinematic = true;
        onMove = true;
    }

	public void Interact()
    {
        switch (objectID)
        {
			case "Tool":
                GetComponent<Animator>().SetTrigger("Hammer");
                mainControl.GetComponent<SC_MainControl>().AddDamageToEgg();
                audioSource.PlayOneShot((AudioClip)Resources.Load("Sfx/Tool/ToolHit" + UnityEngine.Random.Range(1, 5)));
                break;
            case "Syringe":
                // Each use adds 20 to the blend shape weight. From 0 it reaches exactly 100 after
                // five uses, after which the syringe does nothing.
                if(GetComponent<SkinnedMeshRenderer>().GetBlendShapeWeight(0) != 100)
                {
                    mainControl.GetComponent<SC_MainControl>().AddCumToEgg();
                    audioSource.PlayOneShot((AudioClip)Resources.Load("Sfx/Jeringa/Liquid"));
                    GetComponent<SkinnedMeshRenderer>().SetBlendShapeWeight(0, GetComponent<SkinnedMeshRenderer>().GetBlendShapeWeight(0) + 20);
                }
                break;
        }
    }

	public void Drop()
    {
        GameObject.Find("PF_WorkPlace").GetComponent<CapsuleCollider>().enabled = false;
        audioSource.PlayOneShot((AudioClip)Resources.Load("Sfx/inGame/Drop"));
        GetComponent<Rigidbody>().isKinematic = false;
        GetComponent<Rigidbody>().AddForce(dragDirection, ForceMode.Impulse);
        onMove = false;

        used = true;

        // inPlace is kept by the WorkPlace trigger's enter and exit events. used is set on every
        // drop, whether or not the object landed there.
        if (inPlace == true)
        {
            mainControl.GetComponent<SC_MainControl>().ObjectInWorkPlace(objectID, gameObject);
        }
    }

    void OnCollisionEnter(Collision collision)
    {
		if (collision.relativeVelocity.magnitude >= 1.5f && onMove == false)
        {
			
        }
    }

	void OnTriggerEnter(Collider coll)
	{
        if(coll.gameObject.tag == "WorkPlace")
        {
			inPlace = true;
		}

		if (coll.gameObject.tag == "DeadPlace")
		{
            if (canRestore == true)
            {
                RestoreObjectPosition();
            }
            else
            {
                // For a body part, its mainMesh is destroyed along with the object.
                if (gameObject.GetComponent<SC_HomunPart>() != null)
                {
                    Destroy(gameObject.GetComponent<SC_HomunPart>().mainMesh);
                }

                Destroy(gameObject);
            }
		}
	}

	void OnTriggerExit(Collider coll)
	{
		if (coll.gameObject.tag == "WorkPlace")
		{
			inPlace = false;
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
