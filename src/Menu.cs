/*
 * Drives the main menu scene. On load it replaces the scene door and forces Classic mode. On the
 * first load only, it copies the bundled level XML and reads level and user data into the static
 * world objects. Start then sets the star thresholds, applies the saved music and sound settings,
 * and marks each arcade world as locked or unlocked by stars or by purchase. Button handlers open
 * popups, request world purchases, or close the door and load another scene after a two-second
 * delay. The static worlds and flags outlive scene loads, so data is read once per run and later
 * menu visits reuse it.
 */
using System.Collections;
using System.Collections.Generic;
using UI;
using UnityEngine;
using UnityEngine.UI;
public class Menu : MonoBehaviour
{
	/// <summary>
	/// Static so it survives scene loads. Once true, returning to the menu skips re-creating and
	/// re-reading all world data in Awake.
	/// </summary>
	public static bool s_blsLoadedData = false;
	/// <summary>
	/// Has ten slots, but Awake and F_LoadData fill only the first m_iNumOfWorldForGame of them;
	/// the remaining slots stay null.
	/// </summary>
	public static TheWorld[] m_TheWorld = new TheWorld[10];
	public static TheWorld m_TheWorldClasssic = new TheWorld();
	//-------------
	public GameObject m_objSettingPopup;
	public GameObject m_objAboutPopup;
	public GameObject m_objWorldSelection;
	public GameObject m_objIAP;

 	//-------------
	public GameObject m_objMusic;
	public GameObject m_objSound;
	public GameObject m_objDoor;
	public GameObject m_objButtonMusic;
	public GameObject m_objButtonSound;
	public Text m_txtMusicStatus;
	public Text m_txtSoundStatus;
	public int m_iNumOfWorldForGame = 4;
	public bool m_blsAllowChooseTheWorld = true;
	//-------------
	public List<GameObject> m_listLockOfWorld;
	public Text[] m_txtShowInfoStarToWold;
	/// <summary>
	/// Stars needed per world, indexed from 0 for world 1. Start fills it from config, with world 1
	/// needing 0.
	/// </summary>
	public static int[] m_arrStarToUnlockWorld = new int[4];
	/// <summary>
	/// When true, Start opens the world selection screen once and then clears the flag.
	/// </summary>
	public static bool m_bJustUnlockNewWorld = false;
	//=================


	//For data
	public TextAsset[] m_textAssetData = new TextAsset[4];
	//-----------
	private bool m_bChooseModeToPlayDone = false;
	//-----------
	public Button m_pBtnMoreGame;
	public Button m_pBtnRate;

	/// <summary>
	/// The 1-based world number remembered when a locked world is tapped; OnPurchaseForWorldSelect
	/// reads it later.
	/// </summary>
	private int m_iNumWorldCurSelect;
	/// <summary>
	/// Indexed by 1-based world number, so entries 0 and 1 hold the placeholder text and world 2
	/// uses index 2.
	/// </summary>
	private string[] m_strIAPId = new string[] { "nothing", "nothing", "unlockworld_2", "unlockworld_3", "unlockworld_4" };

	//=================
	void Awake()
	{
		// Removes any door left from a previous scene before creating a new one, so only one
		// tagged door exists.
		if (GameObject.FindGameObjectWithTag("isDoor"))
			Destroy(GameObject.FindGameObjectWithTag("isDoor"));

		Instantiate(m_objDoor);
		// Every menu load starts in Classic mode; F_btWorldSelection switches to Arcade.
		TheGameModes.s_iGameMode = (int)GameMode.Classic;
		Debug.Log("MODE: CLASSIC");
		//Load Data Setting Path for FrameWork
		TheDataPathManager.Init();
		//----------
		if (s_blsLoadedData == false)
		{
			//Classic
			m_TheWorldClasssic = new TheWorld();

			//Arcade
			for (int i = 0; i <= (m_iNumOfWorldForGame - 1); i++)
				m_TheWorld[i] = new TheWorld();

			//Gọi hàm create Xml to card
			for (int i = 0; i <= m_textAssetData.Length - 1; i++)
				TheDataXmlManager.F_CopyXmlToCard(m_textAssetData[i]);

			// Runs only after every world object exists and the XML files are copied, because
			// F_LoadData calls Init on each world and reads from the copied paths.
			F_LoadData();
			s_blsLoadedData = true;
		}
	}

