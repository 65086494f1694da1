using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The frog on its base: aims where a tap is released, shoots the ready ball (or a thunder bolt or
/// arrow while such a skill lasts), and switches its two ready balls.
/// </summary>
public class PlayerControl : MonoBehaviour
{
	public GameObject	m_prefabThunder;
	public GameObject	m_prefabArrow;
	public GameObject	m_objArrowNav;
	public Transform	m_vGoalPosition;
	public Animator		m_aniPlayerAnimator;

	//just behind the base in depth, so a tap on the base reaches the base and not a ready ball
	public Vector3		m_vCurrentBallOffset = new Vector3(0, 0.6f, 0.1f);	//mouth
	public Vector3		m_vNextBallOffset = new Vector3(0, -0.3f, 0.1f);	//behind

	public bool			m_bMouseTouchOnBase;
	public int			m_nPosIndex;
	public PlayerSkill	m_ePlayerSkill;
	public bool			m_bIsThunderEatBall;
	public float		m_fBallMovementDelay = 15f;
	public int			m_iNumBerOfArrowToShot;
	public int			m_iNumBerOfThunderToShot;
	public int			m_iNumTimeShowArrowNav;
	/// <summary>
	/// True while shooting is locked.
	/// </summary>
	public bool			m_blsUNLOCKED_TO_SHOT;

	ZumaBall	m_pCurrentBall;
	ZumaBall	m_pNextBall;
	PlayerSkill	m_eLastSkill = PlayerSkill.NoSkill;
	int			m_n7ColorShot;
	bool		m_bPressed;

	private static PlayerControl m_instance = null;
	public static PlayerControl Instance
	{
		get { return m_instance; }
	}

	void Awake()
	{
		if(m_instance == null)
			m_instance = this;
		else if(m_instance != this)
			Destroy(gameObject);
	}

	public void Initialize()
	{
		GameObject objBase = LevelManager.Instance.m_objPlayerPos1;
		if(objBase != null)
		{
			transform.position = objBase.transform.position;
			m_nPosIndex = objBase.GetComponent<ThePlayerPositionControl>().m_nPosIndex;
		}
		if(m_pCurrentBall != null)	Destroy(m_pCurrentBall.gameObject);
		if(m_pNextBall != null)		Destroy(m_pNextBall.gameObject);
		m_pCurrentBall	= CreateReadyBall(m_vCurrentBallOffset, (BallColor)UnityEngine.Random.Range(0, 6));
		m_pNextBall		= CreateReadyBall(m_vNextBallOffset, (BallColor)UnityEngine.Random.Range(0, 6));

		m_bMouseTouchOnBase	= false;
		m_bPressed			= false;
		m_eLastSkill		= PlayerSkill.NoSkill;
		m_objArrowNav.SetActive(false);
	}

	ZumaBall CreateReadyBall(Vector3 vLocalPos, BallColor eColor)
	{
		GameObject objBall = Instantiate(GamePlayManager.Instance.m_prefabZumaBall);
		objBall.tag = "Untagged";
		objBall.transform.SetParent(transform, false);
		objBall.transform.localPosition = vLocalPos;
		ZumaBall pBall = objBall.GetComponent<ZumaBall>();
		pBall.m_eStatus = BallStatus.Ready;
		pBall.m_bIsInList = false;
		pBall.SetColor(eColor);
		return pBall;
	}

	public void SwitchBalls()
	{
		ZumaBall pBall = m_pCurrentBall;
		m_pCurrentBall = m_pNextBall;
		m_pNextBall = pBall;
		m_pCurrentBall.transform.localPosition = m_vCurrentBallOffset;
		m_pNextBall.transform.localPosition = m_vNextBallOffset;
	}

	void Update()
	{
		CheckSkillChanged();
		m_bIsThunderEatBall = false;

		bool bRelease = Input.GetMouseButtonUp(0);
		bool bOnBase = m_bMouseTouchOnBase;
		if(bRelease)
			m_bMouseTouchOnBase = false;

		if(GamePlayManager.Instance.m_eGameState != GameState.Playing || m_blsUNLOCKED_TO_SHOT)
		{
			m_bPressed = false;
			return;
		}
		if(Input.GetMouseButtonDown(0))
			m_bPressed = true;
		if(bRelease && m_bPressed)
		{
			m_bPressed = false;
			if(!bOnBase)
			{
				Vector3 vTarget = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				vTarget.z = 0;
				Shoot(vTarget);
			}
		}
	}

	/// <summary>
	/// Loads the skill's counter on the frame a new skill is first seen, and shows the aim line
	/// only while the ArrowNavigale skill lasts.
	/// </summary>
	void CheckSkillChanged()
	{
		if(m_ePlayerSkill == m_eLastSkill)
			return;
		m_eLastSkill = m_ePlayerSkill;
		switch(m_ePlayerSkill)
		{
			case PlayerSkill.SkillThunder:
				m_iNumBerOfThunderToShot = TheEffectConfig.M_INUMBER_OF_THUNDER_BULLET;
				break;
			case PlayerSkill.SkillArrow:
				m_iNumBerOfArrowToShot = TheEffectConfig.M_INUMBER_OF_ARROW_BULLET;
				break;
			case PlayerSkill.Skill7Color:
				m_n7ColorShot = 0;
				break;
			case PlayerSkill.SkillArrowNavigale:
				m_iNumTimeShowArrowNav = 0;
				break;
		}
		m_objArrowNav.SetActive(m_ePlayerSkill == PlayerSkill.SkillArrowNavigale);
	}

	void Shoot(Vector3 vTarget)
	{
		Vector3 vDir = (vTarget - transform.position).normalized;
		transform.up = vDir;
		m_vGoalPosition.position = vTarget;

		switch(m_ePlayerSkill)
		{
			case PlayerSkill.SkillThunder:
				ShootBolt(m_prefabThunder, "isThunder", vDir);
				if(--m_iNumBerOfThunderToShot <= 0)
					m_ePlayerSkill = PlayerSkill.NoSkill;
				break;
			case PlayerSkill.SkillArrow:
				ShootBolt(m_prefabArrow, "isArrow", vDir);
				if(--m_iNumBerOfArrowToShot <= 0)
					m_ePlayerSkill = PlayerSkill.NoSkill;
				break;
			case PlayerSkill.Skill7Color:
				m_pCurrentBall.SetColor(BallColor.Color7);
				m_pCurrentBall.m_eType = BallType.Special_7Color;
				FireBall(vDir);
				if(++m_n7ColorShot >= TheEffectConfig.M_INUMBER_OF_7COLORBALL)
					m_ePlayerSkill = PlayerSkill.NoSkill;
				break;
			case PlayerSkill.SkillBoomColor:
				m_pCurrentBall.SetColor(BallColor.BoomColor);
				m_pCurrentBall.m_eType = BallType.Special_BoomColor;
				FireBall(vDir);
				m_ePlayerSkill = PlayerSkill.NoSkill;
				break;
			case PlayerSkill.SkillArrowNavigale:
				FireBall(vDir);
				if(++m_iNumTimeShowArrowNav >= TheEffectConfig.M_INUM_TIME_SHOW_ARROW)
					m_ePlayerSkill = PlayerSkill.NoSkill;
				break;
			default:
				FireBall(vDir);
				break;
		}
		CheckSkillChanged();
	}

	void ShootBolt(GameObject prefab, string sTag, Vector3 vDir)
	{
		GameObject objBolt = Instantiate(prefab, m_pCurrentBall.transform.position, Quaternion.identity);
		objBolt.tag = sTag;
		objBolt.transform.up = vDir;
	}

	/// <summary>
	/// The current ball leaves from the mouth; the next one moves up and a new next one is made.
	/// </summary>
	void FireBall(Vector3 vDir)
	{
		ZumaBall pBall = m_pCurrentBall;
		Vector3 vMouth = pBall.transform.position;
		pBall.transform.SetParent(null);
		pBall.transform.position = vMouth;
		pBall.gameObject.tag = "ZumaBall";
		pBall.m_eStatus = BallStatus.Fired;
		pBall.m_vDirection = vDir;
		pBall.m_bIsInList = false;

		m_pCurrentBall = m_pNextBall;
		m_pCurrentBall.transform.localPosition = m_vCurrentBallOffset;
		m_pNextBall = CreateReadyBall(m_vNextBallOffset, GetNewBallColor());
	}

	/// <summary>
	/// A normal colour still on the track, or any normal colour when none is.
	/// </summary>
	BallColor GetNewBallColor()
	{
		List<BallColor> listColors = new List<BallColor>();
		foreach(BallColor eColor in GamePlayManager.Instance.m_listCurrentBallColors)
		{
			if(eColor < BallColor.Color7)
				listColors.Add(eColor);
		}
		if(listColors.Count == 0)
			return (BallColor)UnityEngine.Random.Range(0, 6);
		return listColors[UnityEngine.Random.Range(0, listColors.Count)];
	}
}
