/*
 * Plays the whole stage that Stage.Load builds from each test's small map, holding keys for
 * counted frames of 1/60 s and checking positions, texts, statics and printed sounds. Load points
 * the console at this test's log, seeds Random, builds the stage and sets targetScore before any
 * frame runs. A map cell at column c, row r stands at (c, -r), which At compares in x and z to
 * within 0.05.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The stand-in is one static world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One test a job on the stage, built by Stage.cs from a small map of each test's own.</summary>
public class StageTests
{
    StringWriter log = new StringWriter();

    // Mother at (2,2) in an open 3 x 3 room.
    const string Room = "11111\n10001\n10M01\n10001\n11111";
    // A corridor: the Nyankee's only way is through the mother's cell, then on to home and back.
    const string Corridor = "1111111111\n1H00000MN1\n1111111111";

    void Load(string map, int targetScore = 3)
    {
        System.Console.SetOut(log);
        Random.InitState(1);
        Stage.Load(map);
        GameObject.Find("sceneManager").GetComponent<sceneManager>().Num_zero();
        Game.targetScore = targetScore;
    }

    static GameObject Mama => GameObject.Find("Mama_cat_Master(Clone)");
    static gameManager Game => GameObject.Find("gameManager").GetComponent<gameManager>();
    static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;
    /// <summary>
    /// Sound lines read "sound parent/name", so "SE_step" matches the mother's step sources but not
    /// yanki_stepSE, and "sound/BGM_game" matches the music under sound.
    /// </summary>
    int Count(string sound) => log.ToString().Split('\n').Count(l => l.StartsWith("sound " + sound));

    static void At(float x, float z, GameObject g)
    {
        Vector3 p = g.transform.position;
        Assert.True(Mathf.Abs(x - p.x) + Mathf.Abs(z - p.z) < 0.05f, $"{g.name} at {p}, not ({x}, {z})");
    }

    // Waits, the mother standing, until the Nyankee has passed through her twice, then stops it.
    void TwoKids(int targetScore = 3)
    {
        Load(Corridor, targetScore);
        for (int i = 0; i < 2000 && Mother_Move.Mama_Num < 2; i++) Stage.Run(1);
        Assert.Equal(2, Mother_Move.Mama_Num);
        GameObject.FindWithTag("Nyankee").SetActive(false);
    }

    [Fact]
    public void Opening_ShowsScoreThenReadyGoThenStartsTimerAndMusic()
    {
        Load(Room);
        // The score shows 3 after frame 1. readyGo is absent at frame 86 (1.43 s) and present by
        // 96 (1.6 s). The timer still reads 0.00 at frame 160 (2.67 s) but is running, with
        // BGM_game played once, by 170 (2.83 s).
        Stage.Run(1);
        Assert.Equal("3", Text("score"));
        Stage.Run(85);
        Assert.Null(GameObject.Find("readyGo"));
        Stage.Run(10);
        Assert.NotNull(GameObject.Find("readyGo"));
        Stage.Run(64);
        Assert.Equal("0.00", Text("timer"));
        Assert.Equal(0, Count("sound/BGM_game"));
        Stage.Run(10);
        Assert.NotEqual("0.00", Text("timer"));
        Assert.Equal(1, Count("sound/BGM_game"));
    }

    [Fact]
    public void GridWalk_MovesWholeCellsInKeyPriorityAndWallsBlock()
    {
        Load(Room);
        // A 30-frame tap right still ends on a whole cell, (3, -2); holding right again is stopped
        // by the wall in column 4.
        Stage.Run(30, KeyCode.RightArrow);
        Stage.Run(60);
        At(3, -2, Mama);
        Stage.Run(60, KeyCode.RightArrow);
        At(3, -2, Mama);
        // Held pairs show the priority: A over W, UpArrow over S, D over S.
        Stage.Run(60, KeyCode.A, KeyCode.W);
        At(2, -2, Mama);
        Stage.Run(60, KeyCode.UpArrow, KeyCode.S);
        At(2, -1, Mama);
        Stage.Run(60, KeyCode.S, KeyCode.D);
        At(3, -1, Mama);
        Stage.Run(60, KeyCode.DownArrow);
        At(3, -2, Mama);
    }

    [Fact]
    public void Dash_FastWhileDashTimeLastsThenTiredUntilRefilled()
    {
        Load("1M00000000000000000000001");
        // From x = 1 she dashes 0.85 cells in 30 frames. By frame 230 of dashing the speed factor
        // is 0.3; it stays there through a second of plain walking and is 1 again after 600 idle
        // frames.
        Stage.Run(30, KeyCode.RightArrow, KeyCode.LeftShift);
        Assert.Equal(0.85f, Mama.transform.position.x - 1, 3);
        Stage.Run(200, KeyCode.RightArrow, KeyCode.LeftShift);
        Assert.Equal(0.3f, Mother_Move.resultMoveSpeed, 5);
        Stage.Run(60, KeyCode.RightArrow);
        Assert.Equal(0.3f, Mother_Move.resultMoveSpeed, 5);
        Stage.Run(600);
        Assert.Equal(1f, Mother_Move.resultMoveSpeed);
    }

    [Fact]
    public void Footsteps_MotherStepsInTurnAndYankyStepsGrowLouderNearer()
    {
        // Mother at (1, -1), Yankys at (8, -1) and (7, -3): two idle seconds give no mother steps,
        // and two walking seconds give SE_0, SE_1, SE_0 in turn.
        Load("1111111111\n1M000000Y1\n1111111111\n1000000Y01\n1111111111");
        Stage.Run(120);
        Assert.Equal(0, Count("SE_step"));
        Stage.Run(120, KeyCode.RightArrow);
        string[] steps = log.ToString().Split('\n').Where(l => l.StartsWith("sound SE_step")).ToArray();
        Assert.True(steps.Length >= 2);
        for (int i = 0; i < steps.Length; i++) Assert.StartsWith("sound SE_step/SE_" + i % 2, steps[i]);

        GameObject[] yanky = GameObject.Find("MapObj").transform.Cast<Transform>().Select(t => t.gameObject)
            .Where(g => g.name == "Yanky_Master(Clone)").ToArray();
        foreach (GameObject y in yanky) y.SetActive(false);
        AudioSource step = GameObject.Find("gameManager").transform.Find("yanki_stepSE/SE_0").GetComponent<AudioSource>();
        foreach ((float near, float far, float volume) in new[] { (4f, 6f, 0.2f), (0.5f, 9f, 0.4f), (8f, 9f, 0f) })
        {
            // Both Yankys are deactivated and put due south of her, yanky[1] the nearer; with the
            // nearer at 4, 0.5 and 8 cells the step volume reads 0.2, 0.4 and 0.
            yanky[0].transform.position = Mama.transform.position + new Vector3(0, 0, -far);
            yanky[1].transform.position = Mama.transform.position + new Vector3(0, 0, -near);
            Stage.Run(31);
            Assert.Equal(volume, step.volume, 4);
        }
    }

    [Fact]
    public void WalkAnimation_MotherFollowsTheKeysKidsTheirOwnStepAndBothFallBackToIdle()
    {
        TwoKids();
        Animator mama = Mama.GetComponent<Animator>(), kid = Mother_Move.Kids_List[0].GetComponent<Animator>();
        foreach ((KeyCode key, string axis, float speed) in new[] { (KeyCode.RightArrow, "SpeedX", 1f), (KeyCode.A, "SpeedX", -1f), (KeyCode.W, "SpeedY", 1f), (KeyCode.DownArrow, "SpeedY", -1f) })
        {
            // DownArrow is held with every key and loses to the other: only that key's axis is
            // set, to +1 or -1, and with DownArrow alone SpeedY is -1.
            Stage.Run(1, key, KeyCode.DownArrow);
            Assert.Equal(speed, mama.GetFloat(axis));
            Assert.Equal(0f, mama.GetFloat(axis == "SpeedX" ? "SpeedY" : "SpeedX"));
        }
        Stage.Run(150, KeyCode.LeftArrow);
        Assert.Equal(-1f, kid.GetFloat("SpeedX"));
        // Pressed against the wall, she faces up while the kid finishes its step left.
        Stage.Run(1, KeyCode.UpArrow);
        Assert.Equal(1f, mama.GetFloat("SpeedY"));
        Assert.Equal(-1f, kid.GetFloat("SpeedX"));
        Stage.Run(120);
        foreach (Animator a in new[] { mama, kid }) Assert.Equal(0f, a.GetFloat("SpeedX") + a.GetFloat("SpeedY"));
    }

    [Fact]
    public void Map_PutsWallsUnderMapObjAndFillsDataAndPositionsByColumnAndRow()
    {
        // mapData keeps '1' for walls and '0' for every other character, M, N, Y and H included.
        string map = "11111111\n1M0N0Y01\n10000011\n1H111111";
        Load(map);
        Stage.Run(1);
        MapCreator creator = Game.GetComponent<MapCreator>();
        string[] rows = map.Split('\n');
        for (int r = 0; r < rows.Length; r++)
            for (int c = 0; c < rows[r].Length; c++)
            {
                Assert.Equal(rows[r][c] == '1' ? '1' : '0', creator.mapData[c, r]);
                Assert.Equal(new Vector3(c, 0, -r), creator.mapPos[c, r]);
            }

        Transform[] walls = GameObject.Find("MapObj").transform.Cast<Transform>().Where(t => t.name == "wall(Clone)").ToArray();
        Assert.Equal(map.Count(ch => ch == '1'), walls.Length);
        Assert.All(walls, w => Assert.Equal(9, w.gameObject.layer));
        At(1, -1, Mama);
        At(1, -3, GameObject.FindWithTag("Home"));

        // A wall's chip gets one of mapChip's sprites or keeps its own.
        Sprite[] chips = walls[0].GetComponent<wall>().mapChip;
        Sprite[] shown = walls.Select(w => w.Find("chip").GetComponent<SpriteRenderer>().sprite).ToArray();
        // At least one chip shows a mapChip sprite; all the others share one single sprite from
        // outside mapChip.
        Assert.Contains(shown, chips.Contains);
        Assert.Single(shown.Where(s => !chips.Contains(s)).Distinct());
    }

    [Fact]
    public void Wandering_WalksFloorCellByCellAndTurnsBackOnlyAtDeadEnds()
    {
        // A ring with a dead end at (6, 3).
        string map = "11111111\n1N000011\n10111011\n10000001\n11111111\n1M111111\n11111111";
        // The Nyankee starts at (1, 1) on a ring of floor; the mother at (1, 5) is walled in, so
        // nothing meets it during the 1800 frames (30 s).
        Load(map);
        Stage.Run(1800);
        MapCreator creator = Game.GetComponent<MapCreator>();
        var cells = GameObject.FindWithTag("Nyankee").GetComponent<Nyanki_Move>().MoveLists.Select(p => ((int)p.x, (int)-p.z)).ToList();
        cells.Insert(0, (1, 1));
        Assert.True(cells.Count > 30);
        Assert.Contains((6, 3), cells);
        for (int i = 1; i < cells.Count; i++)
        {
            Assert.Equal('0', creator.mapData[cells[i].Item1, cells[i].Item2]);
            Assert.Equal(1, System.Math.Abs(cells[i].Item1 - cells[i - 1].Item1) + System.Math.Abs(cells[i].Item2 - cells[i - 1].Item2));
            // Going straight back, to a cell equal to the one two before, is allowed only when the
            // cell between is the dead end.
            if (i > 1 && cells[i] == cells[i - 2]) Assert.Equal((6, 3), cells[i - 1]);
        }
    }

    [Fact]
    public void PickUp_EachTouchAddsAKidAndTheLineStepsOnlyWhileSheMoves()
    {
        TwoKids();
        Assert.Equal(2, Mother_Move.Kids_List.Count);
        Assert.All(Mother_Move.Kids_List, k => At(7, -1, k));
        // Half a second left takes her half a cell, to 6.5, while both kids still stand on (7,
        // -1); two seconds more bring her to 4.5 with the kids one and two cells behind.
        Stage.Run(30, KeyCode.LeftArrow);
        At(6.5f, -1, Mama);
        Assert.All(Mother_Move.Kids_List, k => At(7, -1, k));
        Stage.Run(120, KeyCode.LeftArrow);
        At(4.5f, -1, Mama);
        At(5.5f, -1, Mother_Move.Kids_List[0]);
        At(6.5f, -1, Mother_Move.Kids_List[1]);
        Stage.Run(120);
        Vector3[] stopped = Mother_Move.Kids_List.Select(k => k.transform.position).ToArray();
        Stage.Run(60);
        Assert.Equal(stopped, Mother_Move.Kids_List.Select(k => k.transform.position));

        // A replay starts with an empty line: the next touch makes a first kid again.
        SceneManager.LoadScene("stage");
        Stage.Run(1);
        // LoadScene reruns the registered builder; after it the first touch must give Mama_Num 1,
        // not a count carried over.
        for (int i = 0; i < 2000 && Mother_Move.Mama_Num == 0; i++) Stage.Run(1);
        Assert.Equal(1, Mother_Move.Mama_Num);
        Assert.True(Mother_Move.Kids_List.Single());
    }

    [Fact]
    public void Home_EachKidCountsOnceThenClearStopsTimerAndLeavingEmptiesTheLine()
    {
        TwoKids(2);
        GameObject[] kids = Mother_Move.Kids_List.ToArray();
        Assert.Null(GameObject.Find("stageClear"));
        // With targetScore 2 and both kids home, the score shown counts down to 0 and the kid
        // voice plays once for both arrivals.
        Stage.Run(400, KeyCode.LeftArrow);
        At(1, -1, Mama);
        Assert.Equal(2, Kid_Move.Goal_count);
        Assert.All(kids, k => Assert.False(k));
        Assert.Equal("0", Text("score"));
        Assert.Equal(1, Count("CV_kid"));
        Assert.NotNull(GameObject.Find("stageClear"));
        Assert.Equal(1, Count("sound/BGM_clear"));
        string timer = Text("timer");
        Stage.Run(60);
        Assert.Equal(timer, Text("timer"));

        // A second right takes her off home, emptying the line and clearing GoHome_flag; a second
        // left brings her back and sets it.
        Stage.Run(60, KeyCode.RightArrow);
        Assert.Equal(0, Mother_Move.Mama_Num);
        Assert.Empty(Mother_Move.Kids_List);
        Assert.False(Mother_Move.GoHome_flag);

        // A round that ends at home leaves no home flag to the replay.
        Stage.Run(60, KeyCode.LeftArrow);
        Assert.True(Mother_Move.GoHome_flag);
        SceneManager.LoadScene("stage");
        Stage.Run(1);
        Assert.False(Mother_Move.GoHome_flag);
    }

    [Fact]
    public void YankyTouch_PlaysOneVoiceAndNoneAgainWithinASecond()
    {
        // The Yankys stand exactly one cell from her, which is no contact, since Contacts needs a
        // gap under 0.9999; a touch comes only once one of them moves.
        Load("11111\n1YMY1\n11111");
        Stage.Run(30);
        Assert.Equal(1, Count("CV_yanky"));
        Stage.Run(150);
        Assert.Equal(2, Count("CV_yanky"));
    }

    [Fact]
    public void VoiceKeys_PlayWithCooldownsCountArrivalsAndDuckTheMusicAfterClear()
    {
        Load(Room);
        Stage.Run(170);
        Press(KeyCode.B);
        // Press takes two frames, so the second B comes two frames after the first and plays
        // nothing; a second later B plays again.
        Press(KeyCode.B);
        Assert.Equal(1, Count("CV_mama"));
        Stage.Run(60);
        Press(KeyCode.B);
        Press(KeyCode.N);
        Press(KeyCode.M);
        Assert.Equal(new[] { 2, 1, 1 }, new[] { Count("CV_mama"), Count("CV_kid"), Count("CV_yanky") });

        // Each V counts an arrival: 3 - 1 shows 2, and the third V reaches the target and clear.
        Press(KeyCode.V);
        Assert.Equal("2", Text("score"));
        Press(KeyCode.V);
        Press(KeyCode.V);
        Assert.NotNull(GameObject.Find("stageClear"));
        AudioSource music = GameObject.Find("sceneManager").transform.Find("sound/BGM_clear").GetComponent<AudioSource>();
        Stage.Run(60);
        // After clear a kid voice cuts BGM_clear to 0.01 at once; a second later it is still under
        // 0.1, and a second after that it is back at 1.
        Press(KeyCode.N);
        Assert.Equal(0.01f, music.volume);
        Stage.Run(60);
        Assert.True(music.volume < 0.1f);
        Stage.Run(60);
        Assert.Equal(1f, music.volume);
    }

    /// <summary>
    /// One frame held and one released: Input.EndFrame copies the held keys into before, so only a
    /// release lets the next Press count as a new GetKeyDown.
    /// </summary>
    static void Press(KeyCode key)
    {
        Stage.Run(1, key);
        Stage.Run(1);
    }

    [Fact]
    public void Camera_FollowsInsideTheMapAndZoomsOutAboveThreeKids()
    {
        Load(Square(24, 24));
        // Square(24, 24) puts her at (24, -24); after a step right and one more frame, the camera
        // x is 25 and its height stays 10.
        Stage.Run(60, KeyCode.RightArrow);
        Stage.Run(1);
        GameObject camera = GameObject.Find("Main Camera");
        At(25, -24, camera);
        Assert.Equal(10, camera.transform.position.y);

        Camera cam = camera.GetComponent<Camera>();
        foreach ((int kids, float size) in new[] { (5, 7f), (2, 5f), (20, 13f) })
        {
            // Mama_Num is set by hand; after 400 frames, 5 kids give size 7, 2 give 5 and 20 give
            // 13.
            Mother_Move.Mama_Num = kids;
            Stage.Run(400);
            Assert.Equal(size, cam.orthographicSize, 3);
        }

        Load(Square(2, 2));
        Stage.Run(1);
        // With her near the corner at (2, -2), the camera stops at x = 24 - (49 - 160/9) / 2,
        // about 8.39, and z = -4.5, not over her.
        At(24 - (49 - 160 / 9f) / 2, -4.5f, GameObject.Find("Main Camera"));
    }

    // A 49 x 49 room, as CameraFollowing assumes, with the mother at (col, row).
    static string Square(int col, int row) => string.Join("\n", Enumerable.Range(0, 49).Select(r => string.Concat(
        Enumerable.Range(0, 49).Select(c => r % 48 == 0 || c % 48 == 0 ? '1' : c == col && r == row ? 'M' : '0'))));
}
