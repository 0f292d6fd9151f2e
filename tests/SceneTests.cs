/*
 * Checks, one test at a time, the scripts that the stage map does not place. Each test builds its
 * own few objects, runs frames with Stage.Run, and reads object state or the console log. The
 * constructor points the console at this test's StringWriter and clears the static Input.keys. It
 * then loads "empty", which has no builder, so Engine.Clear only drops the last test's objects.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>One test a job for the scripts that the stage does not hold; each makes the few objects it needs, as a scene would.</summary>
public class SceneTests
{
    StringWriter log = new StringWriter();

    public SceneTests()
    {
        System.Console.SetOut(log);
        Input.keys.Clear();
        SceneManager.LoadScene("empty");
    }

    int Count(string line) => log.ToString().Split('\n').Count(l => l.StartsWith(line));

    [Fact]
    public void JumpScene_ClosesResetsStaticsAndLoadsOnceAndPlayBGMStopsTheTrackBefore()
    {
        GameObject manager = new GameObject("sceneManager");
        sceneManager scenes = manager.AddComponent<sceneManager>();
        Animator curtain = Stage.Child(manager, "trandision").AddComponent<Animator>();
        AudioSource game = Stage.Child(manager, "sound/BGM_game").AddComponent<AudioSource>();
        AudioSource clear = Stage.Child(manager, "sound/BGM_clear").AddComponent<AudioSource>();

        scenes.PlayBGM("BGM_game");
        scenes.PlayBGM("BGM_clear");
        Assert.False(game.isPlaying);
        Assert.True(clear.isPlaying);

        Mother_Move.Mama_Num = 2;
        Mother_Move.Kids_List.Add(manager);
        Mother_Move.GoHome_flag = true;
        Kid_Move.Goal_count = 2;
        // The second JumpScene arrives while the first is under way and is dropped: the curtain
        // shows "close" and "scene other" is never printed.
        scenes.JumpScene("next");
        scenes.JumpScene("other");
        Assert.Equal("close", curtain.state);
        // The load has not happened after 50 frames (0.83 s) but has by 70 (1.17 s), and it resets
        // the four statics set above to 0, empty and false.
        Stage.Run(50);
        Assert.Equal("empty", SceneManager.GetActiveScene().name);
        Stage.Run(20);
        Assert.Equal("next", SceneManager.GetActiveScene().name);
        Assert.Equal(0, Mother_Move.Mama_Num + Mother_Move.Kids_List.Count + Kid_Move.Goal_count);
        Assert.False(Mother_Move.GoHome_flag);
        Assert.Equal(0, Count("scene other"));
    }

    [Fact]
    public void BackToTitle_OnEnableOrAnyKeyLoadsTheTitleOnce()
    {
        GameObject back = new GameObject("back");
        back.SetActive(false);
        back.AddComponent<GotoNextscene>();
        Stage.Run(2);
        Assert.Equal("empty", SceneManager.GetActiveScene().name);
        back.SetActive(true);
        Stage.Run(2);
        Assert.Equal("titleScene", SceneManager.GetActiveScene().name);

        SceneManager.LoadScene("result");
        new GameObject("key").AddComponent<Key2Nextscene>();
        Stage.Run(30);
        Assert.Equal("result", SceneManager.GetActiveScene().name);
        // Thirty frames without a key keep "result"; thirty with B held load the title, and the
        // count of two means each script loaded it once.
        Stage.Run(30, KeyCode.B);
        Assert.Equal("titleScene", SceneManager.GetActiveScene().name);
        Assert.Equal(2, Count("scene titleScene"));
    }

    [Fact]
    public void Music_PlaysTheIntroAtOnceAndSchedulesTheLoopAtItsEnd()
    {
        MusicController music = new GameObject("music").AddComponent<MusicController>();
        // The intro is 88200 samples at 44100 Hz, so 2 s long; with loopStartOffset -0.2 the loop
        // is due 1.8 s after the intro starts.
        music.intro = AudioClip.Create("intro", 88200, 1, 44100, false);
        music.loop = AudioClip.Create("loop", 44100, 1, 44100, false);
        music.loopStartOffset = -0.2f;
        Stage.Run(1);
        string[] times = log.ToString().Split('\n').Where(l => l.StartsWith("sound music at ")).Select(l => l.Substring(15)).ToArray();
        Assert.Equal(2, times.Length);
        // Engine.Frame adds to the clock before any script runs, so a time printed in this frame
        // equals dspTime read after it.
        Assert.Equal(AudioSettings.dspTime, double.Parse(times[0]), 2);
        Assert.Equal(AudioSettings.dspTime + 1.8, double.Parse(times[1]), 2);
    }

    [Fact]
    public void EffectEnd_DropLeavesAnItemAndObjDeathDestroysTheEffect()
    {
        GameObject effect = new GameObject("effect");
        effect.transform.position = new Vector3(3, 0, -2);
        effect.AddComponent<EndEffect2Death>().DropItem = GameObject.Prefab("item");
        effect.SendMessage("Drop");
        Assert.Equal(new Vector3(3, 0, -2), GameObject.Find("item(Clone)").transform.position);
        effect.SendMessage("objDeath");
        Stage.Run(1);
        Assert.False(effect);
        Assert.NotNull(GameObject.Find("item(Clone)"));
    }

    [Fact]
    public void TestMover_MovesACellAWallBlocksAndShiftIsFaster()
    {
        GameObject mover = new GameObject("mover");
        mover.AddComponent<Mother_Test>();
        GameObject wall = new GameObject("wall") { layer = 9 };
        wall.AddComponent<Collider>();
        wall.transform.position = new Vector3(2, 0, 0);
        // One second right moves exactly one cell, to x = 1, and the wall at x = 2 holds it there
        // the next second; half a second left with RightShift then covers 0.6, to x = 0.4.
        Stage.Run(60, KeyCode.RightArrow);
        Stage.Run(60, KeyCode.RightArrow);
        Assert.Equal(new Vector3(1, 0, 0), mover.transform.position);
        Stage.Run(30, KeyCode.LeftArrow, KeyCode.RightShift);
        Assert.Equal(0.4f, mover.transform.position.x, 3);
    }

    [Fact]
    public void MotherController_TouchingANyankeeAddsTheKidsPrefabAndMakesAKid()
    {
        GameObject mother = new GameObject("mother");
        mother.AddComponent<Collider>();
        MotherController controller = mother.AddComponent<MotherController>();
        controller.kids = GameObject.Prefab("kid");
        GameObject stray = new GameObject("stray") { tag = "Nyankee" };
        stray.AddComponent<Collider>();
        // Both colliders are non-triggers at the origin, so the first frame's contact pass sends
        // OnCollisionEnter to each, and one frame makes the kid.
        Stage.Run(1);
        Assert.Equal(1, controller.Have_kids);
        Assert.Same(controller.kids, controller.kidsList.Single());
        Assert.NotNull(GameObject.Find("kid(Clone)"));
    }
}
