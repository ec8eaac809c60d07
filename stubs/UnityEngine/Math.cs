// A stand-in for the Unity engine: the vectors and maths the game's scripts call.
namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float p_x, float p_y) { x = p_x; y = p_y; }

        public static Vector2 zero => new Vector2(0f, 0f);
        public static Vector2 up => new Vector2(0f, 1f);
        public static Vector2 right => new Vector2(1f, 0f);

        public static Vector2 operator +(Vector2 p_a, Vector2 p_b) => new Vector2(p_a.x + p_b.x, p_a.y + p_b.y);
        public static Vector2 operator -(Vector2 p_a, Vector2 p_b) => new Vector2(p_a.x - p_b.x, p_a.y - p_b.y);
        public static Vector2 operator *(Vector2 p_a, float p_d) => new Vector2(p_a.x * p_d, p_a.y * p_d);

        public static implicit operator Vector3(Vector2 p_v) => new Vector3(p_v.x, p_v.y, 0f);
        public static implicit operator Vector2(Vector3 p_v) => new Vector2(p_v.x, p_v.y);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float p_x, float p_y, float p_z) { x = p_x; y = p_y; z = p_z; }

        public static Vector3 zero => new Vector3(0f, 0f, 0f);
        public static Vector3 up => new Vector3(0f, 1f, 0f);
        public static Vector3 left => new Vector3(-1f, 0f, 0f);

        public static Vector3 operator +(Vector3 p_a, Vector3 p_b) => new Vector3(p_a.x + p_b.x, p_a.y + p_b.y, p_a.z + p_b.z);
        public static Vector3 operator -(Vector3 p_a, Vector3 p_b) => new Vector3(p_a.x - p_b.x, p_a.y - p_b.y, p_a.z - p_b.z);
        public static Vector3 operator *(Vector3 p_a, float p_d) => new Vector3(p_a.x * p_d, p_a.y * p_d, p_a.z * p_d);
    }

    public static class Mathf
    {
        public static float Round(float p_f) => (float)System.Math.Round(p_f);
    }

    public static class Random
    {
        static readonly System.Random s_random = new System.Random();

        /// <summary>
        /// Returns values from p_min up to but never p_max, unlike Unity's float Range, which can
        /// return p_max itself.
        /// </summary>
        public static float Range(float p_min, float p_max) => p_min + (float)s_random.NextDouble() * (p_max - p_min);

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 t_v;
                do t_v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                while (t_v.x * t_v.x + t_v.y * t_v.y + t_v.z * t_v.z > 1f);
                return t_v;
            }
        }
    }
}
