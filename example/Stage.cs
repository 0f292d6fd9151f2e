using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the part of the stage scene and its prefab assets: builds them from a map text as Unity's
/// scene loading would, and runs frames with the keys a player holds.
/// </summary>
public static class Stage
{
    /// <summary>Registers the stage under the name "stage" and loads it.</summary>
    public static void Load(string mapText)
    {
        SceneManager.builders["stage"] = () => Build(mapText);
        SceneManager.LoadScene("stage");
    }

    /// <summary>Runs frames of 1/60 s with the given keys held.</summary>
    public static void Run(int frames, params KeyCode[] keys)
    {
        Input.keys = new HashSet<KeyCode>(keys);
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame(1 / 60f);
        }
    }

    // Made in the order their Starts need: sceneManager, gameManager (MapCreator makes the mother),
    // then the camera, which looks for her.
    static void Build(string mapText)
    {
        GameObject scene = new GameObject("sceneManager");
        scene.AddComponent<sceneManager>();
        Child(scene, "trandision").AddComponent<Animator>();
        Child(scene, "sound/BGM_game").AddComponent<AudioSource>();
        Child(scene, "sound/BGM_clear").AddComponent<AudioSource>();

        GameObject manager = new GameObject("gameManager") { tag = "GameMgr" };
        gameManager game = manager.AddComponent<gameManager>();
        game.targetScore = 3;
        MapCreator map = manager.AddComponent<MapCreator>();
        for (int i = 0; i < 2; i++)
        {
            Child(manager, "yanki_stepSE/SE_" + i).AddComponent<AudioSource>();
        }
        foreach (string voice in new[] { "CV_yanky", "CV_mama", "CV_kid" })
        {
            for (int i = 0; i < 3; i++)
            {
                Child(manager, voice + "/CV_" + i).AddComponent<AudioSource>();
            }
        }
        new GameObject("MapObj");

        GameObject camera = new GameObject("Main Camera");
        camera.transform.position = new Vector3(24, 10, -24);
        camera.AddComponent<Camera>().orthographicSize = 5;
        camera.AddComponent<CameraFollowing>().offset = new Vector3(24, 0, -24);

        // UI, set into gameManager's serialized fields as the scene file would.
        GameObject readyGo = new GameObject("readyGo");
        readyGo.SetActive(false);
        GameObject stageClear = new GameObject("stageClear");
        stageClear.SetActive(false);
        GameObject score = new GameObject("score");
        score.AddComponent<Text>();
        GameObject timer = new GameObject("timer");
        timer.AddComponent<Text>();
        Serialize(game, "ui_readyGo", readyGo);
        Serialize(game, "ui_stageClear", stageClear);
        Serialize(game, "ui_score", score.AddComponent<ui_score>());
        Serialize(game, "ui_timer", timer.AddComponent<ui_timer>());

        // Prefabs.
        GameObject kid = GameObject.Prefab("kid");
        kid.AddComponent<Kid_Move>();
        kid.AddComponent<Kid_Anim>();
        kid.AddComponent<Animator>();
        kid.AddComponent<Rigidbody>();

        GameObject mama = GameObject.Prefab("Mama_cat_Master");
        mama.tag = "Mama_cat";
        mama.AddComponent<Mother_Move>().Kids = kid;
        mama.AddComponent<Mother_Anim>();
        mama.AddComponent<Animator>();
        mama.AddComponent<Rigidbody>();
        mama.AddComponent<Collider>();
        for (int i = 0; i < 2; i++)
        {
            Child(mama, "SE_step/SE_" + i).AddComponent<AudioSource>();
        }

        GameObject nyankee = Walker("Nyankee");
        nyankee.tag = "Nyankee";
        GameObject yanky = Walker("Yanky_Master");
        yanky.AddComponent<Hit_Yankee>();

        GameObject wall = GameObject.Prefab("wall");
        wall.layer = 9;
        wall.AddComponent<Collider>();
        wall.AddComponent<wall>().mapChip = new[] { new Sprite(), new Sprite(), new Sprite() };
        Child(wall, "chip").AddComponent<SpriteRenderer>().sprite = new Sprite();

        GameObject home = GameObject.Prefab("Home");
        home.tag = "Home";
        home.AddComponent<Collider>().isTrigger = true;

        map.mapText = new TextAsset(mapText);
        map.wall = wall;
        map.mama = mama;
        map.nyankee = nyankee;
        map.yanky = yanky;
        map.home = home;
    }

    // Nyankee and Yanky walk the map at random.
    static GameObject Walker(string name)
    {
        GameObject walker = GameObject.Prefab(name);
        walker.AddComponent<Collider>().isTrigger = true;
        walker.AddComponent<Animator>();
        walker.AddComponent<RandamAI>();
        walker.AddComponent<Nyanki_Move>();
        return walker;
    }

    /// <summary>The child at a path such as "sound/BGM_game", made where missing.</summary>
    public static GameObject Child(GameObject parent, string path)
    {
        foreach (string name in path.Split('/'))
        {
            Transform child = parent.transform.Find(name);
            if (child == null)
            {
                child = new GameObject(name).transform;
                child.SetParent(parent.transform);
            }
            parent = child.gameObject;
        }
        return parent;
    }

    /// <summary>Sets a serialized field, private ones included, as Unity's scene loading does.</summary>
    static void Serialize(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }
}
