// A plain stand-in for the Unity engine (not the engine): vectors, turns, colours, noise and random
// numbers, as far as src/ uses them.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 up => new Vector3(0f, 1f, 0f);
        public static Vector3 zero => new Vector3(0f, 0f, 0f);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        /// <summary>
        /// Equal within a small distance, as in the engine.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) => Distance(a, b) < 1e-5f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object other) => other is Vector3 v && this == v;
        public override int GetHashCode() => (x, y, z).GetHashCode();
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";

        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 velocity, float smoothTime)
        {
            return new Vector3(Damp(current.x, target.x, ref velocity.x, smoothTime),
                               Damp(current.y, target.y, ref velocity.y, smoothTime),
                               Damp(current.z, target.z, ref velocity.z, smoothTime));
        }

        /// <summary>
        /// One step of a critically damped spring that reaches the target in about smoothTime.
        /// </summary>
        internal static float Damp(float current, float target, ref float velocity, float smoothTime)
        {
            float omega = 2f / smoothTime;
            float x = omega * Time.deltaTime;
            float decay = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
            float change = current - target;
            float temp = (velocity + omega * change) * Time.deltaTime;
            velocity = (velocity - omega * temp) * decay;
            return target + (change + temp) * decay;
        }
    }

    /// <summary>
    /// Keeps the Euler angles it is given rather than a real quaternion.
    /// </summary>
    public struct Quaternion
    {
        Vector3 angles;

        public Vector3 eulerAngles => angles;

        public static Quaternion Euler(Vector3 euler) => new Quaternion { angles = euler };
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Mathf
    {
        public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f);

        /// <summary>
        /// Eases toward the turn of target nearest to current, so the short way round.
        /// </summary>
        public static float SmoothDampAngle(float current, float target, ref float velocity, float smoothTime)
        {
            float delta = ((target - current) % 360f + 540f) % 360f - 180f;
            return Vector3.Damp(current, current + delta, ref velocity, smoothTime);
        }

        /// <summary>
        /// Smooth noise in 0..1: a random height at each whole-number point, eased between them.
        /// </summary>
        public static float PerlinNoise(float x, float y)
        {
            int ix = (int)Math.Floor(x), iy = (int)Math.Floor(y);
            float fx = Ease(x - ix), fy = Ease(y - iy);
            float near = Lerp(Height(ix, iy), Height(ix + 1, iy), fx);
            float far = Lerp(Height(ix, iy + 1), Height(ix + 1, iy + 1), fx);
            return Lerp(near, far, fy);
        }

        static float Ease(float t) => t * t * (3f - 2f * t);
        static float Lerp(float a, float b, float t) => a + (b - a) * t;

        static float Height(int x, int y)
        {
            uint h = (uint)(x * 374761393 + y * 668265263);
            h = (h ^ (h >> 13)) * 1274126177u;
            return (h ^ (h >> 16)) / (float)uint.MaxValue;
        }
    }

    public static class Random
    {
        static readonly System.Random source = new System.Random();

        /// <summary>
        /// The maximum is excluded.
        /// </summary>
        public static int Range(int min, int max) => source.Next(min, max);
        /// <summary>
        /// The maximum is included.
        /// </summary>
        public static float Range(float min, float max) => min + (float)((max - min) * (source.Next(int.MaxValue) / (double)(int.MaxValue - 1)));
    }
}
