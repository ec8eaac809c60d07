/*
 * Drives the game the way a player would, through Program.Command and Engine.Frame, and captures
 * the console to check sounds and messages. Each test first loads a scene with Program.Load, which
 * clears the previous scene's objects and timers. The engine state is static, so the tests run one
 * at a time. Do, Until and FireAt are helpers that run commands, advance frames until a condition
 * holds, and time a key press against a walking enemy.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one global game: the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test loads the scenes the start builds and plays them with its commands.
public class GameTests
{
    readonly StringWriter m_out = new StringWriter();

    /// <summary>
    /// xUnit builds a new instance for each test, so each test captures the console into its own
    /// writer.
    /// </summary>
    public GameTests() => Console.SetOut(m_out);

    // Runs typed commands, as a player does, and returns what they printed.
    string Do(params string[] p_commands)
    {
        // Clearing first means Do returns only what these commands printed. Printed, by contrast,
        // sees everything since the last Do.
        m_out.GetStringBuilder().Clear();
        foreach (string t_command in p_commands) Program.Command(t_command);
        return m_out.ToString();
    }

    // Runs frames, with the keys held down in turn, until the condition holds.
    static void Until(Func<bool> p_condition, params KeyCode[] p_keys)
    {
        // The condition is checked before each frame, so a condition that already holds runs no
        // frames. The loop fails after 2400 frames, which is 40 s at 60 frames a second. Keys are
        // held in turn: with A, S, D, frame 3 holds A again.
        for (int t_frame = 0; !p_condition(); t_frame++)
        {
            Assert.True(t_frame < 40 * 60, "not within 40 s");
            Engine.Frame(p_keys.Length > 0 ? p_keys[t_frame % p_keys.Length] : KeyCode.None);
        }
    }

    // Presses p_key once the bump of the carpet at p_x, rising 5 a second from -3, will reach p_enemy's row as it walks there.
    string FireAt(GameObject p_enemy, float p_speed, string p_key, float p_x)
    {
        // The bump needs (y + 3) / 5 seconds to reach the row, and the enemy walks p_speed times
        // that meanwhile. For a Plebby at y -2 with speed 2, that is 0.2 s and 0.4 units, so A is
        // pressed once x reaches -4.4.
        Until(() => p_enemy.transform.position.x >= p_x - p_speed * (p_enemy.transform.position.y + 3f) / 5f);
        return Do("key " + p_key);
    }

    bool Printed(string p_text) => m_out.ToString().Contains(p_text);

    /// <summary>
    /// Clones spawned from a prefab carry "(Clone)" in their names.
    /// </summary>
    static GameObject[] Active(string p_name) => Engine.Objects.Where(o => o.name == p_name && o.activeInHierarchy).ToArray();

    static bool Shown(string p_name) => Active(p_name).Length > 0;

    static void AssertAt(float p_x, float p_y, GameObject p_obj)
    {
        Assert.Equal(p_x, p_obj.transform.position.x, 0.01f);
        Assert.Equal(p_y, p_obj.transform.position.y, 0.01f);
    }

    [Fact]
    public void MenuSwitchesPanelsLoadsLevelsAndQuits()
    {
        string[] t_panels = { "MainMenu", "LevelSelect", "Credits" };
        Program.Load("MainMenuScene");
        foreach (string t_panel in new[] { "LevelSelect", "Credits", "MainMenu" })
        {
            Do("click " + t_panel);
            // Exactly one panel is shown after each click.
            Assert.Equal(new[] { t_panel }, t_panels.Where(Shown));
        }
        foreach (var (t_button, t_scene) in new[] { ("StartGame", "Level1Scene"), ("Level2", "Level2Scene"), ("Level3", "Level3Scene"), ("Level4", "Level4Scene") })
        {
            // The menu is reloaded before each button, since loading a level replaces it.
            Program.Load("MainMenuScene");
            Do("click " + t_button);
            Assert.Equal(t_scene, Engine.Scene);
        }
        Program.Load("MainMenuScene");
        Do("click ExitGame");
        Assert.True(Engine.Quit);
    }

    [Fact]
    public void LevelOneSendsItsPlebbysOnSchedule()
    {
        Program.Load("Level1Scene");
        Do("wait 2.9");
        Assert.Empty(Active("Plebby(Clone)"));
        Do("wait 0.1");
        // The first Plebby appears at 3 s, at (-10, -2). After 3 more seconds it has moved 6
        // units, a speed of 2. A second Plebby starts in row 1.
        GameObject t_first = Assert.Single(Active("Plebby(Clone)"));
        AssertAt(-10f, -2f, t_first);
        Do("wait 3");
        AssertAt(-4f, -2f, t_first);
        AssertAt(-10f, 1f, Active("Plebby(Clone)").Single(o => o != t_first));
    }

    [Fact]
    public void EachLevelHasItsOwnSchedule()
    {
        Program.Load("Level2Scene");
        Do("wait 3.4");
        // Level 2's first Plebby appears at 3.5 s. In level 3, by 4.5 s there is one Plebby and
        // one Rogy.
        Assert.Empty(Active("Plebby(Clone)"));
        Do("wait 0.1");
        Assert.Single(Active("Plebby(Clone)"));
        Program.Load("Level3Scene");
        Do("wait 4.5");
        Assert.Single(Active("Plebby(Clone)"));
        Assert.Single(Active("Rogy(Clone)"));
    }

    [Fact]
    public void ThreeEscapesLoseTheLevel()
    {
        Program.Load("Level1Scene");
        Do("wait 3");
        GameObject t_first = Assert.Single(Active("Plebby(Clone)"));
        Until(() => !t_first.activeSelf);
        // An escaped Plebby is deactivated just past x = 10.1, and each escape costs one heart.
        Assert.InRange(t_first.transform.position.x, 10.1f, 10.15f);
        Assert.Equal(2, Active("Heart").Length);
        Assert.False(Shown("LoseUi"));
        Until(() => Active("Heart").Length == 0);
        Assert.True(Shown("LoseUi"));
        // Once the level is lost, no key plays any sound.
        Assert.DoesNotContain("sound", Do("key A", "key S", "key D"));
    }

    [Fact]
    public void ALostLevelReloadsAfresh()
    {
        Program.Load("Level1Scene");
        Until(() => Shown("LoseUi"));
        // Reloading through the end-screen button resets the hearts and the keys.
        Do("click Level1");
        Assert.False(Shown("LoseUi"));
        Assert.Equal(3, Active("Heart").Length);
        Assert.Contains("ShootPress", Do("key A"));
    }

    [Fact]
    public void KeysFireBumpsWithACooldown()
    {
        Program.Load("Level1Scene");
        SpriteRenderer[] t_coolDownUis = Active("CoolDownUi").Select(o => o.GetComponent<SpriteRenderer>()).ToArray();
        Assert.Equal("sound: ShootPress", Do("key A").Trim());
        // The bump spawns at y -3 and rises 5 / 60 in its first frame, giving -2.92.
        AssertAt(-4f, -2.92f, Assert.Single(Active("CarpetBump(Clone)")));
        Assert.Equal("DeactiveUi", t_coolDownUis[0].sprite.name);
        // A second press during the cooldown plays ShootCancel and fires nothing.
        Assert.Equal("sound: ShootCancel", Do("key A").Trim());
        Assert.Single(Active("CarpetBump(Clone)"));
        // Carpet A's cooldown ends at 1 s; carpet D's, checked below, ends at 2 s.
        Do("wait 0.95");
        Assert.Equal("DeactiveUi", t_coolDownUis[0].sprite.name);
        Do("wait 0.05");
        Assert.Equal("ActiveUi", t_coolDownUis[0].sprite.name);

        Do("key D");
        AssertAt(4f, -2.92f, Active("CarpetBump(Clone)").Single(o => o.transform.position.x > 0f));
        Do("wait 1.9");
        Assert.Equal("DeactiveUi", t_coolDownUis[2].sprite.name);
        Do("wait 0.1");
        Assert.Equal("ActiveUi", t_coolDownUis[2].sprite.name);
    }

    [Fact]
    public void BumpsRiseAndAreGoneAboveTheTop()
    {
        Program.Load("Level1Scene");
        Do("key A");
        GameObject t_bump = Assert.Single(Active("CarpetBump(Clone)"));
        Do("wait 1");
        // One second later, -2.92 + 5 = 2.08.
        AssertAt(-4f, 2.08f, t_bump);
        Until(() => !t_bump.activeSelf);
        Assert.InRange(t_bump.transform.position.y, 5.4f, 5.6f);
    }

    [Fact]
    public void BumpsTripEnemies()
    {
        // A Plebby trips on one bump: the bump goes, the camera shakes, and the Plebby is gone 2 s later.
        Program.Load("Level1Scene");
        Do("wait 3");
        GameObject t_plebby = Active("Plebby(Clone)").Single();
        // The Plebby trips, its bump is removed, the camera moves, and the Plebby is gone 2 s
        // later.
        FireAt(t_plebby, 2f, "A", -4f);
        GameObject t_bump = Active("CarpetBump(Clone)").Single();
        Until(() => Printed("TripSound"));
        Assert.False(t_bump.activeSelf);
        Assert.NotEqual(0f, Active("Main Camera")[0].transform.localPosition.x);
        Assert.Equal("DeathTrig", t_plebby.GetComponent<Animator>().lastTrigger);
        Do("wait 1.9");
        Assert.True(t_plebby.activeSelf);
        Do("wait 0.1");
        Assert.False(t_plebby.activeSelf);

        // The first Knighty, in row 1, takes two bumps at A and one at S, then trips on the second at S.
        Program.Load("Level4Scene");
        Do("wait 3");
        GameObject t_knighty = Active("Knighty(Clone)").Single();
        Until(() => t_knighty.transform.position.x >= -5.7f);
        // Splitting on HitSound leaves one more piece than the number of hits.
        Assert.Equal(2, Do("key A", "wait 1", "key A", "wait 1").Split("HitSound").Length - 1);
        Until(() => t_knighty.transform.position.x >= -1.7f);
        Assert.Contains("HitSound", Do("key S", "wait 1"));
        Assert.Equal("WalkTrig", t_knighty.GetComponent<Animator>().lastTrigger);
        Assert.Contains("TripSound", Do("key S", "wait 1"));
        Assert.Equal("DeathTrig", t_knighty.GetComponent<Animator>().lastTrigger);

        // A Flippy is pushed back 4 at each of its four hits, and trips after the last.
        Until(() => Shown("Flippy(Clone)"));
        GameObject t_flippy = Active("Flippy(Clone)").Single();
        for (int t_hit = 0; t_hit < 4; t_hit++)
        {
            Assert.DoesNotContain("TripSound", FireAt(t_flippy, 3f, "A", -4f));
            Until(() => Printed("HitSound"));
            float t_hitX = t_flippy.transform.position.x;
            Do("wait 0.5");
            Assert.Equal(t_hitX - 4f, t_flippy.transform.position.x, 0.1f);
            Assert.Equal("RollTrig", t_flippy.GetComponent<Animator>().lastTrigger);
        }
        Assert.Contains("TripSound", Do("wait 0.5"));
        Assert.True(t_flippy.GetComponent<Animator>().bools["IsDead"]);
    }

    [Fact]
    public void APushedFlippyCannotBeHit()
    {
        Program.Load("Level4Scene");
        Until(() => Shown("Flippy(Clone)"));
        // S's bump hits the Flippy and pushes it back into A's column, where A's bump passes its row before it walks on.
        FireAt(Active("Flippy(Clone)").Single(), 3f, "S", 0f);
        // Only S's bump hits. A's bump passes the pushed Flippy's row and is still active
        // afterwards.
        Assert.Single(Do("wait 0.35", "key A", "wait 1.4").Split("HitSound").Skip(1));
        Assert.Single(Active("CarpetBump(Clone)"));
    }

    [Fact]
    public void ClearingALevelShowsWinUi()
    {
        Program.Load("Level1Scene");
        // Cycling A, S and D each frame clears level 1 without losing a heart. WinUi appears 3.5 s
        // after the game is over.
        Until(() => LevelManager.Instance.IsGameOver, KeyCode.A, KeyCode.S, KeyCode.D);
        Assert.Equal(3, Active("Heart").Length);
        Do("wait 3.4");
        Assert.False(Shown("WinUi"));
        Do("wait 0.1");
        Assert.True(Shown("WinUi"));
    }

    [Fact]
    public void EndScreenButtonsLoadTheirScenes()
    {
        Program.Load("Level4Scene");
        foreach (string t_button in new[] { "Level1", "Level2", "Level3", "Level4", "MainMenu" })
        {
            Do("click " + t_button);
            // Each end-screen button loads the scene named after it, ending with MainMenuScene.
            Assert.Equal(t_button + "Scene", Engine.Scene);
        }
    }

    [Fact]
    public void BackgroundLaysItsSpriteDownItsHeight()
    {
        Program.Load("Level1Scene");
        GameObject t_carpet = Active("Carpet").Single();
        // The carpet's own renderer is disabled. Six child tiles, one unit apart from y 3 down to
        // -2, each show the carpet sprite.
        Assert.False(t_carpet.GetComponent<SpriteRenderer>().enabled);
        GameObject[] t_tiles = Engine.Objects.Where(o => o.transform.parent == t_carpet.transform).ToArray();
        Assert.Equal(new[] { 3f, 2f, 1f, 0f, -1f, -2f }, t_tiles.Select(o => o.transform.position.y).OrderDescending());
        Assert.All(t_tiles, o => Assert.Equal("Carpet", o.GetComponent<SpriteRenderer>().sprite.name));
    }
}
