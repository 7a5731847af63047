/*
 * At start, marks every non-null object in the inspector list to survive scene loads; a null list
 * and null entries are skipped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SDontDestroyManager : MonoBehaviour
{
    public List<GameObject> m_obj_list; 

    private IEnumerator Start()
    {
        if (ReferenceEquals(m_obj_list, null) == false)
        {
            int len = m_obj_list.Count;
            for (int i = 0; i < len; i++)
            {
                if (m_obj_list[i] != null)
                {
                    DontDestroyOnLoad(m_obj_list[i]);
                }
            }
        }

        yield return null;
    }

    void Update()
    {
        
    }
}
