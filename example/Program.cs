using System;
using System.IO;
using System.Linq;
using UnityEngine;

// Plays the stage: dotnet run --project example [-- MAPFILE]. Each input line "KEYS FRAMES" holds the
// KeyCode names in KEYS, joined by '+' ('-' for none), for FRAMES frames of 1/60 s, then prints a
// status line. Sounds and scene loads print as they happen.
Stage.Load(File.ReadAllText(args.Length > 0 ? args[0] : "src/stage.txt"));

string line;
while ((line = Console.ReadLine()) != null)
{
    string[] parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (parts.Length != 2)
    {
        continue;
    }
    KeyCode[] keys = parts[0] == "-" ? new KeyCode[0] : parts[0].Split('+').Select(Enum.Parse<KeyCode>).ToArray();
    Stage.Run(int.Parse(parts[1]), keys);
    Console.WriteLine(Status());
}

// Time, mother cell, kid count, score and timer texts, camera, and where each Nyankee and Yanky is.
static string Status()
{
    GameObject camera = GameObject.Find("Main Camera");
    string status = $"t={Time.time:0.00} mama={Cell(GameObject.Find("Mama_cat_Master(Clone)"))} kids={Mother_Move.Mama_Num}"
        + $" score={Text("score")} timer={Text("timer")}"
        + $" camera=({camera.transform.position.x:0.00},{camera.transform.position.z:0.00}) size={camera.GetComponent<Camera>().orthographicSize:0.00}";
    foreach (Transform t in GameObject.Find("MapObj").transform)
    {
        if (t.name == "Nyankee(Clone)" || t.name == "Yanky_Master(Clone)")
        {
            status += $" {t.name.Replace("(Clone)", "").Replace("_Master", "")}={Cell(t.gameObject)}";
        }
    }
    return status;
}

static string Cell(GameObject g) => $"({g.transform.position.x:0.#},{-g.transform.position.z:0.#})";

static string Text(string name) => GameObject.Find(name).GetComponent<UnityEngine.UI.Text>().text;
