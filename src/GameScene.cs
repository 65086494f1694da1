/// <summary>
/// Two named scene values; Menu is zero, so it is the enum's default.
/// </summary>
public enum GameScene
{
	Menu,
	GamePlay
}
