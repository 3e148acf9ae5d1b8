/*
 * Runs the egg-raising loop as a state machine held in lessonNumber and expectedObjectID. Objects
 * dropped in the work place call ObjectInWorkPlace, which acts only on the expected kind. An egg
 * spawns the working egg, a tool or syringe starts a 300-frame action timer, and a cure band
 * starts a 31-frame calendar. Update counts both timers down and, when one runs out, calls
 * NextLessonCheck or readyForBorn to advance or reset the state. The working egg is a pumpkin,
 * Easter or plain egg, and every call on it is routed by checking for its helper component.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SC_MainControl : MonoBehaviour {

    private GameObject mainCamera;
    private GameObject eggGameObject;
    private GameObject inUseGameObject;
    private GameObject lessonText;
    public GameObject SyringeGO;
    /// <summary>
    /// Counts hatchings since the last ad; it returns to 0 when it reaches 3.
    /// </summary>
    private int homunCounter;

    //Las lessons son los códigos del juego.
    public int lessonNumber = 0;
    /// <summary>
    /// The kind the current step accepts: Egg, Tool, Syringe or Cureband. A dropped object of any
    /// other kind is ignored.
    /// </summary>
    private string expectedObjectID;

    /// <summary>
    /// -10 is the idle marker for both counters. Update acts on expiry only while a counter differs
    /// from it, so each countdown fires its handler once.
    /// </summary>
    private float timeForAction = -10;
    private int calendarCounter = -10;

    void Start () { 
        // The cycle always opens by expecting an egg.
        expectedObjectID = "Egg";
        mainCamera = GameObject.Find("Main Camera");
        lessonText = GameObject.Find("UI_Instructions");
    }

    public void GameStart () {
        GameObject.Find("UI_Intro").SetActive(false);
        GameObject.Find("UI_InGame").GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

        // Lesson 1 is the egg step. Place 2 matches the starting currentPlace in SC_TouchInput.
        lessonNumber = 1;
        mainCamera.GetComponent<Animator>().SetInteger("Place", 2);
        mainCamera.GetComponent<Animator>().SetTrigger("Start");

        // The camera animator's Enable flag turns on only after EnableCameraAnim's 3-second wait.
        StartCoroutine(EnableCameraAnim());
    }

    void Update () {
        // Coin texts are refreshed from PlayerPrefs every frame, so coins changed anywhere show up
        // without any notification.
        GameObject.Find("_coinsControl").GetComponent<Text>().text = "$ " + GetComponent<SC_SaveControl>().GetCoins();
        GameObject.Find("UI_Coins_Text").GetComponent<Text>().text = "x " + GetComponent<SC_SaveControl>().GetCoins();

        // Width is linear in the remaining action frames: 300 gives 850 and 150 gives 425. The
        // idle value -10 gives about -28.3.
        GameObject.Find("UI_ProgresBar").GetComponent<RectTransform>().sizeDelta = new Vector2(((timeForAction/300)*850), 20);

        GameObject.Find("UI_CalendarNumber").GetComponent<Text>().text = calendarCounter.ToString();

        // Counting down by one per frame, 31 reaches 0 after 31 frames. The next frame sees 0,
        // sets the counter to -10 and calls readyForBorn once.
        if (calendarCounter > 0) {
            calendarCounter--;
        } else if (calendarCounter <= 0 && calendarCounter != -10) {
            calendarCounter = -10;
            readyForBorn();
        }

        // Same pattern for the action timer: about 300 frames after a tool or syringe is placed,
        // NextLessonCheck(false) evaluates the egg.
        if (timeForAction > 0) {
            timeForAction--;
        } else if (timeForAction <= 0 && timeForAction != -10) {
            timeForAction = -10;
            NextLessonCheck(false);
        }
    }

    public void ObjectInWorkPlace(string objectID, GameObject theObject) {
        // The drop is ignored while SC_LessonText reports InFade, so a step cannot advance during
        // that time.
        if (expectedObjectID.Equals(objectID) && !lessonText.GetComponent<SC_LessonText>().InFade()) {

            // Kept so NextLessonCheck can later return the tool or syringe to a draggable Object.
            inUseGameObject = theObject;

            switch (objectID) {
                case "Egg":

                    // Each branch swaps the dropped egg for the working prefab that matches its
                    // helper component. The new egg spawns at the prefab's own position, so the
                    // drop point does not matter.
                    if (theObject.GetComponent<SC_PumpkinHelper>() != null) {
                        Debug.Log("Calabaza!");
                        Destroy(theObject);
                        GameObject eggSRC = Resources.Load("Prefabs/Pumpkin_Egg") as GameObject;
                        eggGameObject = Instantiate(eggSRC, eggSRC.transform.position, eggSRC.transform.rotation);
                        expectedObjectID = "Tool";
                        lessonNumber = 2;
                    } else if (theObject.GetComponent<SC_EasterHelper>() != null) {
                        Debug.Log("Easter!");
                        Destroy(theObject);
                        GameObject eggSRC = Resources.Load("Prefabs/EASTER_Egg") as GameObject;
                        eggGameObject = Instantiate(eggSRC, eggSRC.transform.position, eggSRC.transform.rotation);
                        expectedObjectID = "Tool";
                        lessonNumber = 2;
                    } else {
                        Destroy(theObject);
                        GameObject eggSRC = Resources.Load("Prefabs/PF_Egg") as GameObject;
                        // The material is written into the loaded PF_Egg prefab before
                        // instantiating, so the new instance inherits it. theObject can still be
                        // read here because Destroy takes effect only after the current update.
                        eggSRC.GetComponent<SC_EggControl>().eggMaterial = theObject.GetComponent<SC_EggMaterial>().eggMaterial;
                        eggGameObject = Instantiate(eggSRC, eggSRC.transform.position, eggSRC.transform.rotation);
                        expectedObjectID = "Tool";
                        lessonNumber = 2;
                    }
                break;

                case "Tool":
                    setCamera(true);
                    // Starts the action window. The Interact tag makes a touch send Interact
                    // instead of starting a drag in SC_TouchInput.
                    timeForAction = 300;
                    theObject.GetComponent<Rigidbody>().isKinematic = true;
                    theObject.GetComponent<Animator>().enabled = true;
                    theObject.GetComponent<Animator>().SetTrigger("AnimateMe");
                    theObject.tag = "Interact";
                break;

                case "Syringe":
                    setCamera(true);
                    timeForAction = 300;
                    theObject.GetComponent<Rigidbody>().isKinematic = true;
                    theObject.GetComponent<Animator>().enabled = true;
                    theObject.GetComponent<Animator>().SetTrigger("AnimateMe");
                    theObject.tag = "Interact";
                    // Remembered so that readyForBorn can zero the syringe's blend shape after
                    // hatching.
                    SyringeGO = inUseGameObject;
                break;

                case "Cureband":
                    setCamera(true);
                    // Lesson 5 has no case in NextLessonCheck; the cycle resumes only through
                    // readyForBorn when the calendar runs out.
                    lessonNumber = 5;
                    Destroy(theObject);
                    calendarCounter = 31;

                    GameObject.Find("UI_CalendarWhite").GetComponent<Image>().enabled = true;
                    GameObject.Find("UI_CalendarBlue").GetComponent<Image>().enabled = true;
                    GameObject.Find("UI_CalendarNumber").GetComponent<Text>().enabled = true;
                break;
            }
        }
    }

    /// <summary>
    /// Forwards to the egg controller that matches the working egg's helper. An egg must already
    /// have been spawned in the Egg case.
    /// </summary>
    public void AddDamageToEgg() {
        if (eggGameObject.GetComponent<SC_PumpkinHelper>() != null) {
            eggGameObject.GetComponent<SC_PumpkinEggControl>().AddDamage();
        } else if (eggGameObject.GetComponent<SC_EasterHelper>() != null) {
            eggGameObject.GetComponent<SC_EasterEggControl>().AddDamage();
        } else {
            eggGameObject.GetComponent<SC_EggControl>().AddDamage();
        }
    }

    public void AddCumToEgg() {
        if (eggGameObject.GetComponent<SC_PumpkinHelper>() != null) {
            eggGameObject.GetComponent<SC_PumpkinEggControl>().AddCum();
        } else if (eggGameObject.GetComponent<SC_EasterHelper>() != null) {
            eggGameObject.GetComponent<SC_EasterEggControl>().AddCum();
        } else {
            eggGameObject.GetComponent<SC_EggControl>().AddCum();
        }
    }

    /// <summary>
    /// close=true stops camera movement and fires Close. false only sets Enable back to true, with
    /// no trigger.
    /// </summary>
    private void setCamera(bool close) {
        if (close) {
            mainCamera.GetComponent<Animator>().SetBool("Enable", false);
            mainCamera.GetComponent<Animator>().SetTrigger("Close");
        } else {
            mainCamera.GetComponent<Animator>().SetBool("Enable", true);
        }
    }

    /// <summary>
    /// Settles the step whose timer ended. In lesson 2 the tool becomes a draggable Object again. A
    /// true argument resets to lesson 1 and waits for a new egg. Otherwise the egg moves to the
    /// syringe step only if its health is below 40: 39 advances, while 40 keeps lesson 2 so the
    /// tool can be placed again.
    /// </summary>
    public void NextLessonCheck(bool fucked) {

        switch (lessonNumber) {
            case 2:
                inUseGameObject.GetComponent<Animator>().enabled = false;
                inUseGameObject.GetComponent<Rigidbody>().isKinematic = false;
                inUseGameObject.tag = "Object";
                setCamera(false);

                if (fucked) {
                    lessonNumber = 1;
                    timeForAction = -10;
                    expectedObjectID = "Egg";
                } else {
                    if (eggGameObject.GetComponent<SC_PumpkinHelper>() != null) {
                        if (eggGameObject.GetComponent<SC_PumpkinEggControl>().eggHealth < 40) {
                            expectedObjectID = "Syringe";
                            lessonNumber = 3;
                        }
                    } else if (eggGameObject.GetComponent<SC_EasterHelper>() != null) {
                        if (eggGameObject.GetComponent<SC_EasterEggControl>().eggHealth < 40) {
                            expectedObjectID = "Syringe";
                            lessonNumber = 3;
                        }
                    } else if (eggGameObject.GetComponent<SC_EggControl>().eggHealth < 40) {
                        expectedObjectID = "Syringe";
                        lessonNumber = 3;
                    }
                }
            break;
            // Lesson 3 ignores the argument. It advances to the cure band only once cumValue
            // exceeds 99; otherwise expectedObjectID stays Syringe for another try.
            case 3:
                inUseGameObject.GetComponent<Animator>().enabled = false;
                inUseGameObject.GetComponent<Rigidbody>().isKinematic = false;
                inUseGameObject.tag = "Object";
                setCamera(false);

                if (eggGameObject.GetComponent<SC_PumpkinHelper>() != null) {
                    if (eggGameObject.GetComponent<SC_PumpkinEggControl>().cumValue > 99) {
                        expectedObjectID = "Cureband";
                        lessonNumber = 4;
                    }
                } else if (eggGameObject.GetComponent<SC_EasterHelper>() != null) {
                    if (eggGameObject.GetComponent<SC_EasterEggControl>().cumValue > 99) {
                        expectedObjectID = "Cureband";
                        lessonNumber = 4;
                    }
                } else {
                    if (eggGameObject.GetComponent<SC_EggControl>().cumValue > 99) {
                        expectedObjectID = "Cureband";
                        lessonNumber = 4;
                    }
                }  
            break;
        }
    }

    public IEnumerator EnableCameraAnim() {
        yield return new WaitForSeconds(3f);
        mainCamera.GetComponent<Animator>().SetBool("Enable", true);
    }

    /// <summary>
    /// Hides the calendar, hatches the working egg and returns the cycle to lesson 1 with an egg
    /// expected.
    /// </summary>
    private void readyForBorn() {
        GameObject.Find("UI_CalendarWhite").GetComponent<Image>().enabled = false;
        GameObject.Find("UI_CalendarBlue").GetComponent<Image>().enabled = false;
        GameObject.Find("UI_CalendarNumber").GetComponent<Text>().enabled = false;

        if (eggGameObject.GetComponent<SC_PumpkinHelper>() != null) {
            eggGameObject.GetComponent<SC_PumpkinEggControl>().NewBorn(true);
        } else if (eggGameObject.GetComponent<SC_EasterHelper>() != null) {
            eggGameObject.GetComponent<SC_EasterEggControl>().NewBorn(true);
        } else {
            eggGameObject.GetComponent<SC_EggControl>().NewBorn(true);
        }

        setCamera(false);
        lessonNumber = 1;
        expectedObjectID = "Egg";

        // SyringeGO comes from the Syringe case or from the inspector, since the field is public;
        // its first blend shape is reset to 0 for the next round.
        SyringeGO.GetComponent<SkinnedMeshRenderer>().SetBlendShapeWeight(0, 0);

        // Each hatched creature counts; ads run when the counter reaches 3.
        homunCounter++;
        if (homunCounter == 3) {
            homunCounter = 0;
            StartCoroutine(homunCounterADS());
        }
    }

    public IEnumerator homunCounterADS() {
        yield return new WaitForSeconds(1f);
        Debug.Log("Publicidad por 3 homunculos creados");
        // Players with AddFree unlocked never see this ad, but the counter has already been reset.
        if (!GetComponent<SC_SaveControl>().ValidateWeapon("AddFree")) {
            GetComponent<SC_Ads>().ShowSimpleAd();
        }
    }

}
