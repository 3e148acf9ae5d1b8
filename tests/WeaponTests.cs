// Melee weapons, the laser gun, mines and traps, cure bands, ammo.
using System.Linq;
using UnityEngine;
using Xunit;

public class WeaponTests
{
    /// <summary>
    /// World point that the knife, trap and easter-mine tests aim at through Play.Over; these tests
    /// expect the creature's arm to lie there.
    /// </summary>
    static readonly Vector3 ArmOnTable = new Vector3(0.4f, 0, 0);

    [Fact]
    public void AHeldKnifeHurtsACreatureUntilItsArmBreaksOff()
    {
        Player player = Play.Start();
        Play.Spawn("Creatures/PF_Homunculo");
        GameObject knife = Play.Spawn("Tools/PF_Knife");
        player.Do("wait 0.1");
        var arm = GameObject.Find("Arm").GetComponent<SC_HomunPart>();
        player.Do("down PF_Knife(Clone)");
        player.Do("second");
        Assert.True(knife.GetComponent<Animator>().GetBool("Use"));
        Assert.Matches("^Sfx/Knife/Hit[12]$", AudioSource.played.Last());
        // Each pass moves the held knife onto the arm and then away, so every return can count as
        // a new hit; the loop stops once the arm loses its ConfigurableJoint, or after 100 passes
        // so that a joint that never breaks cannot hang the test.
        for (int i = 0; arm.GetComponent<ConfigurableJoint>() != null && i < 100; i++)
        {
            player.Do("move " + Play.Over(ArmOnTable));
            player.Do("wait 0.2");
            player.Do("move " + Play.Over(new Vector3(1.5f, 0, -1.6f)));
            player.Do("wait 0.2");
        }
        // From 100 health, five hits of 22 leave 100 - 110 = -10, so the joint is expected to
        // break on exactly the fifth hit.
        Assert.Equal(100 - 5 * 22, arm.health);
        Assert.Null(arm.GetComponent<ConfigurableJoint>());
        Assert.NotNull(GameObject.Find("PF_Blood(Clone)"));
        Assert.Contains(AudioSource.played, s => s.StartsWith("Sfx/Blood/Flesh"));
        Assert.Contains(AudioSource.played, s => s.StartsWith("Sfx/Homun/Pain"));

        // Let go, then a hard landing on the creature: the drop sound, and no harm
        player.Do("up");
        // Health is recorded before the landing so that the check after it shows the drop did no
        // damage.
        int health = arm.health;
        // A downward speed of 3 and a jump to the arm's position stand in for the knife falling
        // hard onto the creature.
        knife.GetComponent<Rigidbody>().velocity = new Vector3(0, -3, 0);
        knife.transform.position = arm.transform.position;
        player.Do("wait 0.1");
        // Only the last three sounds are searched, so that an earlier drop sound cannot satisfy
        // the check.
        Assert.Contains(AudioSource.played.TakeLast(3), s => s.StartsWith("Sfx/Knife/Drop"));
        Assert.Equal(health, arm.health);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void TheLaserGunFollowsTheViewAndFiresOnTheSecondFinger()
    {
        Player player = Play.Start();
        GameObject gun = Play.Spawn("Tools/PF_Laser");
        player.Do("wait 0.1");
        player.Do("down PF_Laser(Clone)");
        player.Do("wait 0.3");
        Assert.Equal(Camera.main.transform, gun.transform.parent);
        // Compares to two decimal places, so a z of about 2.5 passes.
        Assert.Equal(2.5f, gun.transform.localPosition.z, 2);
        // Child 0's line ends at (-0.06, 4, 0) while the gun is held; after release, the check
        // further on expects it to collapse to zero.
        Assert.Equal(new Vector3(-0.06f, 4, 0), gun.transform.GetChild(0).GetComponent<LineRenderer>().GetPosition(1));
        player.Do("second");
        Assert.Equal("Sfx/LaserGun", AudioSource.played.Last());
        Assert.True(gun.transform.GetChild(1).GetComponent<LineRenderer>().enabled);
        // Either hit height is accepted, so the test does not depend on which surface the shot
        // reaches.
        Assert.Contains(GameObject.Find("LaserHit(Clone)").transform.position.y, new[] { 0f, -2.5f });
        // One tenth of a second later, the beam line on child 1 must be hidden again, so a shot
        // shows only briefly.
        player.Do("wait 0.1");
        Assert.False(gun.transform.GetChild(1).GetComponent<LineRenderer>().enabled);
        player.Do("up");
        Assert.Null(gun.transform.parent);
        // On release, the gun is unparented from the camera and left at the current touch
        // position.
        Assert.Equal(Play.Get<SC_TouchInput>("MainControl").touchPosition, gun.transform.position);
        Assert.Equal(Vector3.zero, gun.transform.GetChild(0).GetComponent<LineRenderer>().GetPosition(1));

        // A second finger while the first hits nothing (above the horizon) uses nothing
        player.Do("down 640 1000");
        // The sound count is taken before the second finger so that an unchanged count proves
        // nothing fired.
        int played = AudioSource.played.Count;
        player.Do("second");
        Assert.Equal(played, AudioSource.played.Count);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void RechargeGivesBackTheAmmoOfTheStart()
    {
        Play.Start(pressPlay: false);
        var ammo = Play.Spawn("Tools/PF_Laser").GetComponent<AmmoHolder>();
        // One frame with play not pressed runs the holder's setup before ammo drops to 3; Recharge
        // is then expected to restore 10.
        Engine.Frame();
        ammo.ammo = 3;
        ammo.Recharge();
        Assert.Equal(10, ammo.ammo);
    }

    [Fact]
    public void AMineMetByACreatureExplodesHurtsPushesAndSetsOffTheNext()
    {
        Player player = Play.Start();
        Play.Spawn("Creatures/PF_Homunculo");
        GameObject mine = Play.Spawn("Tools/PF_Mine"), next = Play.Spawn("Tools/PF_Mine");
        // The second mine sits 0.6 along z from where the first one is moved, close enough to be
        // set off in a chain.
        next.transform.position = new Vector3(0.65f, 0.35f, 0.6f);
        var far = new GameObject("Far", typeof(BoxCollider), typeof(Rigidbody));
        // At z 9.5 this body is meant to be out of the blast's reach, so its velocity must stay
        // zero.
        far.transform.position = new Vector3(0.65f, 0.35f, 9.5f);
        player.Do("wait 0.1");
        mine.transform.position = new Vector3(0.65f, 0.35f, 0);
        player.Do("wait 0.02");
        Assert.Equal("Pain", mine.tag);
        Assert.False(((Behaviour)mine.GetComponent("Halo")).enabled);
        Assert.False(mine.GetComponent<MeshRenderer>().enabled);
        Assert.Contains("Sfx/Explo", AudioSource.played);
        player.Do("wait 0.05");
        Assert.Equal("Pain", next.tag);
        // Two ExplosionPhysicsForce objects are expected, one for each mine that went off.
        Assert.Equal(2, Object.FindObjectsOfType<UnityStandardAssets.Effects.ExplosionPhysicsForce>().Length);
        var body = GameObject.Find("Body");
        // Health falls from 100 in steps of 35; the range allows one to eight hits, since 100 - 35
        // = 65 and 100 - 8 * 35 = -180.
        Assert.InRange(body.GetComponent<SC_HomunPart>().health, -180, 65);
        Assert.Equal(0, (100 - body.GetComponent<SC_HomunPart>().health) % 35);
        Assert.NotEqual(Vector3.zero, body.GetComponent<Rigidbody>().velocity);
        Assert.Equal(Vector3.zero, far.GetComponent<Rigidbody>().velocity);
        player.Do("wait 2");
        // After two seconds, no mine clone may remain.
        Assert.Null(GameObject.Find("PF_Mine(Clone)"));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void TheTrapSnapsAndResetsAndTheEasterMineWaitsForItsDrop()
    {
        Player player = Play.Start();
        Play.Spawn("Creatures/PF_Homunculo");
        GameObject trap = Play.Spawn("Tools/PF_Trap"), easter = Play.Spawn("Tools/PF_MineEaster");
        player.Do("wait 0.1");
        player.Drag("PF_Trap(Clone)", Play.Over(ArmOnTable));
        var snap = trap.GetComponent<SC_Weapon_Trigger>();
        Assert.True(snap.inUse && trap.GetComponent<Animator>().GetBool("Use"));
        player.Do("wait 0.8");
        // After 0.8 seconds the trap has reset: it is no longer in use and its Animator is
        // disabled.
        Assert.False(snap.inUse || trap.GetComponent<Animator>().enabled);

        player.Drag("PF_MineEaster(Clone)", Play.Over(ArmOnTable));
        // Dragging the easter mine onto the arm does not arm it; it stays tagged "Object".
        Assert.Equal("Object", easter.tag);
        player.Do("down PF_MineEaster(Clone)");
        // The easter mine is lifted away and brought back onto the arm, and only this second drop
        // is expected to turn it to "Pain" and remove its children.
        player.Do("move " + Play.Over(new Vector3(2, 0, -1.6f)));
        player.Do("wait 0.3");
        player.Do("move " + Play.Over(ArmOnTable));
        player.Do("wait 0.3");
        Assert.Equal("Pain", easter.tag);
        Assert.Equal(0, easter.transform.childCount);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void TheCurePackGivesABandInHandThatIsDroppedOnLift()
    {
        Player player = Play.Start();
        var pack = Play.Get<Rigidbody>("CurePack");
        player.Do("down CurePack");
        // Pressing the pack must throw it upward at between 0.9 and 1.5.
        Assert.InRange(pack.velocity.y, 0.9f, 1.5f);
        Transform band = GameObject.Find("PF_CureBand(Clone)").transform.GetChild(0);
        player.Do("move " + Play.Over(new Vector3(1, 0, -1)));
        player.Do("wait 0.3");
        // While held, the band follows the pointer at height 0.4, with a tolerance of 0.01.
        Assert.True(Vector3.Distance(band.position, new Vector3(1, 0.4f, -1)) < 0.01f);
        player.Do("up");
        Assert.True(band.GetComponent<SC_Object>().used);
        Assert.False(band.GetComponent<Rigidbody>().isKinematic);
        // The dropped band must still exist at 4.9 seconds and be gone by 5.1.
        player.Do("wait 4.9");
        Assert.NotNull(GameObject.Find("PF_CureBand(Clone)"));
        player.Do("wait 0.2");
        Assert.Null(GameObject.Find("PF_CureBand(Clone)"));
    }
}
