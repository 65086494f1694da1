using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The supporter beside the path: every few seconds it shoots a bullet at the nearest chain ball in
/// range, until its shots run out. ZumaBall eats the ball a bullet touches and destroys the bullet.
/// </summary>
public class SupporterControl : MonoBehaviour {

    public GameObject m_prefabBullet;
    public float m_fBulletSpeed = 10f;

    private int m_nBulletCount;
    private float m_fTimer;
    private bool m_bIsGameOver;
    private List<GameObject> m_listBullets = new List<GameObject>();
    private List<ZumaBall> m_listTargets = new List<ZumaBall>();

    private static SupporterControl m_instance = null;
    public static SupporterControl Instance { get { return m_instance; } }

    void Awake() {
        m_instance = this;
    }

    public void OnResetSupporter() {
        m_nBulletCount = TheEffectConfig.M_INUM_OF_BULLET_SUPPORT;
        m_fTimer = 0;
        m_bIsGameOver = false;
    }

    public void OnShoot() {
        if (m_bIsGameOver || m_nBulletCount <= 0 || GamePlayManager.Instance.m_eGameState != GameState.Playing)
            return;
        m_fTimer += Time.deltaTime;
        if (m_fTimer < TheEffectConfig.M_FTIME_DELAY_SHOOT_SUPPORT)
            return;
        // With no ball in range the timer stays full, so the shot leaves as soon as one comes near.
        ZumaBall pTarget = FindTarget();
        if (pTarget == null)
            return;
        m_fTimer = 0;
        m_nBulletCount--;
        GameObject objBullet = Instantiate(m_prefabBullet, transform.position, Quaternion.identity);
        objBullet.tag = "FrongBullet";
        m_listBullets.Add(objBullet);
        m_listTargets.Add(pTarget);
    }

    /// <summary>
    /// Only balls far enough along the path to react to a contact are aimed at.
    /// </summary>
    ZumaBall FindTarget() {
        ZumaBall pTarget = null;
        float fMin = TheEffectConfig.M_FDISTANCE_OF_SUPORTER;
        foreach (ZumaBall pBall in GamePlayManager.Instance.m_listBalls) {
            if (pBall == null || pBall.m_fDistance < pBall.m_fMaxDistanceToActions)
                continue;
            float fDistance = Vector2.Distance(transform.position, pBall.transform.position);
            if (fDistance <= fMin) {
                fMin = fDistance;
                pTarget = pBall;
            }
        }
        return pTarget;
    }

    void Update() {
        if (GamePlayManager.Instance.m_eGameState == GameState.Pause)
            return;
        for (int i = m_listBullets.Count - 1; i >= 0; i--) {
            if (m_listBullets[i] == null || m_listTargets[i] == null) {
                if (m_listBullets[i] != null)
                    Destroy(m_listBullets[i]);
                m_listBullets.RemoveAt(i);
                m_listTargets.RemoveAt(i);
                continue;
            }
            Transform pBullet = m_listBullets[i].transform;
            pBullet.position = Vector3.MoveTowards(pBullet.position, m_listTargets[i].transform.position, m_fBulletSpeed * Time.deltaTime);
        }
    }

    public void GameOverEffect() {
        m_bIsGameOver = true;
    }

    public void DestroyOldObject() {
        for (int i = 0; i < m_listBullets.Count; i++) {
            if (m_listBullets[i] != null)
                Destroy(m_listBullets[i]);
        }
        m_listBullets.Clear();
        m_listTargets.Clear();
        if (m_instance == this)
            m_instance = null;
        Destroy(gameObject);
    }
}
