/*
 * Spawns visual effects and applies special-ball outcomes. ShowScoreEffect instantiates the score
 * prefab and hands it the score, colour, combo and chain counts. AnalyzeEffectZumaBall turns a
 * ball's type into either a spawned effect at the ball's position or a skill on the player.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectManager : MonoBehaviour {

    public List<GameObject> m_listPrefabEffects;
    public GameObject m_pPrefabScoreEffect;
    private static EffectManager m_instance = null;

    public static EffectManager Instance
    {
        get
        {
            return m_instance;
        }
    }

    void Awake()
    {
        // Only the first instance is registered; later ones stay alive but never replace it.
        if (m_instance == null)
        {
            m_instance = this;

        }
    }

    void Start()
    {


    }

    public void ShowScoreEffect(Vector3 vPos, int nScore, BallColor eColor = BallColor.Red, int iNumOfCombo = 0, int iNumOfChain = 0)
    {
        GameObject pGameObjectEffect = Instantiate(m_pPrefabScoreEffect);
        // z is forced to -1 whatever the caller passed; vPos is a copied struct, so the caller's
        // vector is unchanged.
        vPos.z = -1f;
        pGameObjectEffect.transform.position = vPos;
        pGameObjectEffect.GetComponent<EffectScore>().SetScore(nScore, eColor, iNumOfCombo, iNumOfChain);
    }


    public void AnalyzeEffectZumaBall(ZumaBall pZumaBall)
    {
        BallType eType = pZumaBall.m_eType;
        if (eType != BallType.Normal)
        {
            Debug.Log("Active skill: " + eType);
        }
        // m_listPrefabEffects is indexed by the BallType value, so its order must match the enum
        // at least for Normal and Bomb.
        if (eType == BallType.Normal)
        {
            GameObject pGameObjectEffect = Instantiate(m_listPrefabEffects[(int)eType]);
            pGameObjectEffect.transform.position = pZumaBall.transform.position;
        }
        else if (eType == BallType.Bomb)
        {
            GameObject pGameObjectEffect = Instantiate(m_listPrefabEffects[(int)eType]);
            pGameObjectEffect.transform.position = pZumaBall.transform.position;
        }
        else if (eType == BallType.Thunder)
        {
            // Skill names do not match ball names: Thunder gives SkillBoomColor and Laser gives
            // SkillThunder. Ball types not handled here do nothing beyond the log.
            PlayerControl.Instance.m_ePlayerSkill = PlayerSkill.SkillBoomColor;
        }
        else if (eType == BallType.Laser)
        {
            PlayerControl.Instance.m_ePlayerSkill = PlayerSkill.SkillThunder;
        }
        else if (eType == BallType.Arrow)
        {
            PlayerControl.Instance.m_ePlayerSkill = PlayerSkill.SkillArrow;
        }
        else if (eType == BallType.AimTool)
        {
            PlayerControl.Instance.m_ePlayerSkill = PlayerSkill.SkillArrowNavigale;
        }
        else if (eType == BallType.SevenColor)
        {
            PlayerControl.Instance.m_ePlayerSkill = PlayerSkill.Skill7Color;
        }
    }

    private void Update()
    {

    }
}
