/*
 * Lays enemy soldiers in a level and checks their patrol, alert and death through the engine loop.
 * LayEnemyAI builds each enemy from children under one root, and the tests activate the scene and
 * run the loop either for a fixed time or until a condition holds within a time limit.
 */
using UnityEngine;
using Xunit;

public class EnemyAITests : SceneTest
{
    /// <summary>An EnemyAI with its detector, a body and a head HitPoint, a muzzle, a gun and a ragdoll.</summary>
    internal static EnemyAI LayEnemyAI(LevelScene s, string name, Vector3 at)
    {
        GameObject go = s.Root(name);
        go.transform.position = at;
        go.AddComponent<Animator>();
        EnemyAI ai = go.AddComponent<EnemyAI>();
        ai.removeBody = true;
        ai.destroyTime = 2;
        ai.Waypoints = new[] { LevelScene.Child("Waypoint", go).transform, LevelScene.Child("Waypoint", go).transform };
        // Both waypoints start at the root; moving the second 2 units forward gives a 2-unit
        // patrol line.
        ai.Waypoints[1].localPosition = new Vector3(0, 0, 2);
        ai.Detector = LevelScene.Child("Detector", go, true, "NPC");
        ai.Detector.AddComponent<SphereCollider>();
        ai.Detector.AddComponent<Rigidbody>();
        ai.Detector.AddComponent<HitPoint>();
        LevelScene.Child("Body", go).AddComponent<SphereCollider>().gameObject.AddComponent<HitPoint>();
        GameObject head = LevelScene.Child("Head", go, true, "Head");
        head.transform.localPosition = new Vector3(0, 1.6f, 0);
        head.AddComponent<SphereCollider>().radius = 0.25f;
        head.AddComponent<HitPoint>().Damage = 60;
        ai.Muzzle = LevelScene.Child("Muzzle", go);
        ai.GunObject = LevelScene.Child("Gun", go);
        ai.FireSound = LevelScene.Clip("fire");
        ai.DeadSound = LevelScene.Clip("dead");
        ai.hitSounds = ai.AlertAnnouncings = new[] { LevelScene.Clip("shout") };
        ai.deadReplacement = s.Prefab("Ragdoll");
        // Disabled on the prefab; the death test finds its clone enabled, so the ragdoll's removal
        // starts only after the clone is made.
        ai.deadReplacement.AddComponent<RemoveBody>().enabled = false;
        return ai;
    }

    [Fact]
    public void EnemyAIPatrolsUntilItsDetectorMeetsThePlayerThenAlertsOthersAndFires()
    {
        LevelScene s = StartLevel(0);
        EnemyAI a = LayEnemyAI(s, "A", new Vector3(3, 0, 0)), b = LayEnemyAI(s, "B", new Vector3(-3, 0, 0));
        a.StayTime = 1;
        s.Activate();
        EngineLoop.Run(0.4f);
        Assert.True(a.transform.position == a.CurrentWaypoints[0]);
        Assert.True(EngineLoop.RunUntil(() => Vector3.Distance(a.transform.position, a.CurrentWaypoints[1]) <= 0.2f, 3));
        EngineLoop.Run(0.9f);
        // With StayTime 1, after 0.9 more seconds the enemy must still be within 0.2 of the second
        // waypoint.
        Assert.True(Vector3.Distance(a.transform.position, a.CurrentWaypoints[1]) <= 0.2f);
        Assert.True(EngineLoop.RunUntil(() => Vector3.Distance(a.transform.position, a.CurrentWaypoints[0]) <= 0.2f, 3));
        Assert.False(a.Alerted || Logged("Audio: A plays fire"));
        Touch(a.Detector.GetComponent<HitPoint>(), s.player);
        Assert.True(a.Alerted);
        // Touching A's detector with B's alerts B, so alerts spread from one enemy to another, not
        // only from the player.
        Touch(a.Detector.GetComponent<HitPoint>(), b.Detector.GetComponent<HitPoint>());
        Assert.True(b.Alerted);
        EngineLoop.Run(0.5f);
        Assert.True(Logged("Audio: A plays fire"));
    }

    [Fact]
    public void EnemyAIDiesIntoARagdollThatIsRemovedWithItsDroppedGun()
    {
        LevelScene s = StartLevel(0);
        EnemyAI ai = LayEnemyAI(s, "Soldier", new Vector3(0, 0, 10));
        ai.canDetectPlayer = false;
        s.Activate();
        Assert.True(EngineLoop.RunUntil(() => !ai, 2));
        Assert.True(Logged("Audio: Soldier plays dead"));
        RemoveBody body = Object.FindObjectOfType<RemoveBody>();
        Assert.True(body.enabled && body.name == "Ragdoll(Clone)");
        GameObject gun = ai.GunObject;
        Assert.True(gun.transform.parent == null && gun.GetComponent<Rigidbody>());
        // 2.1 seconds is just past destroyTime of 2, after which both the ragdoll and the gun it
        // dropped must be gone.
        EngineLoop.Run(2.1f);
        Assert.False(body || gun);
    }
}
