/*
 * Handles dragging a cure pack through two private methods, Click and Drop, which are reached by
 * name the way SC_TouchInput calls them with SendMessage. Click kicks the pack upward with a
 * random spin. It also spawns a PF_CureBand copy and puts that copy's first child into its move
 * state. Drop releases that child and schedules the copy for deletion, so Drop depends on Click
 * having stored the copy first.
 */
using UnityEngine;

public class SC_CurePackControl : MonoBehaviour {

    private GameObject cureBandGameObject;
    private AudioSource audioSource;

    void Start () {
        audioSource = gameObject.AddComponent<AudioSource>();
    }

    private void Click() {
        audioSource.PlayOneShot((AudioClip)Resources.Load("Sfx/CureBand"));
        GetComponent<Rigidbody>().AddForce(new Vector3(0, Random.Range(0.9f, 1.5f), 0), ForceMode.Impulse);
        GetComponent<Rigidbody>().angularVelocity = new Vector3(Random.Range(-1.5f, 1.5f), Random.Range(-1.5f, 1.5f), Random.Range(-1.5f, 1.5f));
        GameObject packSRC = Resources.Load("Prefabs/PF_CureBand") as GameObject;
        cureBandGameObject = Instantiate(packSRC, transform.position, packSRC.transform.rotation);
        foreach (Transform childBand in cureBandGameObject.transform) {
            // Only the child at sibling index 0 is driven, both here and in Drop.
            if (childBand.GetSiblingIndex() == 0) {
                childBand.transform.GetComponent<SC_Object>().SetOnMove();
            }
        }
    }

    private void Drop() {
        foreach (Transform childBand in cureBandGameObject.transform) {
            if (childBand.GetSiblingIndex() == 0) {
                childBand.transform.GetComponent<SC_Object>().Drop();
                cureBandGameObject.AddComponent<SC_DeleteMe>();
                cureBandGameObject.GetComponent<SC_DeleteMe>().timeToDelete = 5;
            }
        }
    }
}
