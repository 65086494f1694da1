/*
 * Runs the level-selection map for the world in s_iTheWorldToLoad. Start numbers every level
 * button, gives it a sprite from the saved stars, shows the world's star total and name, and shows
 * ads. Update reads swipes and keeps the door object horizontally in line with the camera. A swipe
 * sets a new target on MoveCamera, which moves between three page positions. MoveCamera and
 * LevelButton clear m_bAllowSlide and a fresh press sets it again, while LevelButton reads
 * m_blsAllowChooseLevel to decide whether a tap may open a level.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.UI;

public class LevelSelection : MonoBehaviour {
    
    /// <summary>
    /// Set in Start, so it is null until this object's Start has run; LevelButton and MoveCamera
    /// reach this object through it.
    /// </summary>
    public static LevelSelection Instance = null;

    /// <summary>
    /// Indexed by star count 1 to 3 for played levels and at 4 for the next playable one; entry 0
    /// is never picked by this class.
    /// </summary>
    public Sprite[] m_spriteLevelButton = new Sprite[5];

    public bool m_blsAllowChooseLevel = true;

    public bool m_bAllowSlide = true;

    public Vector3 m_vPoisionCam1;
    public Vector3 m_vPoisionCam2;
    public Vector3 m_vPoisionCam3;

    private Vector2 m_vOldInputPoision;
    private Vector2 m_vNewInputPoision;

    public MoveCamera m_MoveCamera;

    public GameObject[] m_objGroupLevel;

	//	THE WORLD THIS LEVEL BELONGS TO
	public static int s_iTheWorldToLoad;

    public Text m_txtTotalStar;

    public List<GameObject> m_listDot = new List<GameObject>();

    GameObject m_objDoor;

    public Button m_btBack;

    // Use this for initialization
    void Start () {

        m_blsAllowChooseLevel = true;

        Instance = this;

        //  OPEN DOOR ANIMATION
        EffOpenOrCloseScene.Instance.F_OpenDoor();

        //  GET THE BUTTON BACK
        m_btBack.onClick.AddListener(()=>{
            TheButtonsManager.F_OpenScene(TheButtonsManager.s_strMENU);
        });
        
        F_SetTextIDForLevelButton();

        // The selected world's stars; the denominator is three stars per level of the world.
        m_txtTotalStar.text = Menu.m_TheWorld[ s_iTheWorldToLoad - 1 ].f_TotalStar().ToString() + "/" + GameConfig.Instance.m_nMaxLevelOfWorld * 3;

        m_objDoor  = GameObject.FindGameObjectWithTag("isDoor");

        AdmobManager.Instance.ShowInterstitialAds( ShowAdsMenu.Map );
        AdmobManager.Instance.ShowBanner(true);


        ShowDot( 0 );

        SetNameForWorld();
    }
	// Update is called once per frame
	void Update () {
        
        F_Input();

        // Only x follows the camera; the door's y and z stay where they are.
        m_objDoor.transform.position = new Vector3( m_MoveCamera.gameObject.transform.position.x, m_objDoor.transform.position.y, m_objDoor.transform.position.z );
	}
    
    private void F_Input(){
        
        if( Input.GetMouseButtonDown(0) ){
          
            // Each new press restarts the drag origin and turns sliding back on if a camera
            // arrival or a level tap had turned it off.
            m_vOldInputPoision = Input.mousePosition;
            
            if( !m_bAllowSlide ){
                
                m_bAllowSlide = true;
            }
        }
        
        if( Input.GetMouseButton(0) && m_bAllowSlide ){
            
            m_vNewInputPoision = Input.mousePosition;
            
            float flDeltaPos = m_vNewInputPoision.x - m_vOldInputPoision.x;
            
            // A drag more than 80 pixels to the right steps the camera back one page, and one more
            // than 80 pixels to the left steps it forward. The camera position must match a page
            // position exactly, which MoveCamera ensures by snapping to its target. While the
            // camera travels, none of the tests pass, so a held drag does not queue more moves.
            if( flDeltaPos > 80f ){
                
                Debug.Log( "Move Left" );
                
                // Both checks read the camera before it moves, so one drag makes only one page
                // step: on page 3 only this first test matches.
                if( Vector2.Distance( m_MoveCamera.gameObject.transform.position, m_vPoisionCam3 ) == 0f ){
                    
                    m_MoveCamera.m_vNewPoision = m_vPoisionCam2;
                    
                    m_MoveCamera.m_blsAllowMove = true;

                    ShowDot( 1 );
                }
                
                if( Vector2.Distance( m_MoveCamera.gameObject.transform.position, m_vPoisionCam2 ) == 0f ){
                    
                    m_MoveCamera.m_vNewPoision = m_vPoisionCam1;
                    
                    m_MoveCamera.m_blsAllowMove = true;
                    
                    ShowDot( 0 );
                }
            }
            else if( flDeltaPos < -80f ){
                
                Debug.Log( "Move Right" );
                
                if( Vector2.Distance( m_MoveCamera.gameObject.transform.position, m_vPoisionCam1 ) == 0f  ){
                    
                    m_MoveCamera.m_vNewPoision = m_vPoisionCam2;
                    
                    m_MoveCamera.m_blsAllowMove = true;
                    
                    ShowDot( 1 );
                }
                
                if( Vector2.Distance( m_MoveCamera.gameObject.transform.position, m_vPoisionCam2 ) == 0f ){
                    
                    m_MoveCamera.m_vNewPoision = m_vPoisionCam3;
                    
                    m_MoveCamera.m_blsAllowMove = true;

                    ShowDot( 2 );
                }
            }
        }
    }
    private void F_SetTextIDForLevelButton(){
        
        for (int j = 0; j <= (m_objGroupLevel.Length - 1); j++) {
            for(int i = 0; i <= (m_objGroupLevel[j].transform.childCount - 1); i++) {

                GameObject l_objLevelButton = m_objGroupLevel[j].transform.GetChild(i).gameObject;

                // Each group holds 15 buttons, so child i of group j gets ID 15j + i + 1: the
                // third child of the second group is 18.
                int l_iID = 15 * j + i + 1; 
                l_objLevelButton.GetComponent<LevelButton>().m_iID = l_iID;
                l_objLevelButton.GetComponentInChildren<TextMesh>().text = l_iID.ToString();

                // Saved stars for this level; the list is zero-based, hence ID - 1.
                string l_sStarIndex = Menu.m_TheWorld[s_iTheWorldToLoad - 1].s_ListUserData_Star[l_iID - 1];

                if( int.Parse( l_sStarIndex ) > 0 ){

                    l_objLevelButton.GetComponent<SpriteRenderer>().sprite = m_spriteLevelButton[int.Parse( l_sStarIndex )];
                }
                else if( l_iID == 1 || int.Parse( Menu.m_TheWorld[s_iTheWorldToLoad - 1].s_ListUserData_Star[l_iID - 2] ) > 0 ){

                    // An unplayed but unlocked level (level 1, or one whose previous level has
                    // stars) gets sprite 4; a locked level keeps the sprite it already has.
                    l_objLevelButton.GetComponent<SpriteRenderer>().sprite = m_spriteLevelButton[4];
                }
            }
        }
    }  
    /// <summary>
    /// Only plays the back sound; the scene change comes from the listener added in Start.
    /// </summary>
    public void ButtonBack(){
        TheMusicAndSoundManager.s_TheSoundManager.SoundButtonBack();
    }
    private void ShowDot(int pLightingDot){
        
        // Dot i matches camera page i, 0 to 2 as passed from F_Input; the lit dot is white and
        // larger, and the rest are grey and smaller.
        for (int i = 0; i < m_listDot.Count; i++) {
            
            if (i == pLightingDot) {

                m_listDot[i].GetComponent<SpriteRenderer>().color = Color.white;
                m_listDot[i].transform.localScale = new Vector3(0.5f,0.5f,0.5f);
            }
            else{

                m_listDot[i].GetComponent<SpriteRenderer>().color = Color.gray;
                m_listDot[i].transform.localScale = new Vector3(0.4f,0.4f,0.4f);
            }
        }
    }
    private void SetNameForWorld(){
        
        // Worlds 1 to 4 map to the four names in TheEffectConfig; any other world leaves the text
        // as it is.
        switch (s_iTheWorldToLoad - 1) {
            
            case 0:
                Fontsize_LevelSelection.Instance.m_txtNameWorld.text = TheEffectConfig.M_STR_NAME_WORLD_0;
                break;

            case 1:
                Fontsize_LevelSelection.Instance.m_txtNameWorld.text = TheEffectConfig.M_STR_NAME_WORLD_1;
                break;

            case 2:
                Fontsize_LevelSelection.Instance.m_txtNameWorld.text = TheEffectConfig.M_STR_NAME_WORLD_2;
                break;

            case 3:
                Fontsize_LevelSelection.Instance.m_txtNameWorld.text = TheEffectConfig.M_STR_NAME_WORLD_3;
                break;
        }
    }
}
