/// <summary>
/// Only the type of GamePlayManager.m_pBezierCurve, which nothing uses.
/// </summary>
public class BezierCurve
{
}
