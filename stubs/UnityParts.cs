// Stand-in for the Unity engine (UnityEngine): audio, animation, physics, rendering and WWW parts.
// No sound is played and nothing is drawn; plays are logged. Physics is not simulated: raycasts
// take every collider as a sphere round its transform, and the engine's part delivers trigger and
// collision messages with GameObject.SendMessage.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioListener : Behaviour { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            // isPlaying is set only here and never drops back, whereas Unity's turns false once
            // the clip has finished; PlayOneShot leaves it unchanged.
            isPlaying = clip;
            Debug.Log("Audio: " + name + " plays " + clip);
        }

        public void PlayOneShot(AudioClip clip) { Debug.Log("Audio: " + name + " plays " + clip); }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { Debug.Log("Audio: plays " + clip + " at " + position); }
    }

    public struct AnimatorStateInfo
    {
        /// <summary>No controller is loaded, so no state name matches.</summary>
        public bool IsName(string name) => false;
        /// <summary>
        /// Fixed at 0, where Unity's advances as the current state plays, so code waiting for a
        /// state to reach its end never sees it end here.
        /// </summary>
        public float normalizedTime => 0;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) => parameters.TryGetValue(name, out object v) && v is float f ? f : 0;
        public void SetTrigger(string name) { parameters[name] = true; }
        public void ResetTrigger(string name) { parameters.Remove(name); }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo();
    }

    public class Animation : Behaviour { }

    public class AnimationClip : Object { }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public bool isKinematic;
        public Vector3 velocity;

        /// <summary>Not simulated: the force is only added to the velocity, at a mass of 1.</summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { velocity += force; }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider { }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class CapsuleCollider : Collider { }

    public class MeshCollider : Collider
    {
        public bool convex;
    }

    public class CharacterController : Collider { }

    public class Collision
    {
        public Collision(GameObject other) { gameObject = other; }

        public GameObject gameObject { get; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody => collider ? collider.GetComponentInParent<Rigidbody>() : null;
        public Transform transform => rigidbody ? rigidbody.transform : collider?.transform;
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        /// <summary>The nearest enabled collider of an active object that the ray enters; layers are not kept.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = -1) =>
            SphereCast(origin, 0, direction, out hitInfo, maxDistance, layerMask);

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            if (d == Vector3.zero)
                return false;
            float best = maxDistance;
            foreach (GameObject go in EngineLoop.objects.Where(o => o.activeInHierarchy).ToArray())
                foreach (Collider c in go.GetComponents<Collider>())
                {
                    // Any collider but a SphereCollider counts as a sphere of radius 0.5 whatever
                    // its size, while Unity tests the real box, capsule or mesh shape; for example
                    // a SphereCollider of radius 0.5 swept with radius 0.2 is met 0.7 from its
                    // centre.
                    float r = (c is SphereCollider s ? s.radius : 0.5f) + radius;
                    Vector3 oc = origin - c.transform.position;
                    float b = Vector3.Dot(oc, d), inside = oc.sqrMagnitude - r * r, disc = b * b - inside;
                    if (!c.enabled || inside < 0 || disc < 0)
                        continue;
                    float t = -b - (float)Math.Sqrt(disc);
                    if (t >= 0 && t <= best)
                    {
                        best = t;
                        hitInfo = new RaycastHit { collider = c, point = origin + d * t, distance = t };
                    }
                }
            return hitInfo.collider;
        }

        /// <summary>
        /// An empty body, whereas Unity stops contacts between the two colliders from then on.
        /// </summary>
        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true) { }
    }

    public class Camera : Behaviour
    {
        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera")
            .Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled);
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class Sprite : Object { }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        byte[] data;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>Keeps the bytes and reads the size from a PNG header; other data is refused.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G')
                return false;
            this.data = data;
            width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            return true;
        }

        public void Apply() { }
    }

    /// <summary>Fetches in the background, on a thread of its own so that a frame loop holding the thread pool
    /// cannot hold it up: http(s) with HttpClient, file:// from disk.</summary>
    public class WWW
    {
        readonly Task<byte[]> fetch;

        public WWW(string url)
        {
            fetch = Task.Factory.StartNew(() => Fetch(url), System.Threading.CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default).Unwrap();
        }

        static async Task<byte[]> Fetch(string url)
        {
            Uri uri = new Uri(url);
            if (uri.IsFile)
                return File.ReadAllBytes(uri.LocalPath);
            using (HttpClient client = new HttpClient())
            {
                HttpResponseMessage response = await client.GetAsync(uri);
                response.EnsureSuccessStatusCode();
                return await response.Content.ReadAsByteArrayAsync();
            }
        }

        public bool isDone => fetch.IsCompleted;
        public string error => fetch.IsFaulted ? fetch.Exception.InnerException.Message : null;
        public byte[] bytes => fetch.IsCompletedSuccessfully ? fetch.Result : new byte[0];
        public string text => Encoding.UTF8.GetString(bytes);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        public Image image;

        public bool IsInteractable() => interactable;
    }

    public class Button : Selectable { }
}

namespace UnityEngine.AI
{
    /// <summary>With no navmesh, it moves its transform straight toward the destination at speed while not stopped.</summary>
    public class NavMeshAgent : Behaviour
    {
        Vector3 target;
        bool hasPath;

        public bool isStopped;
        public float speed = 3.5f;
        public float acceleration = 8;
        public Vector3 velocity;
        public bool updateRotation = true;
        public bool autoTraverseOffMeshLink = true;

        public Vector3 destination { get { return hasPath ? target : transform.position; } set { SetDestination(value); } }
        public float remainingDistance => hasPath ? Vector3.Distance(transform.position, target) : 0;
        public bool pathPending => false;

        public bool SetDestination(Vector3 target)
        {
            this.target = target;
            hasPath = true;
            return true;
        }

        /// <summary>
        /// Moves at full speed from the first tick and leaves velocity as it was set, where Unity's
        /// agent speeds up by acceleration and reports its own velocity.
        /// </summary>
        internal override void Tick()
        {
            if (hasPath && !isStopped && speed > 0)
                transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
        }
    }

    public struct NavMeshHit
    {
        public Vector3 position;
    }

    public static class NavMesh
    {
        /// <summary>
        /// Always succeeds with the point unchanged, where Unity gives false when no navmesh point
        /// lies within maxDistance.
        /// </summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition };
            return true;
        }
    }

    public class OffMeshLink : Behaviour
    {
        public Transform endTransform;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name, int buildIndex)
        {
            this.name = name;
            this.buildIndex = buildIndex;
        }

        public string name { get; }
        public int buildIndex { get; }
    }

    public enum LoadSceneMode { Single, Additive }

    /// <summary>A load, at the end of the frame, destroys every object not kept by DontDestroyOnLoad, makes the
    /// scene active and raises sceneLoaded, so the engine's part can lay that scene's objects.</summary>
    public static class SceneManager
    {
        static Scene active;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;
        public static void LoadScene(string sceneName) { EngineLoop.pendingScene = new Scene(sceneName, -1); }
        public static void LoadScene(int sceneBuildIndex) { EngineLoop.pendingScene = new Scene("", sceneBuildIndex); }

        internal static void Loaded(Scene scene)
        {
            active = scene;
            sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
        }

        internal static void Reset(string sceneName)
        {
            active = new Scene(sceneName, -1);
            sceneLoaded = null;
        }
    }
}
