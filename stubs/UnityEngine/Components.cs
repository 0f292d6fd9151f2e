// Stand-in for the Unity engine: the built-in components, audio and assets that the game's scripts
// call. Nothing is drawn and no sound is made: a played sound is a printed line. Not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component { }

    // A unit box around its object.
    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class Collision
    {
        public GameObject gameObject { get; }
        internal Collision(GameObject gameObject) => this.gameObject = gameObject;
    }

    public class Camera : Component
    {
        public float orthographicSize = 5;
    }

    // Keeps its parameters and the last state played; draws nothing.
    public class Animator : Component
    {
        Dictionary<string, float> floats = new Dictionary<string, float>();
        public string state { get; private set; }

        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0;
        public void Play(string stateName) => state = stateName;
    }

    public class AudioSource : Component
    {
        public float volume = 1;
        public bool loop;
        public bool playOnAwake = true;
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        string path => transform.parent is null ? name : transform.parent.name + "/" + name;

        public void Play()
        {
            isPlaying = true;
            System.Console.WriteLine($"sound {path} volume {volume:0.00}");
        }

        public void PlayScheduled(double time)
        {
            isPlaying = true;
            System.Console.WriteLine($"sound {path} at {time:0.00}");
        }

        public void Stop() => isPlaying = false;
    }

    public class AudioClip : Object
    {
        public int samples { get; private set; }
        public int frequency { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
    }

    public static class AudioSettings
    {
        public static double dspTime => Engine.clock;
    }

    // A blank placeholder for the art.
    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) => this.text = text;
    }

    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class HeaderAttribute : System.Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class SerializeField : System.Attribute { }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}
