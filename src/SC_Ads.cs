/*
 * Shows Unity Ads ads in two ways: a plain ad with no callback, and a rewarded ad whose result
 * goes to HandleShowResult. A finished rewarded ad hides the Torture_Msj panel and plays a coin
 * sound. It then adds 10 coins through SC_SaveControl on this same object and restarts the timer
 * on btnmoreCoins.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class SC_Ads : MonoBehaviour {
    AudioSource audioSource;
    public GameObject btnmoreCoins;

    public void ShowSimpleAd () {
        if (Advertisement.IsReady ()) {
            Advertisement.Show ();
        }
    }

    public void ShowRewardedAd () {
        if (Advertisement.IsReady ()) {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show (null, options);
        }
    }

    void HandleShowResult (ShowResult result) {
        // Skipped and failed results match no case, so the reward is paid only for
        // ShowResult.Finished.
        switch (result) {
            case ShowResult.Finished:
                GameObject.Find("Torture_Msj").GetComponent<Animator>().SetBool("Show", false);

                //Dar las monedas de la publicidad.
                audioSource.PlayOneShot((AudioClip)Resources.Load("Sfx/Coins/MoreCoins"));
                gameObject.GetComponent<SC_SaveControl>().NewCoins(10);
                //Volver a poner el contador
                btnmoreCoins.GetComponent<SC_TimeControl>().SetLastTime();
                break;
        }
    }

    void Start () {
        audioSource = gameObject.AddComponent<AudioSource> ();
    }

}
