/*
 * Tests TutorialManager's steps. Steps open on timers, on dummy kills and on button calls, and the
 * tutorial ends with the level-complete panel. Steps builds the step objects, and Shows checks
 * that a step opens at its expected time.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TutorialTests : SceneTest
{
    /// <summary>
    /// Checks the step is still off 0.1 s before `after` and on 0.1 s after it.
    /// </summary>
    static void Shows(float after, GameObject step)
    {
        EngineLoop.Run(after - 0.1f);
        Assert.False(step.activeSelf);
        EngineLoop.Run(0.2f);
        Assert.True(step.activeSelf);
    }

    /// <summary>
    /// Builds n inactive children, each with a disabled Image, a disabled Button and a Tween_Scale.
    /// </summary>
    static GameObject[] Steps(GameObject root, int n) => Enumerable.Range(0, n).Select(i =>
    {
        GameObject go = LevelScene.Child("Step", root, false);
        go.AddComponent<Image>().enabled = false;
        go.AddComponent<Tween_Scale>();
        go.AddComponent<Button>().enabled = false;
        return go;
    }).ToArray();

    [Fact]
    public void KillsBeforeStepFiveLetTheNextKillOpenStepSix()
    {
        TutorialManager t = new GameObject("Tutorial").AddComponent<TutorialManager>();
        t.step4Objs = Steps(t.gameObject, 2);
        t.step5Objs = Steps(t.gameObject, 1);
        t.step6Objs = Steps(t.gameObject, 3);
        for (int i = 0; i < 3; i++)
            t.ActiveStep6();
        t.ActiveStep5();
        t.ActiveStep6();
        Assert.True(t.step6Objs[0].activeSelf && !t.step5Objs[0].activeSelf);
    }

    [Fact]
    public void TutorialRunsItsStepsOnTimersAndDummyKillsAndEndsWithTheLevelComplete()
    {
        LevelScene s = StartLevel(3);
        foreach (Basic_AI dummy in s.enemies)
            dummy.isDummy = true;
        // The gun is turned 90 degrees to the side until step 3. Before the first shots it is
        // turned back toward the dummies.
        s.gun.transform.localRotation = Quaternion.Euler(0, 90, 0);
        GameObject root = s.Root("Tutorial");
        GameObject[] Steps(int n) => TutorialTests.Steps(root, n);
        TutorialManager t = root.AddComponent<TutorialManager>();
        t.step1Objs = Steps(1)[0];
        t.step2Objs = Steps(1);
        t.step3Objs = Steps(1);
        t.step4Objs = Steps(2);
        t.step5Objs = Steps(1);
        t.step6Objs = Steps(3);
        t.step7Objs = Steps(2);
        t.messageTxt = LevelScene.Label("Message", root, false);
        t.audioSource = root.AddComponent<AudioSource>();
        t.audio1 = LevelScene.Clip("welldone");
        t.audio3 = LevelScene.Clip("bravo");
        s.Activate();
        s.game.SetLevel();
        t.StartGame();
        Shows(2.5f, t.step1Objs);
        Shows(5.9f, t.step2Objs[0]);
        // Step 2 has closed step 1, and autoFire is off at this point.
        Assert.False(t.step1Objs.activeSelf || s.gun.autoFire);
        Shows(5.9f, t.step3Objs[0]);
        Assert.False(t.step2Objs[0].activeSelf);
        s.gun.transform.localRotation = Quaternion.identity;
        s.gun.Fire();
        s.gun.Fire();
        // Two shots open step 4, whose second object becomes visible with its Image enabled, and
        // close step 3.
        Assert.True(t.step4Objs[1].activeSelf && !t.step3Objs[0].activeSelf);
        Assert.True(t.step4Objs[1].GetComponent<Image>().enabled);
        EngineLoop.Run(1.1f);
        // After 1.1 s the "welldone" clip plays and the message text shows its name.
        Assert.True(Logged("Audio: Tutorial plays welldone") && t.messageTxt.text == "welldone");
        t.EnableAutoFire();
        Shows(3, t.step5Objs[0]);
        Assert.False(t.step4Objs[0].activeSelf);
        s.gun.Fire();
        s.gun.Fire();
        // Two shots after step 5 don't open step 6. The next two do, with the last step-6 button
        // enabled.
        Assert.False(t.step6Objs[0].activeSelf);
        s.gun.Fire();
        s.gun.Fire();
        Assert.True(t.step6Objs[0].activeSelf && t.step6Objs[2].GetComponent<Button>().enabled);
        t.SwitchWeapon();
        EngineLoop.Step();
        Assert.True(s.weapons.weapons[1].activeSelf);
        Shows(5, t.step7Objs[0]);
        Assert.False(t.step6Objs[0].activeSelf);
        t.ZoomBtnClick();
        EngineLoop.Run(2.9f);
        Assert.Equal(0, PlayerPrefs.GetInt("PehliDafa"));
        EngineLoop.Run(0.2f);
        // PehliDafa becomes 1 between 2.9 s and 3.1 s after ZoomBtnClick, along with the "bravo"
        // clip. The complete panel follows 3.1 s later.
        Assert.Equal(1, PlayerPrefs.GetInt("PehliDafa"));
        Assert.True(Logged("Audio: Tutorial plays bravo"));
        EngineLoop.Run(3.1f);
        Assert.True(s.ui.gameCompletePanel.activeSelf);
    }
}
