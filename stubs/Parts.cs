// A plain stand-in for the Unity engine (not the engine): renderers, sound, camera, bodies, colliders
// and UI text, with no device behind them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material
    {
        public Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();
        internal Renderer owner;

        public void SetColor(string name, Color value) => colors[name] = value;
        public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
        public void SetTextureScale(string name, Vector2 value) => scales[name] = value;
    }

    public class Renderer : Component
    {
        Material own;

        /// <summary>
        /// This renderer's own Material; a copied renderer's starts with its original's values.
        /// </summary>
        public Material material
        {
            get
            {
                if (own == null || own.owner != this)
                {
                    Material from = own ?? new Material();
                    own = new Material
                    {
                        owner = this,
                        colors = new Dictionary<string, Color>(from.colors),
                        offsets = new Dictionary<string, Vector2>(from.offsets),
                        scales = new Dictionary<string, Vector2>(from.scales),
                    };
                }
                return own;
            }
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip, float volumeScale) => Debug.Log($"(sound: {clip.name}, volume {volumeScale})");
    }

    public class Camera : Component
    {
        public static Camera main => Object.FindObjectOfType<Camera>();
    }

    public enum ForceMode
    {
        Impulse,
    }

    /// <summary>
    /// Mass 1: an impulse adds to the velocity, a torque impulse to the spin.
    /// </summary>
    public class Rigidbody : Component
    {
        public bool isKinematic;
        internal Vector3 velocity, spin;

        public void AddForce(Vector3 force, ForceMode mode) => velocity += force;
        public void AddTorque(Vector3 torque, ForceMode mode) => spin += torque;
    }

    public class Collider : Component
    {
        public bool isTrigger;
        /// <summary>
        /// Edge of the box around the transform's position.
        /// </summary>
        public float size = 1f;
    }

    public class HideInInspector : Attribute
    {
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}
