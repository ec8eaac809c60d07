/*
 * Runs one level: Awake builds a list of timed spawns for m_levelNum and starts a chain of
 * coroutines that spawns them one by one through EnemyPool, each waiting its entry's delay after
 * the previous spawn. Enemies report back through EnemyEscape, which clears a heart per escape and
 * loses at three, and through CheckEnemies, which counts finished enemies and shows the win panel
 * 3.5 s after the last. m_bIsGameOver is shared by both paths: it ends the spawn chain and makes
 * CheckEnemies ignore further calls. The remaining public methods load scenes by name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

#region Serialize
#endregion
public class LevelManager : MonoInstance<LevelManager>
{

    #region Fields
    /// <summary>
    /// Escapes allowed before losing, and the heart count UpdateHeartUis shows at full health.
    /// </summary>
    private const int MAX_ENEMY_ESCAPE = 3;
    [SerializeField] GameObject[] m_heartUiObjs;
    [SerializeField] GameObject m_winUiObj;
    [SerializeField] GameObject m_loseUiObj;
    /// <summary>
    /// Filled from the spawn list's count in Awake; marks both where the spawn chain stops and how
    /// many finished enemies win the level.
    /// </summary>
    private int m_maxEnemy;
    /// <summary>
    /// Picks which list Awake builds; values other than 1 to 4 leave it empty, so nothing spawns.
    /// </summary>
    [SerializeField] private int m_levelNum = 1;

    private bool m_bIsGameOver = false;
    private int m_curEnemyEscape = 0;
    /// <summary>
    /// Enemies reported through CheckEnemies, never raised past m_maxEnemy.
    /// </summary>
    private int m_enemiesDone = 0;
    /// <summary>
    /// Index of the next entry to spawn; only SpawnNextEnemy advances it.
    /// </summary>
    private int m_curIndex = 0;
    private List<EnemySpawnProperty> m_spawnProperty = new List<EnemySpawnProperty>();

    #endregion

    #region UnityCallbacks

    #endregion

    #region Methods
    public bool IsGameOver => m_bIsGameOver;
    protected override void Awake()
    {
        base.Awake();

        #region Level One

        // Each entry is (seconds to wait after the previous spawn, enemy type, y position). Here
        // the first Plebby appears 3 s after Awake and the fifth only 0.5 s after the fourth; a 0
        // delay follows the previous spawn with no added wait.
        if (m_levelNum == 1)
        {
            m_spawnProperty.Add(new EnemySpawnProperty(3, EnemyType.Plebby, -3));
            m_spawnProperty.Add(new EnemySpawnProperty(3, EnemyType.Plebby, 0));
            m_spawnProperty.Add(new EnemySpawnProperty(3, EnemyType.Plebby, 2));
            m_spawnProperty.Add(new EnemySpawnProperty(3, EnemyType.Plebby, -3));
            m_spawnProperty.Add(new EnemySpawnProperty(0.5f, EnemyType.Plebby, 1));

            m_spawnProperty.Add(new EnemySpawnProperty(6, EnemyType.Plebby, -3));
            m_spawnProperty.Add(new EnemySpawnProperty(0.5f, EnemyType.Plebby, -2));
            m_spawnProperty.Add(new EnemySpawnProperty(1.5f, EnemyType.Plebby, 2));
            m_spawnProperty.Add(new EnemySpawnProperty(1, EnemyType.Plebby, -3));
            m_spawnProperty.Add(new EnemySpawnProperty(0, EnemyType.Plebby, 2));

            m_spawnProperty.Add(new EnemySpawnProperty(0, EnemyType.Plebby, -0.5f));
            m_spawnProperty.Add(new EnemySpawnProperty(1.5f, EnemyType.Plebby, -1.5f));
            m_spawnProperty.Add(new EnemySpawnProperty(3, EnemyType.Plebby, -0.5f));
        }
        #endregion

        #region Level Two

        else if (m_levelNum == 2)
        {
            // Random.Range(-2, 2f) takes the float overload, so any y from -2 to 2. It is drawn
            // once here in Awake, which fixes the positions for the whole run of the level.
            m_spawnProperty.Add(new EnemySpawnProperty(3.5f, EnemyType.Plebby, Random.Range(-2, 2f)));
            m_spawnProperty.Add(new EnemySpawnProperty(1.5f, EnemyType.Plebby, Random.Range(-2, 2f)));
            m_spawnProperty.Add(new EnemySpawnProperty(3f, EnemyType.Plebby, Random.Range(-2, 2f)));
            m_spawnProperty.Add(new EnemySpawnProperty(3.5f, EnemyType.Plebby, Random.Range(-2, 2f)));
            m_spawnProperty.Add(new EnemySpawnProperty(3.5f, EnemyType.Plebby, Random.Range(-2, 2f)));

            //rogy
            m_spawnProperty.Add(new EnemySpawnProperty(5, EnemyType.Rogy, Random.Range(-2,2f)));
            m_spawnProperty.Add(new EnemySpawnProperty(5, EnemyType.Rogy, Random.Range(0, 2f)));
            m_spawnProperty.Add(new EnemySpawnProperty(1, EnemyType.Rogy, Random.Range(-2, 0f)));

            m_spawnProperty.Add(new EnemySpawnProperty(2.5f, EnemyType.Plebby, 2));
            m_spawnProperty.Add(new EnemySpawnProperty(1, EnemyType.Plebby, 2));
            m_spawnProperty.Add(new EnemySpawnProperty(1, EnemyType.Plebby, 2));
            m_spawnProperty.Add(new EnemySpawnProperty(0, EnemyType.Plebby, -2));
            m_spawnProperty.Add(new EnemySpawnProperty(1, EnemyType.Plebby, -2));

            m_spawnProperty.Add(new EnemySpawnProperty(1, EnemyType.Rogy, Random.Range(-1, 0f)));
            m_spawnProperty.Add(new EnemySpawnProperty(1.5f, EnemyType.Plebby, Random.Range(-2, 2f)));
            m_spawnProperty.Add(new EnemySpawnProperty(1.5f, EnemyType.Plebby, Random.Range(-2, 2f)));
            m_spawnProperty.Add(new EnemySpawnProperty(1f, EnemyType.Plebby, Random.Range(-2, 2f)));
            m_spawnProperty.Add(new EnemySpawnProperty(1.5f, EnemyType.Plebby, Random.Range(-2, 2f)));
            m_spawnProperty.Add(new EnemySpawnProperty(1.5f, EnemyType.Plebby, Random.Range(-2, 2f)));
            m_spawnProperty.Add(new EnemySpawnProperty(1f, EnemyType.Plebby, Random.Range(-2, 2f)));

            //rogy again
            m_spawnProperty.Add(new EnemySpawnProperty(5f, EnemyType.Rogy, Random.Range(-2, 2f)));
            m_spawnProperty.Add(new EnemySpawnProperty(1f, EnemyType.Rogy, Random.Range(-2, 2f)));
            m_spawnProperty.Add(new EnemySpawnProperty(1f, EnemyType.Rogy, Random.Range(-2, 2f)));

        }
        #endregion

        #region Level Three
        else if(m_levelNum == 3)
        {
            m_spawnProperty.Add(new EnemySpawnProperty(3, EnemyType.Plebby, Random.Range(-2, -0.5f)));
            m_spawnProperty.Add(new EnemySpawnProperty(1.5f, EnemyType.Rogy, Random.Range(0.5f, 2)));
            m_spawnProperty.Add(new EnemySpawnProperty(3, EnemyType.Plebby, Random.Range(-2, -0.5f)));
            m_spawnProperty.Add(new EnemySpawnProperty(4, EnemyType.Rogy, Random.Range(0.5f, 2)));

            // Knighty entries use fixed heights, here y -1 and later 1, while the other kinds in
            // this level draw theirs.
            m_spawnProperty.Add(new EnemySpawnProperty(5, EnemyType.Knighty, -1));
            m_spawnProperty.Add(new EnemySpawnProperty(10, EnemyType.Plebby, Random.Range(-2.5f, -0.5f)));
            m_spawnProperty.Add(new EnemySpawnProperty(1, EnemyType.Plebby, Random.Range(-2.5f, -0.5f)));
            m_spawnProperty.Add(new EnemySpawnProperty(0, EnemyType.Knighty, 1));
            m_spawnProperty.Add(new EnemySpawnProperty(2, EnemyType.Plebby, Random.Range(-2.5f, -0.5f)));

            m_spawnProperty.Add(new EnemySpawnProperty(10, EnemyType.Rogy, Random.Range(-2, 2f)));
            m_spawnProperty.Add(new EnemySpawnProperty(2, EnemyType.Rogy, Random.Range(-2, 2f)));
            m_spawnProperty.Add(new EnemySpawnProperty(2, EnemyType.Rogy, Random.Range(-2, 2f)));
            m_spawnProperty.Add(new EnemySpawnProperty(2, EnemyType.Rogy, Random.Range(-2, -0.5f)));
            m_spawnProperty.Add(new EnemySpawnProperty(0, EnemyType.Rogy, Random.Range(0.5f, 2)));

            m_spawnProperty.Add(new EnemySpawnProperty(1, EnemyType.Rogy, Random.Range(-2, 2f)));
            m_spawnProperty.Add(new EnemySpawnProperty(1, EnemyType.Rogy, Random.Range(-2, 2f)));
        }

        #endregion

        #region Level Four
        else if(m_levelNum == 4)
        {
            m_spawnProperty.Add(new EnemySpawnProperty(3, EnemyType.Knighty, 0));
            m_spawnProperty.Add(new EnemySpawnProperty(2, EnemyType.Knighty, -1.5f));
            // Long delays of 13 and 10 s come before the first Flippy spawns, after the two
            // Knighty entries.
            m_spawnProperty.Add(new EnemySpawnProperty(13, EnemyType.Flippy, Random.Range(-2, 2f)));
            m_spawnProperty.Add(new EnemySpawnProperty(10, EnemyType.Flippy, Random.Range(-2, 2f)));

            m_spawnProperty.Add(new EnemySpawnProperty(6.5f, EnemyType.Plebby, Random.Range(-2, 2f)));
            m_spawnProperty.Add(new EnemySpawnProperty(1, EnemyType.Plebby, Random.Range(-2, 2f)));
            m_spawnProperty.Add(new EnemySpawnProperty(1.5f, EnemyType.Plebby, Random.Range(-2, 2f)));
            m_spawnProperty.Add(new EnemySpawnProperty(0f, EnemyType.Flippy, Random.Range(-2, 2f)));
            m_spawnProperty.Add(new EnemySpawnProperty(1.5f, EnemyType.Plebby, Random.Range(-2, 2f)));
            m_spawnProperty.Add(new EnemySpawnProperty(1, EnemyType.Plebby, Random.Range(-2, 2f)));
            m_spawnProperty.Add(new EnemySpawnProperty(9, EnemyType.Flippy, Random.Range(-2, 2f)));

            m_spawnProperty.Add(new EnemySpawnProperty(2, EnemyType.Rogy, Random.Range(-2, 2f)));
            m_spawnProperty.Add(new EnemySpawnProperty(2, EnemyType.Rogy, Random.Range(-2, 2f)));
            m_spawnProperty.Add(new EnemySpawnProperty(2, EnemyType.Rogy, Random.Range(-2, 2f)));
            m_spawnProperty.Add(new EnemySpawnProperty(7, EnemyType.Flippy, 0));

            m_spawnProperty.Add(new EnemySpawnProperty(3, EnemyType.Flippy, -2));
            m_spawnProperty.Add(new EnemySpawnProperty(3, EnemyType.Flippy, -1));
        }
        #endregion

        // The Count > 0 guard keeps an empty list, from an unmatched m_levelNum, from being
        // indexed.
        m_maxEnemy = m_spawnProperty.Count;
        if (m_spawnProperty != null && m_spawnProperty.Count > 0)
        {

            // Only entry 0 is scheduled here; SpawnNextEnemy schedules each later one, so at most
            // one spawn coroutine is pending.
            StartCoroutine(TimeNextEnemyCour(m_spawnProperty[m_curIndex].Time
                                            , m_spawnProperty[m_curIndex].EnemyType, m_spawnProperty[m_curIndex].PosY));
        }
    }
    /// <summary>
    /// Waits p_time seconds of scaled game time, then spawns the enemy the caller passed in.
    /// </summary>
    IEnumerator TimeNextEnemyCour(float p_time, EnemyType p_enemytype, float p_posY)
    {
        yield return new WaitForSeconds(p_time);
        SpawnNextEnemy(p_enemytype, p_posY);
    }

    private void SpawnNextEnemy(EnemyType p_enemytype, float p_posY)
    {
        EnemyPool.Instance.SpawnObject(p_enemytype, p_posY);
        m_curIndex++;
        // Spawn, advance, then schedule: after the last of level 1's 13 entries, m_curIndex is 13
        // and the chain ends. Game over also ends it, though a coroutine already waiting still
        // spawns its enemy.
        if (!m_bIsGameOver && m_curIndex < m_maxEnemy)
        {
            StartCoroutine(TimeNextEnemyCour(m_spawnProperty[m_curIndex].Time
                                , m_spawnProperty[m_curIndex].EnemyType, m_spawnProperty[m_curIndex].PosY));
        }

    }

    public void EnemyEscape()
    {
        // Hearts are refreshed before the loss check, so the third escape hides the last heart and
        // then shows the lose panel.
        m_curEnemyEscape++;
        UpdateHeartUis();
        if(m_curEnemyEscape >= MAX_ENEMY_ESCAPE)
        {
            m_bIsGameOver = true;
            m_loseUiObj.SetActive(true);
            
        }
    }

    private void UpdateHeartUis()
    {
        for (int i=0;i<m_heartUiObjs.Length; i++)
        {
            // Hearts below the remaining count stay on: with 3 hearts and one escape, indices 0
            // and 1 show and 2 hides.
            if(i<(MAX_ENEMY_ESCAPE - m_curEnemyEscape))
            {
                m_heartUiObjs[i].SetActive(true);
            }
            else
            {
                m_heartUiObjs[i].SetActive(false);
            }
        }
    }

    public void CheckEnemies()
    {
        // After a loss or a win, reports are ignored, so the count can no longer reach a win.
        if(m_bIsGameOver)
        {
            return;
        }
        // The cap keeps extra reports from pushing the count past m_maxEnemy.
        if(m_enemiesDone < m_maxEnemy)
        {
            m_enemiesDone++;
        }
        // In level 1 the 13th report schedules Win 3.5 s later and sets game over, so later
        // reports return early and Win is invoked once.
        if(m_enemiesDone>=m_maxEnemy)
        {
            Invoke("Win", 3.5f);
            m_bIsGameOver = true;
        }
    }

    private void Win()
    {
        m_winUiObj.SetActive(true);
    }

    /// <summary>
    /// Scenes loaded by name must be listed in the build settings for LoadScene to find them.
    /// </summary>
    public void Level1()
    {
        SceneManager.LoadScene("Level1Scene");
    }
    public void Level2()
    {
        SceneManager.LoadScene("Level2Scene");
    }
    public void Level3()
    {
        SceneManager.LoadScene("Level3Scene");
    }

    public void Level4()
    {
        SceneManager.LoadScene("Level4Scene");
    }

    public void MainMenu()
    {
        SceneManager.LoadScene("MainMenuScene");
    }

    #endregion

}
