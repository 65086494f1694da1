/*
 * Builds the playfield for one level by instantiating a level prefab under this object and reading
 * that level's ball setup from world data held by Menu. OnLoadLevel picks the prefab: a random one
 * in classic mode, otherwise the world and level chosen in TheGameModes. It hands the prefab's
 * Spline child to the GamePlayManager, records optional player positions and places a supporter if
 * the prefab marks a spot for one, then calls LoadFromXML. LoadFromXML fills in the speed, the
 * generation type and either the ball count or the explicit ball list. DestroyOldObjects removes
 * the copy made by the previous load, which a new load would otherwise leave in the scene.
 */
using UnityEngine;
using FluffyUnderware.Curvy;

//	THIS SCRIPT IS APPLY TO LEVEL PREFABS
public class LevelManager : MonoBehaviour {

    private static LevelManager m_instance = null;
    public static LevelManager Instance { get {return m_instance;} }

    public int m_nLevelID;
    public int[] m_arrayLevelBalls;
    /// <summary>
    /// Number of balls for the level: the length of the explicit list for Arrange levels, otherwise
    /// a count read from data or computed for classic levels beyond the data.
    /// </summary>
    public int m_nBallCount;
    public float m_fLevelSpeed;
    public LevelGenType m_eLevelGenType;

    //	LEVEL MANAGER CONTAINS BACKGROUND, SPLINE, GAMEMANAGER
    private GameObject m_objBackground;
    private GameObject m_objSpline;
    private GameObject m_objPlayerPosition;
    public GamePlayManager m_scriptGamePlayManager;

    /// <summary>
    /// World data the current level is read from; OnLoadLevel sets it and LoadFromXML reads it, so
    /// LoadFromXML needs an earlier OnLoadLevel.
    /// </summary>
    private TheWorld pTheWorldData;
    /// <summary>
    /// In classic mode these are the zero-based world and level taken from the random number; in
    /// other modes they are copied from the one-based TheGameModes globals. Both go into the prefab
    /// path.
    /// </summary>
    public int m_iIndexOfWorld;
    public int m_iIndexOfLevel;

    private GameObject m_objLevelPrefab;
    /// <summary>
    /// The instantiated copy of the level prefab, parented to this object and destroyed by
    /// DestroyOldObjects.
    /// </summary>
    private GameObject m_objInsLevelPrefab;

    public bool m_bHasSupporter;
    public GameObject m_objSupporter;
    public GameObject m_objSupporterContainer;
    public GameObject m_prefabSupporter;

    public GameObject m_objPlayerPos1;
    public GameObject m_objPlayerPos2;

    public int m_iTagetScore;
    /// <summary>
    /// When set, the next classic load reuses the current world and level instead of drawing a new
    /// random one, and the load clears the flag again.
    /// </summary>
    public bool m_bResetThisLevel;

    /// <summary>
    /// The first LevelManager to wake becomes Instance; later ones leave it unchanged and are not
    /// destroyed.
    /// </summary>
    void Awake () {
        if(m_instance == null) {
            m_instance = this;
        }
    }

