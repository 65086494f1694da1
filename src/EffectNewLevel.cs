/*
 * Shows a level number on a TextMeshPro label, padded to two digits, so 7 shows as 07; negative
 * values leave the text unchanged.
 */
using UnityEngine;
using TMPro;

public class EffectNewLevel : MonoBehaviour
{
	public TextMeshPro m_TMPNumberOfLevel;
	public void SetNumberOfLevel(int iValue)
	{
		if(iValue < 0)
		{
			return;
		}

		string tStr = string.Empty;

		if (iValue < 10)
		{
			tStr = "0" + iValue.ToString();
		}
		else
		{
			tStr = iValue.ToString();
		}

		m_TMPNumberOfLevel.text = tStr;
	}
}
