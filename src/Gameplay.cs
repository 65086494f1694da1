/*
 * Spawns a level's balls one at a time at a birth point and gathers the path points the balls
 * follow. Each Update either spawns a ball, which closes the spawn gate, or counts down until the
 * gate reopens, so ball spacing depends on g_flSpeedBallForward. The speed starts at four times
 * its set value and is divided back after four seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class Gameplay : MonoBehaviour {

    public float m_flDELAYSTART = 3f;

    
    public List<Transform> g_ListPath;
    public Transform m_TranBorn, m_TranDead;
    public float g_flSpeedBallForward = 2f;
    float m_fltimdelay;
    float m_flSetTimeDelay;
    public int m_iTotalBallOfLevel = 10;
    int m_iCountBal = 0;
    public GameObject m_objBall;
    
    public List<GameObject> g_ListBall;
    public bool m_blsAllowBornBall = true;
    
    // Use this for initialization
    void Start ()
    {
        g_flSpeedBallForward *= 4;
        m_fltimdelay = m_flDELAYSTART;
        m_flSetTimeDelay = 1f/g_flSpeedBallForward;
        g_ListPath.Clear();
        F_LoadPathToList();
        m_blsAllowBornBall = false;
        Invoke("F_NormalSpeedForBall", 4);
    }
    
    void F_LoadPathToList()
    {
        // Collects objects named "Poin (0)", "Poin (1)" and so on, stopping at the first missing
        // name or after 101 points.
        for (int i = 0; i <= 100; i++)
        {
            GameObject pObj = GameObject.Find("Poin ("+i+ ")");
            if (pObj != null)
            {
                g_ListPath.Add(pObj.transform);
            }
            else
            {
                break;
            }
        }
    }

    
    // Update is called once per frame
    void Update ()
    {
        F_BornBall();
        F_Reborn();
    }
    
    public void F_BornBall()
    {
        if (m_blsAllowBornBall && m_iCountBal < m_iTotalBallOfLevel)
        {
            Ball();
        }
    }
    
    void Ball()
    {
        GameObject obj = Instantiate(m_objBall, m_TranBorn.position, Quaternion.identity);
        g_ListBall.Add(obj);
        m_iCountBal++;
        m_blsAllowBornBall = false;
    }
    
    void F_Reborn()
    {
        if (!m_blsAllowBornBall)
        {
            m_fltimdelay -= Time.deltaTime;
            if (m_fltimdelay <= 0)
            {
                // For example, speed 2 gives 1/2/1.4 ≈ 0.36 s between balls, while the boosted
                // speed 8 gives about 0.09 s.
                m_fltimdelay = 1f/g_flSpeedBallForward/1.4f;
                m_blsAllowBornBall = true;
            }
        }
    }
    
    void F_NormalSpeedForBall()
    {
        g_flSpeedBallForward = g_flSpeedBallForward/4;
    }
}
