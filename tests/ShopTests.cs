// Coins and progress kept, the egg shop, bowl eggs and the tool box.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    [Fact]
    public void CoinsUnlocksAndTheGiftAreKeptWhenTheGameStartsAgain()
    {
        // A temp file keeps PlayerPrefs between the two starts, and the second start reads what
        // the first wrote; finally deletes the file even when an assert fails.
        string file = Path.GetTempFileName();
        try
        {
            // The 30 coins buy Homun2, going down to 0, and the gift adds 10, so 10 is expected.
            Player player = Play.Start(prefsFile: file, beforeGameStarts: () => PlayerPrefs.SetInt("Coins", 30));
            player.Do("click Btn_Shop");
            player.Do("click Btn_Homun2");
            player.Do("tap Cube_Gift");
            player.Do("click Btn_GetGift");
            Assert.Equal(10, Play.Coins);

            // The second start opens the same file, and the coins, the Homun2 unlock with its
            // owned price and the taken gift all survive.
            Play.Start(prefsFile: file);
            Assert.Equal(10, Play.Coins);
            Assert.Equal(1, PlayerPrefs.GetInt("Homun2"));
            Assert.Equal("$ 5", Play.Get<SC_ShopBtn>("Btn_Homun2").transform.GetChild(0).GetComponent<Text>().text);
            Assert.Null(GameObject.Find("Cube_Gift"));
        }
        finally
        {
            File.Delete(file);
        }
    }

    [Fact]
    public void PurchasesNeedTheCoinsAndLockEverythingResetsProgress()
    {
        Play.Start(beforeGameStarts: () => PlayerPrefs.SetInt("Coins", 5));
        var save = Play.Get<SC_SaveControl>("MainControl");
        // With 5 coins a price of 6 is refused and changes nothing; a price of 5 is exactly enough
        // and leaves 0.
        Assert.False(save.BuyWithCoins(6));
        Assert.Equal(5, save.GetCoins());
        Assert.True(save.BuyWithCoins(5));
        Assert.Equal(0, save.GetCoins());

        // The 9 new coins plus the gift's 10 give 19 before the reset.
        save.NewCoins(9);
        save.UnlockSystem("Weapon4");
        save.UnlockSystem("Homun3");
        save.OpenGift("Gift_CC", 10);
        save.StartCoroutine(save.LockEverything());
        // Running to just short of one second still shows 19; the reset to 0 comes with the next
        // frame, so LockEverything waits one second.
        Engine.Run(1 - Engine.FrameTime);
        Assert.Equal(19, save.GetCoins());
        Engine.Frame();
        Assert.Equal(0, save.GetCoins());
        // The reset locks Weapon4 and Homun3 but leaves Weapon1 and Homun1 usable, and the opened
        // gift stays opened.
        Assert.False(save.ValidateWeapon("Weapon4"));
        Assert.False(save.ValidateWeapon("Homun3"));
        Assert.True(save.ValidateWeapon("Weapon1"));
        Assert.True(save.ValidateWeapon("Homun1"));
        Assert.True(save.GetStatusGift("Gift_CC"));
    }

    [Fact]
    public void TheEggShopChargesUnlocksAndPutsTheEggOut()
    {
        Player player = Play.Start(beforeGameStarts: () => PlayerPrefs.SetInt("Coins", 40));
        player.Do("click Btn_Shop");
        // Before buying, Homun2 shows $ 30 with its second child's Image off.
        Transform button = GameObject.Find("Btn_Homun2").transform;
        Assert.Equal("$ 30", button.GetChild(0).GetComponent<Text>().text);
        Assert.False(button.GetChild(1).GetComponent<Image>().enabled);
        // 40 - 30 = 10: the purchase unlocks Homun2, shows the owned price $ 5, enables the Image
        // and puts out a Sea egg within half a unit above _NewEggsPlace.
        player.Do("click Btn_Homun2");
        Assert.Equal(10, Play.Coins);
        Assert.Equal(1, PlayerPrefs.GetInt("Homun2"));
        Assert.Equal("$ 5", button.GetChild(0).GetComponent<Text>().text);
        Assert.True(button.GetChild(1).GetComponent<Image>().enabled);
        GameObject egg = GameObject.Find("PF_BowlEgg(Clone)");
        Assert.Equal("Sea", egg.GetComponent<SC_EggMaterial>().eggMaterial);
        Assert.Equal("Mat_Egg_Sea", egg.GetComponent<MeshRenderer>().material.name);
        Vector3 place = GameObject.Find("_NewEggsPlace").transform.position;
        Assert.InRange(egg.transform.position.y - place.y, 0, 0.5f);
        // Once owned, another egg costs 5, leaving 5; Homun3 then cannot be bought, so the coins
        // and its lock stay, the Nope sound plays and Torture_Msj opens.
        player.Do("click Btn_Homun2");
        Assert.Equal(5, Play.Coins);
        player.Do("click Btn_Homun3");
        Assert.Equal(5, Play.Coins);
        Assert.Equal(0, PlayerPrefs.GetInt("Homun3"));
        Assert.Equal("Sfx/inGame/Nope", AudioSource.played[^1]);
        Assert.True(Play.Get<Animator>("Torture_Msj").GetBool("Show"));
    }

    [Fact]
    public void TheOfferComesFromFiveWholeMinutesAfterTheLastReward()
    {
        Player player = Play.Start();
        player.Do("click Btn_Shop");
        // Opening the tool box makes Btn_Hammer available to click.
        player.Do("tap ToolBox");
        Animator offer = Play.Get<Animator>("Torture_Msj");
        // 4.9 minutes since the last reward keeps the offer closed and 62 opens it; both buttons
        // fail with 0 coins, and Show is cleared first so each click is judged alone.
        foreach (var (minutes, shown) in new[] { (4.9, false), (62.0, true) })
        {
            foreach (string button in new[] { "Btn_Homun3", "Btn_Hammer" })
            {
                offer.SetBool("Show", false);
                PlayerPrefs.SetString("sysString", DateTime.UtcNow.AddMinutes(-minutes).ToBinary().ToString());
                player.Do("click " + button);
                Assert.Equal(shown, offer.GetBool("Show"));
            }
        }
    }

    [Fact]
    public void BowlEggsTakeOnlyUnlockedKinds()
    {
        Play.Start(beforeGameStarts: () =>
        {
            // With Homun1 locked and Homun3 unlocked, both bowl eggs must take Rat and its
            // material.
            PlayerPrefs.SetInt("Homun1", 0);
            PlayerPrefs.SetInt("Homun3", 1);
        });
        foreach (string name in new[] { "BowlEgg1", "BowlEgg2" })
        {
            Assert.Equal("Rat", Play.Get<SC_EggMaterial>(name).eggMaterial);
            Assert.Equal("Mat_Egg_Rat", Play.Get<MeshRenderer>(name).material.name);
        }
    }

    [Fact]
    public void TheToolBoxHandsOutOwnedWeaponsOnceAndSellsTheRest()
    {
        Player player = Play.Start(beforeGameStarts: () => PlayerPrefs.SetInt("Coins", 14));
        // Each tap toggles the box: first open with the hammer at $ 10, then closed with its UI
        // gone.
        player.Do("tap ToolBox");
        Assert.True(Play.Get<Animator>("ToolBox").GetBool("Open"));
        Text hammerPrice = GameObject.Find("Btn_Hammer").transform.GetChild(0).GetComponent<Text>();
        Assert.Equal("$ 10", hammerPrice.text);
        player.Do("tap ToolBox");
        Assert.Null(GameObject.Find("UI_ToolBox"));

        // The knife is owned by default, so it is handed out free and the box closes; a second
        // click makes no second weapon and greys the button to red 0.5.
        player.Do("tap ToolBox");
        player.Do("click Btn_Knife");
        Assert.NotNull(GameObject.Find("PF_Knife(Clone)"));
        Assert.Null(GameObject.Find("UI_ToolBox"));
        player.Do("tap ToolBox");
        player.Do("click Btn_Knife");
        Assert.Single(UnityEngine.Object.FindObjectsOfType<SC_Weapon>());
        Assert.Equal(0.5f, Play.Get<Image>("Btn_Knife").color.r);
        // 14 - 10 = 4: the hammer is unlocked as Weapon2 and its price text is cleared.
        player.Do("click Btn_Hammer");
        Assert.Equal(4, Play.Coins);
        Assert.Equal(1, PlayerPrefs.GetInt("Weapon2"));
        Assert.Equal("", hammerPrice.text);
        // Mines cost 2 each and are never unlocked: 4 goes to 2 and then 0, and the third buy
        // fails with Nope and the offer, leaving two mine triggers and Weapon3 at 0.
        foreach (int coins in new[] { 2, 0, 0 })
        {
            player.Do("tap ToolBox");
            player.Do("click Btn_Mine");
            Assert.Equal(coins, Play.Coins);
        }
        Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<SC_Weapon_Trigger>().Length);
        Assert.Equal(0, PlayerPrefs.GetInt("Weapon3"));
        Assert.Equal("Sfx/inGame/Nope", AudioSource.played[^1]);
        Assert.True(Play.Get<Animator>("Torture_Msj").GetBool("Show"));

        // This tap closes the box left open by the failed mine; each tool then needs the box
        // reopened, since a click closes it.
        player.Do("tap ToolBox");
        PlayerPrefs.SetInt("Coins", 100);
        foreach (string tool in new[] { "Trap", "Laser", "Baseball", "EasterMine" })
        {
            player.Do("tap ToolBox");
            player.Do("click Btn_" + tool);
        }
        foreach (string tool in new[] { "PF_Hammer", "PF_Trap", "PF_Laser", "PF_Baseball", "PF_MineEaster" })
        {
            Assert.NotNull(GameObject.Find(tool + "(Clone)"));
        }
        // 100 - 15 - 25 - 5 - 3 = 52 for the trap, laser, baseball and Easter mine, and the hammer
        // from before is still out.
        Assert.Equal(100 - 15 - 25 - 5 - 3, Play.Coins);
    }
}
