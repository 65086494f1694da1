using UnityEngine;

public class MoveCamera : MonoBehaviour {
    
    public float m_flSpeedToMoveCamrera = 20f;

    public bool m_blsAllowMove;

    public Vector3 m_vNewPoision;

    LevelSelection m_LevelSelection;

    // Use this for initialization
    void Start () {
        
        // Needs a scene object named "Code" that carries LevelSelection.
        m_LevelSelection    = GameObject.Find("Code").GetComponent<LevelSelection>();
        
        m_vNewPoision       = m_LevelSelection.m_vPoisionCam1;
    }
	
	// Update is called once per frame
	void Update () {
        
        F_MoveCamera();
	}

    private void F_MoveCamera(){
        
        if( m_blsAllowMove ){
            
            // MoveTowards never overshoots, but the equality check is approximate and can fire a hair
            // short of the target, so the camera is put exactly on it: the swipe checks need that.
            transform.position = Vector3.MoveTowards( transform.position, m_vNewPoision, Time.deltaTime * m_flSpeedToMoveCamrera );
            
            if( transform.position == m_vNewPoision ){

                transform.position = m_vNewPoision;

                m_blsAllowMove = false;

                // Stops a held drag from stepping another page until the next press.
                LevelSelection.Instance.m_bAllowSlide = false;
            }
        }
    }
}
