/*
 * Creates ten inactive carpet bumps under this object in Awake, and on each SpawnObject call hands
 * out the first inactive one.
 */
using System.Collections.Generic;
using UnityEngine;

public class CarpetBumpPool : MonoBehaviour {
    const int MAX_POOL = 10;

    [SerializeField]
    GameObject m_carpetBumpObj = default;

    List<CarpetBump> m_carpetBumps = new List<CarpetBump>();

    void Awake() {
        GeneratePool();
    }

    void GeneratePool() {
        for (int index = 0; index < MAX_POOL; index++) {
            GameObject t_obj = Instantiate(m_carpetBumpObj);
            t_obj.SetActive(false);
            t_obj.transform.parent = transform;
            t_obj.transform.localPosition = Vector3.zero;

            m_carpetBumps.Add(t_obj.GetComponent<CarpetBump>());
        }
    }

    /// <summary>
    /// Inactive means free, for example after a bump deactivates itself above its top limit. If all
    /// ten are active, the request is dropped and no bump spawns.
    /// </summary>
    public void SpawnObject(CarpetType p_carpetType) {
        for (int index = 0; index < m_carpetBumps.Count; index++) {
            if (!m_carpetBumps[index].gameObject.activeSelf) {
                m_carpetBumps[index].EnableBump(p_carpetType);
                break;
            }
        }
    }
}
