/*
 * Holds the scene names as static strings and loads a scene by name through SceneManager.
 */
using UnityEngine.SceneManagement;

public class TheButtonsManager
{
    public static string s_strMENU = "Menu";
    public static string s_strLEVELSELECTION = "LevelSelection";
    public static string s_strGAMEPLAY = "Gameplay";

    public static void F_OpenScene(string _name)
    {
        SceneManager.LoadScene(_name);
    }
}
