/*
 * Moves a sprite through the path points held by the Gameplay component on the "Code" object,
 * either as a chain ball or as a fired bullet. Update picks a speed each frame, and F_Move steps
 * toward the target from F_FindPath, advancing the path index on arrival. A ball reaching the dead
 * point, or a bullet reaching its target, destroys itself, while a bullet touching a ball joins
 * the chain with that ball's path index.
 */
using UnityEngine;

public class Ball : MonoBehaviour {

    public Sprite[] m_ArrSpriteOfBall;
    public int m_iIndex;
    Gameplay m_Gameplay;
    public bool m_blsSTOP = false;
    public bool m_blsALLOWgoAHEAD = true;
    float m_flSpeedGoAhead;
    float m_flSpeedGoBack;
    public Vector3 m_vNewPoision;
    int m_iNumOfPath;
    public bool bl_Bulllet;
 

    void Start () {
        // Must be set before F_FindPath reads its path list; m_iNumOfPath starts at 0, so a new
        // ball first heads for path point 0.
        m_Gameplay = GameObject.Find("Code").GetComponent<Gameplay>();
        F_SetBall();
        F_FindPath(m_iNumOfPath);
    }
	
	void Update () {



        // Chain balls take the shared forward speed, keeping their last speed when neither allowed
        // ahead nor stopped, while bullets always fly at 20.
        if (!bl_Bulllet)
        {
            if (m_blsALLOWgoAHEAD && !m_blsSTOP)
            {
                m_flSpeedGoAhead = m_Gameplay.g_flSpeedBallForward;
            }
            else if (!m_blsALLOWgoAHEAD && m_blsSTOP)
            {
                m_flSpeedGoAhead = 0;
            }
            else if (!m_blsALLOWgoAHEAD && !m_blsSTOP)
            {

            }
        }
        else
        {
            m_flSpeedGoAhead = 20;
        }
       
        
        F_MoveAhead();
	}

    void F_SetBall() {
        int rStart = UnityEngine.Random.Range(0, m_ArrSpriteOfBall.Length);
        m_iIndex = rStart;
        GetComponent<SpriteRenderer>().sprite = m_ArrSpriteOfBall[rStart];
    }

    void F_MoveAhead() {

        if (!m_blsALLOWgoAHEAD) {
            if (m_blsSTOP) {

            }
        }
        else {
            F_Move();
        }
            
    }
    void F_FindPath(int i) {
        if (!bl_Bulllet)
        {
            // If the lookup throws, as when the index has run past the last point, the ball heads
            // for the dead point; bullets skip this and keep the target assigned to them.
            try
            {
                m_vNewPoision = m_Gameplay.g_ListPath[i].transform.position;
            }
            catch
            {
                m_vNewPoision = m_Gameplay.m_TranDead.position;
            }
        }
        
    }
    void F_Move()
    {

        F_FindPath(m_iNumOfPath);
        transform.position = Vector3.MoveTowards(transform.position, m_vNewPoision, m_flSpeedGoAhead * Time.deltaTime);

        // MoveTowards returns the target exactly once it is within one step, so arrival is caught
        // on that frame.
        if (transform.position == m_vNewPoision)
        {
            if (!bl_Bulllet)
            {
                if (m_vNewPoision != m_Gameplay.m_TranDead.position)
                {
                    m_iNumOfPath += 1;

                }
                else
                {
                    m_Gameplay.g_flSpeedBallForward = 15;
                    Destroy(gameObject);
                }
            }
            else
            {
                Destroy(gameObject);
            }
            
        }

    }

    void OnTriggerEnter2D(Collider2D other) {

        if (this.gameObject.tag == "isBullet" && other.gameObject.tag == "isBall") {
            Debug.Log("LALA");
            // The front ball (index 0) has no ball ahead of it, and a joined bullet is not in the
            // list; the bullet then takes the hit ball's position.
            int nIndex = m_Gameplay.g_ListBall.IndexOf(other.gameObject);
            // Example: a hit ball at index 3 places the bullet at the midpoint of path point 3 and
            // ball 2.
            transform.position = nIndex > 0 ? (m_Gameplay.g_ListPath[nIndex].transform.position + m_Gameplay.g_ListBall[nIndex - 1].transform.position)/2 : other.transform.position;
            this.gameObject.tag = "isBall";
            GetComponent<CircleCollider2D>().isTrigger = false;
            bl_Bulllet = false;

            m_iNumOfPath = other.gameObject.GetComponent<Ball>().m_iNumOfPath ;
        }
    }
}
