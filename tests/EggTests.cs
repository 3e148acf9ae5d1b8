// Pumpkin and Easter eggs, the ad after every third creature, creature looks.
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class EggTests
{
    [Theory]
    [InlineData("Btn_Homun88", "Pumpkin_BowlEgg(Clone)", "Pumpkin_Egg(Clone)", "PF_Pumpkin(Clone)")]
    [InlineData("Btn_Homun999", "Easter_BowlEgg(Clone)", "EASTER_Egg(Clone)", "PF_SharkEaster(Clone)")]
    public void SpecialEggsHatchTheirOwnCreatureAndBreakToTheYolk(string button, string bowlEgg, string egg, string creature)
    {
        // Forty coins cover both clicks on the special button: together they take 20 + 8, so 12
        // are expected to be left.
        Player player = Play.Start(beforeGameStarts: () => PlayerPrefs.SetInt("Coins", 40));
        player.Do("click Btn_Shop");
        player.Do("click " + button);
        player.Do("click " + button);
        Assert.Equal(40 - 20 - 8, Play.Coins);
        player.Hatch(bowlEgg);
        Assert.NotNull(GameObject.Find(creature));
        // Hatching pays 3 coins, so the 12 left after the shop become 15, and the lesson count
        // starts over at 1.
        Assert.Equal(12 + 3, Play.Coins);
        Assert.Equal(1, Play.Get<SC_MainControl>("MainControl").lessonNumber);

        // The same bowl egg is dropped a second time, and Find must see the special egg rather
        // than the plain PF_Egg on the workplace.
        player.Do("wait 3");
        player.Drag(bowlEgg, "PF_WorkPlace");
        Assert.NotNull(GameObject.Find(egg));
        player.Do("wait 2");
        player.Drag("Tool", "PF_WorkPlace");
        // Five hits, two more than Hatch gives, break the egg to the yolk instead; that pays
        // nothing, so the coins stay at 15 and the lesson stays at 1.
        for (int i = 0; i < 5; i++) player.Do("tap Tool");
        player.Do("wait 0.1");
        Assert.NotNull(GameObject.Find("PF_Yema(Clone)"));
        Assert.Equal(1, Play.Get<SC_MainControl>("MainControl").lessonNumber);
        Assert.Equal(15, Play.Coins);
        Assert.Empty(Engine.errors);
    }

    /// <summary>
    /// Three creatures are hatched; with AddFree 0 one ad follows, with AddFree 1 none.
    /// </summary>
    [Theory]
    [InlineData(0, 1)]
    [InlineData(1, 0)]
    public void EveryThirdCreatureBringsAnAdUnlessAddFreeIsOwned(int addFree, int ads)
    {
        Player player = Play.Start(beforeGameStarts: () =>
        {
            PlayerPrefs.SetInt("Coins", 5);
            PlayerPrefs.SetInt("AddFree", addFree);
        });
        player.Do("click Btn_Shop");
        player.Do("click Btn_Homun1");
        // The third egg is the one bought with the 5 coins; the empty check before each hatch
        // shows that no ad came after the first or second creature.
        foreach (string egg in new[] { "BowlEgg1", "BowlEgg2", "PF_BowlEgg(Clone)" })
        {
            Assert.Empty(Advertisement.shown);
            player.Hatch(egg);
            player.Do("wait 1");
        }
        Assert.Equal(ads, Advertisement.shown.Count);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void ACreatureGetsRandomLooks()
    {
        Play.Start();
        GameObject creature = Play.Spawn("Creatures/PF_Rat");
        // One frame runs before the looks are read.
        Engine.Frame();
        var mesh = creature.transform.GetChild(0).GetComponent<SkinnedMeshRenderer>();
        // The material must be one of Mat_1 to Mat_5 under Rat, and at least one of the first two
        // blend shapes must carry weight.
        Assert.Matches("^Rat/Mat_[1-5]$", mesh.material.name);
        Assert.NotEqual(0, mesh.GetBlendShapeWeight(0) + mesh.GetBlendShapeWeight(1));
        Transform arm = GameObject.Find("Arm").transform;
        // The lower bound 1.0001 rules out an unscaled arm: its z grows above 1 up to 2, and its
        // first child's up to 1.5, while x and the body's scale stay at one.
        Assert.InRange(arm.localScale.z, 1.0001f, 2);
        Assert.InRange(arm.GetChild(0).localScale.z, 1.0001f, 1.5f);
        Assert.Equal(1, arm.localScale.x);
        Assert.Equal(Vector3.one, GameObject.Find("Body").transform.localScale);
    }
}