    public void DestroyOldObjects(){
        m_objPlayerPos1    = null;
        m_objPlayerPos2   = null;

        // Only the prefab copy is destroyed here; m_objSupporter is not.
        if( m_objInsLevelPrefab != null ){

            Destroy( m_objInsLevelPrefab );
        }
    }
    public void OnLoadLevel () {
        
        pTheWorldData   = new TheWorld();

        // Clearing the background first makes the classic loop below keep drawing until it finds a
        // prefab with a Background child.
        m_objBackground  = null;
        m_objLevelPrefab = null;
        m_objSupporter   = null;
        m_bHasSupporter  = false;
        if(TheGameModes.s_iGameMode == (int)GameMode.Classic) {

            pTheWorldData               = Menu.m_TheWorldClasssic;

            if( m_bResetThisLevel == false ){
                
                int l_iRandom           = 0;
                
                do{
                    
                    // Range with integer bounds excludes the upper one, so 0 to 179 splits into
                    // world 0 to 3 and level 0 to 44: 100 gives world 2, level 10 and the path
                    // Data/LevelPrefabs/World_2/Level_10.
                    l_iRandom           = Random.Range(0, 180);
                    
                    m_iIndexOfWorld     = l_iRandom / 45;

                    m_iIndexOfLevel     = l_iRandom % 45;
                    
                    m_objLevelPrefab    = Resources.Load<GameObject>( "Data/LevelPrefabs/World_" + m_iIndexOfWorld + "/Level_" + m_iIndexOfLevel );
                    
                    // A missing prefab or a missing Background child throws, and the catch
                    // swallows it, so that draw is skipped and another number is tried.
                    try{

                        m_objBackground = m_objLevelPrefab.transform.FindChild("Background").gameObject;
                    }
                    catch{
                    }
                }while(m_objBackground == null);
            }
            else{

                // Reset path: the world and level from the previous load are kept.
                m_objLevelPrefab    = Resources.Load<GameObject>( "Data/LevelPrefabs/World_" + m_iIndexOfWorld + "/Level_" + m_iIndexOfLevel );

                m_bResetThisLevel   = false;
            }

            // The copy is created at the world origin and then made a child of this object.
            m_objInsLevelPrefab     = Instantiate( m_objLevelPrefab, Vector3.zero, Quaternion.identity );

            m_objInsLevelPrefab.transform.SetParent(transform);

            // Every level prefab must have a Spline child carrying a CurvySpline; without it this
            // line throws and the load stops before LoadFromXML runs.
            m_scriptGamePlayManager.m_pSpline = m_objInsLevelPrefab.transform.FindChild("Spline").GetComponent<CurvySpline>();

            Transform l_transformPlayerPos1 = m_objInsLevelPrefab.transform.FindChild("PlayerPosition_1");
            // Player position markers are optional; a missing one leaves its field as it was,
            // which is null after DestroyOldObjects.
            if (l_transformPlayerPos1 != null){

                m_objPlayerPos1 = l_transformPlayerPos1.gameObject;
            }
            
            Transform l_transformPlayerPos2 = m_objInsLevelPrefab.transform.FindChild("PlayerPosition_2");
            if (l_transformPlayerPos2 != null){
                
                m_objPlayerPos2     = l_transformPlayerPos2.gameObject;
            }

            // A SupporterPosition marker turns the supporter on: the container moves to the
            // marker, and a new supporter is attached at the container's local origin, so it sits
            // on the marker.
            Transform l_transformSupporterPosition = m_objInsLevelPrefab.transform.FindChild("SupporterPosition");
            if (l_transformSupporterPosition != null) {
                
                m_bHasSupporter = true;
                
                m_objSupporterContainer.transform.position = l_transformSupporterPosition.position;
                
                m_objSupporter = Instantiate( m_prefabSupporter, Vector3.zero, Quaternion.identity );
                
                m_objSupporter.transform.SetParent(m_objSupporterContainer.transform);
                
                m_objSupporter.transform.localPosition = Vector3.zero;
            }
        }
        else {
            
            // Non-classic mode uses the one-based world and level chosen on the level map, so both
            // are reduced by one to index Menu's lists.
            pTheWorldData               = Menu.m_TheWorld[ TheGameModes.global_iIndexOfWorld - 1 ];

            int l_iTotalBallForThisLevel = int.Parse(Menu.m_TheWorld[TheGameModes.global_iIndexOfWorld - 1].s_ListLevel_TotalBall[TheGameModes.global_iIndexOfLevel - 1]);
            // The target score is score per ball times the level's total balls: at 200 per ball, a
            // 40-ball level needs 8000.
            m_iTagetScore = F_CalTagetScore(TheEffectConfig.M_ISCORE_EACH_BALL, l_iTotalBallForThisLevel);

            Debug.Log("TAGET SCORE: " + m_iTagetScore);
            m_iIndexOfWorld             = TheGameModes.global_iIndexOfWorld;

            m_iIndexOfLevel             = TheGameModes.global_iIndexOfLevel;

            // Here the prefab path uses the one-based numbers, so level 1 of world 1 loads
            // World_1/Level_1.
            GameObject l_objLevelPrefab = Resources.Load<GameObject>("Data/LevelPrefabs/World_" + m_iIndexOfWorld + "/Level_" + m_iIndexOfLevel);

            m_objInsLevelPrefab         = Instantiate( l_objLevelPrefab, Vector3.zero, Quaternion.identity );

            m_objInsLevelPrefab.transform.SetParent(transform);

            m_scriptGamePlayManager.m_pSpline = m_objInsLevelPrefab.transform.FindChild("Spline").GetComponent<CurvySpline>();

            Transform l_transformPlayerPos1 = m_objInsLevelPrefab.transform.FindChild("PlayerPosition_1");
            if (l_transformPlayerPos1 != null) {

                m_objPlayerPos1 = l_transformPlayerPos1.gameObject;
            }

            Transform l_transformPlayerPos2 = m_objInsLevelPrefab.transform.FindChild("PlayerPosition_2");
            if (l_transformPlayerPos2 != null) {

                m_objPlayerPos2         = l_transformPlayerPos2.gameObject;
            }

            Transform l_transformSupporterPosition = m_objInsLevelPrefab.transform.FindChild("SupporterPosition");
            if (l_transformSupporterPosition != null){
                
                m_bHasSupporter         = true;
                
                m_objSupporterContainer.transform.position = l_transformSupporterPosition.position;
                
                m_objSupporter          = Instantiate( m_prefabSupporter, Vector3.zero, Quaternion.identity );
                
                m_objSupporter.transform.SetParent(m_objSupporterContainer.transform);
                
                m_objSupporter.transform.localPosition = Vector3.zero;
            }
        }

        //	LOAD BALL
        LoadFromXML();
    }
    public void LoadFromXML() {
        
        // Index into the level lists; it is zero-based in both modes.
        int l_iLevelIndex                   = 0;
        
        string l_sBallIDsXmlData            = "";
        int l_iLevelGenTypeXmlData          = 0;

        if(  TheGameModes.s_iGameMode != (int)GameMode.Classic ){

            l_iLevelIndex                   = TheGameModes.global_iIndexOfLevel - 1;

            l_sBallIDsXmlData               = pTheWorldData.s_ListLevel_BallLine[l_iLevelIndex];
            l_iLevelGenTypeXmlData          = int.Parse( pTheWorldData.s_ListLevel_ControlKindOfLevel[l_iLevelIndex] );
            m_fLevelSpeed                   = float.Parse( pTheWorldData.s_ListLevel_Speed[l_iLevelIndex] );
            m_eLevelGenType                 = (LevelGenType)l_iLevelGenTypeXmlData;
        }
        else{

            l_iLevelIndex                   = Player.Instance.m_nCurrentLevel - 1;  // the player's classic level
            // Classic levels up to the configured maximum read speed and type from the classic
            // world data. Beyond it the lists are not read: the default classic speed and
            // generation type 0 are used, and the ball string stays empty.
            if( l_iLevelIndex <= GameConfig.Instance.m_nMaxLevelOfWorld_Classic ) {
                
                l_sBallIDsXmlData           = pTheWorldData.s_ListLevel_BallLine[l_iLevelIndex];
                l_iLevelGenTypeXmlData      = int.Parse( pTheWorldData.s_ListLevel_ControlKindOfLevel[l_iLevelIndex] );
                m_fLevelSpeed               = float.Parse( pTheWorldData.s_ListLevel_Speed[l_iLevelIndex] );
                m_eLevelGenType             = (LevelGenType)l_iLevelGenTypeXmlData;
            }
            else{
          
                l_iLevelGenTypeXmlData      = 0;
                m_fLevelSpeed               = TheEffectConfig.M_FSPEED_OF_CLASSIC_MODE_DEFAULT;
                m_eLevelGenType             = (LevelGenType)l_iLevelGenTypeXmlData;
            }
        }


        // Arrange levels list every ball ID in a comma-separated string: "1,3,2" gives a count of
        // 3 and the array [1, 3, 2].
        if ( m_eLevelGenType == LevelGenType.Arrange ) {
            string[] l_arrayStringIDs = l_sBallIDsXmlData.Split(new char[] { ',' });
            m_nBallCount = l_arrayStringIDs.Length;
            m_arrayLevelBalls = new int[m_nBallCount];
            for(int i = 0; i < m_nBallCount; ++i) {
                m_arrayLevelBalls[i] = int.Parse(l_arrayStringIDs[i]);
            }
        }
        else{

            // Other generation types only need a count. Above the classic maximum it starts at 50
            // and grows by 30 per extra level, so two levels over gives 50 + 2 × 30 = 110. The
            // classic maximum is checked in both modes.
            if( l_iLevelIndex <= GameConfig.Instance.m_nMaxLevelOfWorld_Classic ) {
                
                m_nBallCount                = int.Parse( pTheWorldData.s_ListLevel_TotalBall[l_iLevelIndex] );
            }
            else{

                m_nBallCount                = TheEffectConfig.M_ITOTAL_BALL_OF_CLASSIC_MODE_DEFAULT + ( l_iLevelIndex - GameConfig.Instance.m_nMaxLevelOfWorld_Classic ) * TheEffectConfig.M_IDIFFERANCE_OF_TWO_LEVEL_CLASSIC_MODE;
            }
        }
    }
    void Start() {
    }

