/*
 * Destroys its own game object when OnDistroyGameObject is invoked.
 */
using UnityEngine;

public class EffectBulletNum : MonoBehaviour {

    void OnDistroyGameObject() {
        Destroy(this.gameObject);
    }
}
