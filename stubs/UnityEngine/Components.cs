// Stand-in for the Unity engine's components that only hold state here (no drawing, physics or
// sound output): cameras, renderers, sprites, audio, animators, particles, colliders, bodies,
// line renderers, canvases, and the inspector attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int min, int max) { } }
    [AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Class)] public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// This stub only constructs the object; Unity's CreateInstance also runs the new object's
        /// Awake and OnEnable, which this stub never calls.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)Activator.CreateInstance(typeof(T), true); }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }
    public class Sprite : Object
    {
        public Texture2D texture = new Texture2D(1, 1);
    }
    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        public Material() { }
        public Material(Material source) { color = source.color; mainTexture = source.mainTexture; }
        public void SetColor(string name, Color value) { properties[name] = value; if (name == "_Color") color = value; }
        public Color GetColor(string name) { object v; return properties.TryGetValue(name, out v) ? (Color)v : color; }
        public void SetTexture(string name, Texture value) { properties[name] = value; if (name == "_MainTex") mainTexture = value; }
        public void SetFloat(string name, float value) { properties[name] = value; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
        public Material sharedMaterial { get { return material; } set { material = value; } }
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public int sortingLayerID;
        public bool castShadows, receiveShadows;
        /// <summary>
        /// This is true whenever the renderer is enabled and its object is active; in Unity it is
        /// true only while some camera actually renders it.
        /// </summary>
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
    }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public bool orthographic = true;
        public Color backgroundColor = Color.black;
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>The camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            // Maps the point as for an orthographic, unrotated camera and ignores perspective.
            // With Screen.height 1000 and orthographicSize 5, one pixel is 0.01 units, so the
            // centre of the screen maps to the camera's own x and y.
            float unitsPerPixel = 2 * orthographicSize / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unitsPerPixel, c.y + (p.y - Screen.height / 2f) * unitsPerPixel, c.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            float pixelsPerUnit = Screen.height / (2 * orthographicSize);
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) * pixelsPerUnit + Screen.width / 2f, (p.y - c.y) * pixelsPerUnit + Screen.height / 2f, p.z - c.z);
        }
    }

    public class AudioClip : Object
    {
        /// <summary>Blank placeholder clips last one second.</summary>
        public float length = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool loop, mute, playOnAwake = true;
        float startedAt = -1;
        float offset;

        /// <summary>Where the clip is: advances with time while playing, and stops at the clip's end unless looping.</summary>
        public float time
        {
            get
            {
                if (startedAt < 0) return offset;
                float t = offset + (Time.time - startedAt) * Math.Abs(pitch);
                if (clip == null) return 0;
                if (loop) return clip.length > 0 ? t % clip.length : 0;
                return Math.Min(t, clip.length);
            }
            set { offset = value; if (startedAt >= 0) startedAt = Time.time; }
        }
        public bool isPlaying
        {
            get { return startedAt >= 0 && clip != null && (loop || offset + (Time.time - startedAt) * Math.Abs(pitch) < clip.length); }
        }
        public void Play() { offset = 0; startedAt = Time.time; }
        public void Stop() { startedAt = -1; offset = 0; }
        public void Pause() { offset = time; startedAt = -1; }
        public void UnPause() { if (startedAt < 0) startedAt = Time.time; }
        public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1); }
        /// <summary>
        /// Records the clip and ignores volumeScale; nothing plays, and isPlaying and time stay
        /// unchanged, whereas Unity mixes the clip in at the scaled volume.
        /// </summary>
        public void PlayOneShot(AudioClip c, float volumeScale) { lastOneShot = c; }
        /// <summary>The last clip played as a one-shot (what a listener would have heard).</summary>
        public AudioClip lastOneShot;
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        /// <summary>The last state played or trigger set (what the clip would show).</summary>
        public string state = "";
        /// <summary>
        /// This stub also stores the trigger's name as the state, as if the trigger led straight to
        /// a state of that name; Unity only follows the transitions that the controller defines.
        /// </summary>
        public void SetTrigger(string name) { parameters[name] = true; state = name; }
        public void ResetTrigger(string name) { parameters.Remove(name); }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && (bool)v; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) { object v; return parameters.TryGetValue(name, out v) ? (float)v : 0; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public int GetInteger(string name) { object v; return parameters.TryGetValue(name, out v) ? (int)v : 0; }
        public void Play(string stateName) { state = stateName; }
        public void Play(string stateName, int layer) { state = stateName; }
        public void Play(string stateName, int layer, float normalizedTime) { state = stateName; }
        public void Play(int stateNameHash) { state = stateNameHash.ToString(); }
        public void StopPlayback() { }
        public void Rebind() { }
    }

    public class Animation : Behaviour
    {
        public string playing;
        public bool isPlaying { get { return playing != null; } }
        public bool Play() { playing = "default"; return true; }
        public bool Play(string name) { playing = name; return true; }
        public void Stop() { playing = null; }
    }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        public bool isPlaying { get; private set; }
        public bool isStopped { get { return !isPlaying; } }
        public MainModule main { get { return new MainModule(this); } }
        public void Play() { isPlaying = true; }
        public void Play(bool withChildren) { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Stop(bool withChildren) { isPlaying = false; }
        /// <summary>
        /// Pausing here reads as stopped, since isStopped becomes true, whereas in Unity a paused
        /// system is neither playing nor stopped and keeps its particles.
        /// </summary>
        public void Pause() { isPlaying = false; }
        public void Clear() { }
        public void Clear(bool withChildren) { }
        public void Emit(int count) { isPlaying = true; }

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public MinMaxGradient startColor { get { return system.startColor; } set { system.startColor = value.color; } }
        }
    }

    public struct MinMaxGradient
    {
        public Color color;
        public MinMaxGradient(Color color) { this.color = color; }
        public static implicit operator MinMaxGradient(Color c) { return new MinMaxGradient(c); }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one, center = Vector3.zero;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody { get { return GetComponent<Rigidbody2D>(); } }
    }
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
    }
    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }
    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];
    }
    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];
        public void SetPath(int index, Vector2[] path) { points = (Vector2[])path.Clone(); }
    }

    /// <summary>A contact: what the other side of the collision was.</summary>
    public class Collision2D
    {
        public Collider2D collider;
        public Collider2D otherCollider;
        public Rigidbody2D rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public Vector2 relativeVelocity;
    }

    public enum ForceMode2D { Force = 0, Impulse = 1 }
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1;
        public float mass = 1;
        public bool isKinematic;
        public bool simulated = true;
        public bool freezeRotation;
        public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (isKinematic) return;
            // Velocity changes at once rather than at the next physics step. Impulse adds force /
            // mass, and Force adds one fixed step's worth: with force (10, 0), mass 2 and
            // fixedDeltaTime 0.02, velocity gains 0.1 in x, or 5 as an impulse.
            velocity += mode == ForceMode2D.Impulse ? force / mass : force * (Time.fixedDeltaTime / mass);
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        /// <summary>No physics world here: a ray hits nothing.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return new RaycastHit2D(); }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) { return new RaycastHit2D(); }
    }

    public class LineRenderer : Renderer
    {
        public Vector3[] points = new Vector3[0];
        public float startWidth = 1, endWidth = 1;
        public Color startColor = Color.white, endColor = Color.white;
        public bool useWorldSpace = true;
        public int positionCount { get { return points.Length; } set { SetVertexCount(value); } }
        public void SetVertexCount(int count) { Array.Resize(ref points, count); }
        public void SetPosition(int index, Vector3 position) { points[index] = position; }
        public Vector3 GetPosition(int index) { return points[index]; }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool interactable = true, blocksRaycasts = true;
    }
    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }
    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition, sizeDelta;
    }
}