	// Update is called once per frame
    void Update () {
	    
    }
    /// <summary>
    /// Integer product, for example 200 × 40 = 8000; OnLoadLevel stores it as the target.
    /// </summary>
    public int F_CalTagetScore(int pScoreForEachBall, int pTotalBallForThisLevel){
        
        return pScoreForEachBall * pTotalBallForThisLevel;
    }
    /// <summary>
    /// Above 50% and up to 70% of target gives 1 star, above 70% and up to 83% gives 2, above 83%
    /// gives 3, and 50% or less gives none. For a target of 10000, 6000 earns 1, 8000 earns 2 and
    /// 9000 earns 3.
    /// </summary>
    public int F_CalStarForThisLevel(int pScore, int pTaget){
        
        // The target is multiplied by float fractions, so the boundary tests run in float: with a
        // target of 10000, exactly 7000 still counts as 1 star.
        int iStarForThisLevel = 0;
        
        if (pScore <= pTaget * TheEffectConfig.M_FPERCENT_GET_2_STAR && pScore > pTaget * TheEffectConfig.M_FPERCENT_GET_1_STAR) {
            iStarForThisLevel = 1;

        }else if(pScore <= pTaget * TheEffectConfig.M_FPERCENT_GET_3_STAR && pScore > pTaget * TheEffectConfig.M_FPERCENT_GET_2_STAR){
            iStarForThisLevel = 2;
        }
        else if(pScore > pTaget * TheEffectConfig.M_FPERCENT_GET_3_STAR){
            iStarForThisLevel = 3;
        }
        
        return iStarForThisLevel;
    }
}
