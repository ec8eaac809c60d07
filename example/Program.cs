// The host's part of Unity for this game: it builds the menu and level scenes from the real classes, with blank
// placeholder art and serialized fields set by name as scene loading does, and runs frames on typed commands.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    /// <summary>
    /// Instance fields of any visibility are looked up, so Set can reach private fields and then
    /// apply the serialization rule itself.
    /// </summary>
    const BindingFlags FIELDS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    /// <summary>
    /// Registers the scene builders before Main or any other caller can load a scene. The loop
    /// variable is copied into t_num because a C# for-loop variable is shared across iterations.
    /// Without the copy, every lambda would see the final value 5. With it, "Level3Scene" calls
    /// BuildLevel(3).
    /// </summary>
    static Program()
    {
        Engine.Scenes["MainMenuScene"] = BuildMenu;
        for (int t_level = 1; t_level <= 4; t_level++)
        {
            int t_num = t_level;
            Engine.Scenes["Level" + t_num + "Scene"] = () => BuildLevel(t_num);
        }
    }

    public static void Main()
    {
        Load("MainMenuScene");
        // Commands run until the game sets Engine.Quit or ReadLine returns null at the end of
        // input.
        string t_line;
        while (!Engine.Quit && (t_line = Console.ReadLine()) != null) Command(t_line);
    }

    public static void Load(string p_scene)
    {
        // LoadScene only records the pending name. The frame that follows builds and wakes the
        // scene at its end, so the scene is live when Load returns. An unknown name is printed,
        // and the frame then runs with nothing pending.
        SceneManager.LoadScene(p_scene);
        Engine.Frame();
    }

    // click METHOD, key KEY, wait SECONDS or show.
    public static void Command(string p_line)
    {
        // Runs of spaces are dropped, so a blank line yields no words, FirstOrDefault gives null,
        // and nothing happens. A missing argument becomes "".
        string[] t_words = p_line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string t_arg = t_words.Length > 1 ? t_words[1] : "";
        switch (t_words.FirstOrDefault())
        {
            case null:
                break;
            case "click":
                // The target is the first object carrying a Menu or a LevelManager. The cast to
                // MonoBehaviour lets ?? combine the two component types.
                MonoBehaviour t_target = Engine.Objects.Select(o => (MonoBehaviour)o.GetComponent<Menu>() ?? o.GetComponent<LevelManager>()).FirstOrDefault(b => b != null);
                // Only public, parameterless instance methods declared on the component's own type
                // count as buttons. Inherited methods and methods taking arguments are reported as
                // "no button".
                MethodInfo t_method = t_target?.GetType().GetMethod(t_arg, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                if (t_method == null) Console.WriteLine("no button calls " + t_arg);
                else
                {
                    t_method.Invoke(t_target, null);
                    // The frame lets a scene load requested by the button take effect before the
                    // next command.
                    Engine.Frame();
                }
                break;
            case "key":
                // Enum.TryParse also accepts numbers, so "1" parses as A. Comparing the name back
                // rejects that case. None is excluded because GetKeyDown never reports it.
                if (Enum.TryParse(t_arg, true, out KeyCode t_key) && t_key != KeyCode.None && t_key.ToString().Equals(t_arg, StringComparison.OrdinalIgnoreCase)) Engine.Frame(t_key);
                else Console.WriteLine("unknown key: " + t_arg);
                break;
            case "wait":
                // The invariant culture makes "1.5" parse the same on every locale. Run turns 1.5
                // s into 90 frames.
                if (float.TryParse(t_arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float t_seconds)) Engine.Run(t_seconds);
                else Console.WriteLine("wait takes seconds, such as wait 1.5");
                break;
            case "show":
                foreach (GameObject t_obj in Engine.Objects.Where(o => o.activeInHierarchy))
                {
                    Vector3 t_pos = t_obj.transform.position;
                    SpriteRenderer t_renderer = t_obj.GetComponent<SpriteRenderer>();
                    string t_trigger = t_obj.GetComponent<Animator>()?.lastTrigger;
                    // Prints the position to two decimals, then the sprite name when the renderer
                    // is enabled, then the animator's last trigger when there is one.
                    Console.WriteLine(FormattableString.Invariant($"{t_obj.name} ({t_pos.x:0.00}, {t_pos.y:0.00})")
                        + (t_renderer != null && t_renderer.enabled ? " sprite " + t_renderer.sprite?.name : "")
                        + (t_trigger != null ? " trigger " + t_trigger : ""));
                }
                break;
            default:
                Console.WriteLine("unknown command: " + p_line + " (click METHOD, key KEY, wait SECONDS, show)");
                break;
        }
    }

    static void BuildMenu()
    {
        // Fields are given as name, value pairs. Only MainMenu starts active; the other two panels
        // start hidden.
        Add<Menu>(Make("Menu"), "m_mainMenu", Make("MainMenu"), "m_levelSelect", Hidden("LevelSelect"), "m_credits", Hidden("Credits"));
    }

    static void BuildLevel(int p_level)
    {
        // Three hearts sit in a row at y 4.5, at x -8, -7 and -6.
        GameObject[] t_hearts = { Make("Heart", -8f, 4.5f), Make("Heart", -7f, 4.5f), Make("Heart", -6f, 4.5f) };
        Add<LevelManager>(Make("LevelManager"), "m_levelNum", p_level, "m_heartUiObjs", t_hearts, "m_winUiObj", Hidden("WinUi"), "m_loseUiObj", Hidden("LoseUi"));
        // Each enemy is built as a prefab outside the scene. Only Flippy and Knighty get a hit
        // sound.
        Add<EnemyPool>(Make("EnemyPool"), "m_plebbyObj", Enemy<Plebby>("Plebby", false), "m_flippyObj", Enemy<Flippy>("Flippy", true),
            "m_rogyObj", Enemy<Rogy>("Rogy", false), "m_knightyObj", Enemy<Knighty>("Knighty", true));
        GameObject t_audio = Make("AudioManager");
        // The AudioSource is added to the same object and handed to AudioManager as m_audio.
        Add<AudioManager>(t_audio, "m_audio", Add<AudioSource>(t_audio), "m_shootPress", Clip("ShootPress"), "m_shootCancel", Clip("ShootCancel"));
        Add<CameraShake>(Make("Main Camera"), "m_maxTime", 0.3f);

        GameObject t_bump = Make("CarpetBump");
        t_bump.tag = "CarpetBump";
        Add<Rigidbody2D>(t_bump);
        Add<BoxCollider2D>(t_bump);
        // The bump and its child body are removed from the scene by Prefab. All three pools share
        // this one object.
        Add<CarpetBump>(t_bump, "m_rBodyChild", Add<Rigidbody2D>(Make("BumpChild", 0f, 0f, t_bump.transform)));
        Engine.Prefab(t_bump);
        KeyCode[] t_keys = { KeyCode.A, KeyCode.S, KeyCode.D };
        Sprite t_activeUi = Art("ActiveUi"), t_deactiveUi = Art("DeactiveUi");
        for (int t_i = 0; t_i < 3; t_i++)
        {
            // Gives x = -4, 0 and 4 for keys A, S and D. The third carpet uses CarpetType.P3 and
            // the others Basic. Each pool sits one unit above its man, and each cooldown sprite
            // sits half a unit below him.
            float t_x = 4f * t_i - 4f;
            GameObject t_man = Make("CarpetMan", t_x, -4f);
            Add<CarpetMan>(t_man, "m_fireKey", t_keys[t_i], "m_carpetType", t_i == 2 ? CarpetType.P3 : CarpetType.Basic,
                "m_carpetBumpPool", Add<CarpetBumpPool>(Make("CarpetBumpPool", t_x, -3f), "m_carpetBumpObj", t_bump),
                "m_coolDownUi", Add<SpriteRenderer>(Make("CoolDownUi", 0f, -0.5f, t_man.transform), "sprite", t_activeUi),
                "m_activeUiSprite", t_activeUi, "m_deactiveUiSprite", t_deactiveUi);
        }

        GameObject t_carpet = Make("Carpet", 0f, 3f);
        // The carpet is scaled to 6 units tall, and its sprite is 20 wide.
        t_carpet.transform.localScale = new Vector3(1f, 6f, 1f);
        Add<SpriteRenderer>(t_carpet, "sprite", Art("Carpet", 20f));
        Add<RepeatSpriteBoundary>(t_carpet);
    }

    // A prefab: a sprite, animator, body, 1 x 1 collider, audio source and an inactive Fx child, with its script.
    static GameObject Enemy<T>(string p_name, bool p_hitSound) where T : Enemy, new()
    {
        GameObject t_enemy = Make(p_name);
        Add<SpriteRenderer>(t_enemy, "sprite", Art(p_name));
        Add<Animator>(t_enemy);
        Add<Rigidbody2D>(t_enemy);
        Add<BoxCollider2D>(t_enemy);
        Add<AudioSource>(t_enemy);
        GameObject t_fx = Make("Fx", 0f, 0f, t_enemy.transform);
        Add<SpriteRenderer>(t_fx, "sprite", Art("Fx"));
        t_fx.SetActive(false);
        // The script gets the Fx child's animator. Set applies the hit sound afterwards only when
        // p_hitSound is true.
        T t_script = Add<T>(t_enemy, "m_fxAnim", Add<Animator>(t_fx), "m_tripSound", Clip("TripSound"));
        if (p_hitSound) Set(t_script, "m_hitSound", Clip("HitSound"));
        return Engine.Prefab(t_enemy);
    }

    static GameObject Make(string p_name, float p_x = 0f, float p_y = 0f, Transform p_parent = null)
    {
        var t_obj = new GameObject(p_name);
        // The parent is set first so the position is taken relative to it. With no parent, the
        // local position is the world position.
        t_obj.transform.parent = p_parent;
        t_obj.transform.localPosition = new Vector3(p_x, p_y, 0f);
        return t_obj;
    }

    static GameObject Hidden(string p_name)
    {
        GameObject t_obj = Make(p_name);
        t_obj.SetActive(false);
        return t_obj;
    }

    // Adds a component and sets its serialized fields by name, as a scene file does.
    static T Add<T>(GameObject p_obj, params object[] p_fields) where T : Component, new()
    {
        T t_comp = p_obj.AddComponent<T>();
        // Reads p_fields two at a time, e.g. ("m_maxTime", 0.3f) sets m_maxTime to 0.3.
        for (int t_i = 0; t_i < p_fields.Length; t_i += 2) Set(t_comp, (string)p_fields[t_i], p_fields[t_i + 1]);
        return t_comp;
    }

    // As in Unity, only a public or [SerializeField] field takes a value from the scene.
    static void Set(object p_obj, string p_field, object p_value)
    {
        FieldInfo t_field = p_obj.GetType().GetField(p_field, FIELDS);
        // A field that is neither public nor marked [SerializeField] is left at its default.
        if (t_field.IsPublic || t_field.IsDefined(typeof(SerializeField))) t_field.SetValue(p_obj, p_value);
    }

    /// <summary>
    /// Sprites are always 1 unit high. Only the width varies.
    /// </summary>
    static Sprite Art(string p_name, float p_width = 1f) => new Sprite { name = p_name, size = new Vector2(p_width, 1f) };

    static AudioClip Clip(string p_name) => new AudioClip { name = p_name };
}
