// Stand-in for Unity, written for this project: renderers, animator, audio and camera. Nothing is
// drawn, animated or heard: each keeps what is set on it, so that it can be read back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A blank placeholder for a material asset.</summary>
    public class Material : Object
    {
        public Material(string name) { this.name = name; }
    }

    /// <summary>A blank placeholder for a sound asset.</summary>
    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        readonly Dictionary<int, float> weights = new Dictionary<int, float>();

        public void SetBlendShapeWeight(int index, float value) { weights[index] = value; }
        public float GetBlendShapeWeight(int index) => weights.TryGetValue(index, out float w) ? w : 0;
    }

    public class LineRenderer : Renderer
    {
        readonly Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public Vector3 GetPosition(int index) => positions[index];
    }

    public class Halo : Behaviour { }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        /// <summary>A trigger reads as a set bool.</summary>
        public void SetTrigger(string name) { parameters[name] = true; }
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && v is bool b && b;
        public int GetInteger(string name) => parameters.TryGetValue(name, out object v) && v is int i ? i : 0;
    }

    public class AudioSource : Behaviour
    {
        /// <summary>Every clip played, by name, in order.</summary>
        public static readonly List<string> played = new List<string>();

        public int priority = 128;

        /// <summary>A disabled source plays nothing, as in Unity.</summary>
        public void PlayOneShot(AudioClip clip)
        {
            if (!enabled) return;
            string clipName = clip == null ? "(none)" : clip.name;
            played.Add(clipName);
            Console.WriteLine("  sound " + clipName + " (" + gameObject.name + ")");
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                // Checks the tag and the object's active state but not whether the Camera
                // component is enabled, unlike Unity, which returns the first enabled camera
                // tagged MainCamera.
                GameObject o = Engine.objects.Find(g => !g.destroyed && g.tag == "MainCamera" && g.activeInHierarchy);
                return o?.GetComponent<Camera>();
            }
        }

        float HalfHeight => (float)Math.Tan(fieldOfView * Math.PI / 360);
        float Aspect => (float)Screen.width / Screen.height;

        public Ray ScreenPointToRay(Vector3 pos)
        {
            var local = new Vector3((pos.x / Screen.width * 2 - 1) * HalfHeight * Aspect, (pos.y / Screen.height * 2 - 1) * HalfHeight, 1);
            return new Ray(transform.position, transform.rotation * local);
        }

        public Vector3 ScreenToViewportPoint(Vector3 pos) => new Vector3(pos.x / Screen.width, pos.y / Screen.height, pos.z);

        public Vector3 WorldToScreenPoint(Vector3 pos)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (pos - transform.position);
            return new Vector3((local.x / local.z / HalfHeight / Aspect + 1) / 2 * Screen.width, (local.y / local.z / HalfHeight + 1) / 2 * Screen.height, local.z);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 in this stub, unlike Unity, where Screen reports the size of the
        /// actual screen or window.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
    }
}
