using UnityEngine;

public class EffectDestroyer : MonoBehaviour
{
    public float m_fDestroyTime = 1f;
    
    // Use this for initialization
    void Start ()
    {
        // Deletes the effect a fixed time after it appears, with no further per-frame work needed.
        DestroyObject(gameObject, m_fDestroyTime);
    }
    
    // Update is called once per frame
    void Update ()
    {
    }
}
