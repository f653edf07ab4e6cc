// Stand-in for the Unity engine (not Unity's code): bodies, colliders, renderers, animators, audio and the camera.
// Nothing is drawn or heard: each keeps what it was asked, so a run can read it.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyConstraints2D { None, FreezePositionY }

    // Each fixed step moves the body by its velocity, but not along a frozen axis.
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public RigidbodyConstraints2D constraints;
        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        /// <summary>
        /// Unity keeps size only on BoxCollider2D, not on Collider2D. Here every collider has it, 1
        /// by 1 by default, and bounds centres it on the position with no scale or offset.
        /// </summary>
        public Vector2 size = new Vector2(1f, 1f);
        public Bounds bounds => new Bounds(transform.position, size);
    }

    public class Collision2D { }

    public class Sprite : Object { }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TrailRenderer : Behaviour { }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class MeshRenderer : Behaviour
    {
        Material[] mats;
        public Material[] materials => mats ?? (mats = new[] { new Material() });
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        public readonly List<string> triggers = new List<string>();
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetTrigger(string name) => triggers.Add(name);
        public void SetBool(string name, bool value) => bools[name] = value;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute, isPlaying;
        public readonly List<AudioClip> played = new List<AudioClip>();
        /// <summary>
        /// isPlaying stays true until Stop, unlike Unity, where a clip that isn't looping ends on
        /// its own.
        /// </summary>
        public void Play() { isPlaying = true; played.Add(clip); }
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip, float volumeScale) => played.Add(clip);
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public enum TextAnchor { UpperLeft }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        public static string label;
        public static void Label(Rect position, string text, GUIStyle style) => label = text;
    }
}
