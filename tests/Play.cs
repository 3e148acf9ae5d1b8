// Helpers that start the example and play it as a person would, through its own scenes and input.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    /// <summary>Loads the splash and plays into the game scene; presses Play unless told not to.</summary>
    public static Player Start(bool pressPlay = true, string prefsFile = null, Action beforeGameStarts = null)
    {
        Scenes.Setup(prefsFile);
        while (GameObject.Find("MainControl") == null) Engine.Frame();
        beforeGameStarts?.Invoke();
        var player = new Player(TextWriter.Null);
        player.Do("wait 0.1");
        if (pressPlay)
        {
            player.Do("click Btn_Play");
            player.Do("wait 2");
        }
        return player;
    }

    public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    public static int Coins => PlayerPrefs.GetInt("Coins");

    /// <summary>The screen point, as typed, where a point of the table is seen.</summary>
    public static string Over(Vector3 point)
    {
        Vector3 p = Camera.main.WorldToScreenPoint(point);
        return FormattableString.Invariant($"{p.x} {p.y}");
    }

    public static void Drag(this Player player, string what, string to)
    {
        player.Do("down " + what);
        player.Do("move " + to);
        player.Do("wait 0.3");
        player.Do("up");
    }

    /// <summary>A copy of the prefab where it was authored, as the scripts place their tools and creatures.</summary>
    public static GameObject Spawn(string prefab)
    {
        var source = (GameObject)Resources.Load("Prefabs/" + prefab);
        return UnityEngine.Object.Instantiate(source, source.transform.position, source.transform.rotation);
    }

    /// <summary>Takes the egg through tool, syringe and cure band to its creature.</summary>
    public static void Hatch(this Player player, string egg)
    {
        player.Drag(egg, "PF_WorkPlace");
        player.Do("wait 2");
        player.Drag("Tool", "PF_WorkPlace");
        for (int i = 0; i < 3; i++) player.Do("tap Tool");
        player.Do("wait 7");
        player.Drag("Tool", Over(new Vector3(3, 0, 1.5f)));
        player.Drag("Syringe", "PF_WorkPlace");
        for (int i = 0; i < 5; i++) player.Do("tap Syringe");
        player.Do("wait 7");
        player.Drag("Syringe", Over(new Vector3(3, 0, 0.5f)));
        player.Drag("CurePack", "PF_WorkPlace");
        player.Do("wait 2");
    }
}
