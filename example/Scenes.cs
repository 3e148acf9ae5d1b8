// The engine's part that the editor would hold: the two scenes, the prefabs and the blank placeholders
// for the missing art, under the names, paths and values that the scripts use.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Effects;

/// <summary>
/// Builds every scene object and asset in code and registers them with SceneManager and Resources
/// under the names and paths that the game's scripts look up.
/// </summary>
public static class Scenes
{
    /// <summary>Registers the assets and scenes and loads the splash; saved values are kept in the file, if one is named.</summary>
    public static void Setup(string prefsFile = null)
    {
        // Reset comes first because it empties assets and scenes and reopens saved values with no
        // file, so the Open and registrations that follow must come after it.
        Engine.Reset();
        PlayerPrefs.Open(prefsFile);
        Assets();
        // Scene 0 holds a single object carrying SC_Splash; scene 1 is built by Game when loaded.
        SceneManager.Register(0, () => new GameObject("Splash", typeof(SC_Splash)));
        SceneManager.Register(1, Game);
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// The parent is set before the position, so position is a world position whatever the parent;
    /// the given types become components at creation.
    /// </summary>
    static GameObject Make(string name, Vector3 position, Transform parent = null, params Type[] types)
    {
        var o = new GameObject(name, types);
        if (parent != null) o.transform.parent = parent;
        o.transform.position = position;
        return o;
    }

    /// <summary>
    /// Adds a component, runs the optional setter on it at once and returns it.
    /// </summary>
    static T Add<T>(GameObject o, Action<T> set = null) where T : Component
    {
        T c = o.AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    /// <summary>A thing on the table: a box collider and a rigidbody, with its tag.</summary>
    static GameObject Thing(string name, Vector3 position, string tag, Vector3 size, Transform parent = null, params Type[] types)
    {
        GameObject o = Make(name, position, parent, types);
        o.tag = tag;
        Add<BoxCollider>(o, c => c.size = size);
        Add<Rigidbody>(o);
        return o;
    }

    /// <summary>
    /// UI objects get a RectTransform and keep their default position; extra components are added
    /// one by one after parenting.
    /// </summary>
    static GameObject Ui(string name, Transform parent = null, params Type[] types)
    {
        var o = new GameObject(name, typeof(RectTransform));
        if (parent != null) o.transform.parent = parent;
        foreach (Type t in types) o.AddComponent(t);
        return o;
    }

    /// <summary>
    /// The listener is the button's only click handler, so Player's click command and a real click
    /// run the same lambda.
    /// </summary>
    static GameObject Btn(string name, Transform parent, UnityAction onClick, params Type[] types)
    {
        GameObject o = Ui(name, parent, types);
        Add<Image>(o);
        Add<Button>(o).onClick.AddListener(onClick);
        return o;
    }

    /// <summary>
    /// A negative drag height, the default, adds no DragHeight; 0 or more adds one with the move
    /// hud turned on. Every draggable gets an SC_Object with its id and restore flag.
    /// </summary>
    static SC_Object Draggable(GameObject o, string objectID, bool canRestore, float dragHeight = -1)
    {
        if (dragHeight >= 0) Add<DragHeight>(o, d => { d.dragHeight = dragHeight; d.withMoveHud = true; });
        return Add<SC_Object>(o, s => { s.objectID = objectID; s.canRestore = canRestore; });
    }

    static void Game()
    {
        // The camera sits 7 up and 7 back, tipped 45 degrees down toward the table's middle;
        // Camera.main needs the MainCamera tag set next.
        GameObject cam = Make("Main Camera", new Vector3(0, 7, -7), null, typeof(Camera), typeof(Animator));
        cam.tag = "MainCamera";
        cam.transform.rotation = Quaternion.Euler(45, 0, 0);

        // Two surfaces on layer 8: the table's top is at y 0 (centre -0.25, height 0.5), the
        // floor's at y -2.5 (centre -3, height 1).
        foreach (var (name, y, size) in new[] { ("Table", -0.25f, new Vector3(8, 0.5f, 5)), ("Floor", -3f, new Vector3(60, 1, 60)) })
        {
            GameObject surface = Make(name, new Vector3(0, y, 0));
            surface.tag = "Surface";
            surface.layer = 8;
            Add<BoxCollider>(surface, c => c.size = size);
        }
        GameObject work = Make("PF_WorkPlace", Vector3.zero);
        work.tag = "WorkPlace";
        // The work place reaches high: with no gravity, a tool taken up again from the bench is lifted
        // by its drag height from where it was let go.
        Add<CapsuleCollider>(work, c => { c.isTrigger = true; c.center = new Vector3(0, 10, 0); c.radius = 0.7f; c.height = 20; c.enabled = false; });
        // Where things that fall off the table end, just above the floor
        GameObject dead = Make("DeadPlace", new Vector3(0, -2, 0));
        dead.tag = "DeadPlace";
        // A trigger 60 by 60 and 1 high centred at y -2, so it spans y -2.5 to -1.5, just above
        // the floor's top.
        Add<BoxCollider>(dead, c => { c.isTrigger = true; c.size = new Vector3(60, 1, 60); });

        // MainControl is created bare and its scripts are added further down, so every lambda
        // below looks up its components when it runs instead of holding them.
        GameObject main = new GameObject("MainControl");
        GameObject hud = Make("MoveHud", Vector3.zero, null, typeof(LineRenderer), typeof(Animator));

        // Screen texts and the intro
        GameObject intro = Ui("UI_Intro");
        Btn("Btn_Play", intro.transform, () => main.GetComponent<SC_MainControl>().GameStart());
        GameObject inGame = Ui("UI_InGame");
        Ui("UI_Instructions", null, typeof(Text), typeof(SC_LessonText)).GetComponent<Text>().text = " ";
        Ui("_coinsControl", null, typeof(Text));
        Ui("UI_Coins_Text", null, typeof(Text));
        Ui("UI_ProgresBar");
        // The calendar starts hidden, text and both images disabled, which Player.Show reports as
        // no calendar.
        Ui("UI_CalendarNumber", null, typeof(Text)).GetComponent<Text>().enabled = false;
        Ui("UI_CalendarWhite", null, typeof(Image)).GetComponent<Image>().enabled = false;
        Ui("UI_CalendarBlue", null, typeof(Image)).GetComponent<Image>().enabled = false;
        Ui("UI_SideViews");

        // Pop-ups, each with a close mark on the canvas, and the buttons that open them
        Func<string, GameObject> popUp = n => Ui(n, null, typeof(Animator));
        GameObject fb = popUp("FB_Msj"), tw = popUp("TW_Msj"), shop = popUp("Homun_Shop"), gift = popUp("Gift_Msj"), help = popUp("NOOB_Help"), offer = popUp("Torture_Msj");
        // mark counts the pop-ups in the array's order, from 0 to 5.
        int mark = 0;
        foreach (GameObject p in new[] { fb, tw, shop, gift, help, offer })
        {
            // The close marks sit in a row in the camera's own space, 0.95 up and 2 ahead, at x
            // -1.5, -0.9, -0.3, 0.3, 0.9 and 1.5, and are turned into world points so they stay in
            // front of the camera where a touch's ray can meet them.
            Vector3 place = cam.transform.TransformPoint(new Vector3(-1.5f + 0.6f * mark++, 0.95f, 2));
            // Each close mark is a child of its pop-up, named Close_ followed by the pop-up's
            // name.
            GameObject close = Make("Close_" + p.name, place, p.transform);
            Add<BoxCollider>(close, c => c.size = new Vector3(0.2f, 0.2f, 0.2f));
            // The gift's close mark gets SC_GiftCC and all the others SC_PopClick; both are
            // flagged as canvas marks.
            if (p == gift) Add<SC_GiftCC>(close, g => g.imCanvas = true);
            else Add<SC_PopClick>(close, c => c.imCanvas = true);
        }
        SC_PopPups pops() => main.GetComponent<SC_PopPups>();
        // The numbers 1, 2 and 3 are also the optionClick values of Cube_FB, Cube_TW and Cube_Shop
        // below.
        Btn("Btn_FB", inGame.transform, () => pops().GotoThePopPup(1));
        Btn("Btn_TW", inGame.transform, () => pops().GotoThePopPup(2));
        Btn("Btn_Shop", inGame.transform, () => pops().GotoThePopPup(3));
        Btn("Btn_Help", inGame.transform, () => pops().imANoob());
        Btn("Btn_Coins", inGame.transform, () => pops().MoreCoins());
        Btn("Btn_MoreGames", inGame.transform, () => pops().GoToAndroidPage());
        Btn("Btn_Exit", inGame.transform, () => pops().Exit());
        Btn("Btn_GoFacebook", fb.transform, () => pops().GoToFACEBOOK());
        Btn("Btn_GoTwitter", tw.transform, () => pops().GoToTWITTER());
        Btn("Btn_GetGift", gift.transform, () => pops().openGiftCC());
        Btn("Btn_CloseShop", shop.transform, () => pops().closeShop());
        // The ad button carries SC_TimeControl, is handed to SC_Ads as btnmoreCoins, and its
        // interactable state is what Player.Show reports as on or off.
        GameObject watchAd = Btn("Btn_WatchAd", offer.transform, () => main.GetComponent<SC_Ads>().ShowRewardedAd(), typeof(SC_TimeControl));

        // The egg shop: a price label and an owned mark on each button
        Func<string, int, int, GameObject> shopBtn = (unlock, price, unitPrice) =>
        {
            // Each egg-shop button is named Btn_ plus its unlock string, with a Price text and an
            // initially hidden Owned image under it; b is declared before it is assigned because
            // the click lambda refers to it, and by the time a click runs it holds the button.
            GameObject b = null;
            b = Btn("Btn_" + unlock, shop.transform, () => b.GetComponent<SC_ShopBtn>().ClickToBuy());
            Ui("Price", b.transform, typeof(Text));
            Ui("Owned", b.transform, typeof(Image)).GetComponent<Image>().enabled = false;
            Add<SC_ShopBtn>(b, s => { s.unlockString = unlock; s.price = price; s.unitPrice = unitPrice; });
            return b;
        };
        // Homun1 is made but not kept; the other four go to SC_UnlockAll.
        shopBtn("Homun1", 5, 5);
        GameObject homun2 = shopBtn("Homun2", 30, 5), homun3 = shopBtn("Homun3", 50, 5);
        GameObject homun88 = shopBtn("Homun88", 20, 8), homun999 = shopBtn("Homun999", 20, 8);
        // The unlock is passed to Store.Buy as a callback rather than run on the click itself.
        GameObject noAds = Btn("Btn_UnlockAll", shop.transform, () => Store.Buy("UnlockAll", () => main.GetComponent<SC_UnlockAll>().UnlockAll()));
        // The item fields receive Homun88, Homun999, Homun2 and Homun3 in that order; addFreeBtn
        // is the unlock button itself.
        Add<SC_UnlockAll>(main, u => { u.item1 = homun88; u.item2 = homun999; u.item3 = homun2; u.item4 = homun3; u.mainControl = main; u.addFreeBtn = noAds; });
        Make("_NewEggsPlace", new Vector3(-2.6f, 0.4f, 0.2f));

        Add<SC_MainControl>(main);
        Add<SC_SaveControl>(main);
        Add<SC_TouchInput>(main, t => t.moveHud = hud);
        Add<SC_PopPups>(main);
        Add<SC_Ads>(main, a => a.btnmoreCoins = watchAd);
        Add<SC_AudioMannager>(main);
        // Analytics is its own root object, not a component of MainControl.
        new GameObject("Analytics", typeof(SC_Analytics));

        // The workbench: bowl eggs, tool, syringe, cure pack and tool box
        foreach (int i in new[] { 1, 2 })
        {
            // With i at 1 and 2 the bowl eggs stand at x -2.8 and -2.0, z 1.5, and their material
            // is randomized.
            GameObject egg = Thing("BowlEgg" + i, new Vector3(-3.6f + 0.8f * i, 0.4f, 1.5f), "Object", new Vector3(0.5f, 0.6f, 0.5f), null, typeof(MeshRenderer));
            Add<SC_EggMaterial>(egg, m => m.randomize = true);
            Draggable(egg, "Egg", true);
        }
        foreach (var (name, z, height) in new[] { ("Tool", 1.5f, 1.5f), ("Syringe", 0.5f, 2.3f) })
        {
            // Tool sits at z 1.5 and is lifted 1.5 when dragged, Syringe at z 0.5 and lifted 2.3;
            // their animators start disabled.
            GameObject tool = Thing(name, new Vector3(3, 0.3f, z), "Object", new Vector3(0.6f, 0.2f, 0.2f), null, typeof(Animator), typeof(SkinnedMeshRenderer));
            tool.GetComponent<Animator>().enabled = false;
            Draggable(tool, name, true, height);
        }
        // The cure pack is a plain thing with SC_CurePackControl and no SC_Object, so it is not
        // made draggable here.
        Thing("CurePack", new Vector3(3, 0.3f, -0.8f), "Object", new Vector3(0.4f, 0.2f, 0.4f), null, typeof(SC_CurePackControl));

        // The tool box is tagged Interact rather than Object and is given its canvas.
        GameObject box = Thing("ToolBox", new Vector3(-3, 0.4f, -0.9f), "Interact", new Vector3(0.8f, 0.6f, 0.5f), null, typeof(Animator));
        GameObject canvas = Ui("UI_ToolBox");
        Add<SC_ToolBox>(box, t => t.toolBoxCanvas = canvas);
        // Each entry gives a tool's name, its btnValue, its coin price and its uniqueItem flag;
        // values 6 and 7 are not used, and Knife costs nothing.
        foreach (var (name, value, price, unique) in new[] { ("Knife", 1, 0, false), ("Hammer", 2, 10, false), ("Mine", 3, 2, true), ("Trap", 4, 15, false), ("Laser", 5, 25, false), ("Baseball", 8, 5, false), ("EasterMine", 9, 3, true) })
        {
            GameObject b = null;
            b = Btn("Btn_" + name, canvas.transform, () => b.GetComponent<SC_ToolBoxBtn>().Interact());
            Ui("Price", b.transform, typeof(Text));
            Add<SC_ToolBoxBtn>(b, t => { t.toolBox = box; t.btnValue = value; t.price = price; t.uniqueItem = unique; });
        }
        // The canvas is deactivated only after all its buttons are made under it.
        canvas.SetActive(false);

        // Cubes in the world that open pop-ups, and the gift
        foreach (var (name, option, inShop) in new[] { ("Cube_FB", 1, false), ("Cube_TW", 2, false), ("Cube_Shop", 3, true) })
        {
            // option sets both the cube's x, -1.5 plus option (so -0.5, 0.5 and 1.5), and its
            // optionClick; only Cube_Shop is marked imShop.
            Add<SC_PopClick>(Thing(name, new Vector3(-1.5f + option, 0.3f, 2.2f), "Untagged", new Vector3(0.4f, 0.4f, 0.4f)), c => { c.optionClick = option; c.imShop = inShop; });
        }
        Thing("Cube_Gift", new Vector3(2, 0.3f, 2.2f), "Untagged", new Vector3(0.4f, 0.4f, 0.4f), null, typeof(AudioSource), typeof(Animator), typeof(SC_GiftCC));

        // The in-game UI is hidden by zero scale, not deactivated, so its objects stay active.
        inGame.transform.localScale = Vector3.zero;
    }

    /// <summary>
    /// Registers the placeholder assets under the Resources paths the scripts load: sounds,
    /// materials, then the prefabs.
    /// </summary>
    static void Assets()
    {
        foreach (string sound in new[] { "Coins/MoreCoins", "Coins/BuyWithCoins", "Book/Hit", "Knife/Hit1", "Knife/Hit2", "Knife/Drop1", "Knife/Drop2",
            "Hammer/Hit1", "Hammer/Hit2", "Hammer/Hit3", "Hammer/Drop1", "Hammer/Drop2", "NULL", "CureBand", "Born", "inGame/PickUp", "inGame/Drop",
            "inGame/Nope", "Tool/ToolHit1", "Tool/ToolHit2", "Tool/ToolHit3", "Tool/ToolHit4", "Jeringa/Liquid", "Homun/Pain1", "Homun/Pain2",
            "Homun/Pain3", "Homun/Pain4", "Homun/Dead", "Blood/Flesh1", "Blood/Flesh2", "ToolBox/Open", "ToolBox/Close", "ToolBox/Buy", "Explo", "LaserGun" })
        {
            // Each clip is named by its full path, such as Sfx/Knife/Hit1, while egg materials
            // below are named without their folder, such as Mat_Egg_Sea under
            // Mats/Eggs/Mat_Egg_Sea.
            Resources.Register("Sfx/" + sound, new AudioClip("Sfx/" + sound));
        }
        foreach (string egg in new[] { "Default", "Sea", "Rat" })
        {
            Resources.Register("Mats/Eggs/Mat_Egg_" + egg, new Material("Mat_Egg_" + egg));
        }

        // Eggs in bowls, and the eggs on the workbench with their crack holder and shell pieces
        Prefab("PF_BowlEgg", BowlEgg("PF_BowlEgg", typeof(SC_EggMaterial)));
        Prefab("Pumpkin_BowlEgg", BowlEgg("Pumpkin_BowlEgg", typeof(SC_PumpkinHelper)));
        Prefab("Easter_BowlEgg", BowlEgg("Easter_BowlEgg", typeof(SC_EasterHelper)));
        // Each workbench egg gets its control script last, handed the crack holder made by Egg;
        // the pumpkin and Easter eggs also carry their helper script.
        Prefab("PF_Egg", Egg<SC_EggControl>("PF_Egg", (c, cracks) => c.eggCracks = cracks));
        Prefab("Pumpkin_Egg", Egg<SC_PumpkinEggControl>("Pumpkin_Egg", (c, cracks) => c.eggCracks = cracks, typeof(SC_PumpkinHelper)));
        Prefab("EASTER_Egg", Egg<SC_EasterEggControl>("EASTER_Egg", (c, cracks) => c.eggCracks = cracks, typeof(SC_EasterHelper)));
        Prefab("PF_EggCrack", Make("PF_EggCrack", new Vector3(0, 0.5f, 0), null, typeof(MeshRenderer)));
        Prefab("PF_Yema", Make("PF_Yema", new Vector3(0, 0.3f, 0), null, typeof(MeshRenderer)));
        Prefab("PF_Blood", Make("PF_Blood", Vector3.zero, null, typeof(MeshRenderer)));
        Prefab("LaserHit", Make("LaserHit", Vector3.zero, null, typeof(MeshRenderer)));
        // ExplosionMobile carries SC_DeleteMe alongside the explosion force.
        Prefab("ExplosionMobile", Make("ExplosionMobile", Vector3.zero, null, typeof(ExplosionPhysicsForce), typeof(SC_DeleteMe)));

        // Each creature prefab goes under Prefabs/Creatures/, such as Prefabs/Creatures/PF_Rat,
        // and its class gets five materials, Mats/Rat/Mat_1 to Mats/Rat/Mat_5.
        foreach (var (name, homunClass) in new[] { ("PF_Homunculo", "Homunculo"), ("PF_Shark", "Shark"), ("PF_Rat", "Rat"), ("PF_Pumpkin", "Pumpkin"), ("PF_SharkEaster", "SharkEaster") })
        {
            Prefab("Creatures/" + name, Creature(name, homunClass));
            for (int i = 1; i <= 5; i++) Resources.Register("Mats/" + homunClass + "/Mat_" + i, new Material(homunClass + "/Mat_" + i));
        }

        // The cure band prefab is an empty root with three bands, Band1 to Band3, at x 0, 0.15 and
        // 0.3, each draggable as Cureband with canRestore off.
        GameObject pack = Make("PF_CureBand", Vector3.zero);
        for (int i = 0; i < 3; i++)
        {
            Draggable(Thing("Band" + (i + 1), new Vector3(0.15f * i, 0, 0), "Object", new Vector3(0.3f, 0.05f, 0.1f), pack.transform), "Cureband", false);
        }
        Prefab("PF_CureBand", pack);

        // Tools
        foreach (var (name, x, id) in new[] { ("PF_Knife", 1.5f, "Knife"), ("PF_Hammer", 0.5f, "Hammer") })
        {
            // Knife and Hammer are SC_Weapon objects with one round of ammo and their animators
            // disabled.
            GameObject weapon = Thing(name, new Vector3(x, 0.3f, -1.6f), "Object", new Vector3(0.5f, 0.1f, 0.1f), null, typeof(Animator));
            weapon.GetComponent<Animator>().enabled = false;
            Add<SC_Weapon>(weapon, w => w.objectID = id);
            Add<AmmoHolder>(weapon, a => a.ammo = 1);
            Prefab("Tools/" + name, weapon);
        }
        // The plain mine gets weaponType 1 and the Easter mine 3; the trap below is 2.
        foreach (var (name, x, type) in new[] { ("PF_Mine", -0.5f, 1), ("PF_MineEaster", 3.3f, 3) })
        {
            GameObject mine = Make(name, new Vector3(x, 0.3f, -1.6f), null, typeof(AudioSource), typeof(MeshRenderer), typeof(Halo));
            mine.tag = "Object";
            // A mine has a trigger sphere of radius 0.25 instead of a box, and a Light child at
            // its own position.
            Add<SphereCollider>(mine, c => { c.isTrigger = true; c.radius = 0.25f; });
            Add<Rigidbody>(mine);
            Add<SC_Weapon_Trigger>(mine, w => w.weaponType = type);
            Draggable(mine, "Mine", true);
            Make("Light", mine.transform.position, mine.transform, typeof(MeshRenderer));
            Prefab("Tools/" + name, mine);
        }
        GameObject trap = Thing("PF_Trap", new Vector3(-1.5f, 0.3f, -1.6f), "Object", new Vector3(0.5f, 0.1f, 0.5f), null, typeof(Animator));
        trap.GetComponent<Animator>().enabled = false;
        Add<SC_Weapon_Trigger>(trap, w => w.weaponType = 2);
        Draggable(trap, "Trap", true);
        Prefab("Tools/PF_Trap", trap);
        // The laser carries Aim and a disabled Ray line, and two empty points, HitOrigin at its
        // centre and HitPlace one unit toward -z, both handed to SC_Gun along with ten rounds.
        GameObject laser = Thing("PF_Laser", new Vector3(2.5f, 0.3f, -1.6f), "Object", new Vector3(0.2f, 0.2f, 0.5f), null, typeof(Animator));
        Make("Aim", laser.transform.position, laser.transform, typeof(LineRenderer));
        Make("Ray", laser.transform.position, laser.transform, typeof(LineRenderer)).GetComponent<LineRenderer>().enabled = false;
        GameObject origin = Make("HitOrigin", laser.transform.position, laser.transform);
        GameObject aim = Make("HitPlace", laser.transform.position + new Vector3(0, 0, -1), laser.transform);
        Add<SC_Gun>(laser, g => { g.objectID = "Laser"; g.hitOrigin = origin; g.hitPlace = aim; });
        Add<AmmoHolder>(laser, a => a.ammo = 10);
        Prefab("Tools/PF_Laser", laser);
        // The baseball uses a solid sphere of radius 0.15 and is built without Thing, which would
        // add a box collider.
        GameObject ball = Make("PF_Baseball", new Vector3(-2.5f, 0.3f, -1.6f));
        ball.tag = "Object";
        Add<SphereCollider>(ball, c => c.radius = 0.15f);
        Add<Rigidbody>(ball);
        Draggable(ball, "Baseball", true);
        Prefab("Tools/PF_Baseball", ball);
    }

    /// <summary>
    /// Every prefab path gains the Prefabs/ prefix, so Tools/PF_Knife is registered as
    /// Prefabs/Tools/PF_Knife.
    /// </summary>
    static void Prefab(string path, GameObject prefab) => Resources.Register("Prefabs/" + path, prefab);

    /// <summary>
    /// A draggable Egg thing whose kind component tells which egg it is.
    /// </summary>
    static GameObject BowlEgg(string name, Type kind)
    {
        GameObject egg = Thing(name, Vector3.zero, "Object", new Vector3(0.5f, 0.6f, 0.5f), null, typeof(MeshRenderer), kind);
        Draggable(egg, "Egg", true);
        return egg;
    }

    static GameObject Egg<T>(string name, Action<T, GameObject> setCracks, params Type[] marks) where T : Component
    {
        // The marks are added when the object is made, before the renderer and collider.
        GameObject egg = Make(name, new Vector3(0, 0.5f, 0), null, marks);
        Add<MeshRenderer>(egg);
        Add<SphereCollider>(egg, c => c.radius = 0.45f);
        // eggCracks is an empty child at the egg's centre, later given to the control script as
        // its crack holder.
        GameObject cracks = Make("eggCracks", egg.transform.position, egg.transform);
        foreach (float x in new[] { -0.2f, 0.2f })
        {
            // Two shell halves 0.2 either side of centre, hidden and kinematic.
            GameObject shell = Make("Shell", egg.transform.position + new Vector3(x, 0, 0), egg.transform, typeof(MeshRenderer));
            shell.GetComponent<MeshRenderer>().enabled = false;
            Add<Rigidbody>(shell, r => r.isKinematic = true);
        }
        // T is added last and receives the crack holder through the setter.
        setCracks(Add<T>(egg), cracks);
        return egg;
    }

    /// <summary>
    /// A creature: its skinned mesh, a body to drag it by that holds the head, and a stretchable
    /// arm with its hand. Head and arm are tagged Homun and leave their joints when broken.
    /// </summary>
    static GameObject Creature(string name, string homunClass)
    {
        // Root at y 0.6: Body sits there with Head 0.45 above it (y 1.05), while Arm hangs from
        // the root 0.4 to the side and 0.2 lower, with Hand 0.2 further out.
        GameObject root = Make(name, new Vector3(0, 0.6f, 0), null, typeof(SC_RandomParts));
        SC_RandomParts parts = root.GetComponent<SC_RandomParts>();
        parts.homunClass = homunClass;
        parts.isnoFake = true;
        GameObject mesh = Make("Mesh", root.transform.position, root.transform, typeof(SkinnedMeshRenderer));
        GameObject body = Thing("Body", root.transform.position, "Object", new Vector3(0.4f, 0.5f, 0.3f), root.transform);
        Add<SC_HomunPart>(body, p => { p.produceSound = true; p.mainMesh = mesh; });
        // The body is dragged as Homun, lifted 1 when dragged, and cannot be restored.
        Draggable(body, "Homun", false, 1);
        // Head is a child of Body, so it moves with the body, while Arm is a child of the root.
        GameObject head = Thing("Head", root.transform.position + new Vector3(0, 0.45f, 0), "Homun", new Vector3(0.3f, 0.3f, 0.3f), body.transform, typeof(ConfigurableJoint));
        Add<SC_HomunPart>(head, p => { p.produceSound = true; p.isBreakable = true; p.isHead = true; p.mainMesh = mesh; });
        GameObject arm = Thing("Arm", root.transform.position + new Vector3(0.4f, -0.2f, 0), "Homun", new Vector3(0.3f, 0.1f, 0.1f), root.transform, typeof(ConfigurableJoint));
        Add<SC_HomunPart>(arm, p => { p.produceSound = true; p.isBreakable = true; p.randomLarge = true; p.mainMesh = mesh; });
        Make("Hand", arm.transform.position + new Vector3(0.2f, 0, 0), arm.transform);
        return root;
    }
}
