// Pop-ups and links, more coins for an ad, unlock all, analytics.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Names of the six pop-ups whose Animator has Show set; a pop-up that is not found gives null
    /// through ?., and null == true is false, so it is left out instead of throwing.
    /// </summary>
    static string[] Shown() => new[] { "FB_Msj", "TW_Msj", "Homun_Shop", "Gift_Msj", "NOOB_Help", "Torture_Msj" }
        .Where(p => GameObject.Find(p)?.GetComponent<Animator>().GetBool("Show") == true).ToArray();

    [Fact]
    public void PopUpsShowOneAtATimeAndLinksOpen()
    {
        Player player = Play.Start();
        // Each button must leave exactly its own pop-up shown, so opening one closes the one
        // before; Gift_Msj is left to its cube further down.
        foreach (var (button, popUp) in new[] { ("Btn_FB", "FB_Msj"), ("Btn_TW", "TW_Msj"), ("Btn_Shop", "Homun_Shop"), ("Btn_Help", "NOOB_Help"), ("Btn_Coins", "Torture_Msj") })
        {
            player.Do("click " + button);
            Assert.Equal(new[] { popUp }, Shown());
        }
        // The last pop-up open is Torture_Msj, so the shop is opened again to check that its close
        // button leaves nothing shown.
        player.Do("click Btn_Shop");
        player.Do("click Btn_CloseShop");
        Assert.Empty(Shown());
        foreach (string link in new[] { "Btn_GoFacebook", "Btn_GoTwitter", "Btn_MoreGames" }) player.Do("click " + link);
        // Each of the three link buttons must record a different URL.
        Assert.Equal(3, Application.openedURLs.Distinct().Count());
        player.Do("click Btn_Exit");
        Assert.True(Application.quitRequested);

        // A world cube is pushed, cries and opens its pop-up; the close mark on a canvas closes it
        player.Do("tap Cube_FB");
        // The push is a z velocity of -40; the shop cube, tapped next, stays at 0 yet still opens
        // its pop-up.
        Assert.Equal(-40, Play.Get<Rigidbody>("Cube_FB").velocity.z);
        Assert.StartsWith("Sfx/Homun/Pain", AudioSource.played.Last());
        Assert.Equal(new[] { "FB_Msj" }, Shown());
        player.Do("tap Cube_Shop");
        Assert.Equal(0, Play.Get<Rigidbody>("Cube_Shop").velocity.z);
        Assert.Equal(new[] { "Homun_Shop" }, Shown());
        player.Do("tap Close_Homun_Shop");
        Assert.Empty(Shown());

        // The gift: its cube opens pop-up 4, the gift pays 10 coins once and goes
        player.Do("tap Cube_Gift");
        Assert.Equal(new[] { "Gift_Msj" }, Shown());
        // Besides the pop-up, the gift cube's Animator gets Touch set.
        Assert.True(Play.Get<Animator>("Cube_Gift").GetBool("Touch"));
        player.Do("tap Close_Gift_Msj");
        Assert.Empty(Shown());
        // From 0 coins the gift pays 10, stores Gift_CC as 1 and removes both the cube and the
        // button, so it cannot be taken twice.
        player.Do("click Btn_GetGift");
        Assert.Equal(10, Play.Coins);
        Assert.Equal(1, PlayerPrefs.GetInt("Gift_CC"));
        Assert.Null(GameObject.Find("Cube_Gift"));
        Assert.Null(GameObject.Find("Btn_GetGift"));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void AFinishedRewardedAdPaysTenCoinsAndRestartsTheTimer()
    {
        Player player = Play.Start();
        var button = Play.Get<Button>("Btn_WatchAd");
        Assert.True(button.interactable);
        // Advertisement.result picks what the next ad returns; a skipped and a failed ad each pay
        // nothing and keep the button usable.
        Advertisement.result = ShowResult.Skipped;
        player.Do("click Btn_WatchAd");
        Advertisement.result = ShowResult.Failed;
        player.Do("click Btn_WatchAd");
        Assert.Equal(0, Play.Coins);
        Assert.True(button.interactable);

        Advertisement.result = ShowResult.Finished;
        // Btn_Coins opens Torture_Msj first, so the finished ad is also checked to close it; all
        // three clicks reached the ad, giving three rewarded entries.
        player.Do("click Btn_Coins");
        player.Do("click Btn_WatchAd");
        Assert.Equal(new[] { "rewarded", "rewarded", "rewarded" }, Advertisement.shown);
        Assert.Equal(10, Play.Coins);
        Assert.Empty(Shown());
        Assert.Equal("Sfx/Coins/MoreCoins", AudioSource.played.Last());
        // After a reward the button is off, and a click then pays nothing.
        Assert.False(button.interactable);
        player.Do("click Btn_WatchAd");
        Assert.Equal(10, Play.Coins);

        // sysString holds the reward time as DateTime.ToBinary text; setting it some minutes back
        // and waiting a frame shows the button comes back only past five minutes: 4.99 stays off,
        // while 5.01 and 64 turn it on.
        foreach (var (minutes, on) in new[] { (4.99, false), (5.01, true), (64.0, true) })
        {
            PlayerPrefs.SetString("sysString", DateTime.UtcNow.AddMinutes(-minutes).ToBinary().ToString());
            player.Do("wait 0.02");
            Assert.Equal(on, button.interactable);
        }
    }

    [Fact]
    public void UnlockAllUnlocksOnlyWhenPaidAndIsAppliedAgainOnStart()
    {
        Player player = Play.Start();
        player.Do("click Btn_Shop");
        player.Do("click Btn_UnlockAll");
        // Unpaid, the Store refuses the purchase, so none of the five keys changes and the button
        // stays usable.
        foreach (string key in new[] { "AddFree", "Weapon2", "Weapon5", "Homun2", "Homun3" }) Assert.Equal(0, PlayerPrefs.GetInt(key));
        Assert.True(Play.Get<Button>("Btn_UnlockAll").interactable);

        Store.SetPaid("UnlockAll");
        player.Do("click Btn_UnlockAll");
        // Once paid, all five keys become 1, the button turns off and both eggs show the owned
        // price of 5.
        foreach (string key in new[] { "AddFree", "Weapon2", "Weapon5", "Homun2", "Homun3" }) Assert.Equal(1, PlayerPrefs.GetInt(key));
        Assert.False(Play.Get<Button>("Btn_UnlockAll").interactable);
        foreach (string item in new[] { "Btn_Homun2", "Btn_Homun3" })
        {
            Assert.Equal("$ 5", GameObject.Find(item).transform.GetChild(0).GetComponent<Text>().text);
        }

        // A new start with only AddFree set and Play not pressed: Homun2 is still 0 at first and
        // set to 1 within a second, so the unlock is applied again from AddFree.
        player = Play.Start(pressPlay: false, beforeGameStarts: () => PlayerPrefs.SetInt("AddFree", 1));
        Assert.Equal(0, PlayerPrefs.GetInt("Homun2"));
        player.Do("wait 1");
        Assert.Equal(1, PlayerPrefs.GetInt("Homun2"));
        Assert.False(Play.Get<Button>("Btn_UnlockAll").interactable);
    }

    [Fact]
    public void AnalyticsSendsGameOverWithTheCoins()
    {
        Play.Start(beforeGameStarts: () => PlayerPrefs.SetInt("Coins", 12));
        // Starting the game sends exactly one event, gameOver, carrying the 12 stored coins.
        var (name, data) = Assert.Single(UnityEngine.Analytics.Analytics.events);
        Assert.Equal("gameOver", name);
        Assert.Equal(12, data["coins"]);
    }
}
