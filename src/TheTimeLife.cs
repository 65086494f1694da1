/*
 * Destroys its object once m_fTimeLife seconds have passed, counting down each frame.
 */
using UnityEngine;

public class TheTimeLife : MonoBehaviour {
    public float m_fTimeLife = 0.2f;

	void Update () {

        m_fTimeLife -= Time.deltaTime;

        if (m_fTimeLife <= 0f) {
            Destroy (this.gameObject);
        }
	}
}
