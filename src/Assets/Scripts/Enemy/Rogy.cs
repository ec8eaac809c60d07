/*
 * A fast one-hit enemy, moving at 5 against Plebby's 2, with otherwise the same flow: walk
 * animation on enable, then on the killing hit the trip sound, death animation, collider off, a
 * LevelManager report, delayed effects and disabling.
 */
using UnityEngine;

#region RequireComponent
#endregion
#region Serialize
#endregion
public class Rogy : Enemy
{

    #region Fields
    [SerializeField] private AudioClip m_tripSound;
    #endregion

    #region UnityCallbacks
    protected override void Awake()
    {
        base.Awake();

        m_enemyType = EnemyType.Rogy;
        m_moveSpeed = 5f;
        m_maxHitPoints = 1;
        ResetHitPoints();

    }
    #endregion

    #region Methods
    public override void EnableEnemy(float p_y)
    {
        base.EnableEnemy(p_y);
        m_anim.SetTrigger("WalkTrig");

    }

    protected override void OnHit(GameObject p_carpetBumpObj)
    {
        base.OnHit(p_carpetBumpObj);

        if (m_curHitPoints <= 0)
        {
            m_audio.clip = m_tripSound;
            m_audio.Play();
            m_anim.SetTrigger("DeathTrig");
            // Turning off the collider stops further collision events while the death animation
            // plays.
            m_col.enabled = false;
            m_bIsAlive = false;
            LevelManager.Instance.CheckEnemies();

            Invoke("FxOn", 0.8f);
            Invoke("DisableEnemy", 1.3f);
            Invoke("FxOff", 2f);
        }
    }
    #endregion
}
