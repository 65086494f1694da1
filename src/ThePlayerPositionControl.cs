/*
 * Clicking a base moves the player there, or swaps the player's balls if the player is already on
 * it.
 */
using UnityEngine;

public class ThePlayerPositionControl : MonoBehaviour {

    public int m_nPosIndex;

    void OnMouseDown()
    {
        PlayerControl.Instance.m_bMouseTouchOnBase = true;
        // Storing the index makes a repeat click on this base switch balls instead.
        if (m_nPosIndex != PlayerControl.Instance.m_nPosIndex)
        {
            Debug.Log ("PLAYER CHANGED POSITION !!!");

            PlayerControl.Instance.m_nPosIndex = m_nPosIndex;

            PlayerControl.Instance.transform.position = this.transform.position;
        } else {
            PlayerControl.Instance.SwitchBalls();
        }
    }

    void OnMouseUp()
    {
        PlayerControl.Instance.m_bMouseTouchOnBase = true;
    }
}