	void Start()
	{
		m_arrStarToUnlockWorld[0] = 0;
		m_arrStarToUnlockWorld[1] = TheEffectConfig.M_TOTAL_STAR_TO_UNLOCK_WORLD_2;
		m_arrStarToUnlockWorld[2] = TheEffectConfig.M_TOTAL_STAR_TO_UNLOCK_WORLD_3;
		m_arrStarToUnlockWorld[3] = TheEffectConfig.M_TOTAL_STAR_TO_UNLOCK_WORLD_4;

		m_blsAllowChooseTheWorld = true;
		// The door opens after one second.
		StartCoroutine(I_OpenDoor(1.0f));
		F_InstanceMusicAndSound();
		TheMusicAndSoundManager.s_TheMusicManager.PlaySoundtrack();
		// Must come after F_InstanceMusicAndSound, since it uses the static music and sound
		// managers that the call may create.
		F_SetColorAndAddMuteForButtonMusicAndSound();
		// Needs the world data and the thresholds set just above.
		F_ShowLock();

		if (m_bJustUnlockNewWorld)
		{
			m_objWorldSelection.SetActive(true);
			m_bJustUnlockNewWorld = false;
		}

        //Show popup
        AdmobManager.Instance.ShowInterstitialAds(ShowAdsMenu.MainMenu);
        AdmobManager.Instance.ShowBanner(true);
		
		m_pBtnMoreGame.onClick.AddListener(() => { OnButtonClick(m_pBtnMoreGame); });
		m_pBtnRate.onClick.AddListener(() => { OnButtonClick(m_pBtnRate); });
	}

	void OnButtonClick(Button pButton)
	{
		if (pButton == m_pBtnMoreGame)
		{
			DHCrossPromotionManager.Instance.ShowListMoreGame(true);
		}
		else if (pButton == m_pBtnRate)
		{
			Application.OpenURL("https://store.example/apps/marble-game");
		}
	}

	/// <summary>
	/// Creates the music and sound objects only when no object with the matching tag exists. A null
	/// find result converts to false, so one of each is kept across menu visits.
	/// </summary>
	void F_InstanceMusicAndSound()
	{
		//doi nhac
		if (GameObject.FindGameObjectWithTag("isMusic") == false)
			Instantiate(m_objMusic);

		if (GameObject.FindGameObjectWithTag("isSound") == false)
			Instantiate(m_objSound);
	}

	public bool F_CheckMuting(TheMusicAndSoundManager pMusicAndSound)
	{
		AudioSource audioSource = pMusicAndSound.GetComponent<AudioSource>();

		return audioSource.mute;
	}

	/// <summary>
	/// PlayerPrefs.GetInt returns 0 for a key that was never saved, so music and sound default to
	/// on. A value of 0 gives a white button, an unmuted source and "On" text; any other value
	/// gives gray, muted and "Off". Both channels are refreshed on every call.
	/// </summary>
	void F_SetColorAndAddMuteForButtonMusicAndSound()
	{
		int iStatusMusic = PlayerPrefs.GetInt("statusMusic");

		if (iStatusMusic == 0)
		{
			m_objButtonMusic.GetComponent<Image>().color = Color.white;
			TheMusicAndSoundManager.s_TheMusicManager.GetComponent<AudioSource>().mute = false;
			m_txtMusicStatus.text = "Music On.";
		}

		else
		{
			m_objButtonMusic.GetComponent<Image>().color = Color.gray;
			TheMusicAndSoundManager.s_TheMusicManager.GetComponent<AudioSource>().mute = true;
			m_txtMusicStatus.text = "Music Off.";
		}

		int iStatusSound = PlayerPrefs.GetInt("statusSound");

		if (iStatusSound == 0)
		{
			m_objButtonSound.GetComponent<Image>().color = Color.white;
			TheMusicAndSoundManager.s_TheSoundManager.GetComponent<AudioSource>().mute = false;
			m_txtSoundStatus.text = "Sound On.";
		}

		else
		{
			m_objButtonSound.GetComponent<Image>().color = Color.gray;
			TheMusicAndSoundManager.s_TheSoundManager.GetComponent<AudioSource>().mute = true;
			m_txtSoundStatus.text = "Sound Off.";
		}
	}

