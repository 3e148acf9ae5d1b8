// The player's part: typed commands, one a line, turned into touches, waits and button clicks, and a
// look at what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps at most one held finger between commands and turns each command into touches set on Input
/// and frames run by Engine, writing every echo and message to the given writer.
/// </summary>
public class Player
{
    /// <summary>
    /// Printed by Program at start and by Do for any first word it does not know.
    /// </summary>
    public const string Help = "commands: down|move <object or x y>, up, tap <object or x y>, second, wait <seconds>, click <button>, show";

    readonly TextWriter output;
    /// <summary>
    /// The screen point of the finger held down, or null when none is; every touch built from it
    /// uses finger id 0.
    /// </summary>
    Vector2? finger;

    public Player(TextWriter output) { this.output = output; }

    public void Do(string line)
    {
        // Splitting with RemoveEmptyEntries lets extra spaces pass, so "tap   100 200" reads like
        // "tap 100 200".
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with # are skipped without being echoed.
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        output.WriteLine("> " + line.Trim());
        // Every word after the first, rejoined with single spaces, so object names with spaces
        // survive; a one-word command gives an empty target.
        string target = string.Join(" ", words, 1, words.Length - 1);
        switch (words[0])
        {
            case "down":
            case "move":
                Vector2? point = Point(target);
                // Both set the held finger to the point and run one frame; down sends Began, which
                // lets Engine.Frame raycast from it and send OnMouseDown, while move sends Moved.
                if (point != null) Touch(point.Value, words[0] == "down" ? TouchPhase.Began : TouchPhase.Moved);
                break;
            case "up":
                if (finger == null) output.WriteLine("no finger is down");
                else Touch(finger.Value, TouchPhase.Ended);
                break;
            case "tap":
                // Runs as two commands through Do, so the output shows "> down ..." and "> up"
                // after the tap's own echo.
                Do("down " + target);
                Do("up");
                break;
            case "second":
                if (finger == null) output.WriteLine("no finger is down");
                else Frame(Held(TouchPhase.Stationary)[0], new Touch { fingerId = 1, position = finger.Value, phase = TouchPhase.Began });
                break;
            case "wait":
                // The held finger, if any, stays down as Stationary through the whole wait.
                Input.SetTouches(Held(TouchPhase.Stationary));
                // The seconds are read in the invariant culture and rounded to frames of 1/60 s:
                // "0.25" runs 15 frames, "0.005" none.
                Engine.Run(float.Parse(target, CultureInfo.InvariantCulture));
                break;
            case "click":
                Button button = GameObject.Find(target)?.GetComponent<Button>();
                if (button == null) output.WriteLine("no button " + target + " on the screen");
                else if (!button.interactable) output.WriteLine(target + " is not interactable");
                else
                {
                    // The listener runs outside any frame; the frame after it starts new
                    // behaviours, steps coroutines and destroys the objects the listener marked.
                    button.onClick.Invoke();
                    Frame(Held(TouchPhase.Stationary));
                }
                break;
            case "show":
                Show();
                break;
            default:
                output.WriteLine(Help);
                break;
        }
    }

