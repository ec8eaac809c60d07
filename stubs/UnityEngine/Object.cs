// A stand-in for the Unity engine: objects, components and transforms, written from the game's calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        // Copies the whole hierarchy with its components' serialized fields, points references inside it at the copies, and puts it in the scene.
        public static GameObject Instantiate(GameObject p_original)
        {
            var t_map = new Dictionary<Object, Object>();
            GameObject t_copy = Copy(p_original, null, t_map);
            t_copy.name += "(Clone)";
            foreach (var (t_src, t_dst) in t_map.Where(p => p.Key is Component && !(p.Key is Transform)))
                for (Type t_type = t_src.GetType(); t_type != typeof(Component); t_type = t_type.BaseType)
                    foreach (FieldInfo t_field in t_type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (t_src is MonoBehaviour && !t_field.IsPublic && !t_field.IsDefined(typeof(SerializeField))) continue;
                        // Only Object references, strings, nulls and value types are copied; a
                        // list or array field keeps the new instance's own value, unlike Unity,
                        // which copies serializable collections.
                        object t_value = t_field.GetValue(t_src);
                        if (t_value is Object t_obj) t_field.SetValue(t_dst, t_map.GetValueOrDefault(t_obj, t_obj));
                        else if (t_value == null || t_value is string || t_value.GetType().IsValueType) t_field.SetValue(t_dst, t_value);
                    }
            Engine.Wake(t_copy);
            return t_copy;
        }

        static GameObject Copy(GameObject p_src, Transform p_parent, Dictionary<Object, Object> p_map)
        {
            var t_obj = new GameObject(p_src.name) { tag = p_src.tag, m_active = p_src.m_active };
            t_obj.transform.parent = p_parent;
            t_obj.transform.localPosition = p_src.transform.localPosition;
            t_obj.transform.localScale = p_src.transform.localScale;
            p_map[p_src] = t_obj;
            p_map[p_src.transform] = t_obj.transform;
            foreach (Component t_comp in p_src.m_components.Where(c => !(c is Transform)))
            {
                var t_new = (Component)Activator.CreateInstance(t_comp.GetType());
                t_new.gameObject = t_obj;
                t_obj.m_components.Add(t_new);
                p_map[t_comp] = t_new;
            }
            foreach (Transform t_child in p_src.transform.m_children) Copy(t_child.gameObject, t_obj.transform, p_map);
            return t_obj;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> m_components = new List<Component>();
        internal bool m_active = true;
        /// <summary>
        /// Any string is accepted as a tag here, unlike Unity, which throws when a tag that is not
        /// defined is assigned.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string p_name = "New Game Object")
        {
            name = p_name;
            transform = new Transform { gameObject = this };
            m_components.Add(transform);
            Engine.s_objects.Add(this);
        }

        public bool activeSelf => m_active;
        public bool activeInHierarchy => m_active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool p_value)
        {
            m_active = p_value;
            if (p_value) Engine.Wake(this);
            else Engine.StopCoroutines(transform);
        }

        public T GetComponent<T>() => m_components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var t_comp = new T { gameObject = this };
            m_components.Add(t_comp);
            Engine.Wake(this);
            return t_comp;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here, so changing it calls nothing, unlike Unity, where enabling or
        /// disabling a behaviour can run its OnEnable or OnDisable.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_awake;

        public void Invoke(string p_method, float p_time) => Engine.Schedule(this, p_time, p_method, null);

        public void StartCoroutine(System.Collections.IEnumerator p_routine) => Engine.Step(this, p_routine);
    }

    // Position is the parent's position plus localPosition; setting parent keeps the world position.
    public class Transform : Component
    {
        Transform m_parent;
        internal List<Transform> m_children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);

        public Vector3 position
        {
            // The parent's localScale is ignored here, unlike Unity, which scales localPosition by
            // it.
            get => m_parent == null ? localPosition : m_parent.position + localPosition;
            set => localPosition = m_parent == null ? value : value - m_parent.position;
        }

        public Transform parent
        {
            get => m_parent;
            set
            {
                Vector3 t_position = position;
                m_parent?.m_children.Remove(this);
                m_parent = value;
                m_parent?.m_children.Add(this);
                position = t_position;
            }
        }
    }
}
