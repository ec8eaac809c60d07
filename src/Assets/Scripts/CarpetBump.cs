/*
 * Moves a pooled carpet bump upward each frame while its child body moves down at the same speed,
 * and deactivates the bump once it rises above MAX_Y so the pool can hand it out again. EnableBump
 * resets its position, the child's height and its collider before reactivating it.
 */
using UnityEngine;

public class CarpetBump : MonoBehaviour {
    private const float MAX_Y = 5.4f;

    [SerializeField]
    Rigidbody2D m_rBodyChild = default;

    Rigidbody2D m_rBody = default;
    BoxCollider2D m_boxCol = default;

    float m_moveSpeed = 5f;

    Vector3 m_childStartPos = default;

    CarpetType m_carpetType = CarpetType.Basic;

    void Awake() {
        m_rBody = GetComponent<Rigidbody2D>();
        m_boxCol = GetComponent<BoxCollider2D>();
        m_childStartPos = m_rBodyChild.position;
    }

    void Update() {
        // The rest of this Update still runs after the deactivation, so one last move happens on
        // that frame.
        if (m_rBody.position.y > MAX_Y) {
            gameObject.SetActive(false);
        }

        m_rBodyChild.MovePosition(m_rBodyChild.position - Vector2.up * m_moveSpeed * Time.deltaTime);
        m_rBody.MovePosition(m_rBody.position + Vector2.up * m_moveSpeed * Time.deltaTime);
    }

    public void EnableBump(CarpetType p_carpetType) {
        m_carpetType = p_carpetType;
        if (m_carpetType == CarpetType.P3) {
            m_moveSpeed = 5 * 1f;
        }
        // Local zero puts the bump back at the pool's position, because the pool parents every
        // bump to itself.
        transform.localPosition = Vector3.zero;
        gameObject.SetActive(true);
        Vector3 pos = m_rBodyChild.position;
        pos.y = m_childStartPos.y;
        m_rBodyChild.position = pos;
        m_boxCol.enabled = true;
    }
}
