// Stand-in for Unity's engine: the built-in components and assets that the game's scripts use.
// Nothing is drawn or heard: sounds are only recorded, and a Rigidbody only moves by its velocity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class Material : Object
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Font : Object
    {
        public Material material = new Material();
    }

    public class AudioSource : Component
    {
        // The names of the clips played, for the start to print.
        public static readonly List<string> played = new List<string>();
        float loudness = 1f;
        public AudioClip clip;
        public bool loop, playOnAwake = true, isPlaying;
        public float pitch = 1f;
        public float volume { get => loudness; set => loudness = Mathf.Clamp01(value); }

        public void Play()
        {
            isPlaying = true;
            played.Add(clip?.name);
        }

        public void PlayOneShot(AudioClip oneShot) => played.Add(oneShot?.name);
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] materials = { new Material() };
        public Material material { get => materials[0]; set => materials[0] = value; }

        internal override Object Clone()
        {
            var copy = (Renderer)base.Clone();
            copy.materials = materials.Select(m => (Material)m.Clone()).ToArray();
            return copy;
        }
    }

    public enum TextAnchor { MiddleCenter }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = new Color(1, 1, 1, 1);
        public TextAnchor anchor;
        public Font font;
        public float characterSize = 1f;
        public int fontSize;
    }

    public class GUIText : Component
    {
        public string text = "";
    }

    public class GUITexture : Component
    {
        public bool enabled = true;
        public Rect pixelInset;
    }

    public class Camera : Component
    {
        public Color backgroundColor;
        public float pixelWidth => Screen.width;
        public float pixelHeight => Screen.height;

        public static Camera main =>
            (Camera)GameObject.FindGameObjectsWithTag("MainCamera").FirstOrDefault()?.GetComponent(typeof(Camera));

        // A plain mapping: the screen's centre lies straight ahead of the camera, z away.
        public Vector3 ScreenToWorldPoint(Vector3 p) =>
            transform.position + new Vector3((p.x - pixelWidth / 2) / pixelHeight * p.z, (p.y - pixelHeight / 2) / pixelHeight * p.z, p.z);
    }

    public class ParticleSystem : Component
    {
        public bool enableEmission = true;
        public float playbackSpeed = 1f;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Collider : Component
    {
        // A unit box around the object, scaled with it.
        public Bounds bounds => new Bounds(transform.localScale);
    }

    public class Collision
    {
        public GameObject gameObject;
    }
}
