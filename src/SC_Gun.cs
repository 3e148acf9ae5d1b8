/*
 * Lets the player pick up a laser gun that then hangs in front of the camera, follows the first
 * touch and aims toward SC_TouchInput's touch position. Click starts this following mode. Use
 * fires a raycast on layer 8 that briefly shows a beam and spawns an impact effect. Drop detaches
 * the gun and places it at the touch position, and falling into a DeadPlace trigger puts it back
 * above its starting spot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SC_Gun : MonoBehaviour
{
    GameObject mainControl;
	GameObject mainCamera;

    AudioSource audioSource;

    Vector3 initialPosition;
    Quaternion initialRotation;

    bool onMove;

    public string objectID;

    public GameObject hitOrigin;
    public GameObject hitPlace;

	void Start ()
	{
        mainControl = GameObject.Find("MainControl");
        mainCamera = GameObject.Find("Main Camera");
        audioSource = gameObject.AddComponent<AudioSource>();

        initialPosition = transform.position;
        initialRotation = transform.rotation;
	}
	
	void Update ()
	{
        if (onMove == true)
        {
            // Viewport coordinates run 0 to 1, so x maps to -0.8..0.8 and y to -0.4..0.4 in camera
            // space, 2.5 units ahead. A touch at the screen centre gives (0, 0, 2.5). This reads
            // touch 0, so a touch must be active while onMove is set.
            float xScreenPos = 1.6f * mainCamera.GetComponent<Camera>().ScreenToViewportPoint(Input.GetTouch(0).position).x;
            float yScreenPos = 0.8f * mainCamera.GetComponent<Camera>().ScreenToViewportPoint(Input.GetTouch(0).position).y;
            Vector3 moveToPosition = new Vector3(-0.8f + xScreenPos, -0.4f + yScreenPos, 2.5f);
            transform.parent = mainCamera.transform;
            // Moving half the remaining distance each frame smooths the motion instead of snapping
            // to the touch.
            transform.localPosition = Vector3.Lerp(transform.localPosition, moveToPosition, 0.5f);
            Vector3 direction = new Vector3(mainControl.GetComponent<SC_TouchInput>().touchPosition.x, mainControl.GetComponent<SC_TouchInput>().touchPosition.y - 0.5f, mainControl.GetComponent<SC_TouchInput>().touchPosition.z);
            // Child 0's line is stretched to show the aiming line while held, and Drop collapses
            // it back to zero.
            transform.GetChild(0).transform.gameObject.GetComponent<LineRenderer>().SetPosition(1, new Vector3(-0.06f, 4, 0f));
            Vector3 rayDirection = transform.position - direction;
			transform.localRotation = Quaternion.LookRotation(rayDirection);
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

        audioSource.PlayOneShot((AudioClip)Resources.Load("Sfx/LaserGun"));

        var hit = new RaycastHit();
        var direction = hitPlace.transform.position - hitOrigin.transform.position;
        // Only colliders on layer 8 within 100 units are hit. The ray starts at the gun, but its
        // direction runs from hitOrigin to hitPlace.
        if (Physics.Raycast(transform.position, direction, out hit, 100, 1 << 8))
        {
            // DeleteRay waits before hiding the beam, so starting it before the line is enabled
            // still leaves the beam visible for about 0.01 seconds.
            StartCoroutine(DeleteRay());
            transform.GetChild(1).GetComponent<LineRenderer>().enabled = true;
            GameObject fxImpact = Resources.Load("Prefabs/LaserHit") as GameObject;
            Instantiate(fxImpact, hit.point, fxImpact.transform.rotation);
        }
    }

    public IEnumerator DeleteRay()
    {
        yield return new WaitForSeconds(0.01f);
        transform.GetChild(1).GetComponent<LineRenderer>().enabled = false;
    }

    public void Drop()
    {
        onMove = false;
        GetComponent<Animator>().enabled = false;
        GetComponent<Rigidbody>().isKinematic = false;
        audioSource.PlayOneShot((AudioClip)Resources.Load("Sfx/inGame/Drop"));
        transform.parent = null;
        GetComponent<Animator>().enabled = false;
        transform.position = mainControl.GetComponent<SC_TouchInput>().touchPosition;

        transform.GetChild(0).transform.gameObject.GetComponent<LineRenderer>().SetPosition(1, Vector3.zero);
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.relativeVelocity.magnitude >= 1.5f && onMove == false)
        {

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
