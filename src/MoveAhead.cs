/*
 * Slides this object to a goal point fixed at Start, then ends the combo and removes itself.
 */
using UnityEngine;

public class MoveAhead : MonoBehaviour {
	Vector2 m_vToPosition;

    public float m_fSpeed = 3f;

	void Start () {
		m_vToPosition = PlayerControl.Instance.m_vGoalPosition.position;
	}
	
	void Update () {

		transform.position = Vector3.MoveTowards (transform.position, m_vToPosition, m_fSpeed * Time.deltaTime);

		// An exact match holds because MoveTowards lands on the target once within one step.
		if ((Vector2)transform.position == m_vToPosition) {
			GamePlayManager.Instance.OnStopCombo ();
			GamePlayManager.Instance.OnResetChainValue ();
			Destroy (this.gameObject);
		}
	}
}
