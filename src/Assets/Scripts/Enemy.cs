/*
 * Base behaviour for pooled enemies that walk right from x = -10 until carpet bumps defeat them or
 * they escape past x = 10.1. On escape, Update reports to LevelManager and deactivates the enemy.
 * A trigger contact with an object tagged CarpetBump calls OnHit, which shakes the camera, spends
 * one hit point and deactivates that object. Subclasses decide what happens at zero hit points.
 * They drive the death effect through FxOn, DisableEnemy and FxOff, which end with the enemy
 * inactive so its pool can reuse it.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {
    [SerializeField]
    protected Animator m_fxAnim = default;

    protected SpriteRenderer m_fxSpriteRenderer = default;
    protected Animator m_anim = default;
    protected Rigidbody2D m_rBody = default;
    protected Collider2D m_col = default;
    protected SpriteRenderer m_spriteRenderer = default;
    protected AudioSource m_audio = default;

    protected bool m_bIsAlive = true;

    protected EnemyType m_enemyType = EnemyType.None;
    protected float m_moveSpeed = 2f;
    protected int m_maxHitPoints = 1;
    protected int m_curHitPoints = 0;
    /// <summary>
    /// Spawn point before the lane offset. EnableEnemy adds p_y to its y, so p_y = 2 places the
    /// enemy at (-10, 3, 0).
    /// </summary>
    protected Vector3 m_startPos = new Vector3(-10f, 1f, 0f);

    protected virtual void Awake() {
        m_fxSpriteRenderer = m_fxAnim.GetComponent<SpriteRenderer>();

        m_rBody = GetComponent<Rigidbody2D>();
        m_col = GetComponent<Collider2D>();
        m_anim = GetComponent<Animator>();
        m_spriteRenderer = GetComponent<SpriteRenderer>();
        m_audio = GetComponent<AudioSource>();
    }

    protected virtual void Update() {
        if (transform.position.x >= 10.1f) {
            MonoInstance<LevelManager>.Instance.EnemyEscape();
            MonoInstance<LevelManager>.Instance.CheckEnemies();
            m_bIsAlive = false;
            gameObject.SetActive(false);
        }

        if (m_bIsAlive) {
            m_rBody.MovePosition(m_rBody.position + Vector2.right * m_moveSpeed * Time.deltaTime);
        }
    }

    protected virtual void OnHit(GameObject p_carpetBumpObj) {
        MonoInstance<CameraShake>.Instance.ShakeCam();

        m_curHitPoints--;
        p_carpetBumpObj.SetActive(false);
    }

    protected virtual void OnTriggerEnter2D(Collider2D other) {
        if (other.tag == "CarpetBump") {
            OnHit(other.gameObject);
        }
    }

    protected void ResetHitPoints() {
        m_curHitPoints = m_maxHitPoints;
    }

    public virtual void EnableEnemy(float p_y) {
        // Lower lanes draw in front because the cast truncates toward zero: p_y = 2.7 gives
        // sortingOrder -2, and p_y = -1.5 gives 1.
        m_spriteRenderer.sortingOrder = -(int)p_y;
        gameObject.SetActive(true);
        m_bIsAlive = true;
        transform.position = m_startPos + Vector3.up * p_y;

        ResetHitPoints();

        m_col.enabled = true;
        m_spriteRenderer.enabled = true;
        // Alpha is forced back to 1, whatever the previous use left it at.
        Color tColor = m_spriteRenderer.color;
        tColor.a = 1f;
        m_spriteRenderer.color = tColor;
    }

    protected virtual void DisableEnemy() {
        m_spriteRenderer.enabled = false;
    }

    protected virtual void FxOn() {
        // One order above the enemy, so the effect draws over it.
        m_fxSpriteRenderer.sortingOrder = m_spriteRenderer.sortingOrder + 1;
        m_fxAnim.gameObject.SetActive(true);
        m_fxAnim.SetTrigger("DeathTrig");
    }

    protected virtual void FxOff() {
        m_fxAnim.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }
}
