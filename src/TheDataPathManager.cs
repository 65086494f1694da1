/*
 * Builds the XML paths under Application.persistentDataPath for the classic level design and for
 * four worlds' level design and user data. Init must run before any path field is read, because
 * every path stays null until then.
 */
using UnityEngine;

/// <summary>
/// Paths of the copies TheDataXmlManager.F_CopyXmlToCard writes: each named after its asset.
/// </summary>
public class TheDataPathManager
{
    public static string s_StrLevelDesignPath_Classic;
    public static string[] s_StrLevelDesignPath_World = new string[4];
    public static string[] s_strUserDataPath_World = new string[4];

    public static void Init()
    {
        s_StrLevelDesignPath_Classic = F_Path("LevelDesign_Classic");
        for (int i = 0; i < 4; i++)
        {
            // Index i holds world i + 1, so index 0 names LevelDesign_World_1.
            s_StrLevelDesignPath_World[i] = F_Path("LevelDesign_World_" + (i + 1));
            s_strUserDataPath_World[i] = F_Path("UserData_World_" + (i + 1));
        }
    }

    public static string F_Path(string _name)
    {
        return Application.persistentDataPath + "/" + _name + ".xml";
    }
}