    /// <summary>A screen point in pixels, or the one where the named object is seen.</summary>
    Vector2? Point(string target)
    {
        string[] xy = target.Split(' ');
        // Exactly two words that both parse as invariant-culture floats are taken as pixels, so
        // "640 360" is the middle of the 1280 by 720 screen; anything else is looked up as an
        // object name.
        if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
            && float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y)) return new Vector2(x, y);
        GameObject o = GameObject.Find(target);
        // The object's world position is projected by the main camera; the depth is dropped when
        // the result becomes a Vector2.
        if (o != null && Camera.main != null) return Camera.main.WorldToScreenPoint(o.transform.position);
        output.WriteLine("no " + target + " on the screen");
        return null;
    }

    /// <summary>
    /// At most one touch, for finger 0 at the held point, in the given phase; none when no finger
    /// is down.
    /// </summary>
    Touch[] Held(TouchPhase phase) =>
        finger == null ? new Touch[0] : new[] { new Touch { fingerId = 0, position = finger.Value, phase = phase } };

    void Touch(Vector2 point, TouchPhase phase)
    {
        // Set before the frame so that Held builds the touch at the new point; cleared after an
        // Ended frame so later commands treat no finger as down.
        finger = point;
        Frame(Held(phase));
        if (phase == TouchPhase.Ended) finger = null;
    }

    void Frame(params Touch[] touches)
    {
        // These touches last for exactly one frame; afterwards Input shows only the held finger as
        // Stationary, so no Began or Moved is seen by two frames.
        Input.SetTouches(touches);
        Engine.Frame();
        Input.SetTouches(Held(TouchPhase.Stationary));
    }

    void Show()
    {
        // MainControl is made only by the game scene, so its absence means the splash scene is
        // loaded.
        GameObject main = GameObject.Find("MainControl");
        if (main == null)
        {
            output.WriteLine("splash screen");
            return;
        }
        Text lesson = GameObject.Find("UI_Instructions").GetComponent<Text>();
        Text calendar = GameObject.Find("UI_CalendarNumber").GetComponent<Text>();
        // Opacity is shown to two decimals and the progress bar's width rounded to a whole number;
        // the calendar number appears only while its Text is enabled.
        output.WriteLine($"lesson {main.GetComponent<SC_MainControl>().lessonNumber}: \"{lesson.text}\" (opacity {lesson.color.a:F2}); "
            + $"coins {GameObject.Find("_coinsControl").GetComponent<Text>().text} and {GameObject.Find("UI_Coins_Text").GetComponent<Text>().text}; "
            + $"camera place {Camera.main.GetComponent<Animator>().GetInteger("Place")}; "
            + $"progress bar {GameObject.Find("UI_ProgresBar").GetComponent<RectTransform>().sizeDelta.x:F0}; "
            + (calendar.enabled ? "calendar " + calendar.text : "no calendar"));
        var shown = new List<string>();
        foreach (string popUp in new[] { "FB_Msj", "TW_Msj", "Homun_Shop", "Gift_Msj", "NOOB_Help", "Torture_Msj" })
        {
            // Comparing with true makes a pop-up that is not found count as not shown, since the
            // null-conditional chain then yields null.
            if (GameObject.Find(popUp)?.GetComponent<Animator>().GetBool("Show") == true) shown.Add(popUp);
        }
        output.WriteLine("pop-ups shown: " + (shown.Count == 0 ? "none" : string.Join(", ", shown))
            + "; tool box " + (GameObject.Find("UI_ToolBox") == null ? "closed" : "open")
            + "; more-coins ad button " + (GameObject.Find("Btn_WatchAd").GetComponent<Button>().interactable ? "on" : "off"));
        // Lists only root objects that are clones or carry SC_Object or SC_Weapon_Trigger; parts
        // under them appear nested through Describe.
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            if (t.parent == null && (t.name.EndsWith("(Clone)") || t.GetComponent<SC_Object>() != null || t.GetComponent<SC_Weapon_Trigger>() != null))
            {
                output.WriteLine("  " + Describe(t));
            }
        }
    }

    /// <summary>
    /// One line per object: name, tag and position, then the values of whichever egg or part
    /// scripts it has, then its SC_HomunPart children in braces, each described the same way.
    /// </summary>
    static string Describe(Transform t)
    {
        string text = $"{t.name} [{t.tag}] at {t.position}";
        SC_EggMaterial kind = t.GetComponent<SC_EggMaterial>();
        if (kind != null) text += " kind " + kind.eggMaterial;
        SC_EggControl egg = t.GetComponent<SC_EggControl>();
        if (egg != null) text += $" health {egg.eggHealth} cum {egg.cumValue}";
        SC_PumpkinEggControl pumpkin = t.GetComponent<SC_PumpkinEggControl>();
        if (pumpkin != null) text += $" health {pumpkin.eggHealth} cum {pumpkin.cumValue}";
        SC_EasterEggControl easter = t.GetComponent<SC_EasterEggControl>();
        if (easter != null) text += $" health {easter.eggHealth} cum {easter.cumValue}";
        SC_HomunPart part = t.GetComponent<SC_HomunPart>();
        if (part != null) text += " health " + part.health + (t.GetComponent<ConfigurableJoint>() == null ? "" : " jointed");
        var children = new List<string>();
        // A creature from Scenes.Creature prints as its root { Body ... { Head ... jointed }; Arm
        // ... jointed } while both joints remain, since Head hangs under Body and Arm under the
        // root.
        foreach (Transform child in t)
        {
            if (child.GetComponent<SC_HomunPart>() != null) children.Add(Describe(child));
        }
        return children.Count == 0 ? text : text + " { " + string.Join("; ", children) + " }";
    }
}
