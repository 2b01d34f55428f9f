/*
 * Tests small gameplay behaviours in a laid level: a jump pad, a portal and a fall zone, screen
 * fades, HUD text effects and a scale tween, and muzzle trails, homing movement, reparenting,
 * off-mesh link data and enemy target choice. Each test adds objects to a LevelScene and fills in
 * their public fields. It then activates the scene and moves time forward with EngineLoop. Trigger
 * messages are delivered through Touch. Assertions read positions, active flags, log lines and
 * component state at chosen moments.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MoverTests : SceneTest
{
    [Fact]
    public void JumpPadCarriesThePlayerThePortalMovesItAndAFallHidesTheHud()
    {
        // Zero enemies, so only the objects added here act on the player.
        LevelScene s = StartLevel(0);
        GameObject pad = s.Root("Pad");
        pad.AddComponent<AudioSource>();
        JumpSpot jump = pad.AddComponent<JumpSpot>();
        jump.FpsPlayer = s.player;
        jump.jumpInterval = 1;
        jump.jumpHeight = 4;
        jump.xForce = 2;
        jump.zForce = 6;
        jump.jumpSounds = new[] { LevelScene.Clip("boing") };
        TeleportPortal portal = s.Root("Portal").AddComponent<TeleportPortal>();
        portal.outPos = LevelScene.Child("Out", portal.gameObject).transform;
        portal.outPos.position = new Vector3(50, 0, 50);
        portal.outPos.rotation = Quaternion.Euler(0, 90, 0);
        GameObject hole = s.Root("Hole");
        hole.AddComponent<AudioSource>().clip = LevelScene.Clip("scream");
        PlayerFall fall = hole.AddComponent<PlayerFall>();
        fall.player = s.weapons;
        fall.hud = s.ui.HUD;
        // Every field is set before Activate, so each component has its wiring when it starts.
        s.Activate();
        EngineLoop.Step();
        Touch(jump, s.player);
        Assert.True(Logged("Audio: Pad plays boing"));
        // Input stays off while the jump runs and comes back once the interval has passed.
        Assert.False(s.player.respondstoInput);
        EngineLoop.Run(0.5f);
        // Halfway through the 1-second jumpInterval, the player sits at half of (xForce 2,
        // jumpHeight 4, zForce 6), which is (1, 2, 3). After the full interval it is at (2, 4, 6).
        Assert.True(s.player.transform.position == new Vector3(1, 2, 3));
        EngineLoop.Run(0.6f);
        Assert.True(s.player.transform.position == new Vector3(2, 4, 6));
        Assert.True(s.player.respondstoInput);
        Touch(portal, s.player);
        Assert.True(s.player.transform.position == new Vector3(50, 0, 50));
        // The out point's Euler(0, 90, 0) rotation turns the gun's forward from +z to +x.
        Assert.True(s.gun.transform.forward == new Vector3(1, 0, 0));
        Touch(fall, s.player);
        Assert.True(Logged("Audio: Hole plays scream"));
        Assert.False(s.ui.HUD.activeSelf);
        // The weapons are expected to be off only after one more frame, so the frame is stepped
        // before the check.
        EngineLoop.Step();
        Assert.DoesNotContain(s.weapons.weapons, w => w.activeSelf);
    }

    [Fact]
    public void FadesHudTextAndTweenRunTheirCourse()
    {
        LevelScene s = StartLevel(0);
        Image fade = s.ui.fadeImg.GetComponent<Image>();
        s.ui.fadeImg.GetComponent<FadeInController>().enabled = true;
        EngineLoop.Run(0.4f);
        // After 0.4 s of fading in, alpha is between 0.5 and 0.7. By 0.8 s it is exactly 1 and the
        // controller has disabled itself.
        Assert.InRange(fade.color.a, 0.5f, 0.7f);
        EngineLoop.Run(0.4f);
        Assert.Equal(1, fade.color.a);
        Assert.False(s.ui.fadeImg.GetComponent<FadeInController>().enabled);
        // Re-enabling the controller puts alpha back in the 0.5 to 0.7 range after 0.4 s, so the
        // fade starts over rather than holding at 1.
        s.ui.fadeImg.GetComponent<FadeInController>().enabled = true;
        EngineLoop.Run(0.4f);
        Assert.InRange(fade.color.a, 0.5f, 0.7f);
        EngineLoop.Run(0.4f);
        // The fade-out takes alpha from 1 to 0 within 0.8 s and then disables its own controller.
        s.ui.fadeImg.GetComponent<FadeOutController>().enabled = true;
        EngineLoop.Run(0.8f);
        Assert.Equal(0, fade.color.a);
        Assert.False(s.ui.fadeImg.GetComponent<FadeOutController>().enabled);

        // The label starts inactive, so the effect and its sound begin only when it is switched on
        // below.
        Text text = LevelScene.Label("Headshot", s.ui.HUD, false);
        text.gameObject.AddComponent<AudioSource>().clip = LevelScene.Clip("ding");
        text.gameObject.AddComponent<HUDTextEffectController>();
        Tween_Scale tween = LevelScene.Child("Button", s.ui.HUD).AddComponent<Tween_Scale>();
        tween.speed = 1;
        tween.isTween = true;
        text.gameObject.SetActive(true);
        Assert.True(Logged("Audio: Headshot plays ding"));
        EngineLoop.Run(0.5f);
        // After 0.5 s the text has risen to a y between 200 and 239, alpha is between 0.2 and 0.5,
        // and the tween has scaled the button to between 0.85 and 0.99. One second later the text
        // has switched itself off.
        Assert.InRange(text.transform.localPosition.y, 200, 239);
        Assert.InRange(text.color.a, 0.2f, 0.5f);
        Assert.InRange(tween.transform.localScale.x, 0.85f, 0.99f);
        EngineLoop.Run(1);
        Assert.False(text.gameObject.activeSelf);
    }

    [Fact]
    public void MuzzleTrailMoveToTargetUnparentOffMeshInfoAndEnemyTargetDoTheirPart()
    {
        LevelScene s = StartLevel(0);
        GameObject muzzle = s.Root("Muzzle");
        muzzle.transform.position = new Vector3(0, 0, 10);
        // The muzzle sits at z 10 with speed 0.5. After one frame the trail is expected at z 10.5.
        muzzle.AddComponent<Muzzle>().bulletTrail = LevelScene.Child("Trail", muzzle);
        muzzle.GetComponent<Muzzle>().speed = 0.5f;
        GameObject trail = muzzle.GetComponent<Muzzle>().bulletTrail;
        GameObject rocket = s.Root("Rocket");
        rocket.AddComponent<Rigidbody>();
        rocket.AddComponent<MoveToTarget>().speed = 100;
        Unparent badge = s.Root("Badge").AddComponent<Unparent>();
        UnityEngine.AI.OffMeshLink link = s.Root("Link").AddComponent<UnityEngine.AI.OffMeshLink>();
        link.endTransform = LevelScene.Child("End", link.gameObject).transform;
        OffMeshInfo info = link.gameObject.AddComponent<OffMeshInfo>();
        EnemyTarget seeker = s.Root("Seeker", "PlayerTarget").AddComponent<EnemyTarget>();
        seeker.transform.position = new Vector3(0, 0, 60);
        s.Root("Far", "PlayerTarget").transform.position = new Vector3(0, 0, 100);
        s.Activate();
        // On activation the trail is taken off the muzzle and faces -z.
        Assert.Null(trail.transform.parent);
        Assert.True(trail.transform.forward == new Vector3(0, 0, -1));
        EngineLoop.Step();
        Assert.True(trail.transform.position == new Vector3(0, 0, 10.5f));
        // With speed 100, the rocket's velocity after one frame is pinned at (0, 0, 2).
        Assert.True(rocket.GetComponent<Rigidbody>().velocity == new Vector3(0, 0, 2));
        Assert.Same(s.ui.transform, badge.transform.parent);
        // Unparent moves the badge under the UI root and places it at (-75, -37.5, 0).
        Assert.True(badge.transform.position == new Vector3(-75, -37.5f, 0));
        Assert.Same(link.endTransform, info.destinationPoint);
        // Both objects carry the PlayerTarget tag. The seeker, at z 60, gets Far at z 100 and not
        // itself.
        Assert.Equal("Far", seeker.SetEnemyTarget().name);
        // Destroying the muzzle also removes the trail that was taken off it, within 0.04 s.
        Object.Destroy(muzzle);
        EngineLoop.Run(0.04f);
        Assert.False(trail);
    }
}
