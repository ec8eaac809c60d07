/*
 * Enemy that takes four hits and is knocked back to the left by each one rather than stopping.
 * OnHit spends the hit, marks the enemy dead at zero hit points, and starts PushBack. PushBack's
 * coroutine disables the collider, pushes the body left for 0.4 s and halts it for 0.5 s. It then
 * either restores the collider or, if the enemy is dead, plays the trip sound and schedules the
 * death effect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Flippy : Enemy {
    [SerializeField]
    AudioClip m_tripSound = default;

    [SerializeField]
    AudioClip m_hitSound = default;

    float m_forcePush = 10f;
    bool m_bIsPush = false;

    protected override void Awake() {
        base.Awake();

        m_enemyType = EnemyType.Plebby;
        m_moveSpeed = 3f;
        m_maxHitPoints = 4;
        ResetHitPoints();
    }

    protected override void Update() {
        if (transform.position.x >= 10.1f) {
            MonoInstance<LevelManager>.Instance.EnemyEscape();
            MonoInstance<LevelManager>.Instance.CheckEnemies();
            m_bIsAlive = false;
            gameObject.SetActive(false);
        }

        // During a push the coroutine controls the rigidbody's velocity, so the MovePosition walk
        // is paused.
        if (!m_bIsPush && m_bIsAlive) {
            m_rBody.MovePosition(m_rBody.position + Vector2.right * m_moveSpeed * Time.deltaTime);
        }
    }

    public override void EnableEnemy(float p_y) {
        base.EnableEnemy(p_y);
        m_anim.SetBool("IsDead", false);
        m_anim.SetTrigger("WalkTrig");
    }

    protected override void OnHit(GameObject p_carpetBumpObj) {
        base.OnHit(p_carpetBumpObj);

        if (m_curHitPoints <= 0) {
            m_bIsAlive = false;
            m_anim.SetBool("IsDead", true);
        }

        PushBack();
        m_anim.SetTrigger("RollTrig");
    }

    public void PushBack() {
        // The guard keeps a second push from overlapping one already running. The collider is off
        // during a push in any case, so no new hits can arrive.
        if (!m_bIsPush) {
            m_audio.clip = m_hitSound;
            m_audio.Play();
            StartCoroutine(PushTimer(.4f));
        }
    }


    IEnumerator PushTimer(float sec) {
        m_bIsPush = true;
        m_col.enabled = false;
        // At 10 units per second for 0.4 s, the body travels about 4 units left before any drag.
        m_rBody.velocity = Vector3.left * m_forcePush;
        yield return new WaitForSeconds(sec);

        m_rBody.velocity = Vector2.zero;
        yield return new WaitForSeconds(.5f);

        m_bIsPush = false;
        if (m_bIsAlive) {
            m_col.enabled = true;
        }
        else {
            m_audio.clip = m_tripSound;
            m_audio.Play();

            MonoInstance<LevelManager>.Instance.CheckEnemies();
            // The effect starts at 0.8 s, the sprite hides at 1.3 s, and FxOff deactivates
            // everything at 2 s, which frees the enemy for its pool.
            Invoke("FxOn", .8f);
            Invoke("DisableEnemy", 1.3f);
            Invoke("FxOff", 2f);
        }
    }
}
