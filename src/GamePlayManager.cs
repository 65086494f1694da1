/*
 * Runs one round of a chain-shooter game on a Curvy spline. Balls are spawned at the start of the
 * track and pushed along it each frame, shot balls are inserted into the chain, same-colour runs
 * are eaten, and the round ends in a bonus-flame win or a lose and revive flow. Two shared lists
 * hold the state. m_listBalls runs from the ball farthest along the track at index 0 to the newest
 * ball at the spline start. m_listZumaBallGroups holds index ranges over that list, and an
 * nEndIndex of -1 marks an empty group. Every insert or removal in the ball list must be followed
 * by group range updates, UpdateBallIndexes and UpdateHeadTailLayers so that ranges, m_nIndex,
 * tags and layers stay in step. SetGameState drives menus and outcomes, SetGameEffect switches
 * speed modes, and Update ties them together each frame after ResetGame has built the lists and
 * the first empty group.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using FluffyUnderware.Curvy;

public class GamePlayManager : MonoBehaviour
{
	/// <summary>
	/// Index 0 is the ball farthest along the spline. GenerateZumaBall appends new balls at
	/// distance 0, so the last entry is the newest one. Each ball's m_nIndex must equal its
	/// position here, and UpdateBallIndexes restores this after inserts and removals.
	/// </summary>
	public List<ZumaBall> m_listBalls;
	/// <summary>
	/// Each entry is an inclusive nStartIndex to nEndIndex range of m_listBalls, and the code
	/// writes a changed entry back into the list. Entry 0 holds the highest ball indices, the back
	/// of the chain near the spline start. Each later entry sits just before the one ahead of it,
	/// because UpdateGroupIndexes sets a group's start to the next entry's end plus one.
	/// </summary>
	public List<ZumaBallGroup> m_listZumaBallGroups;
	List<GameObject> m_listWarningLights;
	List<GameObject> m_listFlameEffects;	
	/// <summary>
	/// Replaced with a new list at the start of each CheckCanCollect call, so it only holds the
	/// special types eaten by the latest check.
	/// </summary>
	List<BallType> m_listAppliedBallEffects;		//day la 1 list chua eft cua bong de apply vao game
	/// <summary>
	/// Rebuilt every moving frame by Update from the balls of each non-empty group, with no
	/// duplicates.
	/// </summary>
	public List<BallColor> m_listCurrentBallColors; //day la 1 list chua tat ca cac mau hien tai tren man hinh	

	public GameObject	m_prefabZumaBall;
	public GameObject	m_objZumaBallsContainer;
	public GameObject	m_objPrefabFlame;

	public BezierCurve	m_pBezierCurve;
	public CurvySpline	m_pSpline;
	/// <summary>
	/// Stays zero until Update sees the spline initialised, and UpdateGameEffect does nothing while
	/// it is zero. ResetGame clears it so the length and the prepare count are read again for the
	/// new level.
	/// </summary>
	public float		m_fSplineLength;

	/// <summary>
	/// Distance of the front ball, copied on each moving frame. ShowBonusEffect counts the bonus
	/// flames from here to the spline end.
	/// </summary>
	public float		m_fFinalBallDistance;
	/// <summary>
	/// Set once m_nGenBallCount reaches the level's ball count, or on a final lose. After that
	/// GenerateZumaBall returns at once, and clearing the last group counts as a win.
	/// </summary>
	public bool			m_bIsAllRunOut;
	/// <summary>
	/// Number of balls spawned this round. When the level is not random, it is also the index into
	/// the level's ball array.
	/// </summary>
	public int			m_nGenBallCount;

	/// <summary>
	/// Starts false and becomes true after the first spawn, where GenerateZumaBall calls Update
	/// once directly. ResetGame does not clear it.
	/// </summary>
	public bool			m_bIsReady = false;
	/// <summary>
	/// Set by Revive and by NotRevive. While it is set, a front ball reaching the spline end loses
	/// the round instead of offering another revive.
	/// </summary>
	public bool			m_bIsRevive = false;

	public GameState	m_eGameState;
	public GameEffect	m_eGameEffect;

	public bool			m_bIsPrepareBallEffect = true;
	public bool			m_bIsSlowEffect = false;
	public bool 		m_bIsStopEffect = false;
	public GameObject 	m_ObjImgFreeze;
	/// <summary>
	/// While true, Update does not spawn the next ball behind the chain.
	/// </summary>
	public bool 		m_bIsRollBackEffect = false;

	/// <summary>
	/// Used as units per frame at a 40 fps scale, because Update multiplies it by Time.deltaTime *
	/// 40 before moving the head balls.
	/// </summary>
	public float 		m_fRollingSpeed = 0.01f;
	/// <summary>
	/// Used in place of m_fRollingSpeed for groups that are rolling back. The default is negative,
	/// so adding it to a head's distance moves the group toward the spline start.
	/// </summary>
	public float 		m_fRollBackSpeed = -0.1f;
	public float		m_fRotationSpeed = TheEffectConfig.M_FBALL_ROTATION_NORMAL_SPEED;

	/// <summary>
	/// Number of balls spawned at fast speed at the start of a round. Update derives it from the
	/// spline length and caps it at the level's ball count.
	/// </summary>
	private int			m_nPrepareBallCount;
	private int 		m_nRemainBallsCount;
	/// <summary>
	/// Cleared when the danger lights are spawned, so they appear only once per round. ResetGame
	/// sets it again.
	/// </summary>
	private bool		m_blsAllowToTurnOnDangerLight = true;

	public	GameObject			m_objSupporter;
	public	GameObject		    m_objMenuInGameClassic;
	public	GameObject		    m_objMenuInGame;
	public	GameObject		    m_objMenuPause;
	public	GameObject		    m_objMenuLose;
	public	GameObject		    m_objMenuWin;
	public	GameObject		    m_objMenuUnlockNewWorld;
	public	GameObject		    m_objMenuRevive;
	public  GameObject			m_objMenuClassicWin;

	public	GameObject 			m_prefEffectNewLevel;

	/// <summary>
	/// Update adds frame time here while group 0 is empty, and spawns a ball and restarts the count
	/// when it reaches FGEN_BALL_DELAY_TIME.
	/// </summary>
	float 		m_fTime = 0;				//time countEffectNewLevel
	/// <summary>
	/// Seconds spent in the current game effect. SetGameEffect resets it, and UpdateGameEffect
	/// compares it with the Freeze and Slowdown durations.
	/// </summary>
	float 		m_fEffectTimer = 0;			//time for effect

	string 		m_sLightEffPath1 = "Effect/PathEff";     //The light effect path
	/// <summary>
	/// Loaded with Resources.Load in ResetGame, and WaitToInsLight instantiates it along the
	/// spline.
	/// </summary>
	GameObject  m_ObjEffLight1; 												//Pooling for FX
	/// <summary>
	/// Front-ball distance taken when a rollback starts. UpdateGameEffect ends RollBack once the
	/// chain has moved back far enough from this point.
	/// </summary>
	float 		m_fOldPathLenght = 0;										//=> For rollback effect

	private static GamePlayManager m_instance = null;
	public static GamePlayManager Instance 
	{
	   get { return m_instance; }
	}
	/// <summary>
	/// Pending new-level banner coroutine. ResetGame stops it before starting another, so only one
	/// banner is queued.
	/// </summary>
	IEnumerator m_pCoroutineNewLevelEffect;


	/// <summary>
	/// Counts eats in a row. It is cleared only when a CheckCanCollect call eats nothing, or on
	/// reset.
	/// </summary>
	int m_iNumOfChain;
	/// <summary>
	/// Starts at -1, so the first eat in a combo window reads 0. It returns to -1 when the window
	/// times out.
	/// </summary>
	int m_iNumOfCombo = -1;
	bool m_bOnTimeoutCombo = false;
	/// <summary>
	/// Seconds left in the combo window, counted down in Update.
	/// </summary>
	float m_fCurTimeoutCombo;

	/// <summary>
	/// Update fills whichever slider is active, checking the Arcade one first, with the share of
	/// the level's balls spawned so far. For example, 30 of 120 balls gives 0.25.
	/// </summary>
	public Slider m_sliderShowBallCount;
	public Slider m_sliderShowBallCount_Classic;

	/// <summary>
	/// The first instance to wake becomes Instance, and any later copy destroys its own GameObject.
	/// </summary>
	void Awake()
	{
		if(m_instance == null)
			m_instance = this;
		else if(m_instance != this)
			Destroy(gameObject);
	}

	/// <summary>
	/// Number of extra balls still to come in the current colour run in random levels. At zero, the
	/// next spawn picks a new colour and rolls a new run length.
	/// </summary>
	int m_nColorGroup = 0;
	/// <summary>
	/// Starts at 1 while m_nPreColorIndex starts at 0, so the component's first random spawn skips
	/// the re-roll loop and uses colour 1. ResetGame does not clear these colour fields.
	/// </summary>
	int m_nColorIndex = 1;
	int m_nPreColorIndex;
	int m_nPencentOfColorIndex;
	/// <summary>
	/// Cumulative thresholds on a roll of 1 to 100, filled in by Start from the per-run-length
	/// percentages.
	/// </summary>
	int m_nPencentGroup1Ball;
	int m_nPencentGroup2Ball;
	int m_nPencentGroup3Ball;
	int m_nPencentGroup4Ball;
	int m_nPencentGroup5Ball;

	void Start()
	{
		// The thresholds are built up by adding each percentage to the one before. With
		// percentages of 40, 25, 15, 10 and 5 they become 40, 65, 80, 90 and 95, and any roll
		// above the last one gives the longest run.
		m_nPencentGroup1Ball = TheEffectConfig.M_IPERCENT_GROUP_1_BALL;
		m_nPencentGroup2Ball = m_nPencentGroup1Ball + TheEffectConfig.M_IPERCENT_GROUP_2_BALL;
		m_nPencentGroup3Ball = m_nPencentGroup2Ball + TheEffectConfig.M_IPERCENT_GROUP_3_BALL;
		m_nPencentGroup4Ball = m_nPencentGroup3Ball + TheEffectConfig.M_IPERCENT_GROUP_4_BALL;
		m_nPencentGroup5Ball = m_nPencentGroup4Ball + TheEffectConfig.M_IPERCENT_GROUP_5_BALL;
		Debug.Log(m_nPencentGroup1Ball + "/" + m_nPencentGroup2Ball + "/" + m_nPencentGroup3Ball + "/" + m_nPencentGroup4Ball + "/" + m_nPencentGroup5Ball);

		// The lists are created before ResetGame because ResetGame walks them to destroy the
		// previous round's objects.
		m_listBalls = new List<ZumaBall>();
		m_listZumaBallGroups = new List<ZumaBallGroup>();
		m_listWarningLights = new List<GameObject>();
		m_listFlameEffects = new List<GameObject>();

		ResetGame();

		// Ads are requested once per scene start, not on each ResetGame.
		AdmobManager.Instance.ShowInterstitialAds(ShowAdsMenu.Gameplay);
		AdmobManager.Instance.ShowBanner(true);

		// The level-selected event is sent after ResetGame because ResetGame sets the current
		// mode, world and level.
		if(Player.Instance.m_eCurrentMode == GameMode.Arcade)
		{
			GoogleAnalytics.SendEvent(AnalyticEventType.eventSelectLevel, string.Format("World: {0}, Level: {1}", Player.Instance.m_nCurrentWorld, Player.Instance.m_nCurrentLevel));
		}
	}
	public GameObject 	m_objDangerLight;
	// set GameObject for stats star for winner
	public GameObject[] m_arrayStarWinner = new GameObject[3];
	/// <summary>
	/// Tears down the previous round and rebuilds it. It destroys the old balls, warning lights,
	/// flames, supporter objects and level objects, then recreates the lists and reloads the level,
	/// player and supporter. Last it seeds one empty rolling group so that Update's spawn timer
	/// starts filling the track. It is called from Start, after an Arcade level advance and on each
	/// Classic win.
	/// </summary>
	public void ResetGame()
	{
		// 15 is the round's starting value. F_MoveFasterToBlackHode raises it to 50 on a lose.
		PlayerControl.Instance.m_fBallMovementDelay = 15f;

		TheMusicAndSoundManager.s_TheMusicManager.PlaySoundtrack();
		//destroy old object
		for(int i = 0; i < m_listBalls.Count; i ++)
		{
			m_listBalls[i].DestroyObject();
		}
		for(int i = 0; i < m_listWarningLights.Count; i ++)
		{
			Destroy(m_listWarningLights[i].gameObject);
		}
		for(int i = 0; i < m_listFlameEffects.Count; i ++)
		{
			Destroy(m_listFlameEffects[i].gameObject);
		}
		if(SupporterControl.Instance != null)
		{
			SupporterControl.Instance.DestroyOldObject();
		}
		if(LevelManager.Instance != null)
		{
			LevelManager.Instance.DestroyOldObjects();
		}
		//Init file
		m_listBalls = new List<ZumaBall>();
		m_listZumaBallGroups = new List<ZumaBallGroup>();
		m_listWarningLights = new List<GameObject>();
		m_listFlameEffects = new List<GameObject>();
		
		m_bIsAllRunOut = false;
		m_nGenBallCount = 0;
		m_eGameState = GameState.Playing;	
		m_fFinalBallDistance = 0;	
		m_fSplineLength = 0;

		OnResetChainValue();
		OnStopCombo ();

		// PrepareBall sets the fast spawn speeds. UpdateGameEffect drops back to None once
		// m_nPrepareBallCount balls have been spawned.
		SetGameEffect(GameEffect.PrepareBall);

		//Load level info
		LevelManager.Instance.OnLoadLevel();
		//load player settings
		PlayerControl.Instance.Initialize();
		//load Supporters
		if(SupporterControl.Instance != null && LevelManager.Instance.m_bHasSupporter)
		{
			SupporterControl.Instance.OnResetSupporter();
		}
		//Init the effect
		m_bIsRollBackEffect 		= false;
		m_bIsSlowEffect 			= false;
		m_bIsStopEffect 			= false;
		m_bIsPrepareBallEffect 		= true;
		m_blsAllowToTurnOnDangerLight = true;

		m_bIsRevive 				= false;

		PlayerControl.Instance.m_iNumBerOfArrowToShot = 0;
		PlayerControl.Instance.m_iNumBerOfThunderToShot = 0;
		PlayerControl.Instance.m_iNumTimeShowArrowNav = 0;
		PlayerControl.Instance.m_ePlayerSkill = PlayerSkill.NoSkill;

		ResetFreezeEffect();

		PlayerControl.Instance.m_blsUNLOCKED_TO_SHOT = false;
        PlayerControl.Instance.m_aniPlayerAnimator.Play("AniPlayer_Nothing");

		Player.Instance.Reset();
		Player.Instance.m_eCurrentMode = (GameMode)TheGameModes.s_iGameMode;
		if(Player.Instance.m_eCurrentMode == GameMode.Arcade)
		{
			Player.Instance.m_nCurrentLevel = TheGameModes.global_iIndexOfLevel;
			Player.Instance.m_nCurrentWorld = TheGameModes.global_iIndexOfWorld;
			Player.Instance.m_nScore = 0;
		}
		else
		{
			Player.Instance.m_nScore = 0;
		}

		// Group 0 starts empty, with nEndIndex at -1. GenerateZumaBall moves its end as balls are
		// appended.
		ZumaBallGroup pGroup 	= new ZumaBallGroup();
		pGroup.nStartIndex 		= 0;
		pGroup.nEndIndex 		= -1;
		pGroup.eGroupStatus 	= ZumaGroupStatus.Rolling;
		pGroup.eGroupEffect 	= ZumaGroupEffect.Normal;
		m_listZumaBallGroups.Add(pGroup);

		m_fRollingSpeed = LevelManager.Instance.m_fLevelSpeed;

		//preload path light
		m_ObjEffLight1		= (GameObject)Resources.Load(m_sLightEffPath1);
		// Starts the light trail along the path a tenth of a second later. See OnLightEffStartGame
		// for how it is laid out.
		StartCoroutine(WaitToPlay(5));

		// All menus are hidden first. SetGameState(Playing) below then shows the HUD for the
		// current mode.
		m_objMenuInGameClassic.SetActive(false);
		m_objMenuInGame.SetActive(false);
		m_objMenuLose.SetActive(false);
		m_objMenuWin.SetActive(false);
		m_objMenuPause.SetActive(false);
		m_objMenuClassicWin.SetActive(false);
		m_objMenuRevive.SetActive(false);
		
		
		m_fRollingSpeed = TheEffectConfig.M_FBALL_MOVE_FAST_SPEED;
		m_fRotationSpeed = TheEffectConfig.M_FBALL_ROTATION_FAST_SPEED;

		//reset coroutine
		if(m_pCoroutineNewLevelEffect != null)
		{
			StopCoroutine(m_pCoroutineNewLevelEffect);
		}
		// The level banner appears 2.5 seconds after the reset.
		m_pCoroutineNewLevelEffect = ShowNewLevelTextDelayTime(2.5f);
		StartCoroutine(m_pCoroutineNewLevelEffect);
	
		// m_eGameState is already Playing at this point, so the exit step has nothing to hide and
		// the enter step only shows the mode's HUD.
		SetGameState(GameState.Playing);

		if(LevelManager.Instance.m_bHasSupporter)
		{
			m_objSupporter = LevelManager.Instance.m_objSupporter;
		}
		
		System.GC.Collect();
		
	}

	/// <summary>
	/// Reads the level number when the delay ends, so the banner shows the level set by the latest
	/// reset.
	/// </summary>
	private IEnumerator ShowNewLevelTextDelayTime(float fTime)
	{
		yield return new WaitForSeconds(fTime);
		GameObject objEffectNewLevel = Instantiate(m_prefEffectNewLevel);
		objEffectNewLevel.GetComponent<EffectNewLevel>().SetNumberOfLevel(Player.Instance.m_nCurrentLevel);
	}

	/// <summary>
	/// Resumes play after an accepted revive. Leaving WaitRevive hides the revive menu, and
	/// RollBackRevive pushes the chain back until the front ball is below the configured share of
	/// the path. m_bIsRevive rules out a second revive offer this round.
	/// </summary>
	public void Revive()
	{
		m_bIsRevive = true;
		SetGameState(GameState.Playing);
		SetGameEffect(GameEffect.RollBackRevive);
		PlayerControl.Instance.m_blsUNLOCKED_TO_SHOT = false;
	}

	/// <summary>
	/// Sets state Playing and effect None but leaves m_bIsRevive set. Update's end-of-track check
	/// then takes the lose path rather than offering the revive again.
	/// </summary>
	public void NotRevive()
	{
		Instance.SetGameState(GameState.Playing);
		Instance.SetGameEffect(GameEffect.None);
		Instance.m_bIsRevive = true;
	}

	public void GotoNextLevel()
	{
		//Kiểm tra số sao thu được ở level hiện tại có lớn hơn số sao để mở khóa world mới không?
		int nTotalStar = Menu.m_TheWorld[TheGameModes.global_iIndexOfWorld - 1].f_TotalStar();
		// The current world's stars against the next world's threshold, strictly greater; the last
		// world has no next world, so it always goes on to the next level.
		if(TheGameModes.global_iIndexOfWorld < Menu.m_arrStarToUnlockWorld.Length && nTotalStar > Menu.m_arrStarToUnlockWorld[TheGameModes.global_iIndexOfWorld])
		{ 
			m_objMenuWin.SetActive(false);	
			ShowPopUpNewWorld();
		}
		else
		{
			// Otherwise the level index moves on and the round is rebuilt after the one-second
			// door transition.
			TheGameModes.SetNextLevel();
			StartCoroutine(IE_ResetGame(1.0f));
		}
		PlayerControl.Instance.m_fBallMovementDelay = 15f;
	}
	/// <summary>
	/// Closes the door, starts the door-opening routine, and rebuilds the round pTime seconds
	/// later.
	/// </summary>
	IEnumerator IE_ResetGame(float pTime)
	{
		EffOpenOrCloseScene.Instance.F_CloseDoor();
		StartCoroutine(EffOpenOrCloseScene.Instance.IE_OpenDoor(1.5f));
		yield return new WaitForSeconds (pTime);
		ResetGame();
	}

	/// <summary>
	/// Switches speed mode in two steps. The first switch undoes what the current effect set up,
	/// fading the freeze overlay out or clearing the groups' RollBack marks. The new effect is then
	/// stored, and the second switch applies its speeds, sound and overlay. m_fEffectTimer restarts
	/// at zero on every call, including a call that repeats the current effect.
	/// </summary>
	public void SetGameEffect(GameEffect eGameEffect)
	{
		m_fEffectTimer = 0;
		switch(m_eGameEffect)
		{
			case GameEffect.None:			
				break;
			case GameEffect.PrepareBall:					
				break;
			case GameEffect.Freeze:
				TheMusicAndSoundManager.s_TheSoundManager.SoundFreeze();
				StartCoroutine(AlphaFadeTo(0, 1f));
				break;
			case GameEffect.RollBack:					
			case GameEffect.RollBackRevive:					
				// Empty groups are skipped, and the others go back to ZumaGroupEffect.Normal. A
				// group's own RollBack status, set by UpdateHeadTailLayers, is left as it is.
				for(int i = 0; i < m_listZumaBallGroups.Count; i ++)
				{
					ZumaBallGroup pZumaBallGroup 	= m_listZumaBallGroups[i];
					if(pZumaBallGroup.nEndIndex == -1)
						continue;
					pZumaBallGroup.eGroupEffect 	= ZumaGroupEffect.Normal;
					m_listZumaBallGroups[i] 		= pZumaBallGroup;
				}
				m_fRollBackSpeed = TheEffectConfig.M_FBALL_ROLLBACK_NORMAL_SPEED;
				break;
			case GameEffect.Slowdown:
				break;
			case GameEffect.MoveToBlackHole:
				break;
			case GameEffect.Bonus:
				break;
			case GameEffect.WaitRevive:
				break;

			default: 						
				break;
		}
		m_eGameEffect			= eGameEffect;
		switch(eGameEffect)
		{
			case GameEffect.None:			
				m_fRollingSpeed = TheEffectConfig.M_FBALL_MOVE_NORMAL_SPEED;
				m_fRotationSpeed = TheEffectConfig.M_FBALL_ROTATION_NORMAL_SPEED;
				break;
			case GameEffect.PrepareBall:					
				m_fRollingSpeed = TheEffectConfig.M_FBALL_MOVE_FAST_SPEED;
				m_fRotationSpeed = TheEffectConfig.M_FBALL_ROTATION_FAST_SPEED;
				break;
			case GameEffect.Freeze:
				TheMusicAndSoundManager.s_TheSoundManager.SoundFreeze();
				StartCoroutine(AlphaFadeTo(1, 1f));
				m_fRollingSpeed = TheEffectConfig.M_FBALL_MOVE_STOP_SPEED;
				m_fRotationSpeed = TheEffectConfig.M_FBALL_ROTATION_STOP_SPEED;
				break;
			case GameEffect.RollBack:					
			case GameEffect.RollBackRevive:					
				//soundGoback
				TheMusicAndSoundManager.s_TheSoundManager.SoundGoBack();
				// Marking every non-empty group RollBack makes Update move each of them with
				// m_fRollBackSpeed.
				for(int i = 0; i < m_listZumaBallGroups.Count; i ++)
				{
					ZumaBallGroup pZumaBallGroup 	= m_listZumaBallGroups[i];
					if(pZumaBallGroup.nEndIndex == -1)
						continue;
					pZumaBallGroup.eGroupEffect 	= ZumaGroupEffect.RollBack;
					m_listZumaBallGroups[i] 		= pZumaBallGroup;
					Debug.Log("Status: " + pZumaBallGroup.eGroupStatus.ToString());
				}
				m_fRollBackSpeed = TheEffectConfig.M_FBALL_ROLLBACK_SPEED;
				m_fRotationSpeed = TheEffectConfig.M_FBALL_ROTATION_ROLLBACK_SPEED;
				// The front ball's distance is kept as the rollback start; with the track emptied
				// by the eat that set this effect, the start is 0.
				m_fOldPathLenght = m_listBalls.Count > 0 ? m_listBalls[0].m_fDistance : 0;
				break;
			case GameEffect.Slowdown:
				TheMusicAndSoundManager.s_TheSoundManager.SoundSlowDown();
				m_fRollingSpeed = TheEffectConfig.M_FBALL_MOVE_SLOW_SPEED;
				m_fRotationSpeed = TheEffectConfig.M_FBALL_ROTATION_SLOW_SPEED;
				break;
			case GameEffect.MoveToBlackHole:
				m_fRollingSpeed = TheEffectConfig.M_FBALL_MOVE_FASTER_SPEED;
				m_fRotationSpeed = TheEffectConfig.M_FBALL_ROTATION_FAST_SPEED_END;
				break;
			case GameEffect.Bonus:
				break;
			case GameEffect.WaitRevive:
                // The revive sound plays only when the chain is not already halted. If the speed
                // already equals the stop speed, nothing changes.
                if (m_fRollingSpeed != TheEffectConfig.M_FBALL_MOVE_STOP_SPEED)
                {
					TheMusicAndSoundManager.s_TheSoundManager.SoundGetRevive();
                    m_fRollingSpeed = TheEffectConfig.M_FBALL_MOVE_STOP_SPEED;
                    m_fRotationSpeed = TheEffectConfig.M_FBALL_ROTATION_STOP_SPEED;
                }
				break;

			default: 						
				break;
		}
	}

	/// <summary>
	/// Like SetGameEffect, it first closes the menu owned by the state being left, then stores the
	/// new state and opens what that state needs. WaitRevive is entered only when rewarded video is
	/// enabled and ready. Otherwise the call recurses into Lose and returns, so the stored state
	/// ends up as Lose.
	/// </summary>
	public void SetGameState(GameState eGameState)
	{
		switch(m_eGameState)
		{
			case GameState.Playing:							
				break;
			case GameState.Pause:								
				m_objMenuPause.SetActive(false);
				break;
			case GameState.WaitRevive:
				m_objMenuRevive.SetActive(false);
				break;
		}
		m_eGameState			= eGameState;
		switch(eGameState)
		{
			case GameState.Playing:
				if(Player.Instance.m_eCurrentMode == GameMode.Arcade)
				{
					m_objMenuInGame.SetActive(true);
				}
				else
				{
					m_objMenuInGameClassic.SetActive(true);
				}
				// The cross-promotion icons are hidden on every return to Playing.
				DHCrossPromotionManager.Instance.ShowIconButtons(false);
				break;
			case GameState.Pause:								
				TheMusicAndSoundManager.s_TheSoundManager.SoundButtonClick();
				m_objMenuPause.SetActive(true);
				break;
			case GameState.WaitRevive:							
				if(UnityRewardVideoManager.Instance.m_bIsUseRewardVideo && UnityRewardVideoManager.Instance.IsRewardedVideoReady())
				{
					TheMusicAndSoundManager.s_TheSoundManager.SoundButtonClick();
					m_objMenuRevive.SetActive(true);
					SetGameEffect(GameEffect.WaitRevive);
				}
				else
				{
					SetGameState( GameState.Lose );
					return;
				}
				break;
			case GameState.Lose:									
				m_objMenuRevive.SetActive(false);
				TheMusicAndSoundManager.s_TheSoundManager.SoundLoser();

				//Google Analytic
				if(Player.Instance.m_eCurrentMode == GameMode.Arcade)
				{
					m_objMenuLose.SetActive(true);
					GoogleAnalytics.SendEvent(AnalyticEventType.eventFailLevel, string.Format("Arcade: Level {0}", Player.Instance.m_nCurrentLevel));
				}
				else
				{
					// Classic mode shows m_objMenuClassicWin on a lose as well.
					m_objMenuClassicWin.SetActive(true);
					GoogleAnalytics.SendEvent(AnalyticEventType.eventFailLevel, string.Format("Classic: Level {0}", Player.Instance.m_nCurrentLevel));
				}		
				
				break;
			// PrepareWin runs the bonus flames, and the last flame moves the state on to Win.
			case GameState.PrepareWin:
				ShowBonusEffect();									
				break;
			case GameState.Win:			
				Debug.Log("WIN level!");

				if(Player.Instance.m_eCurrentMode == GameMode.Arcade)
				{
					TheMusicAndSoundManager.s_TheSoundManager.SoundWinner();
					m_objMenuWin.SetActive(true);
					// Stars come from the score against the level's target score, and the result
					// is saved before the star display starts.
					Player.Instance.m_nStar = LevelManager.Instance.F_CalStarForThisLevel(Player.Instance.m_nScore, LevelManager.Instance.m_iTagetScore);
					Debug.Log("YOU JUST GET " + Player.Instance.m_nStar + " STAR");
				
					TheDataXmlManager.F_Save (Player.Instance.m_nCurrentWorld, Player.Instance.m_nCurrentLevel, Player.Instance.m_nScore, Player.Instance.m_nStar);
					//Code Star Winner
					if (Player.Instance.m_nStar > 0) 
					{
						for (int itemStar = 0; itemStar <= m_arrayStarWinner.Length - 1; itemStar++) 
						{
							m_arrayStarWinner[itemStar].GetComponent<Image> ().color = Color.gray;
						}
						// Star k, counting from 1, starts its animation 0.5 + 0.5k seconds later,
						// which is 1, 1.5 and 2 seconds for three stars.
						for (int itemshowStar = 1; itemshowStar <= Player.Instance.m_nStar; itemshowStar++) 
						{
							StartCoroutine (IEShowStarWinner (m_arrayStarWinner [itemshowStar - 1], 0.5f + itemshowStar * 0.5f));
						}
					}

					GoogleAnalytics.SendEvent(AnalyticEventType.eventCompleteLevel, string.Format("Arcade: Level {0}, Star {1}, Score {2}", Player.Instance.m_nCurrentLevel, Player.Instance.m_nStar, Player.Instance.m_nScore));
				}
				else
				{
					// Classic mode keeps going. The best score is saved, the level count goes up,
					// the round is rebuilt a second later, and the state goes straight back to
					// Playing. The analytics event below reports the level number after the
					// increment.
					Player.Instance.SaveBestScore();
					Player.Instance.m_nCurrentLevel ++;
					StartCoroutine(IE_ResetGame(1.0f));

					SetGameState(GameState.Playing);

					GoogleAnalytics.SendEvent(AnalyticEventType.eventCompleteLevel, string.Format("Classic: Level {0}, Score {1}", Player.Instance.m_nCurrentLevel, Player.Instance.m_nScore));


				}
				break;
		}
	}

	IEnumerator IEShowStarWinner(GameObject pStar , float pTime)
	{
		yield return new WaitForSeconds(pTime);
		pStar.GetComponent<Animator> ().Play ("aniStar_In");
	}

	//The light effect for start
	IEnumerator WaitToPlay(float time)
	{
		// After a 0.1 second pause the whole light trail is scheduled at once.
		yield return new WaitForSeconds(0.1F);
		OnLightEffStartGame(0, 0);
		yield return new WaitForSeconds(time);
	}

	/// <summary>
	/// Recurses in steps of 0.03 along the spline's relative position and 0.05 seconds of delay,
	/// starting one coroutine per step. Positions 0, 0.03 and so on up to 0.99 give 34 lights, and
	/// the last one appears about 1.65 seconds after the first. Recursion stops once the position
	/// passes 1.
	/// </summary>
	void OnLightEffStartGame(float fPercent, float timer)
	{
		if(fPercent > 1)
		{
			return;
		}

		//For path linght
		StartCoroutine(WaitToInsLight(fPercent, timer));

		OnLightEffStartGame( (fPercent + 0.03f), (timer + 0.05f));
	}

	IEnumerator WaitToInsLight(float fPercent, float timer)
	{
		yield return new WaitForSeconds(timer);
		// Interpolate takes a position relative to the whole spline, unlike the distance-based
		// calls elsewhere in this class.
		Instantiate (m_ObjEffLight1, m_pSpline.Interpolate(fPercent), Quaternion.identity);
	}

	
	/// <summary>
	/// Counts how many whole ball widths of track lie between the front ball's last recorded
	/// distance and the spline end. It then schedules one flame more than that count, 0.05 seconds
	/// apart. For example, a 50-unit spline, a front ball at 47 and a diameter of 1 give a count of
	/// 3, with flames at 47, 48, 49 and 50 and the last after 0.15 seconds.
	/// </summary>
	void ShowBonusEffect()
	{
		//Hien thu cac bong bo lai o cai bien
		m_nRemainBallsCount = (int)((m_fSplineLength - m_fFinalBallDistance) / GameConfig.Instance.m_fBallDiameter);
		for(int i = 0; i <= m_nRemainBallsCount; i ++)
		{
			StartCoroutine(ShowBonusFlame(m_fFinalBallDistance + i * GameConfig.Instance.m_fBallDiameter, i * 0.05f, i));
		}
	}

	IEnumerator ShowBonusFlame(float fDistance, float fTime, int nBallCount)
	{
		yield return new WaitForSeconds(fTime);

		// Each flame adds the bonus score and is kept in m_listFlameEffects so that ResetGame can
		// destroy it.
		Vector3 vPos = m_pSpline.InterpolateByDistanceFast(fDistance);
		GameObject objFlame = Instantiate(m_objPrefabFlame, vPos, Quaternion.identity);
        m_listFlameEffects.Add(objFlame);
		
		//Ui ball col
		EffectManager.Instance.ShowScoreEffect(vPos, GameConfig.Instance.m_nBonusScore, BallColor.Red, 0, 0);
		Player.Instance.AddScore(GameConfig.Instance.m_nBonusScore);
		
		//Sound ball die
		TheMusicAndSoundManager.s_TheSoundManager.SoundTinTin();

		//Set win
		if(m_eGameState != GameState.Win)
		{
			// The flame whose index equals m_nRemainBallsCount is the last one scheduled, and it
			// moves the state to Win unless Win was already reached.
			if(nBallCount == m_nRemainBallsCount)
			{
				SetGameState(GameState.Win);
			}
		}
	}

	/// <summary>
	/// Appends one ball at distance 0 of the spline and extends group 0 over it, so new balls join
	/// the back of the chain. Once the level's ball count has been spawned, it sets m_bIsAllRunOut
	/// and adds nothing more. In random levels the colour comes from the run generator; otherwise
	/// it comes from the level's ball array.
	/// </summary>
	public void GenerateZumaBall()
	{
		if(m_bIsAllRunOut)
			return;
		if(m_nGenBallCount >= LevelManager.Instance.m_nBallCount)
		{	
			m_bIsAllRunOut 				= true;	
			return;
		}
		
		//Create ball
		Vector3 vInitPos 			= m_pSpline.InterpolateByDistanceFast(0);
		GameObject objBall 			= Instantiate(m_prefabZumaBall, Vector2.zero, Quaternion.identity);
		m_listBalls.Add(objBall.GetComponent<ZumaBall>());
		//Load ball info
	    objBall.transform.SetParent(m_objZumaBallsContainer.transform);
	    objBall.transform.SetAsFirstSibling();
	    objBall.transform.position 	= vInitPos;
		objBall.tag = "ZumaBallInList";
		objBall.layer = LayerMask.NameToLayer("ListZumaBalls");
	    // The ball was appended, so its index is the last one in the list.
	    int nIndex 					= m_listBalls.Count - 1;
		objBall.GetComponent<ZumaBall>().m_nIndex = nIndex;
		objBall.GetComponent<ZumaBall>().m_fDistance = 0;
		objBall.GetComponent<ZumaBall>().m_bIsInList = true;
		objBall.GetComponent<ZumaBall>().m_vSplinePos = vInitPos;
		objBall.GetComponent<ZumaBall>().m_eStatus = BallStatus.InList;
		
		//Get random ball
		if(LevelManager.Instance.m_eLevelGenType == LevelGenType.Random)
		{
			// A new colour is chosen only when the current run is used up. The loop re-rolls among
			// values 0 to 5 until the colour differs from the previous run's, then a roll of 1 to
			// 100 against the cumulative thresholds picks how many more balls share it. With
			// thresholds of 40, 65, 80, 90 and 95, a roll of 70 gives m_nColorGroup 2, so this
			// ball and the next two spawns share the colour.
			if (m_nColorGroup == 0) {
				while (m_nColorIndex == m_nPreColorIndex) {
					m_nColorIndex = UnityEngine.Random.Range(0, 6);
				}
				m_nPreColorIndex = m_nColorIndex;
				m_nPencentOfColorIndex = UnityEngine.Random.Range(1, 101);
				if (m_nPencentOfColorIndex <= m_nPencentGroup1Ball) {
					m_nColorGroup = 0;
				} else if (m_nPencentOfColorIndex > m_nPencentGroup1Ball && m_nPencentOfColorIndex <= m_nPencentGroup2Ball) {
					m_nColorGroup = 1;
				} else if (m_nPencentOfColorIndex > m_nPencentGroup2Ball && m_nPencentOfColorIndex <= m_nPencentGroup3Ball) {
					m_nColorGroup = 2;
				} else if (m_nPencentOfColorIndex > m_nPencentGroup3Ball && m_nPencentOfColorIndex <= m_nPencentGroup4Ball) {
					m_nColorGroup = 3;
				} else if (m_nPencentOfColorIndex > m_nPencentGroup4Ball && m_nPencentOfColorIndex <= m_nPencentGroup5Ball) {
					m_nColorGroup = 4;
				} else {
					m_nColorGroup = 5;
				}
			} else {
				Debug.Log("Group: " + m_nColorGroup);
				// Counts the run down and leaves the colour index unchanged, so this ball repeats
				// the colour.
				m_nColorGroup --;
			}
		}
		else
		{
			// Arrange mode reads the colour by generated count, so the array needs at least
			// m_nBallCount entries.
			m_nColorIndex = LevelManager.Instance.m_arrayLevelBalls[m_nGenBallCount];
		}
		objBall.GetComponent<ZumaBall>().SetColor((BallColor)m_nColorIndex);

		//update group info
		ZumaBallGroup pGroup 	= m_listZumaBallGroups[0];
		pGroup.nEndIndex 		= m_listBalls.Count - 1;
		m_listZumaBallGroups[0] = pGroup;
		m_nGenBallCount ++;

		UpdateHeadTailLayers();

		//Kick start
		if(!m_bIsReady)
		{
			// The first spawn runs one Update by hand so the new ball is handled in the same
			// frame.
			Update();m_bIsReady = true;
		}
	}

	//=====================EAT LOGIC==================================
	//MANAGE THE BALL GROUP
	int GetCurrentGroupByIndex(int nIndex)
	{
		// Returns the first group whose inclusive range contains nIndex. Empty groups never match
		// because their end is -1, and an index that is in no group gives 0.
		int nCurrentGroup = 0;
		
		for(int i = 0; i < m_listZumaBallGroups.Count; i ++)
		{
			ZumaBallGroup pGroup = m_listZumaBallGroups[i];
			if(pGroup.nStartIndex <= nIndex && pGroup.nEndIndex >= nIndex)
			{
				nCurrentGroup = i;
				break;	
			}
		}
		return nCurrentGroup;
	}

	/// <summary>
	/// Walks from nGroupIndex down to group 0, the groups that hold higher ball indices than the
	/// changed one. It re-anchors each start just after the end of the entry that follows it, and
	/// moves each end by nDeltaSize. It stops at the first empty group, so an empty group 0 keeps
	/// its end of -1. For example, when 3 balls are removed from group 1 and its range becomes
	/// 0..6, group 0 at 10..14 becomes 7..11.
	/// </summary>
	void UpdateGroupIndexes(int nGroupIndex, int nDeltaSize)
	{
		for(int i = nGroupIndex; i >= 0; i --)
		{
			ZumaBallGroup pGroup1	= m_listZumaBallGroups[i + 1];
			ZumaBallGroup pGroup2	= m_listZumaBallGroups[i];
			if(pGroup2.nEndIndex == -1)
				return;
			pGroup2.nStartIndex		= pGroup1.nEndIndex + 1;
			pGroup2.nEndIndex		= pGroup2.nEndIndex + nDeltaSize;
			m_listZumaBallGroups[i] = pGroup2;		
		}
	}

	/// <summary>
	/// Rewrites each ball's m_nIndex from its list position, which is needed after any insert or
	/// removal.
	/// </summary>
	void UpdateBallIndexes()
	{		
		for(int i = 0; i < m_listBalls.Count; i ++)
		{
			m_listBalls[i].m_nIndex			= i;
		}
	}

	/// <summary>
	/// Re-tags each non-empty group and sets each tagged ball's m_nGroupIndex, stopping at the
	/// first empty group. A one-ball group gets the combined head and tail tag. Otherwise the start
	/// ball is the head, the end ball is the tail, and the balls between go back to the plain
	/// in-list tag and layer.
	/// </summary>
	void UpdateHeadTailLayers()
	{
		for(int i = 0; i < m_listZumaBallGroups.Count; i ++)
		{
			ZumaBallGroup pGroup 	= m_listZumaBallGroups[i];
			if(pGroup.nEndIndex == -1)
				return;
			if(pGroup.nEndIndex == pGroup.nStartIndex)
			{
				m_listBalls[pGroup.nEndIndex].gameObject.layer	= LayerMask.NameToLayer("ZumaHeadTail");
				m_listBalls[pGroup.nEndIndex].m_nGroupIndex		= i;
				m_listBalls[pGroup.nEndIndex].tag				= "ZumaBallHeadTail";
			}
			else
			{
				//Head
				m_listBalls[pGroup.nStartIndex].gameObject.layer	= LayerMask.NameToLayer("ZumaHeadTail");
				m_listBalls[pGroup.nStartIndex].m_nGroupIndex		= i;
				m_listBalls[pGroup.nStartIndex].tag					= "ZumaBallHead";
				//Tail
				m_listBalls[pGroup.nEndIndex].gameObject.layer		= LayerMask.NameToLayer("ZumaHeadTail");
				m_listBalls[pGroup.nEndIndex].m_nGroupIndex			= i;
				m_listBalls[pGroup.nEndIndex].tag					= "ZumaBallTail";
				//Other
				for(int j = pGroup.nEndIndex - 1; j > pGroup.nStartIndex; j --)
				{
					m_listBalls[j].m_nGroupIndex		= i;
					m_listBalls[j].tag					= "ZumaBallInList";
					m_listBalls[j].gameObject.layer		= LayerMask.NameToLayer("ListZumaBalls");
				}
			}
			//Check rollback
			if(i > 0)
			{
				// A group whose last ball matches the colour of the first ball of the entry before
				// it is marked RollBack. Update then moves it backward toward that group, and this
				// code never clears the mark.
				ZumaBallGroup pHigherGroup 	= m_listZumaBallGroups[i - 1];
				if(m_listBalls[pGroup.nEndIndex].m_eColor == m_listBalls[pHigherGroup.nStartIndex].m_eColor)
				{
					Debug.Log("ROLLBACK!!");
					pGroup.eGroupStatus 	= ZumaGroupStatus.RollBack;
					m_listZumaBallGroups[i] = pGroup;	
				}
			}
		}
	}
    /// <summary>
    /// Applies the special types gathered by the last CheckCanCollect in the order they were eaten.
    /// Each call replaces the effect before it, so if a SlowDown ball and then a FreezeAll ball
    /// were eaten, Freeze is the effect left running.
    /// </summary>
    public void HandleGameEffects()
    {
        for (int i = 0; i < m_listAppliedBallEffects.Count; i++)
        {
            BallType eBallType = m_listAppliedBallEffects[i];
            switch (eBallType)
            {
                case BallType.SlowDown:
                    SetGameEffect(GameEffect.Slowdown);
                    break;
                case BallType.FreezeAll:
                    SetGameEffect(GameEffect.Freeze);
                    break;
                case BallType.GoBack:
                    SetGameEffect(GameEffect.RollBack);
                    break;
            }
        }
    }

	/// <summary>
	/// Inserts a shot ball next to the ball it hit. The angle between the hit ball's right axis and
	/// the direction to the shot ball picks the side. Up to 90 degrees inserts at the hit ball's
	/// own index, one diameter beyond it; otherwise the shot ball goes one index later. The hit
	/// group and every group holding higher indices then grow by one before indices, tags and
	/// layers are rebuilt.
	/// </summary>
	public void AnalyzeNewBall(ZumaBall pZumaBall, ZumaBall pZumaBallInList)
	{
		Vector3 vCollision = pZumaBall.transform.position - pZumaBallInList.transform.position;
		float fAngle 		= Vector3.Angle(pZumaBallInList.transform.right, vCollision);
		Debug.Log("Angle: " + fAngle);
		int nNewBallIndex 	= pZumaBallInList.m_nIndex + 1;
		if(fAngle <= 90)
		{
			nNewBallIndex 			= pZumaBallInList.m_nIndex;
			pZumaBall.m_fDistance 	= pZumaBallInList.m_fDistance + GameConfig.Instance.m_fBallDiameter;
		}

        pZumaBall.transform.SetParent(m_objZumaBallsContainer.transform);
        pZumaBall.transform.SetAsFirstSibling();
		pZumaBall.m_nIndex 	= nNewBallIndex;
		pZumaBall.tag 			= "ZumaBallInList";
		pZumaBall.m_eStatus		= BallStatus.InList;
		pZumaBall.m_bIsRolling	= true;		
		pZumaBall.gameObject.layer	= LayerMask.NameToLayer("ListZumaBalls");

		//Find the ball group
		int nGroupIndex					= GetCurrentGroupByIndex(pZumaBallInList.m_nIndex);
		// The group is found before the insert, while the hit ball's m_nIndex still matches the
		// list. Its front ball is pushed one diameter further on to make room, and the followers
		// catch up through MoveByHead.
		ZumaBall pZumaBallFirst 	= m_listBalls[m_listZumaBallGroups[nGroupIndex].nStartIndex];
		float fFirstBallDistance	= pZumaBallFirst.m_fDistance;
		pZumaBallFirst.SetPositionByDistance(fFirstBallDistance + GameConfig.Instance.m_fBallDiameter);

		//Insert new ball to list
		m_listBalls.Insert(nNewBallIndex, pZumaBall);
		//Update group info
		ZumaBallGroup pGroup 	= m_listZumaBallGroups[nGroupIndex];
		pGroup.nEndIndex ++;
		m_listZumaBallGroups[nGroupIndex] = pGroup;

		//Update children groups
		if(nGroupIndex >= 1)
		{
			// Entries before this one in the list hold the higher ball indices, and the insert
			// shifted those up by one.
			UpdateGroupIndexes(nGroupIndex - 1, 1);
		}
		UpdateBallIndexes();
		UpdateHeadTailLayers();		
	}

	//Check if the group has more than nMinCount balls => collear
	public void CheckCanCollect(ZumaBall pZumaBall, int nMinCount = 2, bool bJustOne = false, CheckCollectType eCheckType = CheckCollectType.Default)
	{
		// Picks the balls around pZumaBall to eat, removes them and repairs the groups. A normal
		// ball scans outward inside its own group for its colour, jumping up to 4 places, clamped
		// to the group, when a matching ball is a bomb. With the default nMinCount of 2, a ball at
		// index 5 with matches at 4 and 6 has a span of 2 and a count of 3, so 4..6 is eaten.
		// bJustOne eats only the ball itself.
		int nGroupIndex			= GetCurrentGroupByIndex(pZumaBall.m_nIndex);
		bool bCanCollect 		= false;
		int nCollectedStartIndex= 0;
		int nCollectedEndIndex 	= 0;
		int nSameColorCount 	= 1;
		m_listAppliedBallEffects= new List<BallType>();
		ZumaBallGroup pGroup 	= m_listZumaBallGroups[nGroupIndex];
		
		if(pZumaBall.m_eType == BallType.Normal)
		{
			if(!bJustOne)
			{
				//Check right
				int nRight 		= pZumaBall.m_nIndex;
				while((nRight + 1) <= pGroup.nEndIndex)
				{
					if(m_listBalls[nRight + 1].m_eColor == pZumaBall.m_eColor)
					{
						if(m_listBalls[nRight + 1].m_eType == BallType.Bomb)
						{
							Debug.Log("!! HAS BOMB!");
							nRight = Mathf.Min(pGroup.nEndIndex, nRight + 4);
						}
						else
						{
							nRight ++;
						}
						nSameColorCount ++;
					}
					else 
					{
						break;
					}
				}
				
				//Check left
				int nLeft 		= pZumaBall.m_nIndex;
				while((nLeft - 1) >= pGroup.nStartIndex)
				{
					if(m_listBalls[nLeft - 1].m_eColor == pZumaBall.m_eColor)
					{
						if(m_listBalls[nLeft - 1].m_eType == BallType.Bomb)
						{						
							Debug.Log("!! HAS BOMB!");
							nLeft = Mathf.Max(pGroup.nStartIndex, nLeft - 4);
						}
						else
						{
							nLeft --;
						}
						nSameColorCount ++;
					}					
					else break;
				}
				Debug.Log("Count ===> " + (nRight - nLeft));
				
				// Default needs both the span and the matched count, so a bomb's 4-place jump
				// cannot make a short run pass on span alone. The other check type accepts any
				// span of at least nMinCount.
				if(eCheckType == CheckCollectType.Default)
				{
					//Eat only ball ball which has at least [nMinCount] and is not isolated
					if((nRight - nLeft) >= nMinCount && nSameColorCount >= (nMinCount + 1))
					{
						bCanCollect = true;
						nCollectedStartIndex = nLeft;
						nCollectedEndIndex = nRight;
					}
				}
				else
				{
					//Even the ball is isolated, it still has to be eaten
					if((nRight - nLeft) >= nMinCount)
					{
						bCanCollect = true;
						nCollectedStartIndex = nLeft;
						nCollectedEndIndex = nRight;
					}
				}			
			}
			else
			{
				bCanCollect 			= true;
				nCollectedStartIndex 	= nCollectedEndIndex = pZumaBall.m_nIndex;
			}					
		}
		else if(pZumaBall.m_eType == BallType.Bomb)
		{
			// A bomb eats up to three balls on each side of itself, clamped to its group. At index
			// 1 in a group covering 0..9, that is 0..4. Any other special type eats only itself.
			nCollectedStartIndex 	= Mathf.Max(pGroup.nStartIndex, pZumaBall.m_nIndex - 3);
			nCollectedEndIndex 		= Mathf.Min(pGroup.nEndIndex, pZumaBall.m_nIndex + 3);
			bCanCollect 			= true;
		}
		else 	//7colors
		{
			Debug.Log("Bong 7 mau");
			nCollectedStartIndex 	= pZumaBall.m_nIndex;
			nCollectedEndIndex 		= pZumaBall.m_nIndex;
			bCanCollect 			= true;
		}

		//Start eating
		if(bCanCollect)
		{
			TheMusicAndSoundManager.s_TheSoundManager.SoundExploition();

			// Each successful eat extends the chain and restarts the combo window.
			m_iNumOfChain ++;
			OnStartCombo ();
			// nSize is one less than the number of balls eaten. The middle ball's position and the
			// first ball's colour are taken before anything is removed.
			int nSize 					= nCollectedEndIndex - nCollectedStartIndex;
			Vector3 vPos 				= m_listBalls[(nCollectedStartIndex + nCollectedEndIndex)/2].transform.position;
			int nScore 					= 0;
			BallColor eColor 			= m_listBalls[nCollectedStartIndex].m_eColor;
			// Removing at the same index nSize + 1 times deletes the whole run, because each
			// removal shifts the next ball into that slot.
			for(int i = 0; i <= nSize; i ++)
			{
				ZumaBall pZumaBallEat 		= m_listBalls[nCollectedStartIndex];
				//effect
				EffectManager.Instance.AnalyzeEffectZumaBall(pZumaBallEat);
				if(pZumaBallEat.m_eType == BallType.SlowDown || pZumaBallEat.m_eType == BallType.FreezeAll || pZumaBallEat.m_eType == BallType.GoBack)
				{
					m_listAppliedBallEffects.Add(pZumaBallEat.m_eType);
				} 
				//Check score
				if(pZumaBallEat.m_eType != BallType.Normal)
				{
					nScore 				+= GameConfig.Instance.m_nSpecialBallScore;
				}
				else
				{
					nScore 				+= GameConfig.Instance.m_nNormalBallScore;
				}
				//Remove list and destroy
				m_listBalls.RemoveAt(nCollectedStartIndex);
				pZumaBallEat.DestroyObject();				
			}
			EffectManager.Instance.ShowScoreEffect(vPos, nScore, eColor, m_iNumOfCombo, m_iNumOfChain);
			//Update group info			
			if(nCollectedStartIndex == pGroup.nStartIndex && nCollectedEndIndex == pGroup.nEndIndex)
			{
				// The whole group was eaten. Entries before it are shifted down by the eaten count
				// and the group is removed. If no group is left, a fresh empty group 0 lets
				// spawning resume, and when all balls have been spawned this is the win. If group
				// 0 was eaten, the next group takes over as group 0; while balls are still due, a
				// new empty group is put in front so that new balls form their own group.
				Debug.LogWarning("EAT: eat all group!");
				pGroup.nEndIndex					-= (nSize + 1);
				m_listZumaBallGroups[nGroupIndex] 	= pGroup;
				
				if(nGroupIndex >= 1)
				{
					UpdateGroupIndexes(nGroupIndex - 1, -(nSize + 1));
				}				
				m_listZumaBallGroups.RemoveAt(nGroupIndex);
				
				//check
				if(m_listZumaBallGroups.Count == 0)
				{
					//Win
					Debug.Log("Remove final group!");
					ZumaBallGroup pLastGroup 	= new ZumaBallGroup();
					pLastGroup.eGroupStatus 	= ZumaGroupStatus.Rolling;
					pLastGroup.eGroupEffect 	= ZumaGroupEffect.Normal;
					pLastGroup.nStartIndex 		= 0;
					pLastGroup.nEndIndex 		= -1;
					m_listZumaBallGroups.Add(pLastGroup);
					if(m_bIsAllRunOut)
					{
						Debug.Log("Win!");
						Player.Instance.m_eStatus	= PlayerStatus.Win;
						SetGameState(GameState.PrepareWin);
					}
				}
				else if(nGroupIndex == 0)
				{
					if(m_bIsAllRunOut)		//only 1 group
					{
						Debug.Log("Eat the sole first group!  => Set rolling status for the next group!");
						ZumaBallGroup pNewHigherGroup 	= m_listZumaBallGroups[0];
						pNewHigherGroup.eGroupStatus 	= ZumaGroupStatus.Rolling;
						m_listZumaBallGroups[0] 		= pNewHigherGroup;
					}
					else
					{
						Debug.Log("Eat first group but has other groups => Add new empty group!");
						ZumaBallGroup pNewHigherGroup 	= new ZumaBallGroup();
						pNewHigherGroup.eGroupStatus 	= ZumaGroupStatus.Rolling;
						pNewHigherGroup.eGroupEffect 	= ZumaGroupEffect.Normal;
						pNewHigherGroup.nStartIndex 	= pGroup.nEndIndex + 1;
						pNewHigherGroup.nEndIndex 		= -1;
						m_listZumaBallGroups.Insert(0, pNewHigherGroup);
					}	
				}
			}
			else if(nCollectedStartIndex == pGroup.nStartIndex || nCollectedEndIndex == pGroup.nEndIndex)
			{				
				// Only the front or the back of the group was eaten, so the group shrinks and the
				// entries before it shift down. If the back of group 0 went while balls are still
				// due, that group is Stopped. A new empty rolling group 0 is then put in front, so
				// later spawns build a separate group behind the gap.
				bool bIsSpecialTail = false;
				if(nCollectedEndIndex == pGroup.nEndIndex)
				{
					bIsSpecialTail = true;
				}

				Debug.LogWarning("EAT: first or end ball group!");
				pGroup.nEndIndex					-= (nSize + 1);
				m_listZumaBallGroups[nGroupIndex] 	= pGroup;
				if(nGroupIndex >= 1)
				{
					UpdateGroupIndexes(nGroupIndex - 1, -(nSize + 1));
				}

				//Nếu bị đuổi đến chót hang mà chưa hết bong thi phải dừng, tạo 1 nhóm mooisscos tốc độ bằng với nó
				if(nGroupIndex == 0 && bIsSpecialTail && !m_bIsAllRunOut)
				{
					pGroup.eGroupStatus					= ZumaGroupStatus.Stopped;
					m_listZumaBallGroups[nGroupIndex] 	= pGroup;
					
					Debug.Log("Remove end of first group!");
					ZumaBallGroup pNewHigherGroup 	= new ZumaBallGroup();
					pNewHigherGroup.eGroupStatus 	= ZumaGroupStatus.Rolling;
					pNewHigherGroup.eGroupEffect 	= ZumaGroupEffect.Normal;
					pNewHigherGroup.nStartIndex 	= pGroup.nEndIndex + 1;
					pNewHigherGroup.nEndIndex 		= -1;
					m_listZumaBallGroups.Insert(0, pNewHigherGroup); //Ve nhat thi dup
				}
			}
			else 
			{
				// The middle of the group was eaten, so it splits in two. For example, a group of
				// 0..9 with 4..6 eaten leaves 7 balls. The back part, old 7..9 and now 4..6,
				// becomes a new entry at this list position and keeps the group's status. The
				// front part, 0..3, moves one place later in the list and is Stopped.
				Debug.LogWarning("EAT: separate group!");

				pGroup.nEndIndex				-= (nSize + 1);
				//Add new eaten group
				ZumaBallGroup pGroup1 			= new ZumaBallGroup();
				pGroup1.eGroupStatus 			= pGroup.eGroupStatus;
				pGroup1.nStartIndex 			= nCollectedStartIndex;
				pGroup1.nEndIndex 				= pGroup.nEndIndex;
				pGroup1.eGroupEffect 			= ZumaGroupEffect.Normal;
				//Modify old colinear
				pGroup.nEndIndex					= nCollectedStartIndex - 1;
				pGroup.eGroupStatus 			= ZumaGroupStatus.Stopped;
				m_listZumaBallGroups[nGroupIndex] 	= pGroup;
				m_listZumaBallGroups.Insert(nGroupIndex, pGroup1);
				if(nGroupIndex >= 1)
				{
					UpdateGroupIndexes(nGroupIndex - 1, -(nSize + 1));
				}
			}

			//Set group
			UpdateBallIndexes();
			UpdateHeadTailLayers();

			// Effects run last, once the group ranges are consistent, because the rollback setup
			// walks the groups.
			HandleGameEffects();
		}
		else
		{
			// A check that eats nothing ends both the chain and the combo.
			OnResetChainValue();
			OnStopCombo ();
		}
	
	}

	/// <summary>
	/// Merges two groups whose ends have met. The entry with the smaller list index, the back part,
	/// supplies the end, status and effect, and the other entry supplies the start. The smaller
	/// index is removed and the merged group is written into the slot that then holds the following
	/// entry, so the two indexes are expected to be neighbours. Ball indices are unchanged. If
	/// either group was rolling back, the seam is checked by calling CheckCanCollect on the back
	/// part's first ball.
	/// </summary>
	public void JoinGroup(int nGroupIndexA, int nGroupIndexB)
	{
		ZumaBallGroup pGroup1 			= m_listZumaBallGroups[nGroupIndexA];
		ZumaBallGroup pGroup2 			= m_listZumaBallGroups[nGroupIndexB];
	
		bool bIsRollBack = false;
		if(pGroup1.eGroupStatus == ZumaGroupStatus.RollBack || pGroup2.eGroupStatus == ZumaGroupStatus.RollBack)
		{
			bIsRollBack 				= true;
		}
		ZumaBallGroup pGroupCombined 	= new ZumaBallGroup();
		ZumaBallGroup pLowerGroup 		= pGroup2;
		ZumaBallGroup pHigherGroup 		= pGroup1;
		int nIndex						= nGroupIndexB;
		if(nGroupIndexA < nGroupIndexB)
		{
			pLowerGroup 				= pGroup1;
			pHigherGroup 				= pGroup2;
			nIndex 						= nGroupIndexA;
		}
		
		pGroupCombined.nStartIndex		= pHigherGroup.nStartIndex;
		pGroupCombined.nEndIndex		= pLowerGroup.nEndIndex;
		pGroupCombined.eGroupStatus		= pLowerGroup.eGroupStatus;
		pGroupCombined.eGroupEffect		= pLowerGroup.eGroupEffect;
		//Join
		m_listZumaBallGroups.RemoveAt(nIndex);
		m_listZumaBallGroups[nIndex]	= pGroupCombined;
	
		//Update group info
		UpdateHeadTailLayers();

		if(bIsRollBack)
		{
			Debug.Log("CHECK EAT BY ROLLBACK!");
			CheckCanCollect(m_listBalls[pLowerGroup.nStartIndex]);
		} 
	}

	/// <summary>
	/// Gives a skill to a random normal ball. It re-rolls the pick up to three times when it lands
	/// on a special ball and gives up after the third re-roll. An empty chain is left alone.
	/// </summary>
	public void SetRandomSkills(BallType eBallType)
	{
		if(m_listBalls.Count == 0)
		{
			return;
		}
		int nRandomIndex 		= UnityEngine.Random.Range(0, m_listBalls.Count);  //chi so random cac qua bong de thay doi skin
		int nCount				= 0;
		while(m_listBalls[nRandomIndex].m_eType != BallType.Normal && nCount < 3)
		{
			nRandomIndex 		= UnityEngine.Random.Range(0, m_listBalls.Count);
			nCount ++;
		}
		if(nCount == 3)
		{
			return;
		}
		ZumaBall pZumaBall 		= m_listBalls[nRandomIndex];
		pZumaBall.SetSkill(eBallType);
	}
	//=====================END EAT LOGIC==================================
	
	//Every frame update
	void Update()
	{
		// Each frame runs the combo timeout and reads the spline length once the spline is
		// initialised. In any state other than Pause, Lose, PrepareWin and Win it moves the chain:
		// it spawns balls, applies the current effect, moves each group from its head, checks the
		// danger and lose thresholds, and removes a ball that has reached the spline end.
		if(m_bOnTimeoutCombo)
		{
			m_fCurTimeoutCombo -= Time.deltaTime;
			if(m_fCurTimeoutCombo <= 0)
			{
				OnStopCombo ();
			}
		}
		if(m_pSpline.IsInitialized && m_fSplineLength == 0)
		{
			m_fSplineLength 	 = m_pSpline.Length;	
			// The prepare count is the given percentage of the spline, measured in ball diameters.
			// A 100-unit spline, 30 percent and a 0.5 diameter give 60 balls, which is then capped
			// at the level's ball count.
			int nPrepareBallCount= (int)((m_fSplineLength * GameConfig.Instance.m_fPrepareByPathLengthPercent)/ (100f * GameConfig.Instance.m_fBallDiameter));
			m_nPrepareBallCount  = Mathf.Min(nPrepareBallCount, LevelManager.Instance.m_nBallCount);
		}
		switch(m_eGameState)
		{
			case GameState.Pause:	//Nothing to do
				break;

			case GameState.Lose:
				break;
				
			case GameState.PrepareWin:
				break;
			case GameState.Win:
				break;

			default:

				// show black line mode arcade
				if (m_sliderShowBallCount.IsActive())
				{
					m_sliderShowBallCount.value = (float)m_nGenBallCount / LevelManager.Instance.m_nBallCount;
				}
				// show black line mode classic
				else if (m_sliderShowBallCount_Classic.IsActive())
				{
					m_sliderShowBallCount_Classic.value = (float)m_nGenBallCount / LevelManager.Instance.m_nBallCount;
				}

				//Generate zuma list
				if(m_listZumaBallGroups[0].nEndIndex == -1)
				{
					// While group 0 is empty, a ball is spawned every FGEN_BALL_DELAY_TIME
					// seconds.
					m_fTime += Time.deltaTime;
					if(m_fTime >= TheEffectConfig.FGEN_BALL_DELAY_TIME)
					{
						m_fTime = 0;
						GenerateZumaBall();
					}
				}
				//Handle game
				if(m_listBalls.Count <= 0)
					return;
				// Nothing below this point runs without balls, so the spawn timer above is what
				// restarts an empty chain.
				UpdateGameEffect();

				m_fFinalBallDistance				= m_listBalls[0].m_fDistance;

				// Once the newest ball is more than one diameter from the spline start, the next
				// ball is spawned behind it. This keeps entering balls one diameter apart.
				if(m_listZumaBallGroups[0].nEndIndex != -1 && 
					m_listBalls[m_listBalls.Count - 1].m_fDistance > GameConfig.Instance.m_fBallDiameter && !m_bIsRollBackEffect)
				{
					GenerateZumaBall();
				}
				m_listCurrentBallColors.Clear();	//for screen effect
				for(int i = 0; i < m_listZumaBallGroups.Count; i ++)
				{
					ZumaBallGroup pGroup 	= m_listZumaBallGroups[i];
					if(pGroup.nEndIndex	== -1)continue;
					//xu ly cac nhom bong lan truoc
					if(pGroup.eGroupEffect == ZumaGroupEffect.RollBack || //Neu bong dang quay 
						pGroup.eGroupStatus == ZumaGroupStatus.Rolling || 
						pGroup.eGroupStatus == ZumaGroupStatus.RollBack )
					{
						// Only the head of a moving group is advanced, by the speed times
						// Time.deltaTime * 40. At 60 fps a speed of 0.01 gives about 0.0067 per
						// frame. Every other ball follows through MoveByHead, and a RollBack
						// effect or status swaps in m_fRollBackSpeed.
						float fRollingSpeed 			= m_fRollingSpeed;
						float fRotationSpeed 			= m_fRotationSpeed;
						BallRollingStatus eCurrentRollingStatus = BallRollingStatus.Rolling;
						if(pGroup.eGroupEffect == ZumaGroupEffect.RollBack || pGroup.eGroupStatus == ZumaGroupStatus.RollBack)
						{
							fRollingSpeed 	= m_fRollBackSpeed;
							eCurrentRollingStatus = BallRollingStatus.RollBack;
						}
						fRollingSpeed					*= Time.deltaTime * 40;
						// move head ball
						ZumaBall pZumaBallHead			= m_listBalls[pGroup.nStartIndex];	
						float fHeadBallDistance			= pZumaBallHead.m_fDistance;
						pZumaBallHead.SetPositionByDistance(fHeadBallDistance + fRollingSpeed);
						pZumaBallHead.m_eRollingStatus	= eCurrentRollingStatus;
						// move tail ball
						for(int j = pGroup.nStartIndex; j <= pGroup.nEndIndex; j ++)
						{
							ZumaBall pZumaBall				= m_listBalls[j];
							pZumaBall.OnSet_RotationSpeed(fRotationSpeed);
							if(!m_listCurrentBallColors.Contains(pZumaBall.m_eColor))
							{
								m_listCurrentBallColors.Add(pZumaBall.m_eColor);
							}
							if(j != pGroup.nStartIndex)
							{
								pZumaBall.m_eRollingStatus	= eCurrentRollingStatus;
								pZumaBall.MoveByHead(m_listBalls[pGroup.nStartIndex]);
							}			
						}
					}
					//xu ly cac nhom bong ke tiep
					else if(pGroup.eGroupStatus == ZumaGroupStatus.Stopped)
					{						
						ZumaBall pZumaBallHead			= m_listBalls[pGroup.nStartIndex];
						float fBallDistance				= pZumaBallHead.m_fDistance;
						pZumaBallHead.SetPositionByDistance(fBallDistance);
						pZumaBallHead.m_eRollingStatus	= BallRollingStatus.Stop;

						for(int j = pGroup.nStartIndex; j <= pGroup.nEndIndex; j ++)
						{
							ZumaBall pZumaBall				= m_listBalls[j];
							if(!m_listCurrentBallColors.Contains(pZumaBall.m_eColor))
							{
								m_listCurrentBallColors.Add(pZumaBall.m_eColor);
							}
							if(j != pGroup.nStartIndex)
							{
								pZumaBall.MoveByHead(m_listBalls[pGroup.nStartIndex]);
								pZumaBall.m_eRollingStatus = BallRollingStatus.Stop;
							}
						}					
					}
				}
				
				//Update supporter tracker
				if(m_objSupporter != null)
				{
					// The supporter's OnShoot runs every moving frame while a supporter is set.
					m_objSupporter.GetComponent<SupporterControl>().OnShoot();
				}

				// tao danger light
				if(m_fSplineLength - m_listBalls[0].m_fDistance <= 10.0f && m_blsAllowToTurnOnDangerLight)
				{
					// Danger lights appear once per round, when the front ball is within 10 units
					// of the spline end.
					m_blsAllowToTurnOnDangerLight = false;
					StartCoroutine(F_TurnOnDangerLight(8));
				}

				// A front ball within 0.05 of the end loses the round, except while moving to the
				// black hole, while reviving or while waiting on the revive offer. The first time
				// it happens a revive is offered. After a revive has been used, spawning stops,
				// the player is marked as lost and the chain speeds into the hole.
				if(m_eGameEffect != GameEffect.MoveToBlackHole && m_eGameEffect != GameEffect.RollBackRevive
				&& m_eGameState != GameState.WaitRevive
				&& ((m_fSplineLength - m_listBalls[0].m_fDistance)  <= 0.05f) && Player.Instance.m_eStatus != PlayerStatus.Lose)
				{
					if(!m_bIsRevive)		//Chi cho hoi sinh 1 lan
					{
						SetGameState(GameState.WaitRevive);
					}
					else
					{
						m_bIsAllRunOut							= true;
						Player.Instance.m_eStatus				= PlayerStatus.Lose;
						SetGameEffect(GameEffect.MoveToBlackHole);
						F_MoveFasterToBlackHode();
					}
				}
				//TEST
				if(Input.GetKeyDown(KeyCode.Space))
				{
					// Debug key: pressing Space eats every ball of colour value 2.
					F_SkillBoomColor(2);				
				}	
				//Remove final ball from list when it reached destination -> create animation new ball goes into blackhole
				if(m_listZumaBallGroups[0].nEndIndex != -1)
				{
					// When group 0's head ball reaches the end, list entry 0 is removed and group
					// 0 shrinks by one. During the black hole run this drains the chain one ball
					// at a time.
					ZumaBall pZumaBall	= m_listBalls[m_listZumaBallGroups[0].nStartIndex];
					ZumaBallGroup pGroup 	= m_listZumaBallGroups[0];
					if((m_fSplineLength - pZumaBall.m_fDistance)  <= 0.05f)
					{
						m_listBalls.RemoveAt(0);	
						pZumaBall.DestroyObject();
						pGroup.nEndIndex	--;
						m_listZumaBallGroups[0] = pGroup;				
					}
				}				
				// An empty chain counts as a loss only when the player status was set to Lose. A
				// win is reached through CheckCanCollect instead.
				if(m_listBalls.Count == 0)
				{
					if(Player.Instance.m_eStatus == PlayerStatus.Lose)
					{
						SetGameState(GameState.Lose);
					}
				}

				break;
		}
	}

	//GAME EFFECT
	void UpdateGameEffect()
	{
		// Nothing runs before the spline length is known. After that, the effect timer advances
		// and each effect returns to None once its end condition is met.
		if(m_fSplineLength == 0)	return;

		if(m_eGameEffect != GameEffect.None)
		{
			m_fEffectTimer		  += Time.deltaTime;
		}
		switch(m_eGameEffect)
		{
			case GameEffect.None:
				// In None, while balls are still due and fewer balls are on the track than the
				// prepare count, the speed eases toward the faster speed. Lerp with Time.deltaTime
				// closes a share of the gap each frame rather than a fixed step. Otherwise the
				// chain runs at normal speed.
				if(!m_bIsAllRunOut)
				{
					if(m_listBalls.Count < m_nPrepareBallCount)
					{
						m_fRollingSpeed = Mathf.Lerp(m_fRollingSpeed, TheEffectConfig.M_FBALL_MOVE_FASTER_SPEED, Time.deltaTime * 1f);
					}
					else
					{
						m_fRollingSpeed	= TheEffectConfig.M_FBALL_MOVE_NORMAL_SPEED;
					}
				}
				else
				{
                    m_fRollingSpeed = TheEffectConfig.M_FBALL_MOVE_NORMAL_SPEED;					
				}
				break;
			case GameEffect.PrepareBall:
				if(m_nGenBallCount >= m_nPrepareBallCount)
				{
					SetGameEffect(GameEffect.None);
				}
				break;
			case GameEffect.Freeze:
				if(m_fEffectTimer >= TheEffectConfig.M_FBALL_MOVE_STOP_TIME)
				{
					SetGameEffect(GameEffect.None);
				}
				break;
			case GameEffect.RollBack:
				// RollBack ends when the front ball is near the spline start, or has moved back
				// more than the configured share of the spline since the rollback began. Moving
				// from 60 to 45 on a 100-unit spline is a share of 0.15.
				if(m_listBalls[0].m_fDistance <= 0.5f || 
					(m_fOldPathLenght - m_listBalls[0].m_fDistance) / m_pSpline.Length > TheEffectConfig.M_FPERCENT_ROLLBACK_PATH)
				{
					SetGameEffect(GameEffect.None);
				}
				break;
			case GameEffect.RollBackRevive:
				// RollBackRevive ends once the front ball's distance, as a share of the spline
				// length, drops below the configured value.
				if(m_listBalls[0].m_fDistance / m_pSpline.Length < TheEffectConfig.M_FPERCENT_OF_PATH_ROLLBACK_REVIVE)
				{
					SetGameEffect(GameEffect.None);
				}
				break;
			case GameEffect.Slowdown:
				if(m_fEffectTimer >= TheEffectConfig.M_FBALL_MOVE_SLOW_TIME)
				{
					SetGameEffect(GameEffect.None);
				}
				break;
			case GameEffect.MoveToBlackHole:		//Lose level
				break;
			case GameEffect.Bonus:
				break;
			case GameEffect.WaitRevive:
				break;
		}
	}

	/// <summary>
	/// Spawns the given number of lights 0.1 seconds apart, starting at 85 percent of the spline
	/// length and one unit further on each time. On a 100-unit spline, 8 lights sit at 85 through
	/// 92. Each light is kept in m_listWarningLights so ResetGame can destroy it.
	/// </summary>
	public IEnumerator F_TurnOnDangerLight(int m_iNumOfDangerLight)
	{
		for(int i = 0; i <= m_iNumOfDangerLight - 1;i++)
		{
			yield return new WaitForSeconds(0.1f);
			Vector2 _pos = m_pSpline.InterpolateByDistance(0.85f * m_pSpline.Length + i * 1f);
			GameObject _light = Instantiate(m_objDangerLight, _pos , Quaternion.identity);
			m_listWarningLights.Add(_light);
		}
	}

	/// <summary>
	/// Starts the lose run. It plays the player's death animation, sets the fast end speeds and a
	/// ball movement delay of 50, and runs the supporter's game-over effect when a supporter
	/// exists.
	/// </summary>
	public void F_MoveFasterToBlackHode()
	{
		PlayerControl.Instance.m_aniPlayerAnimator.Play ("AniPlayer_Die");
		PlayerControl.Instance.m_blsUNLOCKED_TO_SHOT = true;
		m_fRollingSpeed			= TheEffectConfig.M_FBALL_MOVE_FAST_SPEED_END;
		m_fRotationSpeed 		=  TheEffectConfig.M_FBALL_ROTATION_FAST_SPEED_END;
		PlayerControl.Instance.m_fBallMovementDelay 		=  50f;

		if (SupporterControl.Instance != null) {
			SupporterControl.Instance.GameOverEffect();
		}
	}

	/// <summary>
	/// Eats every ball of the given colour value. With nMinCount at 0, a lone ball has a span of 0
	/// and a count of 1, which passes the default check.
	/// </summary>
	public void F_SkillBoomColor(int pIdBall)
	{
		for(int i = 0; i <= m_listBalls.Count - 1;i++)
		{
			ZumaBall pZumaBallEat 		= m_listBalls[i];
			if(pZumaBallEat.m_eColor == (BallColor)pIdBall)
			{
				CheckCanCollect(m_listBalls[i], 0);
			}
		}
	}

	/// <summary>
	/// These timed helpers set the speeds directly, wait the configured time and then restore the
	/// normal speeds. They do not change m_eGameEffect.
	/// </summary>
	public void OnSetMoveSlowEffect()
	{
		StartCoroutine(OnSetMoveSlowEffectWithTime(TheEffectConfig.M_FBALL_MOVE_SLOW_TIME));
	}
	public void F_SetMoveFastEffect()
	{
		StartCoroutine(F_SetMoveFastEffectWithTime(TheEffectConfig.M_FBALL_MOVE_FAST_TIME));
	}
	IEnumerator OnSetMoveSlowEffectWithTime(float time)
	{		
		m_fRollingSpeed 	= TheEffectConfig.M_FBALL_MOVE_SLOW_SPEED;
		m_fRotationSpeed 	= TheEffectConfig.M_FBALL_ROTATION_SLOW_SPEED;
		yield return new WaitForSeconds(time);
		m_fRollingSpeed 	= TheEffectConfig.M_FBALL_MOVE_NORMAL_SPEED;
		m_fRotationSpeed 	= TheEffectConfig.M_FBALL_ROTATION_NORMAL_SPEED;
	}
	IEnumerator F_SetMoveFastEffectWithTime(float time)
	{		
		m_fRollingSpeed 	= TheEffectConfig.M_FBALL_MOVE_FAST_SPEED;
		m_fRotationSpeed 	= TheEffectConfig.M_FBALL_ROTATION_FAST_SPEED;
		yield return new WaitForSeconds(time);
		m_fRollingSpeed 	= TheEffectConfig.M_FBALL_MOVE_NORMAL_SPEED;
		m_fRotationSpeed 	= TheEffectConfig.M_FBALL_ROTATION_NORMAL_SPEED;
	}
	public void OnSetMoveStopEffect()
	{
		StartCoroutine(OnSetMoveStopEffectWithTime(TheEffectConfig.M_FBALL_MOVE_STOP_TIME));
	}
	IEnumerator OnSetMoveStopEffectWithTime(float time)
	{
		StartCoroutine(AlphaFadeTo(1, 1f));
		m_fRollingSpeed = TheEffectConfig.M_FBALL_MOVE_STOP_SPEED;
		m_fRotationSpeed = TheEffectConfig.M_FBALL_ROTATION_STOP_SPEED;
		yield return new WaitForSeconds(time);
		StartCoroutine(AlphaFadeTo(0, 1f));
		m_fRollingSpeed = TheEffectConfig.M_FBALL_MOVE_NORMAL_SPEED;
		m_fRotationSpeed = TheEffectConfig.M_FBALL_ROTATION_NORMAL_SPEED;
	}
	/// <summary>
	/// The freeze overlay starts as fully transparent white.
	/// </summary>
	private void ResetFreezeEffect()
	{
		Color pFrezzeColor 				= new Vector4(1f,1f,1f,0f);
		m_ObjImgFreeze.GetComponent<SpriteRenderer>().color 	= pFrezzeColor;
	}
	/// <summary>
	/// Fades the freeze overlay's alpha from its current value toward fValue over about fTime
	/// seconds, one step per frame, keeping the colour white.
	/// </summary>
	IEnumerator AlphaFadeTo(float fValue , float fTime)
	{
        float alpha = m_ObjImgFreeze.GetComponent<SpriteRenderer>().color.a ;
		float t = 0f;
		while (t < 1) {
            Color pColor 							= new Color(1, 1, 1, Mathf.Lerp(alpha, fValue, t ));
			m_ObjImgFreeze.GetComponent<SpriteRenderer>().color 	= pColor;
			yield return null;
			t+= ( Time.deltaTime / fTime);
		}
	}

	/// <summary>
	/// Timed form of the RollBack setup. It marks the non-empty groups as rolling back at rollback
	/// speed, waits fTime seconds, then restores Normal and the normal rollback speed. It leaves
	/// m_eGameEffect unchanged.
	/// </summary>
	IEnumerator OnSetRollBackEffectWithTime(float fTime)
	{
		for(int i = 0; i < m_listZumaBallGroups.Count; i ++)
		{
			ZumaBallGroup pZumaBallGroup 	= m_listZumaBallGroups[i];
			if(pZumaBallGroup.nEndIndex == -1)
				continue;
			pZumaBallGroup.eGroupEffect 	= ZumaGroupEffect.RollBack;
			m_listZumaBallGroups[i] 		= pZumaBallGroup;
			Debug.Log("Status: " + pZumaBallGroup.eGroupStatus.ToString());
		}
		m_fRollBackSpeed = TheEffectConfig.M_FBALL_ROLLBACK_SPEED;
		yield return new WaitForSeconds(fTime);
		
		for(int i = 0; i < m_listZumaBallGroups.Count; i ++)
		{
			ZumaBallGroup pZumaBallGroup 	= m_listZumaBallGroups[i];
			if(pZumaBallGroup.nEndIndex == -1)
				continue;
			pZumaBallGroup.eGroupEffect 	= ZumaGroupEffect.Normal;
			m_listZumaBallGroups[i] 		= pZumaBallGroup;
		}
		m_fRollBackSpeed = TheEffectConfig.M_FBALL_ROLLBACK_NORMAL_SPEED;
	}

	//Combo, chain
	public void OnStartCombo()
	{
		// Each eat restarts the window at M_FCOMBO_TIMEOUT. The count goes from -1 to 0 on the
		// first eat, so it equals the number of eats after the first.
		m_bOnTimeoutCombo = true;
		m_fCurTimeoutCombo = TheEffectConfig.M_FCOMBO_TIMEOUT;
		m_iNumOfCombo ++;
	}
	
	/// <summary>
	/// Returns the combo to -1, its idle value, and stops the countdown.
	/// </summary>
	public void OnStopCombo()
	{
		m_bOnTimeoutCombo = false;
		m_fCurTimeoutCombo = 0;
		m_iNumOfCombo = -1;
	}

	public void OnResetChainValue()
	{
		m_iNumOfChain = 0;
	}
	/// <summary>
	/// Flags the world unlock for the menu and shows the popup. GotoNextLevel hides the win menu
	/// before calling this.
	/// </summary>
	void ShowPopUpNewWorld()
	{
		Menu.m_bJustUnlockNewWorld = true;
		m_objMenuUnlockNewWorld.SetActive(true);
	}


	/// <summary>
	/// Plays the click sound and loads the named scene, which ends this round.
	/// </summary>
	public void OnOpenScene(string pName)
	{
		TheMusicAndSoundManager.s_TheSoundManager.SoundButtonClick();
		SceneManager.LoadScene(pName);
	}

}
