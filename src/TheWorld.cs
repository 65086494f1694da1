using System.Collections.Generic;

/// <summary>
/// One world's level design and user data, as strings read from its XML files. List index i is
/// level i + 1.
/// </summary>
public class TheWorld
{
    public string s_strPathData;
    public string s_strPathUserData;

    public List<string> s_ListLevel_ControlKindOfLevel;
    public List<string> s_ListLevel_Speed;
    public List<string> s_ListLevel_TotalBall;
    public List<string> s_ListLevel_BallLine;

    public List<string> s_ListUserData_Score;
    public List<string> s_ListUserData_Star;

    public bool s_blsUnlock;

    public void Init()
    {
        s_ListLevel_ControlKindOfLevel = new List<string>();
        s_ListLevel_Speed = new List<string>();
        s_ListLevel_TotalBall = new List<string>();
        s_ListLevel_BallLine = new List<string>();
        s_ListUserData_Score = new List<string>();
        s_ListUserData_Star = new List<string>();
    }

    public int f_TotalStar()
    {
        int nTotal = 0;
        for (int i = 0; i < s_ListUserData_Star.Count; i++)
            nTotal += int.Parse(s_ListUserData_Star[i]);
        return nTotal;
    }
}
