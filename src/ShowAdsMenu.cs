/// <summary>
/// Seven screen values numbered zero through six in declared order, MainMenu first.
/// </summary>
public enum ShowAdsMenu
{
	MainMenu,
	Map,
	WorldSelect,
	Gameplay,
	Win,
	Lose,
	UpLevel
}
