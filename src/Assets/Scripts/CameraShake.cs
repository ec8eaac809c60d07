/*
 * Jitters this object's local position around the spot saved in Awake while a timer runs, then
 * restores it; ShakeCam starts or restarts a shake.
 */
using UnityEngine;

#region Serialize
#endregion
public class CameraShake : MonoInstance<CameraShake>
{

    #region Fields
    Vector3 originalPos;
    [SerializeField] private float m_maxTime = 0f;
    [SerializeField] private float m_shakeAmount = 0.7f;
    [SerializeField] float m_decreaseFactor = 1.0f;

    private bool m_isShaking = false;
    private float m_curTimer = 0f;

    #endregion

    #region UnityCallbacks
    protected override void Awake()
    {
        base.Awake();
        originalPos = transform.localPosition;
    }

    private void Update()
    {
        if (m_isShaking)
        {
            transform.localPosition = originalPos + Random.insideUnitSphere * m_shakeAmount;

            // The timer drains at deltaTime times m_decreaseFactor, so m_maxTime 1 with factor 2
            // shakes for about 0.5 s. At m_maxTime 0 the else branch restores originalPos in the
            // same Update that applied the offset.
            if(m_curTimer > 0)
            {
                m_curTimer -= Time.deltaTime * m_decreaseFactor;
            }
            else
            {
                m_curTimer = 0f;
                transform.localPosition = originalPos;
                m_isShaking = false;
            }
        }
    }

    #endregion

    #region Methods

    public void ShakeCam()
    {
        m_isShaking = true;
        m_curTimer = m_maxTime;
    }
    #endregion

}
