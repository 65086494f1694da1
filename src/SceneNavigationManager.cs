/*
 * Keeps one scene loader alive across scene loads, with any later copy destroying itself in Awake,
 * and turns a GameScene into a scene name for SceneManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneNavigationManager : MonoBehaviour
{
    private static SceneNavigationManager m_instance = null;
    public static SceneNavigationManager Instance
    {
        get { return m_instance; }
    }

    void Awake()
    {
        if (m_instance == null)
        {
            m_instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (m_instance != this)
        {
            Destroy(gameObject);
        }
    }

    public void LoadScene(GameScene eScene)
    {
        // Every value but Menu opens the gameplay scene.
        SceneManager.LoadScene(eScene == GameScene.Menu ? TheButtonsManager.s_strMENU : TheButtonsManager.s_strGAMEPLAY);
    }
}
