/*
 * Slow enemy at speed 1.5 that takes four hits. Each hit plays the hit sound. The last hit plays
 * the trip sound and the death animation, then starts the shared timed death effect.
 */
using UnityEngine;

public class Knighty : Enemy {
    [SerializeField]
    AudioClip m_tripSound = default;

    [SerializeField]
    AudioClip m_hitSound = default;

    protected override void Awake() {
        base.Awake();

        m_enemyType = EnemyType.Knighty;
        m_moveSpeed = 1.5f;
        m_maxHitPoints = 4;
        ResetHitPoints();
    }

    public override void EnableEnemy(float p_y) {
        base.EnableEnemy(p_y);
        m_anim.SetTrigger("WalkTrig");
    }

    protected override void OnHit(GameObject p_carpetBumpObj) {
        base.OnHit(p_carpetBumpObj);

        if (m_curHitPoints <= 0) {
            m_audio.clip = m_tripSound;
            m_audio.Play();

            m_anim.SetTrigger("DeathTrig");
            // Turning the collider off at once stops later bumps from hitting a dying enemy and
            // pushing its hit points below zero.
            m_col.enabled = false;
            m_bIsAlive = false;

            MonoInstance<LevelManager>.Instance.CheckEnemies();
            Invoke("FxOn", .8f);
            Invoke("DisableEnemy", 1.3f);
            Invoke("FxOff", 2f);
        }
        else {
            m_audio.clip = m_hitSound;
            m_audio.Play();
        }
    }
}
