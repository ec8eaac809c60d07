/*
 * Immutable record of one scheduled spawn, holding its time, its enemy type and the y position of
 * its lane.
 */
using UnityEngine;

public class EnemySpawnProperty {
    float m_time = 0f;
    EnemyType m_enemytype = EnemyType.None;
    float m_posY = 0f;

    public float Time { get { return m_time; } }
    public EnemyType EnemyType { get { return m_enemytype; } }
    public float PosY { get { return m_posY; } }

    public EnemySpawnProperty(float p_time, EnemyType p_enemytype, float p_posY) {
        m_time = p_time;
        m_enemytype = p_enemytype;
        m_posY = p_posY;
    }
}
