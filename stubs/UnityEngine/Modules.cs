// A plain stand-in for the Unity engine, not the engine itself: time, input, physics, the camera,
// rendering, sound, the UI and scene loading, each doing the plain real thing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
        /// <summary>Scaled game time since the start.</summary>
        public static float time;
    }

    /// <summary>The host sets the cursor and presses or releases keys; each shows in the next frame only.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();

        public static void Press(KeyCode key) => down.Add(key);
        public static void Release(KeyCode key) => up.Add(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
        }
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);
    }

    public static class Application
    {
        /// <summary>Set by Quit; the host ends the game when it sees it.</summary>
        public static bool hasQuit;

        public static void Quit()
        {
            hasQuit = true;
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    /// <summary>A sphere of the given radius about its object's position.</summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public float radius = 1;
    }

    public static class Physics
    {
        static IEnumerable<Collider> Colliders() =>
            GameObject.scene.Where(g => g.active).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled);

        /// <summary>The nearest enabled collider that the ray passes through.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit();
            float nearest = float.MaxValue;
            foreach (Collider c in Colliders())
            {
                Vector3 to = c.transform.position - ray.origin;
                float along = Vector3.Dot(to, ray.direction);
                float aside = Vector3.Dot(to, to) - along * along;
                if (aside > c.radius * c.radius) continue;
                float half = (float)Math.Sqrt(c.radius * c.radius - aside);
                if (along + half < 0 || along - half >= nearest) continue;
                nearest = along - half;
                hit.collider = c;
            }
            return hit.collider != null;
        }
        public static bool CheckSphere(Vector3 position, float radius) =>
            Colliders().Any(c => (c.transform.position - position).magnitude < radius + c.radius);
    }

    public class Material
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Canvas : Behaviour
    {
    }

    /// <summary>Looks straight down; one screen pixel is one world unit on x and z, centred on the camera.</summary>
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                Camera cam = GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
                return cam != null && cam.enabled ? cam : null;
            }
        }
        /// <summary>The point's z is the depth below the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 point)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + point.x - Screen.width / 2f, c.y - point.z, c.z + point.y - Screen.height / 2f);
        }
        public Ray ScreenPointToRay(Vector3 point) =>
            new Ray(ScreenToWorldPoint(new Vector3(point.x, point.y, 0)), new Vector3(0, -1, 0));
    }

    public class AudioClip : Object
    {
        /// <summary>Seconds.</summary>
        public float length;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    /// <summary>A play lasts the clip's length of game time; the console line it writes stands for the speaker.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        float playsUntil;

        public bool isPlaying => Time.time < playsUntil;

        public void Play()
        {
            playsUntil = Sound(clip);
        }
        public void PlayOneShot(AudioClip oneShot)
        {
            playsUntil = Math.Max(playsUntil, Sound(oneShot));
        }
        float Sound(AudioClip played)
        {
            Console.WriteLine($"[sound] {gameObject.name} plays {played.name}");
            return Time.time + played.length;
        }
    }

    public class AsyncOperation
    {
        public bool allowSceneActivation = true;
        internal int sceneBuildIndex;
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
    }

    public class Text : Behaviour
    {
        public Color color = Color.white;
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>The host registers what builds each build index.</summary>
    public static class SceneManager
    {
        public static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        public static int loaded = -1;
        static AsyncOperation pending;

        /// <summary>Empties the scene and builds scene sceneBuildIndex.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            GameObject.scene.Clear();
            pending = null;
            loaded = sceneBuildIndex;
            builders[sceneBuildIndex]();
        }
        /// <summary>The scene loads in the first frame in which allowSceneActivation is true.</summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            return pending = new AsyncOperation { sceneBuildIndex = sceneBuildIndex };
        }
        internal static void Activate()
        {
            if (pending != null && pending.allowSceneActivation) LoadScene(pending.sceneBuildIndex);
        }
    }
}
