// Stand-in for the Unity engine: values, time, input, colliders, sound, UI and scene loading, as
// far as the game's scripts and the host call them. There is no renderer and no sound.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Quaternion { }

    public static class Time
    {
        /// <summary>
        /// Every frame here lasts exactly 0.02 s and deltaTime is a plain field; in Unity it is
        /// read-only and measured per frame.
        /// </summary>
        public static float deltaTime = 0.02f, timeScale = 1;
    }

    public static class Mathf
    {
        public static float Floor(float f) => (float)Math.Floor(f);
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Input
    {
        /// <summary>Axis values that the host sets.</summary>
        public static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
    }

    public static class Application
    {
        public static bool isQuitting;
        public static void Quit() => isQuitting = true;
    }

    /// <summary>A box in x and y around the transform's position.</summary>
    public class Collider : Component
    {
        public Vector2 size;
        public bool isTrigger;
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public class BoxCollider2D : Behaviour
    {
        public Vector2 size;
    }

    public class SpriteRenderer : Component { }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;
        /// <summary>
        /// Play only sets a flag that never clears; Unity plays sound and isPlaying turns false
        /// when the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class WaitForSeconds
    {
        public float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Slider : Behaviour
    {
        public float minValue, maxValue = 1;
        float current;
        public float value { get => current; set => current = Math.Clamp(value, minValue, maxValue); }
    }

    public class Button : Behaviour { }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>Scene builders by name, filled by the host.</summary>
        public static Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static Scene active;

        public static Scene GetActiveScene() => active;

        /// <summary>
        /// The scene is swapped at once, inside the call; Unity finishes LoadScene on the next
        /// frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            foreach (var gameObject in Object.all.ToArray()) Object.Destroy(gameObject);
            active.name = sceneName;
            builders[sceneName]();
        }
    }
}
