/*
 * Shows a score popup and adds its value to the player: a combo multiplies the base score,
 * otherwise a chain of five or more adds ten per link, and each label takes its colour from the
 * ball colour table.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

public class EffectScore : MonoBehaviour
{
	public TextMeshPro  m_pTextScore2;
	public TextMeshPro	m_objStrComChain2;
	Color[]				m_arrColorBall = new Color[6]{
		new Color(0f, 0/255f, 255/255f),
		new Color(0/255f, 255/255f, 0/255f),
		new Color(255/255f, 144/255f, 0/255f),
		new Color(255/255f, 0/255f, 0/255f),
		new Color(143/255f, 0/255f, 255/255f),
		new Color(255/255f, 255/255f, 255/255f)
	};

	private void Start()
	{
		
	}

	public void SetScore(int nScore, BallColor eColor = BallColor.White , int iNumCombo = 0, int iNumChain = 0 )
	{
		int   tScore = nScore;

		if (iNumCombo >= 1 )
		{
			// Combo n multiplies by n+1: a score of 100 at combo 2 gives 300, shown as COMBOx02.
			tScore *= (iNumCombo+1);
			string tStrCom = string.Empty;
			
			if (iNumCombo > 9)
				tStrCom = iNumCombo.ToString();
			else
				tStrCom = "0" + iNumCombo.ToString();

			m_objStrComChain2.text = "COMBOx" + tStrCom;
			// Colour values past the table fall back to red.
			if ((int)eColor >= m_arrColorBall.Length)
				m_objStrComChain2.color = m_arrColorBall[(int)BallColor.Red];
			else
				m_objStrComChain2.color = m_arrColorBall[(int)eColor];
			m_objStrComChain2.gameObject.SetActive(true);
		}
		else if (iNumChain >= 5)
		{
			// Reached only with no combo: a score of 100 with a chain of 6 gives 160, shown as
			// CHAINx06.
			tScore += iNumChain * 10;
			string tStrCom = string.Empty;
			if (iNumChain > 9)
				tStrCom = iNumChain.ToString();
			else
				tStrCom = "0" + iNumChain.ToString();

			m_objStrComChain2.text = "CHAINx" + tStrCom;
			if ((int)eColor >= m_arrColorBall.Length)
				m_objStrComChain2.color = m_arrColorBall[(int)BallColor.Red];
			else
				m_objStrComChain2.color = m_arrColorBall[(int)eColor];
			m_objStrComChain2.gameObject.SetActive(true);
		}

		// The adjusted score, not nScore, is what the player receives and the popup shows.
		Player.Instance.AddScore(tScore);
		m_pTextScore2.text = tScore.ToString();
        if ((int)eColor >= m_arrColorBall.Length)
            m_pTextScore2.color = m_arrColorBall[(int)BallColor.Red];
        else
            m_pTextScore2.color = m_arrColorBall[(int)eColor];
		m_pTextScore2.gameObject.SetActive(true);
	}

	private void Update()
	{
		
	}
}
