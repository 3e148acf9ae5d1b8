// Splash, game start, touch and the hatch of an egg.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    [Fact]
    public void SplashSeedsDefaultsAndLoadsTheGameAfterFourSeconds()
    {
        // The prefs are set after the splash is set up but before its first frame, to see which
        // stored values that frame keeps.
        Scenes.Setup();
        PlayerPrefs.SetInt("Weapon1", 0);
        PlayerPrefs.SetInt("Weapon3", 1);
        PlayerPrefs.SetInt("Coins", 7);
        Engine.Frame();
        // The first frame forces Weapon1 and Homun1 to 1, keeps Weapon3 and the 7 coins, and adds
        // the other keys as 0.
        Assert.Equal(1, PlayerPrefs.GetInt("Weapon1"));
        Assert.Equal(1, PlayerPrefs.GetInt("Homun1"));
        Assert.Equal(1, PlayerPrefs.GetInt("Weapon3"));
        Assert.Equal(7, PlayerPrefs.GetInt("Coins"));
        foreach (string key in new[] { "Weapon2", "Weapon4", "Weapon5", "Weapon6", "Homun2", "Homun3", "AddFree" })
        {
            Assert.True(PlayerPrefs.HasKey(key) && PlayerPrefs.GetInt(key) == 0, key);
        }
        // Just short of four seconds the splash is still scene 0; the next frame loads scene 1
        // with MainControl.
        Engine.Run(4 - Engine.FrameTime);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Engine.Frame();
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.NotNull(GameObject.Find("MainControl"));
    }

    [Fact]
    public void PlayStartsLessonOneAndTheCamera()
    {
        // Start does not press Play here, so the state right after the click can be read.
        Player player = Play.Start(pressPlay: false, beforeGameStarts: () => PlayerPrefs.SetInt("Coins", 5));
        player.Do("click Btn_Play");
        Animator camera = Play.Get<Animator>("Main Camera");
        Assert.Null(GameObject.Find("UI_Intro"));
        Assert.Equal(Vector3.one, Play.Get<RectTransform>("UI_InGame").localScale);
        // The click removes the intro, shows the in-game UI at full scale, starts lesson 1 and
        // sends the camera to Place 2 with Start set.
        Assert.Equal(1, Play.Get<SC_MainControl>("MainControl").lessonNumber);
        Assert.Equal(2, camera.GetInteger("Place"));
        Assert.True(camera.GetBool("Start"));
        Assert.True(Play.Get<SC_LessonText>("UI_Instructions").InFade());
        // The camera is enabled between 2.9 and 3 seconds, when the first instruction has finished
        // fading in.
        player.Do("wait 2.9");
        Assert.False(camera.GetBool("Enable"));
        player.Do("wait 0.1");
        Assert.True(camera.GetBool("Enable"));
        Assert.Equal("Take one egg", Play.Get<Text>("UI_Instructions").text);
        Assert.False(Play.Get<SC_LessonText>("UI_Instructions").InFade());
        // The 5 coins show in two formats, $ 5 and x 5.
        Assert.Equal("$ 5", Play.Get<Text>("_coinsControl").text);
        Assert.Equal("x 5", Play.Get<Text>("UI_Coins_Text").text);
    }

    [Fact]
    public void FingerDragsTapsSwipesAndTheDeadPlaceRestores()
    {
        Player player = Play.Start();
        Transform egg = GameObject.Find("BowlEgg1").transform;
        Vector3 start = egg.position;
        // The held egg follows the finger to (1, 0, -1) at 0.1 above its start height and is
        // kinematic while held; on release it is physical again and tagged Object.
        player.Do("down BowlEgg1");
        player.Do("move " + Play.Over(new Vector3(1, 0, -1)));
        player.Do("wait 0.3");
        Assert.True(Vector3.Distance(egg.position, new Vector3(1, start.y + 0.1f, -1)) < 0.01f);
        Assert.True(egg.GetComponent<Rigidbody>().isKinematic);
        player.Do("up");
        Assert.False(egg.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal("Object", egg.tag);

        // The tool's drag height and its move HUD, hidden a second after the drop
        player.Do("down Tool");
        player.Do("wait 0.3");
        // The held tool sits at 1.8 (0.3 + 1.5) within three decimals, with MoveHud shown; one
        // second after the drop MoveHud is gone.
        Assert.Equal(0.3f + 1.5f, GameObject.Find("Tool").transform.position.y, 3);
        Assert.NotNull(GameObject.Find("MoveHud"));
        player.Do("up");
        player.Do("wait 1");
        Assert.Null(GameObject.Find("MoveHud"));

        // A tap on an Interact object
        player.Do("tap ToolBox");
        Assert.NotNull(GameObject.Find("UI_ToolBox"));

        // Swipes move the place against the finger; a drag near the edge pans
        Animator camera = Play.Get<Animator>("Main Camera");
        // A 400-pixel swipe to the left goes to Place 3; a 200-pixel swipe to the right leaves it
        // there, while a 400-pixel one brings it back to 2.
        player.Do("down 900 100");
        player.Do("move 500 100");
        player.Do("up");
        Assert.Equal(3, camera.GetInteger("Place"));
        player.Do("wait 1");
        player.Do("down 300 100");
        player.Do("move 500 100");
        player.Do("up");
        Assert.Equal(3, camera.GetInteger("Place"));
        player.Do("wait 1");
        player.Do("down 500 100");
        player.Do("move 900 100");
        player.Do("up");
        Assert.Equal(2, camera.GetInteger("Place"));
        player.Do("wait 1");
        // Holding an egg at x 1250 pans to Place 3 before the release.
        player.Do("down BowlEgg2");
        player.Do("move 1250 300");
        Assert.Equal(3, camera.GetInteger("Place"));
        player.Do("up");

        // Fallen into the DeadPlace (the stand-in has no gravity): the egg comes back above its
        // start; a creature's body is destroyed with its mesh
        egg.position = new Vector3(5, -2, 0);
        // One 0.1-second wait brings the egg back to 1 above its start.
        player.Do("wait 0.1");
        Assert.Equal(new Vector3(start.x, start.y + 1, start.z), egg.position);
        Play.Spawn("Creatures/PF_Rat");
        player.Do("wait 0.1");
        // The body is moved only after the creature is in place, and its Mesh goes with it.
        GameObject.Find("Body").transform.position = new Vector3(5, -2, 0);
        player.Do("wait 0.1");
        Assert.Null(GameObject.Find("Body"));
        Assert.Null(GameObject.Find("Mesh"));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void AnEggHatchesIntoTheCreatureOfItsMaterial()
    {
        Player player = Play.Start();
        var main = Play.Get<SC_MainControl>("MainControl");
        // The material is set before the drop, so the hatched creature must be a shark.
        Play.Get<SC_EggMaterial>("BowlEgg1").eggMaterial = "Sea";
        player.Drag("BowlEgg1", "PF_WorkPlace");
        // The drop starts lesson 2 and makes PF_Egg, whose material follows the bowl egg within
        // 0.1 seconds.
        var egg = Play.Get<SC_EggControl>("PF_Egg(Clone)");
        Assert.Equal(2, main.lessonNumber);
        player.Do("wait 0.1");
        Assert.Equal("Mat_Egg_Sea", egg.GetComponent<MeshRenderer>().material.name);

        player.Do("wait 2");
        player.Drag("Tool", "PF_WorkPlace");
        // On the workplace the tool is tagged Interact; three hits take 22 each, 100 - 66 = 34,
        // with one crack per hit.
        Assert.Equal("Interact", GameObject.Find("Tool").tag);
        for (int i = 0; i < 3; i++) player.Do("tap Tool");
        Assert.Equal(100 - 3 * 22, egg.eggHealth);
        Assert.Equal(3, GameObject.Find("eggCracks").transform.childCount);
        // The tool lesson ends between 4.5 and 5 seconds after the hits, moving to 3 and tagging
        // the tool Object again.
        player.Do("wait 4.5");
        Assert.Equal(2, main.lessonNumber);
        player.Do("wait 0.5");
        Assert.Equal(3, main.lessonNumber);
        Assert.Equal("Object", GameObject.Find("Tool").tag);

        player.Do("wait 2");
        player.Drag("Syringe", "PF_WorkPlace");
        // Six syringe taps fill cumValue to 100, and seven seconds later lesson 4 begins.
        for (int i = 0; i < 6; i++) player.Do("tap Syringe");
        Assert.Equal(100, egg.cumValue);
        player.Do("wait 7");
        Assert.Equal(4, main.lessonNumber);

        // The cure band moves to lesson 5 and shows the calendar number; the shark appears between
        // 0.5 and 0.6 seconds later, paying 3 coins, going back to lesson 1, hiding the calendar
        // and emptying the syringe's blend shape.
        player.Drag("CurePack", "PF_WorkPlace");
        Assert.Equal(5, main.lessonNumber);
        Assert.True(Play.Get<Text>("UI_CalendarNumber").enabled);
        player.Do("wait 0.5");
        Assert.Null(GameObject.Find("PF_Shark(Clone)"));
        player.Do("wait 0.1");
        Assert.NotNull(GameObject.Find("PF_Shark(Clone)"));
        Assert.Equal(3, Play.Coins);
        Assert.Equal(1, main.lessonNumber);
        Assert.False(Play.Get<Text>("UI_CalendarNumber").enabled);
        Assert.Equal(0, Play.Get<SkinnedMeshRenderer>("Syringe").GetBlendShapeWeight(0));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void TooFewHitsRepeatTheToolTooManyBreakTheEggAndWrongDropsAreIgnored()
    {
        Player player = Play.Start(pressPlay: false);
        player.Do("click Btn_Play");
        var main = Play.Get<SC_MainControl>("MainControl");
        // Dropped right after Play, before the two-second wait, the egg is ignored; after the wait
        // the same drop works.
        player.Drag("BowlEgg1", "PF_WorkPlace");
        Assert.Null(GameObject.Find("PF_Egg(Clone)"));
        player.Do("wait 2");
        player.Drag("BowlEgg1", "PF_WorkPlace");
        var egg = Play.Get<SC_EggControl>("PF_Egg(Clone)");
        player.Do("wait 2");
        // The syringe dropped during the tool lesson is ignored and stays tagged Object.
        player.Drag("Syringe", "PF_WorkPlace");
        Assert.Equal("Object", GameObject.Find("Syringe").tag);

        player.Drag("Tool", "PF_WorkPlace");
        // One hit and five seconds leave lesson 2, so the tool must be used again; five hits then
        // break the egg to a yolk with no creature, no coins and lesson 1, and the egg is gone
        // five seconds later.
        player.Do("tap Tool");
        player.Do("wait 5");
        Assert.Equal(2, main.lessonNumber);
        player.Drag("Tool", "PF_WorkPlace");
        for (int i = 0; i < 5; i++) player.Do("tap Tool");
        player.Do("wait 0.1");
        Assert.NotNull(GameObject.Find("PF_Yema(Clone)"));
        Assert.Null(GameObject.Find("PF_Homunculo(Clone)"));
        Assert.Equal(1, main.lessonNumber);
        Assert.Equal(0, Play.Coins);
        player.Do("wait 5");
        Assert.Null(GameObject.Find("PF_Egg(Clone)"));
        Assert.Empty(Engine.errors);
    }
}
