/*
 * Keeps one pool per enemy kind, each holding fifteen inactive enemies, all created under this
 * object in Awake. SpawnObject picks the list for the requested type and enables the first
 * inactive entry at the given lane height. Enemies return to their pool by deactivating themselves
 * when they escape or when their death effect finishes.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyPool : MonoInstance<EnemyPool> {
    const int MAX_POOL = 15;

    [SerializeField]
    GameObject m_plebbyObj = default;

    [SerializeField]
    GameObject m_flippyObj = default;

    [SerializeField]
    GameObject m_rogyObj = default;

    [SerializeField]
    GameObject m_knightyObj = default;

    List<Plebby> m_plebbys = new List<Plebby>();
    List<Flippy> m_flippys = new List<Flippy>();
    List<Rogy> m_rogys = new List<Rogy>();
    List<Knighty> m_knightys = new List<Knighty>();

    protected override void Awake() {
        // Keeps the MonoInstance base setup, which this override would otherwise skip.
        base.Awake();

        GeneratePool();
    }

    void GeneratePool() {
        // Each pass creates one enemy of every kind, so all four lists end with MAX_POOL entries,
        // 60 objects in total.
        for (int index = 0; index < MAX_POOL; index++) {
            GameObject t_obj = Instantiate(m_plebbyObj);
            t_obj.SetActive(false);
            // Parenting and then zeroing the local position parks every pooled enemy at the pool's
            // own position until EnableEnemy moves it.
            t_obj.transform.parent = transform;
            t_obj.transform.localPosition = Vector3.zero;
            m_plebbys.Add(t_obj.GetComponent<Plebby>());

            t_obj = Instantiate(m_flippyObj);
            t_obj.SetActive(false);
            t_obj.transform.parent = transform;
            t_obj.transform.localPosition = Vector3.zero;
            m_flippys.Add(t_obj.GetComponent<Flippy>());

            t_obj = Instantiate(m_rogyObj);
            t_obj.SetActive(false);
            t_obj.transform.parent = transform;
            t_obj.transform.localPosition = Vector3.zero;
            m_rogys.Add(t_obj.GetComponent<Rogy>());

            t_obj = Instantiate(m_knightyObj);
            t_obj.SetActive(false);
            t_obj.transform.parent = transform;
            t_obj.transform.localPosition = Vector3.zero;
            m_knightys.Add(t_obj.GetComponent<Knighty>());

        }
    }

    /// <summary>
    /// A type with no list here, such as None, spawns nothing. When all fifteen enemies of a kind
    /// are active, the request is dropped.
    /// </summary>
    public void SpawnObject(EnemyType p_enemyType, float p_y) {
        if (p_enemyType == EnemyType.Plebby) {
            for (int index = 0; index < m_plebbys.Count; index++) {
                // activeSelf reads only this object's own flag, so a free entry is still found
                // even when the pool object itself is inactive.
                if (!m_plebbys[index].gameObject.activeSelf) {
                    m_plebbys[index].EnableEnemy(p_y);
                    return;
                }
            }

        }
        else if (p_enemyType == EnemyType.Flippy) {
            for (int index = 0; index < m_flippys.Count; index++) {
                if (!m_flippys[index].gameObject.activeSelf) {
                    m_flippys[index].EnableEnemy(p_y);
                    return;
                }
            }
        }
        else if (p_enemyType == EnemyType.Rogy) {
            for (int index = 0; index < m_rogys.Count; index++) {
                if (!m_rogys[index].gameObject.activeSelf) {
                    m_rogys[index].EnableEnemy(p_y);
                    return;
                }
            }
        }
        else if (p_enemyType == EnemyType.Knighty) {
            for (int index = 0; index < m_knightys.Count; index++) {
                if (!m_knightys[index].gameObject.activeSelf) {
                    m_knightys[index].EnableEnemy(p_y);
                    break;
                }
            }
        }
    }
}
