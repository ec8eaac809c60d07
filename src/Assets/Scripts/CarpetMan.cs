/*
 * Fires a carpet bump from the pool when the fire key is pressed, then blocks further shots for
 * m_rateOfFire seconds and shows the inactive cooldown sprite. A press during the cooldown plays
 * the cancel sound instead. All input is ignored once LevelManager reports game over.
 */
using UnityEngine;

public class CarpetMan : MonoBehaviour {
    [SerializeField]
    KeyCode m_fireKey = default;

    [SerializeField]
    CarpetBumpPool m_carpetBumpPool = default;


    [SerializeField]
    SpriteRenderer m_coolDownUi = default;

    [SerializeField]
    Sprite m_activeUiSprite = default;

    [SerializeField]
    Sprite m_deactiveUiSprite = default;

    [SerializeField]
    CarpetType m_carpetType = CarpetType.Basic;

    /// <summary>
    /// Cooldown length in seconds: 1 by default, and Awake raises it to 2 for P3 shooters.
    /// </summary>
    float m_rateOfFire = 1f;

    bool m_isCoolDown = false;

    void Awake() {
        if (m_carpetType == CarpetType.P3) {
            m_rateOfFire = 2f;
        }
    }

    void Update() {
        if (MonoInstance<LevelManager>.Instance.IsGameOver) {
            return;
        }

        if (Input.GetKeyDown(m_fireKey)) {
            if (!m_isCoolDown) {
                MonoInstance<AudioManager>.Instance.PlayShootPress();
                Shoot();
            }
            else {
                MonoInstance<AudioManager>.Instance.PlayShootCancel();
            }
        }
    }

    void Shoot() {
        m_carpetBumpPool.SpawnObject(m_carpetType);
        m_isCoolDown = true;
        m_coolDownUi.sprite = m_deactiveUiSprite;

        // Invoke finds FinishCoolDown by its name string, so renaming that method would leave the
        // shooter stuck in cooldown without any compile error.
        Invoke("FinishCoolDown", m_rateOfFire);
    }

    void FinishCoolDown() {
        m_isCoolDown = false;
        m_coolDownUi.sprite = m_activeUiSprite;
    }
}
