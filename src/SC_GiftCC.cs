/*
 * A gift pickup that removes itself at Start once Gift_CC is recorded as opened. Touching the
 * world copy plays a pickup sound (except in the shop), opens popup 4 and plays Touch. Touching
 * the canvas copy instead hides its parent panel.
 */
using UnityEngine;

public class SC_GiftCC : MonoBehaviour {
    public GameObject _maincontrol;
    public bool imCanvas;
    public bool imShop;

    void Start () {
        _maincontrol = GameObject.Find ("MainControl");
        if (_maincontrol.GetComponent<SC_SaveControl> ().GetStatusGift ("Gift_CC")) {
            Destroy (gameObject);
        }
    }

    void OnMouseDown () {
        if (!imCanvas) {
            if (!imShop) {
                GetComponent<AudioSource> ().PlayOneShot ((AudioClip) Resources.Load ("Sfx/inGame/PickUp"));
            }
            _maincontrol.GetComponent<SC_PopPups> ().GotoThePopPup (4);
            GetComponent<Animator> ().SetTrigger ("Touch");
        } else {
            transform.parent.GetComponent<Animator> ().SetBool ("Show", false);
        }
    }
}
