using UnityEngine;


/// <summary>
/// The first instance to run Awake registers. Subclasses overriding Awake or OnDestroy must call
/// the base version.
/// </summary>
public abstract class MonoInstance<T> : MonoBehaviour where T : MonoBehaviour
{
    protected static T s_instance = null;

    /// <summary>
    /// Null before any instance has run Awake and after OnDestroy.
    /// </summary>
    public static T Instance
    {
        get
        {
            return s_instance;
        }
    }
    // Use this for initialization
    protected virtual void Awake()
    {
        // reset our soft singleton instance unless we already have a different one
        if (s_instance == null)
        {
            // as yields null when this object is not a T.
            s_instance = this as T;
        }
    }

    protected virtual void OnDestroy()
    {
        // the second you go away, we'll clear our our static pointer
        s_instance = null;
    }
}
