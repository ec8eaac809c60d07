// A stand-in for the Unity engine: its host side, which loads scenes, wakes the scripts and runs their frames,
// timers, coroutines, velocities and trigger contacts, as far as the game's scripts rely on them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FRAME = 1f / 60f;

        // The scenes the host can build, by the names the scripts load.
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static string Scene { get; private set; }
        public static bool Quit;
        public static IReadOnlyList<GameObject> Objects => s_objects;

        internal static List<GameObject> s_objects = new List<GameObject>();
        internal static KeyCode s_key;
        internal static string s_pending;
        static int s_frame;
        static bool s_loading;
        static List<Timer> s_timers = new List<Timer>();
        static HashSet<(BoxCollider2D, BoxCollider2D)> s_touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        static Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();

        class Timer
        {
            public double m_due;
            public MonoBehaviour m_owner;
            public string m_method;
            public IEnumerator m_routine;
        }

        static double Now => s_frame / 60.0;

        // Takes a prefab and its children out of the scene: they are never woken or updated.
        public static GameObject Prefab(GameObject p_obj)
        {
            s_objects.Remove(p_obj);
            foreach (Transform t_child in p_obj.transform.m_children) Prefab(t_child.gameObject);
            return p_obj;
        }

        public static void Run(float p_seconds)
        {
            for (int t_i = (int)Math.Round(p_seconds / FRAME); t_i > 0; t_i--) Frame();
        }

        // One frame, with p_key held down in it: physics, Update, then the timers and coroutines that are due; a scene load ends it.
        public static void Frame(KeyCode p_key = KeyCode.None)
        {
            s_key = p_key;
            s_frame++;
            Simulate();
            foreach (GameObject t_obj in s_objects.ToArray())
                foreach (MonoBehaviour t_mb in t_obj.m_components.OfType<MonoBehaviour>().ToArray())
                    if (t_obj.activeInHierarchy && t_mb.enabled && t_mb.m_awake) Send(t_mb, "Update");
            foreach (Timer t_timer in s_timers.Where(t => t.m_due <= Now + 1e-6).OrderBy(t => t.m_due).ToList())
                if (s_timers.Remove(t_timer))
                {
                    if (t_timer.m_routine == null) Send(t_timer.m_owner, t_timer.m_method);
                    else Step(t_timer.m_owner, t_timer.m_routine);
                }
            s_key = KeyCode.None;
            if (s_pending != null) Load();
        }

        // Destroys the scene (OnDestroy runs), builds the pending one and wakes its active components.
        static void Load()
        {
            foreach (GameObject t_obj in s_objects)
                foreach (MonoBehaviour t_mb in t_obj.m_components.OfType<MonoBehaviour>())
                    if (t_mb.m_awake) Send(t_mb, "OnDestroy");
            s_objects.Clear();
            s_timers.Clear();
            s_touching.Clear();
            Scene = s_pending;
            s_pending = null;
            s_loading = true;
            Scenes[Scene]();
            s_loading = false;
            foreach (GameObject t_obj in s_objects.ToArray()) Wake(t_obj);
        }

        // Awake runs once per component, when its object is first active in the scene.
        internal static void Wake(GameObject p_obj)
        {
            if (s_loading || !p_obj.activeInHierarchy || !s_objects.Contains(p_obj)) return;
            foreach (MonoBehaviour t_mb in p_obj.m_components.OfType<MonoBehaviour>().Where(b => !b.m_awake).ToArray())
            {
                t_mb.m_awake = true;
                Send(t_mb, "Awake");
            }
            foreach (Transform t_child in p_obj.transform.m_children.ToArray()) Wake(t_child.gameObject);
        }

        internal static void Schedule(MonoBehaviour p_owner, float p_seconds, string p_method, IEnumerator p_routine)
        {
            s_timers.Add(new Timer { m_due = Now + p_seconds, m_owner = p_owner, m_method = p_method, m_routine = p_routine });
        }

        internal static void Step(MonoBehaviour p_owner, IEnumerator p_routine)
        {
            if (p_routine.MoveNext()) Schedule(p_owner, (p_routine.Current as WaitForSeconds)?.m_seconds ?? 0f, null, p_routine);
        }

        // A deactivated object's coroutines stop, and its children's.
        internal static void StopCoroutines(Transform p_root)
        {
            s_timers.RemoveAll(t => t.m_routine != null && Under(t.m_owner.transform, p_root));
        }

        static bool Under(Transform p_transform, Transform p_root)
        {
            for (; p_transform != null; p_transform = p_transform.parent)
                if (p_transform == p_root) return true;
            return false;
        }

        // Like Unity, finds the message by name, private or protected.
        static void Send(MonoBehaviour p_mb, string p_method, params object[] p_args)
        {
            var t_key = (p_mb.GetType(), p_method);
            if (!s_methods.TryGetValue(t_key, out MethodInfo t_info))
                s_methods[t_key] = t_info = p_mb.GetType().GetMethod(p_method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            t_info?.Invoke(p_mb, p_args);
        }

        // Velocities move bodies; colliders that start to overlap get OnTriggerEnter2D on both objects.
        static void Simulate()
        {
            List<GameObject> t_active = s_objects.Where(o => o.activeInHierarchy).ToList();
            foreach (Rigidbody2D t_body in t_active.SelectMany(o => o.m_components.OfType<Rigidbody2D>()))
                t_body.position += t_body.velocity * FRAME;
            List<BoxCollider2D> t_cols = t_active.SelectMany(o => o.m_components.OfType<BoxCollider2D>()).Where(c => c.enabled).ToList();
            var t_touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int t_i = 0; t_i < t_cols.Count; t_i++)
                for (int t_j = t_i + 1; t_j < t_cols.Count; t_j++)
                    if (Overlap(t_cols[t_i], t_cols[t_j])) t_touching.Add((t_cols[t_i], t_cols[t_j]));
            foreach (var (t_a, t_b) in t_touching.Where(p => !s_touching.Contains(p)).ToList())
            {
                Touch(t_a, t_b);
                Touch(t_b, t_a);
            }
            s_touching = t_touching;
        }

        // A collider disabled or deactivated meanwhile gets no further call.
        static void Touch(BoxCollider2D p_self, BoxCollider2D p_other)
        {
            foreach (MonoBehaviour t_mb in p_self.gameObject.m_components.OfType<MonoBehaviour>().ToArray())
                if (Live(p_self) && Live(p_other)) Send(t_mb, "OnTriggerEnter2D", p_other);
        }

        static bool Live(Collider2D p_col) => p_col.enabled && p_col.gameObject.activeInHierarchy;

        static bool Overlap(BoxCollider2D p_a, BoxCollider2D p_b)
        {
            Vector2 t_d = p_a.transform.position - p_b.transform.position;
            // Collider size is not scaled by the transform here, unlike Unity.
            return Math.Abs(t_d.x) < (p_a.size.x + p_b.size.x) / 2f && Math.Abs(t_d.y) < (p_a.size.y + p_b.size.y) / 2f;
        }
    }
}
