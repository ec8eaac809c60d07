// A stand-in for the Unity engine: input, time, console, application, coroutine waits, attributes and scene loading, as the game's scripts call them.
using System;

namespace UnityEngine
{
    public enum KeyCode { None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }

    public static class Input
    {
        // True in the one frame in which the host holds that key down.
        public static bool GetKeyDown(KeyCode p_key) => p_key != KeyCode.None && p_key == Engine.s_key;
    }

    public static class Time
    {
        public static float deltaTime => Engine.FRAME;
    }

    public static class Debug
    {
        public static void Log(object p_message) => Console.WriteLine(p_message);
    }

    public static class Application
    {
        public static void Quit() => Engine.Quit = true;
    }

    public class WaitForSeconds
    {
        internal float m_seconds;

        public WaitForSeconds(float p_seconds) => m_seconds = p_seconds;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type p_type) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Takes effect at the end of the frame; a name that no scene has is reported and changes nothing.
        public static void LoadScene(string p_name)
        {
            if (Engine.Scenes.ContainsKey(p_name)) Engine.s_pending = p_name;
            else Console.WriteLine("Scene '" + p_name + "' couldn't be loaded: no scene has that name");
        }
    }
}