	/// <summary>
	/// Reads the live mute state rather than the pref, flips it, and stores 0 for on or 1 for off.
	/// It then refreshes both buttons, which applies the mute from the pref. Example: playing music
	/// (mute false) flips to true, the pref becomes 1, and the button turns gray showing "Music
	/// Off.".
	/// </summary>
	public void F_TurnOnOffMute_Music()
	{
		bool blsMuting = TheMusicAndSoundManager.s_TheMusicManager.GetComponent<AudioSource>().mute;
		blsMuting = !blsMuting;

		if (blsMuting == false)
			PlayerPrefs.SetInt("statusMusic", 0);
		else
			PlayerPrefs.SetInt("statusMusic", 1);

		F_SetColorAndAddMuteForButtonMusicAndSound();
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Works like the music toggle, but on the sound manager and the statusSound key.
	/// </summary>
	public void F_TurnOnOffMute_Sound()
	{
		bool blsMuting = TheMusicAndSoundManager.s_TheSoundManager.GetComponent<AudioSource>().mute;
		blsMuting = !blsMuting;

		if (blsMuting == false)
			PlayerPrefs.SetInt("statusSound", 0);
		else
			PlayerPrefs.SetInt("statusSound", 1);

		F_SetColorAndAddMuteForButtonMusicAndSound();
		PlayerPrefs.Save();
	}

	//Hàm này load data ban đầu
	void F_LoadData()
	{
		// Classic reads four lists from its level design file, passing 0 to 3, one per list. It
		// gets no user data path.
		m_TheWorldClasssic.Init();
		m_TheWorldClasssic.s_strPathData = TheDataPathManager.s_StrLevelDesignPath_Classic;
		TheDataXmlManager.F_LoadData(m_TheWorldClasssic.s_strPathData, m_TheWorldClasssic.s_ListLevel_ControlKindOfLevel, 0);
		TheDataXmlManager.F_LoadData(m_TheWorldClasssic.s_strPathData, m_TheWorldClasssic.s_ListLevel_Speed, 1);
		TheDataXmlManager.F_LoadData(m_TheWorldClasssic.s_strPathData, m_TheWorldClasssic.s_ListLevel_TotalBall, 2);
		TheDataXmlManager.F_LoadData(m_TheWorldClasssic.s_strPathData, m_TheWorldClasssic.s_ListLevel_BallLine, 3);

		// Each arcade world reads four level-design lists from its data path and two user lists,
		// score and star, from its user data path. The paths are looked up by index, so
		// TheDataPathManager needs at least m_iNumOfWorldForGame entries.
		for (int i = 0; i <= (m_iNumOfWorldForGame - 1); i++)
		{
			Debug.Log("Data: Loadata " + i);
			m_TheWorld[i].Init();
			m_TheWorld[i].s_strPathData = TheDataPathManager.s_StrLevelDesignPath_World[i];
			m_TheWorld[i].s_strPathUserData = TheDataPathManager.s_strUserDataPath_World[i];

			//Data Normal
			TheDataXmlManager.F_LoadData(m_TheWorld[i].s_strPathData, m_TheWorld[i].s_ListLevel_ControlKindOfLevel, 0);
			TheDataXmlManager.F_LoadData(m_TheWorld[i].s_strPathData, m_TheWorld[i].s_ListLevel_Speed, 1);
			TheDataXmlManager.F_LoadData(m_TheWorld[i].s_strPathData, m_TheWorld[i].s_ListLevel_TotalBall, 2);
			TheDataXmlManager.F_LoadData(m_TheWorld[i].s_strPathData, m_TheWorld[i].s_ListLevel_BallLine, 3);

			//Data Users
			TheDataXmlManager.F_LoadData(m_TheWorld[i].s_strPathUserData, m_TheWorld[i].s_ListUserData_Score, 0);
			TheDataXmlManager.F_LoadData(m_TheWorld[i].s_strPathUserData, m_TheWorld[i].s_ListUserData_Star, 1);
		}


	}


	/// <summary>
	/// Walks worlds 1 to 4 (indices 0 to 3), so it relies on at least four loaded worlds, lock
	/// objects and text fields. World 1 is always unlocked. An unlocked world shows total stars
	/// over its star list count times 3; for example, 12 stars over 10 entries shows "12/30".
	/// </summary>
	void F_ShowLock()
	{
		for (int i = 0; i <= 3; i++)
		{
			if (i == 0)
			{
				m_TheWorld[i].s_blsUnlock = true;
				m_listLockOfWorld[i].SetActive(false);
				m_txtShowInfoStarToWold[i].text = m_TheWorld[i].f_TotalStar() + "/" + m_TheWorld[i].s_ListUserData_Star.Count * 3;
			}

			else
			{
				// The stars counted are the previous world's, and the comparison is strict. With a
				// threshold of 20, 20 stars there keep this world locked and 21 unlock it. A purchase
				// unlocks it regardless. Nothing here sets s_blsUnlock back to false.
				if (m_TheWorld[i - 1].f_TotalStar() > m_arrStarToUnlockWorld[i] || UM_InAppPurchaseManager.Instance.IsProductPurchased(m_strIAPId[i + 1]))
				{
					m_TheWorld[i].s_blsUnlock = true;
					m_listLockOfWorld[i].SetActive(false);
					m_txtShowInfoStarToWold[i].text = m_TheWorld[i].f_TotalStar() + "/" + m_TheWorld[i].s_ListUserData_Star.Count * 3;
				}

				else
					m_txtShowInfoStarToWold[i].text = "Request World " + i + " " + m_arrStarToUnlockWorld[i] + " Star to unlock!";
			}
		}
	}
	//Hàm này dùng cho button chọn world trực tiếp để select level vào chơi
	public void F_btWorldSelection(int m_iWorld)
	{
		// Blocks a second selection while a scene change is pending; Start sets the flag back to
		// true on each menu load.
		if (m_blsAllowChooseTheWorld == false)
			return;

		TheMusicAndSoundManager.s_TheSoundManager.SoundButtonClick();
		// m_iWorld is 1-based. It is stored for the level selection scene, used minus one to index
		// m_TheWorld, and used as is to index m_strIAPId.
		LevelSelection.s_iTheWorldToLoad = m_iWorld;
		Debug.Log("Load the World " + LevelSelection.s_iTheWorldToLoad + "/" + m_TheWorld[m_iWorld - 1].s_blsUnlock);

		// The purchase check also unlocks here, so a world bought after F_ShowLock ran can be
		// entered.
		if (m_TheWorld[m_iWorld - 1].s_blsUnlock || UM_InAppPurchaseManager.Instance.IsProductPurchased(m_strIAPId[m_iWorld]))
		{
			// These flags stop further popups and selections during the two-second wait before
			// level selection loads.
			m_bChooseModeToPlayDone = true;
			m_blsAllowChooseTheWorld = false;
			TheGameModes.s_iGameMode = (int)GameMode.Arcade;
			Debug.Log("MODE: ARCADE");
			EffOpenOrCloseScene.Instance.F_CloseDoor();
			StartCoroutine(I_OpenScene(TheButtonsManager.s_strLEVELSELECTION));
		}

		else
		{
			// For a locked world, remember which one was tapped so the purchase button knows which
			// product to request.
			m_iNumWorldCurSelect = m_iWorld;
			F_ShowPupUp(m_objIAP);
		}
	}

	public void F_ShowPupUp(GameObject _popup)
	{
		// The popup's object name picks the analytics event; other popups send none.
		if (_popup.name == "ScreenWorldSelection")
		{
			GoogleAnalytics.SendEvent(AnalyticEventType.eventSelectMode, GameMode.Arcade.ToString());
		} else if (_popup.name == "ScreenSetting")
		{
			GoogleAnalytics.SendEvent(AnalyticEventType.eventOpenSetting, string.Empty);
		}
		
		TheMusicAndSoundManager.s_TheSoundManager.SoundButtonClick();

		// Once a mode is chosen the door is closing, so popups stay hidden, though the click sound
		// still plays.
		if (m_bChooseModeToPlayDone == false)
			_popup.SetActive(true);
	}

	public void OnPurchaseForWorldSelect()
	{
		// World 1 and index 0 hold the placeholder product, so nothing is bought for them.
		if (m_strIAPId[m_iNumWorldCurSelect].Equals("nothing"))
			return;
		
		Debug.Log("Unlock World Select: " + m_iNumWorldCurSelect + ", with ID: " + m_strIAPId[m_iNumWorldCurSelect]);

		UM_InAppPurchaseManager.Instance.Purchase(m_strIAPId[m_iNumWorldCurSelect]);
		m_objIAP.SetActive(false);
		// F_ShowLock re-checks IsProductPurchased, so the world shows unlocked here only once the
		// manager reports the product as bought.
		F_ShowLock();
	}

	public void F_ClosePupUp(GameObject _popup)
	{
		TheMusicAndSoundManager.s_TheSoundManager.SoundButtonBack();
		_popup.SetActive(false);
	}

	public void F_OpenScenes(string _name)
	{
		// Only the Classic gameplay scene resets the player to Classic state and sends the mode
		// event.
		if (_name == "Gameplay")
		{
			Player.Instance.ResetForClassic();
			GoogleAnalytics.SendEvent(AnalyticEventType.eventSelectMode, GameMode.Classic.ToString());
		}
		TheMusicAndSoundManager.s_TheSoundManager.SoundButtonClick();
		EffOpenOrCloseScene.Instance.F_CloseDoor();
		m_bChooseModeToPlayDone = true;
		StartCoroutine(I_OpenScene(_name));
	}

	IEnumerator I_OpenScene(string _name)
	{
		// Waits two seconds so the door-close effect can play before the scene is replaced.
		yield return new WaitForSeconds(2f);
		UnityEngine.SceneManagement.SceneManager.LoadScene(_name);
	}

	IEnumerator I_OpenDoor(float _time)
	{
		yield return new WaitForSeconds(_time);
		EffOpenOrCloseScene.Instance.F_OpenDoor();
	}
	
	public void ButtonShare()
	{
        UM_ShareUtility.FacebookShare("Play with me! https://store.example/apps/marble-game");
	}

	public void ButtonLike()
	{
		Application.OpenURL("https://store.example/apps/marble-game");
	}
    
}
