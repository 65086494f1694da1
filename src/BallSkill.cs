/*
 * Shows a skill icon on a parent ZumaBall and keeps it upright. Once the configured survival time
 * passes, it asks the ball to clear its skill and destroys itself.
 */
using UnityEngine;

public class BallSkill : MonoBehaviour {
    public BallType m_eBallType;
    public SpriteRenderer m_pSpriteSkill, m_pSpriteSkillActive;

    float m_fTimer = 0f;

    ZumaBall pZumaBall;

    // Use this for initialization
    void Start () {
        m_pSpriteSkill = transform.Find("spriteSkill").GetComponent<SpriteRenderer>();
        m_pSpriteSkill.gameObject.SetActive(true);
        pZumaBall = transform.parent.GetComponent<ZumaBall>();
    }
	
	// Update is called once per frame
	void Update () {
        // Overrides any rotation inherited from the parent ball.
        transform.up = Vector3.up;
        m_fTimer += Time.deltaTime;
        if (m_fTimer >= GameConfig.Instance.m_fSkillSurvivalTime) {
            pZumaBall.ClearSkill();
            Destroy(this.gameObject);
        }
	}
}
