using System.Reflection;
using Firebase.Analytics;
using OnePF;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test starts from an empty scene, empty PlayerPrefs, time scale 1, the game's statics at
/// their start values and the service stand-ins emptied.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        EngineLoop.Echo = false;
        EngineLoop.Reset("Scene_01");
        UnityEngine.Random.InitState(7);
        Globals.currentLevelNumber = 1;
        Globals.currentMission = 1;
        Globals.isReloading = false;
        Globals.selectedWeapon = 0;
        FirebaseAnalytics.LoggedEvents.Clear();
        OpenIAB.StorePays = false;
        OpenIAB.StorePrices.Clear();
        GoogleMobileAds.Api.RewardBasedVideoAd.Instance.PlayerCloses = false;
    }

    /// <summary>Lays and activates a level scene, then runs its first frames.</summary>
    protected static LevelScene StartLevel(int enemies = 2)
    {
        LevelScene scene = LevelScene.Lay(enemies);
        scene.Activate();
        EngineLoop.Run(0.1f);
        return scene;
    }

    /// <summary>Sets a field the scene sets, private ones ([SerializeField]) included.</summary>
    protected static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

    /// <summary>Delivers a trigger or collision message, as the physics engine would.</summary>
    protected static void Touch(Component receiver, Component other, string message = "OnTriggerEnter") =>
        receiver.gameObject.SendMessage(message, other.GetComponent<Collider>());

    protected static bool Logged(string text) => EngineLoop.Log.Exists(line => line.Contains(text));

    protected static bool Event(string name) => FirebaseAnalytics.LoggedEvents.Contains(name);
}
