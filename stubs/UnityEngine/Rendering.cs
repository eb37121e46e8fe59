// Stand-in for the Unity engine's camera, renderers, lights, particles, animator and audio. There is
// no renderer and no sound device: they keep the values the scripts set, and a played sound prints
// its clip's name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Orthographic, looking along +z at a fixed 1280x720 screen.</summary>
    public class Camera : Behaviour
    {
        public const float ScreenWidth = 1280, ScreenHeight = 720;
        public float orthographicSize = 5;

        /// <summary>The enabled camera on an active object tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject o in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera camera = o.GetComponent<Camera>();
                    if (camera != null && camera.enabled) return camera;
                }
                return null;
            }
        }

        /// <summary>z of the point is its distance in front of the camera.</summary>
        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float halfWidth = orthographicSize * ScreenWidth / ScreenHeight;
            return new Vector3(c.x + (p.x * 2 - 1) * halfWidth, c.y + (p.y * 2 - 1) * orthographicSize, c.z + p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportToWorldPoint(new Vector3(p.x / ScreenWidth, p.y / ScreenHeight, p.z)); }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float halfWidth = orthographicSize * ScreenWidth / ScreenHeight;
            return new Vector3(((p.x - c.x) / halfWidth + 1) / 2 * ScreenWidth, ((p.y - c.y) / orthographicSize + 1) / 2 * ScreenHeight, p.z - c.z);
        }
    }

    /// <summary>A blank placeholder image with a name and a size in world units.</summary>
    public class Sprite : Object
    {
        public readonly Vector2 size;
        public Sprite(string name, float width, float height) { this.name = name; size = new Vector2(width, height); }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public override Bounds bounds
        {
            get { return new Bounds(transform.position, sprite == null ? Vector3.zero : (Vector3)sprite.size); }
        }
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
    }

    public class ParticleSystem : Component { }

    /// <summary>Keeps the parameters and triggers that the scripts set.</summary>
    public class Animator : Behaviour
    {
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetTrigger(string name) { parameters[name] = "triggered at frame " + Time.frameCount; }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        /// <summary>Prints the clip's name: the stand-in of the sound device.</summary>
        public void PlayOneShot(AudioClip clip) { Console.WriteLine("sound: " + clip.name); }
    }
}
