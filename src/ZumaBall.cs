/*
 * Drives one ball, either flying from the gun or sitting in the chain along the spline owned by
 * GamePlayManager.Instance. Chain balls get a target point from MoveByHead or
 * SetPositionByDistance, and Update eases the transform toward it each frame. A ball marked new
 * waits out its delay timer, then asks GamePlayManager to check for a match. OnTriggerEnter2D
 * hands hits, group merges and skill projectiles to GamePlayManager, using m_nIndex and
 * m_nGroupIndex into its shared ball and group lists. Start must run before Update so the diameter
 * and timer are set.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZumaBall : MonoBehaviour
{
    /// <summary>
    /// Index into GamePlayManager.Instance.m_listBalls; it is compared with the group's nStartIndex
    /// and nEndIndex, and with the head's index in MoveByHead.
    /// </summary>
    public int m_nIndex;

    /// <summary>
    /// Index into GamePlayManager.Instance.m_listZumaBallGroups; a head ball and a tail ball with
    /// different values here make the groups merge.
    /// </summary>
    public int m_nGroupIndex;

    // The value of distance to the beginning of the path of list of Zuma balls
    public float m_fDistance;

    // Position around the path
    public Vector3 m_vSplinePos;

    // Type of ball (normal or skill...)
    public BallType m_eType;

    // Status of ball
    public BallStatus m_eStatus;

    // Rolling status of ball (rolling, rollBack or stop)
    public BallRollingStatus m_eRollingStatus;

    /*------ Delay rotation ------*/
    public float m_fDelayTime = 1f;
    /// <summary>
    /// Counts down only while m_bIsNew is set, and is refilled from m_fDelayTime once the match
    /// check has run.
    /// </summary>
    private float m_fDelayTimer;
    /*----------------------------*/

    // Check zuma ball is new?
    public bool m_bIsNew;

    //Customize rotation speed of ball
    public float m_fRotateSpeed = -1f;

    // Diameter of this ball
    public float m_fDiameter;

    /*------ Color of ball ------*/
    public List<Material> m_listBallMaterials;
    /// <summary>
    /// Cast to int to pick from m_listBallMaterials in SetColor; BoomColor is handled specially in
    /// OnTriggerEnter2D.
    /// </summary>
    public BallColor m_eColor = BallColor.White;
    /*---------------------------*/

    /*------ Rotation ------*/
    public Vector3 m_vDirection;
    /// <summary>
    /// Spline tangent at m_fDistance, copied into transform.right so the ball faces along the path.
    /// </summary>
    public Vector3 m_vRotationDirection;
    public bool m_bIsRolling = true;
    /*----------------------*/

    // A "New" ball will be actived the skill!
    public bool m_bIsAffectBySkill;

    // Skills are available
    public List<GameObject> m_listZumaSkills;

    // Object render ball
    public GameObject m_objBallRender;

    // The skill of this ball
    public BallSkill m_pCurrentSkill;

    // Max distance ball will analyzes
    public float m_fMaxDistanceToActions = 1.5f;

    // This ball is apply Zuma list balls
    public bool m_bIsInList;

    /// <summary>
    /// -1 means nothing is pending; any other value is passed to F_SkillBoomColor once the new-ball
    /// delay ends, then cleared.
    /// </summary>
    public int m_iBallIndexForBoomColor = -1;
    // Use this for initialization
    void Start()
    {
        // Taken from the collider's local radius, so the transform's scale is not included.
        m_fDiameter = GetComponent<CircleCollider2D>().radius * 2;

        m_vRotationDirection = transform.up;

        // The first match check of a new ball waits the full delay unless SetNew gives a different
        // one.
        m_fDelayTimer = m_fDelayTime;
    }

    public void SetColor(BallColor eColor)
    {
        // The material list must follow the BallColor enum order; a color past its end throws.
        m_objBallRender.GetComponent<Renderer>().material = m_listBallMaterials[(int)eColor];
        m_eColor = eColor;
    }

    /// <summary>
    /// Puts this ball behind the head by whole diameters. Example: head at distance 10 with index
    /// 3, this ball index 5, diameter 0.5, gives 10 - 2 * 0.5 = 9.
    /// </summary>
    public void MoveByHead(ZumaBall m_pBallHead)
    {
        m_fDistance = m_pBallHead.m_fDistance - (m_nIndex - m_pBallHead.m_nIndex) * GameConfig.Instance.m_fBallDiameter;
        m_vSplinePos = GamePlayManager.Instance.m_pSpline.InterpolateByDistanceFast(m_fDistance);
        m_vRotationDirection = GamePlayManager.Instance.m_pSpline.GetTangentByDistanceFast(m_fDistance);

        transform.right = m_vRotationDirection;
    }

    public void SetPosition(Vector3 vPos)
    {
        // Sets only the target; Update lerps the transform toward it, so the ball does not jump
        // there.
        m_vSplinePos = vPos;
    }

    public void SetPositionByDistance(float fDistance)
    {
        m_fDistance = fDistance;
        Vector3 vResult = GamePlayManager.Instance.m_pSpline.InterpolateByDistanceFast(m_fDistance);
        m_vRotationDirection = GamePlayManager.Instance.m_pSpline.GetTangentByDistance(m_fDistance);

        transform.right = m_vRotationDirection;
        SetPosition(vResult);
    }

    public void SetSkill(BallType eBallType)
    {
        m_eType = eBallType;

        // Create object zuma skill (Zuma Ball or Bomb ...)
        GameObject pZumaSkill = Instantiate(m_listZumaSkills[(int)eBallType]);
        // Passing false keeps the prefab's local transform, so the skill sits on the ball.
        pZumaSkill.transform.SetParent(transform, false);

        // Get component class BallSkill (ZumaBallSkill, BombSkill ...)
        m_pCurrentSkill = pZumaSkill.GetComponent<BallSkill>();
    }

    public void ClearSkill()
    {
        // Type returns to Normal, so Update no longer takes the Special_7Color branch for this
        // ball.
        m_pCurrentSkill = null;
        m_eType = BallType.Normal;
    }

    // Set new ball
    public void SetNew(bool bNew, bool bIsAffectBySkill, float fDelayTime)
    {
        // Re-arms the match check; with bIsAffectBySkill true, Update zeroes the timer and the
        // check runs on the next frame.
        m_bIsNew = bNew;
        m_fDelayTimer = fDelayTime;
        m_bIsAffectBySkill = bIsAffectBySkill;
    }

    // Update is called once per frame
    void Update()
    {
        // While paused, lost or won, the ball neither spins, moves nor checks for matches.
        if (GamePlayManager.Instance.m_eGameState == GameState.Pause ||
            GamePlayManager.Instance.m_eGameState == GameState.Lose ||
            GamePlayManager.Instance.m_eGameState == GameState.Win)
        {
            return;
        }
        // Destroy is deferred to the end of the frame, so the rest of Update still runs this frame
        // even when the ball was removed.
        F_DestroyBallIfToFast();
       
        // The ball spins only once it has moved past the start of the path.
        if (m_fDistance > 0)
        {
            if (m_eRollingStatus == BallRollingStatus.Rolling)
            {
                // The angle is applied per frame and is not scaled by Time.deltaTime.
                m_objBallRender.transform.RotateAround(transform.position, transform.up, m_fRotateSpeed);
            }
            else if (m_eRollingStatus == BallRollingStatus.RollBack)
            {
                m_objBallRender.transform.RotateAround(transform.position, transform.up, -m_fRotateSpeed);
            }
        }

        // Debug vectors
        Debug.DrawLine(m_objBallRender.transform.position, m_objBallRender.transform.position + m_objBallRender.transform.up * 2.5f, Color.red);
        Debug.DrawLine(transform.position, transform.position + m_vRotationDirection * 2.5f, Color.white);

        // A Ready ball is the one loaded in the gun; it survives only while its parent is tagged
        // isPlayer, and the parent must exist.
        if (m_eStatus == BallStatus.Ready)
        {
            if (!transform.parent.tag.Equals("isPlayer"))
            {
                Destroy(gameObject);
            }
            return;
        }

        if (!m_bIsInList)
        {
            // A shot ball flies in a straight line; the config speed is scaled by 40 and by frame
            // time.
            transform.position += m_vDirection * TheEffectConfig.M_FSPEED_OF_BALL_IN_GUN * Time.deltaTime * 40f;
        }
        else
        {
            if (m_bIsNew)
            {
                m_fDelayTimer -= Time.deltaTime;
                // Skill-affected and SevenColor balls skip the wait and are checked at once.
                if (m_bIsAffectBySkill || m_eType == BallType.SevenColor)
                {
                    m_fDelayTimer = 0;
                }

                if (m_fDelayTimer <= 0)
                {
                    // A Special_7Color ball marks its neighbours as new, with a 0.2 second delay,
                    // then checks itself right away.
                    if (m_eType == BallType.Special_7Color)
                    {
                        ZumaBallGroup pGroup = GamePlayManager.Instance.m_listZumaBallGroups[m_nGroupIndex];

                        ZumaBall pNextBall = null;
                        // Bounds come from this ball's group, so neighbours in a different group
                        // are left alone.
                        if (m_nIndex + 1 <= pGroup.nEndIndex)
                        {
                            pNextBall = GamePlayManager.Instance.m_listBalls[m_nIndex + 1];

                            pNextBall.SetNew(true, true, 0.2f);
                        }

                        ZumaBall pPreviousBall = null;
                        if (m_nIndex - 1 >= pGroup.nStartIndex)
                        {
                            pPreviousBall = GamePlayManager.Instance.m_listBalls[m_nIndex - 1];

                            pPreviousBall.SetNew(true, true, 0.2f);
                        }

                        GamePlayManager.Instance.CheckCanCollect(this, 0, false);
                    }
                    // A pending boom color takes the place of the usual check; otherwise
                    // skill-affected balls pass 0 and plain new balls pass 2.
                    if (m_iBallIndexForBoomColor > -1)
                    {
                        Debug.Log("BOOM COLOR");
                        GamePlayManager.Instance.F_SkillBoomColor(m_iBallIndexForBoomColor);
                        m_iBallIndexForBoomColor = -1;
                    }
                    else
                      if (m_bIsAffectBySkill)
                    {
                        GamePlayManager.Instance.CheckCanCollect(this, 0, false);

                    }
                    else
                    {
                        GamePlayManager.Instance.CheckCanCollect(this, 2, false);
                    }
                  
                    Debug.Log("CHECK COLLECT!");

                    // The check is one-shot; the ball stays quiet until SetNew or a collision
                    // marks it new again.
                    m_fDelayTimer = m_fDelayTime;
                    m_bIsNew = false;
                    m_bIsAffectBySkill = false;
                }
            }

            // Each frame covers a fraction of the remaining gap: with deltaTime 0.016 and a factor
            // of 10, about 16 percent.
            transform.position = Vector3.Lerp(transform.position, m_vSplinePos, Time.deltaTime * PlayerControl.Instance.m_fBallMovementDelay);
        }
    }

    void OnTriggerEnter2D(Collider2D pCollider)
    {
        // When a tail ball meets the head of another group, the head is turned into a plain chain
        // ball and GamePlayManager joins the two groups.
        if (pCollider.tag == "ZumaBallHead" || pCollider.tag == "ZumaBallHeadTail")
        {
            if (tag == "ZumaBallTail" || tag == "ZumaBallHeadTail")
            {
                TheMusicAndSoundManager.s_TheSoundManager.SoundBallTouchsBall();

            
                int nGroupIndex_Collider = pCollider.GetComponent<ZumaBall>().m_nGroupIndex;

                if (nGroupIndex_Collider != m_nGroupIndex)
                {
                    Debug.Log("!!! Head tail collide!");
                    pCollider.tag = "ZumaBallInList";
                    pCollider.gameObject.layer = LayerMask.NameToLayer("ListZumaBalls");
                    GamePlayManager.Instance.JoinGroup(m_nGroupIndex, nGroupIndex_Collider);
                }
            }
        }

        // Shot and skill hits count only once this chain ball is at least m_fMaxDistanceToActions
        // along the path.
        if (m_fDistance >= m_fMaxDistanceToActions)
        {
            // A flying ball that hits this one becomes a new chain ball and is handed to
            // AnalyzeNewBall, with this ball as the one it struck.
            if (pCollider.tag == "ZumaBall" && pCollider.GetComponent<ZumaBall>().m_eColor != BallColor.BoomColor)
            {
              
                TheMusicAndSoundManager.s_TheSoundManager.SoundBallTouchsBall();

                pCollider.tag = "ZumaBallInList";
                pCollider.GetComponent<ZumaBall>().m_bIsNew = true;
                pCollider.gameObject.layer = LayerMask.NameToLayer("ListZumaBalls");
                pCollider.GetComponent<ZumaBall>().m_bIsInList = true;
                
                GamePlayManager.Instance.AnalyzeNewBall(pCollider.GetComponent<ZumaBall>(), this);
            }
            // Any collider without one of these three tags must carry a ZumaBall, since
            // GetComponent is dereferenced here.
            if (pCollider.tag != "isThunder" && pCollider.tag != "isArrow" && pCollider.tag != "FrongBullet" && pCollider.GetComponent<ZumaBall>().m_eColor == BallColor.BoomColor)
            {
               
                GamePlayManager.Instance.F_SkillBoomColor((int)m_eColor);
            
                Destroy(pCollider.gameObject);
                Debug.Log("lallalalala");
            }
            // Unlike the arrow and bullet cases, the thunder object is not destroyed here.
            if (pCollider.tag == "isThunder" && m_eStatus != BallStatus.Ready)
            {
                PlayerControl.Instance.m_bIsThunderEatBall = true;
                GamePlayManager.Instance.CheckCanCollect(this, 0, true);
                
            }
            if (pCollider.tag == "isArrow" && m_eStatus != BallStatus.Ready)
            {
                GamePlayManager.Instance.CheckCanCollect(this, 0, true);
                
                Destroy(pCollider.gameObject);
            }
            // The bullet has no effect on a loaded or fired ball.
            if (pCollider.tag == "FrongBullet" && m_eStatus != BallStatus.Ready &&
                m_eStatus != BallStatus.Fired)
            {
                Destroy(pCollider.gameObject);
                GamePlayManager.Instance.CheckCanCollect(this, 0, true);
                
            }
        }
    }

    /// <summary>
    /// A shot ball still tagged ZumaBall that leaves the camera view counts as a miss: the combo
    /// stops and the chain value resets.
    /// </summary>
    void OnBecameInvisible()
    {
        if (tag =="ZumaBall")
        {
            GamePlayManager.Instance.OnStopCombo();
            GamePlayManager.Instance.OnResetChainValue();
            Destroy(gameObject);
        }
    }
    /// <summary>
    /// The same miss handling applies to a ball more than 20 units from the world origin.
    /// </summary>
    private void F_DestroyBallIfToFast()
    {
        var distance = Vector2.Distance(transform.position, Vector2.zero);
        if (distance > 20)
        {
            GamePlayManager.Instance.OnStopCombo();
            GamePlayManager.Instance.OnResetChainValue();
            Destroy(gameObject);
        }
    }
    /// <summary>
    /// fTime is the delay in seconds before removal; 0 removes it at the end of the frame.
    /// </summary>
    public void DestroyObject(float fTime = 0)
    {
        Destroy(gameObject, fTime);
    }

    /// <summary>
    /// The sign sets the spin direction; RollBack applies the negated value.
    /// </summary>
    public void OnSet_RotationSpeed(float fRotation)
    {
        m_fRotateSpeed = fRotation;
    }
    public float OnGet_RotationSpeed()
    {
        return m_fRotateSpeed;
    }
}
