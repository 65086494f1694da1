/*
 * While play runs, or while the black-hole effect is active, picks a random ball type every
 * m_fSkillGenTime seconds and hands it to GamePlayManager as the new skill.
 */
using UnityEngine;

public class SkillManager : MonoBehaviour
{
    private static SkillManager m_instance = null;
	public static SkillManager Instance {
		get {
			return m_instance;
		}
	}

	void Start () {
        if (m_instance == null)
        {
            m_instance = this;
        }
	}
	
    public int m_nSkillCount;

	// Update is called once per frame
	void Update () {
        if (GamePlayManager.Instance.m_eGameState != GameState.Playing && GamePlayManager.Instance.m_eGameEffect != GameEffect.MoveToBlackHole)
            return;

        m_fTimer += Time.deltaTime;
        if (m_fTimer >= GameConfig.Instance.m_fSkillGenTime)
        {
            m_fTimer = 0f;
            // The integer upper bound is exclusive, so types 1 through 9 are picked.
            int randType = Random.Range(1, 10);
            Debug.Log ("Set Skill: " + (BallType)randType);
            GamePlayManager.Instance.SetRandomSkills((BallType)randType);
        }
	}

    private float m_fTimer;
}
