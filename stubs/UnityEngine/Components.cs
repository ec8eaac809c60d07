// A stand-in for the Unity engine: the physics, rendering, animation and audio components the game's scripts call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // Its position is the transform's world x and y; a velocity moves it every frame.
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        public void MovePosition(Vector2 p_position) => position = p_position;
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
    }

    public class Sprite : Object
    {
        public Vector2 size;
    }

    public struct Color
    {
        public float a;
    }

    public struct Bounds
    {
        public Vector3 size;
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public int sortingOrder;
        public Color color = new Color { a = 1f };

        /// <summary>
        /// Only local scale counts here, unlike Unity's world-space bounds, which include parents'
        /// scale.
        /// </summary>
        public Bounds bounds => new Bounds { size = new Vector3(sprite.size.x * transform.localScale.x, sprite.size.y * transform.localScale.y, 0f) };
    }

    // Animation controllers are art: the animator keeps the last trigger and the bools set on it.
    public class Animator : Component
    {
        public string lastTrigger;
        public Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetTrigger(string p_name) => lastTrigger = p_name;

        public void SetBool(string p_name, bool p_value) => bools[p_name] = p_value;
    }

    public class AudioClip : Object { }

    // Stands in for the speakers: playing prints the clip's name.
    public class AudioSource : Component
    {
        public AudioClip clip;

        public void Play() => Console.WriteLine("sound: " + clip.name);
    }
}
