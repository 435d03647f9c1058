// Stand-in for the game engine (UnityEngine), not the engine itself: time, randomness, the
// application, the camera, and the parts that would draw or animate, which only keep their state.
using System;
using System.Globalization;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now;
        public static float timeScale = 1;

        public static float time
        {
            get { return (float)now; }
        }
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        /// <summary>The upper bound is excluded.</summary>
        public static int Range(int min, int max)
        {
            return generator.Next(min, max);
        }
    }

    public enum SystemLanguage
    {
        English,
        German
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }

        /// <summary>German when the system's culture (LANG) is German.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string culture = Environment.GetEnvironmentVariable("LANG") ?? CultureInfo.CurrentCulture.Name;
                return culture.StartsWith("de") ? SystemLanguage.German : SystemLanguage.English;
            }
        }

        /// <summary>The scene loads at the end of the frame.</summary>
        public static void LoadLevel(int level)
        {
            Engine.pendingLevel = level;
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                GameObject found = Engine.Live().Find(go => go.tag == "MainCamera" && go.GetComponent<Camera>() != null);
                return found == null ? null : found.GetComponent<Camera>();
            }
        }

        /// <summary>Orthographic, 100 pixels a world unit, on a 1100 x 900 pixel screen.</summary>
        public Ray ScreenPointToRay(Vector3 pixel)
        {
            Vector3 p = transform.position;
            return new Ray(new Vector3(p.x + (pixel.x - 550) / 100f, p.y + (pixel.y - 450) / 100f, p.z), Vector3.forward);
        }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    /// <summary>Keeps the name of the state that plays.</summary>
    public class Animator : Behaviour
    {
        public string state;

        public void Play(string stateName)
        {
            state = stateName;
        }

        public void StopPlayback()
        {
            state = null;
        }
    }
}
