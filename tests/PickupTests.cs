/*
 * Tests pickups. A weapon pickup is held and selected, the held weapon is dropped, and ammo is
 * added only for the weapon already selected. Health pickups spawn on a timer and refill health
 * over time. Crate items are shared among the unlocked crates. A parachute crate refills health
 * once, and flags are counted and then removed. Pickups are built by the Item helper or by hand,
 * activated with the scene and touched through Touch.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PickupTests : SceneTest
{
    /// <summary>
    /// Builds an active "Shotgun" object tagged Pickup for weapon slot 2 with the given ammo. Touch
    /// passes its BoxCollider to the receiver.
    /// </summary>
    static PickupItem Item(LevelScene s, int ammo)
    {
        GameObject go = s.Root("Shotgun", "Pickup");
        go.AddComponent<BoxCollider>();
        go.AddComponent<Rigidbody>();
        PickupItem item = go.AddComponent<PickupItem>();
        item.pickupType = PickupItem.Type.weapon;
        item.weaponIndex = 2;
        item.ammo = ammo;
        item.pickupSound = LevelScene.Clip("pick");
        go.SetActive(true);
        return item;
    }

    [Fact]
    public void PickedWeaponIsHeldAndSelectedTheHeldOneDroppedAndAmmoAddedToTheSelectedSlot()
    {
        LevelScene s = StartLevel(0);
        PickupItem first = Item(s, 10), second = Item(s, 5);
        PickupController picker = s.player.GetComponent<PickupController>();
        Touch(picker, first);
        Assert.True(Logged("Audio: Player plays pick"));
        // The picked item is hidden, not destroyed, so it can be dropped back into the level
        // later.
        Assert.False(first.gameObject.activeSelf);
        EngineLoop.Step();
        Assert.True(s.weapons.weapons[2].activeSelf && !s.weapons.weapons[0].activeSelf);
        Assert.Equal("You picked shotgun", s.ui.WeaponTextObj.GetComponent<Text>().text);
        // Picking up a new weapon does not add its 10 ammo. Only the second pickup of the weapon
        // already held adds its 5.
        Assert.Equal(0, s.weapons.ammo[2]);
        Touch(picker, second);
        Assert.Equal(5, s.weapons.ammo[2]);
        // The second pickup reactivates the first one at the player's position with velocity
        // Vector3.forward, and hides itself.
        Assert.True(first.gameObject.activeSelf && !second.gameObject.activeSelf);
        Assert.True(first.transform.position == s.player.transform.position);
        Assert.True(first.GetComponent<Rigidbody>().velocity == Vector3.forward);
        EngineLoop.Run(0.9f);
        // The dropped item stays Untagged until somewhere between 0.9 s and 1.1 s, then becomes a
        // Pickup again.
        Assert.Equal("Untagged", first.tag);
        EngineLoop.Run(0.2f);
        Assert.Equal("Pickup", first.tag);
        Assert.True(s.ui.WeaponTextObj.activeSelf);
        EngineLoop.Run(2);
        // The weapon message stays up for more than 1.1 s and is gone by 3.1 s.
        Assert.False(s.ui.WeaponTextObj.activeSelf);
        s.ui.ShowPickupUi(true);
        // Leaving the trigger hides the pick button that ShowPickupUi(true) showed.
        Touch(picker, first, "OnTriggerExit");
        Assert.False(s.ui.pickButton.activeSelf);
    }

    [Fact]
    public void PickupsAreIgnoredWhileReloading()
    {
        LevelScene s = StartLevel(0);
        PickupItem item = Item(s, 5);
        // Globals.isReloading is static. SceneTest resets it before each test.
        Globals.isReloading = true;
        Touch(s.player.GetComponent<PickupController>(), item);
        EngineLoop.Step();
        Assert.True(item.gameObject.activeSelf);
        Assert.True(s.weapons.weapons[0].activeSelf && !s.weapons.weapons[2].activeSelf);
    }

    [Fact]
    public void HealthPickupsComeEverySpawnRateFrom20SecondsUpTo10AndRefillHealthAt50ASecond()
    {
        LevelScene s = StartLevel(0);
        SpawnPickupsController spawner = s.Root("Pickups").AddComponent<SpawnPickupsController>();
        GameObject prefab = s.Prefab("Health");
        // The Respawn tag lets the test find the spawned clones with FindGameObjectWithTag.
        prefab.tag = "Respawn";
        prefab.AddComponent<AudioSource>();
        prefab.AddComponent<BoxCollider>();
        LevelScene.Child("Box", prefab).AddComponent<MeshRenderer>();
        HealthPickup health = prefab.AddComponent<HealthPickup>();
        health.particles = LevelScene.Child("Glow", prefab);
        health.particle2 = LevelScene.Child("Sparks", prefab);
        spawner.healthPickup = prefab;
        spawner.healthPoints = new[] { spawner.transform };
        spawner.spawnHealthRate = 1;
        s.Activate();
        // With spawnHealthRate 1, nothing exists at 19.8 s and the first pickup exists by 20.2 s.
        // Twelve seconds later there are exactly 10.
        EngineLoop.Run(19.8f);
        Assert.Null(GameObject.FindGameObjectWithTag("Respawn"));
        EngineLoop.Run(0.4f);
        HealthPickup picked = GameObject.FindGameObjectWithTag("Respawn").GetComponent<HealthPickup>();
        EngineLoop.Run(12);
        Assert.Equal(10, GameObject.FindGameObjectsWithTag("Respawn").Length);
        s.player.hitpoints = 40;
        Touch(picked, s.player);
        Assert.True(Logged("Audio: Health(Clone) plays"));
        // Once picked, the pickup disables its collider and renderer and turns off both particle
        // objects.
        Assert.False(picked.GetComponent<BoxCollider>().enabled || picked.GetComponentInChildren<MeshRenderer>().enabled);
        Assert.False(picked.particles.activeSelf || picked.particle2.activeSelf);
        EngineLoop.Run(1);
        // Starting from 40, one second at 50 per second gives 90, compared to one decimal place.
        // At 1.3 s health stops at 100.
        Assert.Equal(90, s.player.hitpoints, 1);
        EngineLoop.Run(0.3f);
        Assert.Equal(100, s.player.hitpoints);
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    [InlineData(4)]
    public void TwelveCrateItemsAreSplitAmongTheUnlockedCrates(int unlocked)
    {
        // Unlocking goes from the highest crate down. For unlocked = 2, Crate2 and Crate3 are set.
        for (int c = 4 - unlocked; c < 4; c++)
            PlayerPrefs.SetInt("Crate" + c + "Unlocked", 1);
        // A bare LevelScene is used instead of StartLevel, so the spawner is the only object added
        // before activation and the crate prefs already exist when it starts.
        LevelScene s = new LevelScene();
        SpawnPickupsController spawner = s.Root("Pickups").AddComponent<SpawnPickupsController>();
        spawner.spawnHealthRate = 10;
        spawner.openCrates = Enumerable.Range(0, 4).Select(c => new SpawnPickupsController.OpenCrates()).ToArray();
        // Each prefab name is the crate digit followed by the item digit. For example, "23" is
        // item 3 of crate 2. Each crate has five items.
        GameObject[][] crates = Enumerable.Range(0, 4).Select(c => Enumerable.Range(0, 5).Select(i =>
        {
            GameObject item = s.Prefab(c + "" + i);
            item.tag = "Pickup";
            return item;
        }).ToArray()).ToArray();
        spawner.crate0PickupItems = crates[0];
        spawner.crate1PickupItems = crates[1];
        spawner.crate2PickupItems = crates[2];
        spawner.crate3PickupItems = crates[3];
        spawner.spawnPoints = Enumerable.Range(0, 12).Select(i => LevelScene.Child("Point", spawner.gameObject).transform).ToArray();
        for (int i = 0; i < 12; i++)
            spawner.spawnPoints[i].position = new Vector3(i, 0, 0);
        s.Activate();
        EngineLoop.Step();
        GameObject[] items = GameObject.FindGameObjectsWithTag("Pickup");
        Assert.Equal(12, items.Length);
        // Each item's crate must be 4 - unlocked + itemIndex % unlocked. For unlocked = 2, item 3
        // comes from crate 2 + 1 = 3 and item 4 from crate 2 + 0 = 2.
        Assert.All(items, item => Assert.Equal(4 - unlocked + (item.name[1] - '0') % unlocked, item.name[0] - '0'));
        // Twelve distinct x values mean each spawn point got exactly one item.
        Assert.Equal(12, items.Select(item => item.transform.position.x).Distinct().Count());
    }

    [Fact]
    public void ParachuteCrateOpensOnTheGroundAndRefillsHealthWhenCollected()
    {
        LevelScene s = StartLevel(0);
        GameObject go = s.Root("Parachute");
        go.AddComponent<BoxCollider>();
        go.AddComponent<MeshRenderer>();
        go.AddComponent<AudioSource>();
        healthParachute crate = go.AddComponent<healthParachute>();
        crate.parachute = LevelScene.Child("Chute", go);
        crate.parachute.AddComponent<Tween_Scale>().enabled = false;
        crate.particles = LevelScene.Child("Dust", go, false);
        crate.collectParticles = LevelScene.Child("Sparkle", go, false);
        s.Activate();
        EngineLoop.Step();
        // A collision with an object tagged Ground starts the chute's tween and shows the dust.
        go.SendMessage("OnCollisionEnter", new Collision(new GameObject("Ground") { tag = "Ground" }));
        Assert.True(crate.parachute.GetComponent<Tween_Scale>().enabled && crate.particles.activeSelf);
        s.player.hitpoints = 30;
        // Collecting takes health from 30 to 100, shows the sparkle, hides the chute, collider and
        // renderer, and shows the refill text.
        crate.CollectHealth();
        Assert.Equal(100, s.player.hitpoints);
        Assert.True(crate.collectParticles.activeSelf && !crate.parachute.activeSelf);
        Assert.False(go.GetComponent<BoxCollider>().enabled || go.GetComponent<MeshRenderer>().enabled);
        Assert.True(s.ui.healthRefilledText.activeSelf);
        EngineLoop.Run(3.1f);
        s.player.hitpoints = 60;
        crate.CollectHealth();
        // After 3.1 s the text has hidden itself, and a second collect leaves health at 60.
        Assert.False(s.ui.healthRefilledText.activeSelf || s.player.hitpoints != 60);
    }

    [Fact]
    public void FlagTouchedByThePlayerCountsAndGoesWhileAnUntouchedOneGoesAfterDestroyTime()
    {
        LevelScene s = StartLevel(0);
        FlagCollecter[] flags = new FlagCollecter[2];
        for (int i = 0; i < 2; i++)
        {
            GameObject go = s.Root("Flag" + i);
            go.AddComponent<AudioSource>();
            flags[i] = go.AddComponent<FlagCollecter>();
            flags[i].destroyTime = 5;
            flags[i].sound = LevelScene.Clip("flag");
        }
        s.Activate();
        EngineLoop.Step();
        // The flag counter starts at "0" and goes up by one for each touched flag.
        Assert.Equal("0", s.ui.flagsText.text);
        Touch(flags[0], s.player);
        Assert.True(Logged("Audio: Flag0 plays flag"));
        Assert.Equal("1", s.ui.flagsText.text);
        EngineLoop.Run(0.5f);
        Assert.True(flags[0]);
        EngineLoop.Run(0.2f);
        // A touched flag is still there at 0.5 s and gone by 0.7 s.
        Assert.False(flags[0]);
        EngineLoop.Run(4.2f);
        Assert.True(flags[1]);
        EngineLoop.Run(0.2f);
        // An untouched flag lasts until its 5-second destroyTime: present at 4.9 s, gone by 5.1 s.
        Assert.False(flags[1]);
    }
}
