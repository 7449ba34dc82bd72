// Stands in for Unity's engine: cameras, lights, materials, renderers, animators, curves and
// particles. They hold their state and draw nothing.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        /// <summary>The first active, enabled camera whose object is tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject g in Loop.objects)
                    if (g.tag == "MainCamera" && g.Running)
                        foreach (Component c in g.components) if (c is Camera cam && cam.enabled) return cam;
                return null;
            }
        }

        /// <summary>Screen pixels from the bottom left; z is the depth in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (world - transform.position);
            float hh = v.z * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad), hw = hh * Screen.width / Screen.height;
            return new Vector3(Screen.width * 0.5f * (1 + v.x / hw), Screen.height * 0.5f * (1 + v.y / hh), v.z);
        }
    }

    public enum LightShadows { None = 0, Hard = 1 }

    public class Light : Behaviour
    {
        public float intensity = 1f, range = 10f;
        public LightShadows shadows;
    }

    public class Texture : Object { }

    public class Material : Object
    {
        /// <summary>A material of that name (there are no shaders here to make one from).</summary>
        public Material(string name) { this.name = name; }
        /// <summary>Nothing is drawn, so the shader value is not kept.</summary>
        public void SetVector(string propertyName, Vector4 vector) { }
    }

    /// <summary>Any renderer; GetComponent&lt;Renderer&gt;() also finds a MeshRenderer.</summary>
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class MeshRenderer : Renderer { }

    public class Skybox : Behaviour
    {
        public Material material;
    }

    public class Animator : Behaviour
    {
        /// <summary>Nothing is animated.</summary>
        public void Play(string stateName) { }
    }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    public class AnimationCurve
    {
        readonly Keyframe[] k;
        public AnimationCurve(params Keyframe[] keys)
        {
            k = (Keyframe[])keys.Clone();
            Array.Sort(k, (a, b) => a.time.CompareTo(b.time));
        }
        /// <summary>Straight lines between the keys; the end values outside them.</summary>
        public float Evaluate(float time)
        {
            if (k.Length == 0) return 0;
            if (time <= k[0].time) return k[0].value;
            for (int i = 1; i < k.Length; i++)
                if (time < k[i].time)
                    return k[i - 1].value + (k[i].value - k[i - 1].value) * (time - k[i - 1].time) / (k[i].time - k[i - 1].time);
            return k[k.Length - 1].value;
        }
    }

    public class ParticleSystem : Component
    {
        public float emissionRate = 10f, startSpeed = 5f;
        public void Play() { }
    }
}
