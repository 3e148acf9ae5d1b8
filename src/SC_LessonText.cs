/*
 * Shows the current lesson title and cross-fades it whenever SC_MainControl's lessonNumber
 * changes. The text fades out, the title swaps at zero opacity, then it fades back in. InFade
 * reports whether a fade is in progress.
 */
using UnityEngine;
using UnityEngine.UI;

public class SC_LessonText : MonoBehaviour
{
    GameObject mainControl;

    int lessonNumber;
    bool restoreText;

    string[] lessonTitles = new string[10];

    float opacValue = 1;
    float opacChangeTime = 0.02f;

    void Start ()
	{
        mainControl = GameObject.Find("MainControl");
        lessonNumber = 0;

        lessonTitles[0] = " ";
        lessonTitles[1] = "Take one egg";
        lessonTitles[2] = "Make a little hole";
        lessonTitles[3] = "Inject the liquid";
        lessonTitles[4] = "Cover the hole";
        lessonTitles[5] = " ";
    }
	
	void Update ()
    {
        GetComponent<Text>().color = new Color(0, 0, 0, opacValue);

        if(lessonNumber != mainControl.GetComponent<SC_MainControl>().lessonNumber)
        {
            if (opacValue > 0)
            {
                // The step is applied per frame, so fading from 1 to 0 takes about 50 frames
                // whatever the frame rate.
                opacValue -= opacChangeTime;
            }
            else if(opacValue < 0)
            {
                opacValue = 0;
                lessonNumber = mainControl.GetComponent<SC_MainControl>().lessonNumber;
                // Only indices 0 to 5 are filled, out of 10 entries.
                GetComponent<Text>().text = lessonTitles[lessonNumber];
                restoreText = true;
            }
        }

        if(restoreText == true)
        {
            if (opacValue < 1)
            {
                opacValue += opacChangeTime;
            }
            else
            {
                opacValue = 1;
                restoreText = false;
            }
        }
    }

    public bool InFade()
    {
        return opacValue != 1;
    }
}
