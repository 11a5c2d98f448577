// Stand-in for the Unity engine (UnityEngine): the engine's own components and assets. They hold
// what the scripts set and read back; nothing is rendered, played, animated or simulated.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float farClipPlane = 1000f;
        public float fieldOfView = 60f;
        public float orthographicSize = 5f;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor = Color.black;

        /// <summary>The first enabled camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                return Engine.FindObjects(typeof(Camera)).Cast<Camera>()
                    .FirstOrDefault(c => c.enabled && c.gameObject.CompareTag("MainCamera"));
            }
        }

        private float TanHalfFieldOfView
        {
            get { return Mathf.Sin(fieldOfView * 0.5f * Mathf.Deg2Rad) / Mathf.Cos(fieldOfView * 0.5f * Mathf.Deg2Rad); }
        }

        public Ray ViewportPointToRay(Vector3 position)
        {
            // The ray starts at the camera's position and ignores rect and orthographic mode,
            // whereas Unity starts it on the near clip plane and honours both.
            float tan = TanHalfFieldOfView;
            float aspect = (float)Screen.width / Screen.height;
            var local = new Vector3((position.x - 0.5f) * 2f * tan * aspect, (position.y - 0.5f) * 2f * tan, 1f);
            return new Ray(transform.position, transform.rotation * local);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float tan = TanHalfFieldOfView;
            float aspect = (float)Screen.width / Screen.height;
            float depthZ = local.z != 0f ? local.z : 1E-05f;
            // Screen coordinates span the whole screen whatever rect is, whereas Unity maps them
            // into the camera's pixel rect.
            float x = (local.x / (depthZ * tan * aspect) + 1f) * 0.5f * Screen.width;
            float y = (local.y / (depthZ * tan) + 1f) * 0.5f * Screen.height;
            return new Vector3(x, y, local.z);
        }
    }

    public enum CameraClearFlags
    {
        Skybox = 1,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        private bool _playing;

        public bool isPlaying
        {
            get { return _playing; }
        }

        public void Play()
        {
            // isPlaying stays true until Stop, even for a clip that does not loop, whereas Unity
            // clears it when the clip ends.
            _playing = clip != null;
        }

        public void Stop()
        {
            _playing = false;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
        }

    }



    public class Animation : Behaviour
    {
        public bool Play() { return true; }
        public bool Play(string animation) { return true; }
        public void Stop() { }
        public void Stop(string name) { }
    }

    public class Animator : Behaviour
    {
        public void SetTrigger(string name) { }
        public void ResetTrigger(string name) { }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material((Shader)null);
        public Material sharedMaterial;

        public Bounds bounds
        {
            // The bounds are a unit cube scaled by lossyScale, whereas Unity takes them from the
            // rendered mesh.
            get { return new Bounds(transform.position, transform.lossyScale); }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        public void SetColors(Color start, Color end) { }
        public void SetWidth(float start, float end) { }
        public void SetPosition(int index, Vector3 position) { }
    }

    public class ParticleRenderer : Renderer
    {
    }

    public class MeshParticleEmitter : Component
    {
        public float minEmission;
        public float maxEmission;
    }

    public class ParticleSystem : Component
    {
        private bool _playing;

        public bool isPlaying
        {
            get { return _playing; }
        }

        public void Play() { _playing = true; }
        public void Stop() { _playing = false; }
    }

    public class Material : Object
    {
        private Material()
        {
        }

        public Material(Shader shader)
        {
        }

        public Color color = Color.white;


        public void SetFloat(string name, float value) { }
    }

    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            // Any name gives a new shader here, whereas Unity returns null for a shader it cannot
            // find.
            return new Shader { name = name };
        }
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class AudioClip : Object
    {
    }

    public class Light : Behaviour
    {
    }

    public class LensFlare : Behaviour
    {
    }

    public class GUITexture : Behaviour
    {
    }

    /// <summary>Colliders only carry their shape: collisions and triggers come as messages from the host.</summary>
    public class Collider : Component
    {
        public bool enabled = true;

        public virtual Bounds bounds
        {
            get
            {
                if (!enabled || !gameObject.activeInHierarchy)
                {
                    return new Bounds(Vector3.zero, Vector3.zero);
                }
                return new Bounds(transform.position, transform.lossyScale);
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                if (!enabled || !gameObject.activeInHierarchy)
                {
                    return new Bounds(Vector3.zero, Vector3.zero);
                }
                // The size is not rotated, so a turned box keeps its local extents, whereas
                // Unity's bounds enclose the rotated box along the world axes.
                Vector3 s = Vector3.Scale(size, transform.lossyScale);
                return new Bounds(transform.TransformPoint(center), new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }
    }

    public class CapsuleCollider : Collider
    {
    }

    public class TerrainCollider : Collider
    {
    }

    /// <summary>Moves its object by the motion given; with an active terrain it stands on its ground.</summary>
    public class CharacterController : Collider
    {
        public bool isGrounded { get; private set; }
        public Vector3 velocity { get; private set; }

        public CollisionFlags Move(Vector3 motion)
        {
            Vector3 start = transform.position;
            Vector3 target = start + motion;
            isGrounded = false;
            Terrain terrain = Terrain.activeTerrain;
            if (terrain != null)
            {
                // Only the terrain stops the motion and other colliders are passed through, unlike
                // Unity's controller, which collides with them.
                float ground = terrain.SampleHeight(target) + terrain.transform.position.y;
                if (target.y <= ground)
                {
                    target.y = ground;
                    isGrounded = true;
                }
            }
            transform.position = target;
            velocity = Time.deltaTime > 0f ? (target - start) / Time.deltaTime : Vector3.zero;
            return isGrounded ? CollisionFlags.Below : CollisionFlags.None;
        }
    }

    public enum CollisionFlags
    {
        None = 0,
        Sides = 1,
        Above = 2,
        Below = 4
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1f;
    }

    /// <summary>What the host hands to OnCollisionEnter, as the physics would.</summary>
    public class Collision
    {
        public Collider collider;
        public ContactPoint[] contacts = new ContactPoint[0];

        public GameObject gameObject
        {
            get { return collider != null ? collider.gameObject : null; }
        }

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
    }

    /// <summary>A scene's terrain: its data and ground height; nothing is drawn.</summary>
    public class Terrain : Behaviour
    {
        public TerrainData terrainData = new TerrainData();
        public float detailObjectDensity = 1f;

        /// <summary>The first enabled terrain of the live scene, or null.</summary>
        public static Terrain activeTerrain
        {
            get { return Engine.FindObjects(typeof(Terrain)).Cast<Terrain>().FirstOrDefault(t => t.enabled); }
        }

        public float SampleHeight(Vector3 worldPosition)
        {
            return terrainData.GetHeight(worldPosition - transform.position);
        }
    }

    public class TerrainData : Object
    {
        public Vector3 size = new Vector3(1000f, 600f, 1000f);
        public TreeInstance[] treeInstances = new TreeInstance[0];

        /// <summary>Height (relative to the terrain) at a local position: flat unless the host sets a function.</summary>
        public System.Func<Vector3, float> HeightFunction;

        internal float GetHeight(Vector3 local)
        {
            return HeightFunction != null ? HeightFunction(local) : 0f;
        }
    }

    public struct TreeInstance
    {
        public Vector3 position;
        public float heightScale;
    }
}
