using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

/// <summary>
/// A data file is a Data element of List elements of Item values; a list's index is its position
/// among the List elements.
/// </summary>
public class TheDataXmlManager
{
    /// <summary>
    /// An existing copy is kept, so saved progress survives a restart.
    /// </summary>
    public static void F_CopyXmlToCard(TextAsset pAsset)
    {
        string strPath = TheDataPathManager.F_Path(pAsset.name);
        if (File.Exists(strPath))
            return;
        Directory.CreateDirectory(Path.GetDirectoryName(strPath));
        File.WriteAllText(strPath, pAsset.text);
    }

    public static void F_LoadData(string pPath, List<string> pList, int pIndex)
    {
        foreach (XElement pItem in XDocument.Load(pPath).Root.Elements("List").ElementAt(pIndex).Elements("Item"))
            pList.Add(pItem.Value);
    }

    /// <summary>
    /// World and level are 1-based. The higher score and the higher star are kept.
    /// </summary>
    public static void F_Save(int pWorld, int pLevel, int pScore, int pStar)
    {
        TheWorld pTheWorld = Menu.m_TheWorld[pWorld - 1];
        if (pScore > int.Parse(pTheWorld.s_ListUserData_Score[pLevel - 1]))
            pTheWorld.s_ListUserData_Score[pLevel - 1] = pScore.ToString();
        if (pStar > int.Parse(pTheWorld.s_ListUserData_Star[pLevel - 1]))
            pTheWorld.s_ListUserData_Star[pLevel - 1] = pStar.ToString();

        new XDocument(new XElement("Data", F_List(pTheWorld.s_ListUserData_Score), F_List(pTheWorld.s_ListUserData_Star))).Save(pTheWorld.s_strPathUserData);
    }

    static XElement F_List(List<string> pList)
    {
        return new XElement("List", pList.Select(s => new XElement("Item", s)));
    }
}
