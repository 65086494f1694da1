/*
 * Turns a tap on a level button in the level-selection map into loading that level's gameplay
 * scene. OnMouseDown stores where the press began, and OnMouseUp measures how far the pointer
 * moved sideways, so a drag used to slide the map is not taken as a tap. A tap counts only while
 * LevelSelection allows choosing. The chosen world and level are then written to the TheGameModes
 * globals. The level opens if it is level 1 or the level before it has stars; otherwise a refusal
 * sound and animation play.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class LevelButton : MonoBehaviour {
    
    /// <summary>
    /// One-based level number, assigned by LevelSelection from the button's place in its group and
    /// also shown as the button's label.
    /// </summary>
    public int m_iID;

    private Vector3 m_vOldPoision;
    private Vector3 m_vNewPoision;
    private Animator m_aniButton;

	// Use this for initialization
	void Start () {

        m_aniButton             = GetComponent<Animator>();
    }
    void OnMouseDown() {
        
        if (Input.GetMouseButtonDown(0)) {

            m_vOldPoision       = Input.mousePosition;
        }
    }
    void OnMouseUp() {
        
        m_vNewPoision           = Input.mousePosition;

        // Only the x travel counts, since the map slides sideways; a release 20 or more pixels
        // from the press is treated as a swipe and ignored.
        float flDelta           = Mathf.Abs(m_vNewPoision.x - m_vOldPoision.x);

        if( flDelta < 20 && LevelSelection.Instance.m_blsAllowChooseLevel ){
            
            TheGameModes.global_iIndexOfWorld = LevelSelection.s_iTheWorldToLoad;
            
            // Star lists are zero-based while IDs start at 1, so the unlock test below reads index
            // ID - 2 for the previous level: for ID 5 that is entry 3, the stars of level 4.
            TheGameModes.global_iIndexOfLevel = m_iID;

            //	SAU KHI CLICK VÀO NÚT
            //	KIỂM TRA NẾU LÀ MÀN 1 THÌ CHO CHƠI LUÔN
            //	NẾU KO PHẢI MÀN 1 KIỂM TRA ĐC MÀN TRƯỚC CHƯA

            if( m_iID == 1 || int.Parse( Menu.m_TheWorld[ TheGameModes.global_iIndexOfWorld - 1 ].s_ListUserData_Star[ TheGameModes.global_iIndexOfLevel - 2 ] ) > 0 ){
                
                TheMusicAndSoundManager.s_TheSoundManager.SoundButtonClick();

                // Sliding and choosing are both switched off so no further tap or swipe acts while
                // the scene changes.
                LevelSelection.Instance.m_bAllowSlide               = false;

                LevelSelection.Instance.m_blsAllowChooseLevel       = false;

                Debug.Log( "LOAD WORLD: " + TheGameModes.global_iIndexOfWorld + ". WITH LEVEL " + TheGameModes.global_iIndexOfLevel );

                //  LOAD SCENE BLACK SCREEN

                EffOpenOrCloseScene.Instance.F_CloseDoor();
                // The door-closing effect starts first and I_OpenScene waits 1.5 seconds before
                // loading, so the gameplay scene appears after the door has had that long to
                // close.
                StartCoroutine( I_OpenScene( TheButtonsManager.s_strGAMEPLAY ) );
            }
            else if( m_iID > 1 
                && int.Parse( Menu.m_TheWorld[ TheGameModes.global_iIndexOfWorld - 1 ].s_ListUserData_Star[ TheGameModes.global_iIndexOfLevel - 1 ] ) == 0  
                && LevelSelection.Instance.m_blsAllowChooseLevel ){

                LevelSelection.Instance.m_blsAllowChooseLevel       = false;

                if( int.Parse( Menu.m_TheWorld[ TheGameModes.global_iIndexOfWorld - 1 ].s_ListUserData_Star[ TheGameModes.global_iIndexOfLevel - 2 ] ) > 0 ){

                    TheMusicAndSoundManager.s_TheSoundManager.SoundButtonClick();

                    LevelSelection.Instance.m_bAllowSlide               = false;

                    Debug.Log( "LOAD WORLD ++++: " + TheGameModes.global_iIndexOfWorld + ". WITH LEVEL " + TheGameModes.global_iIndexOfLevel );

                    //  LOAD SCENE
                    EffOpenOrCloseScene.Instance.F_CloseDoor();
                    StartCoroutine( I_OpenScene( TheButtonsManager.s_strGAMEPLAY ) );
                }
                else{

                    // Choosing is turned back on so another button can be tried after the refusal.
                    LevelSelection.Instance.m_blsAllowChooseLevel   = true;
                    
                    TheMusicAndSoundManager.s_TheSoundManager.SoundCantOpen();

                    Debug.Log( "CAN'T OPEN THIS LEVEL!!!!" );

                    m_aniButton.Play("ani_LevelButton");
                }
            }
        }
    }
    IEnumerator I_OpenScene(string _name)
    {
        yield return new WaitForSeconds(1.5f);
        SceneManager.LoadScene(_name);
    }
}
