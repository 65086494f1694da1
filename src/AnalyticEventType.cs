/// <summary>
/// Names analytic events as int codes that count up from zero in listed order.
/// </summary>
public enum AnalyticEventType : int
{
    eventBuyItem = 0,
    eventSelectLevel,
    eventStartLevel,
    eventCompleteLevel,
    eventFailLevel,
    eventReplayLevel,
    eventSelectMode,
    eventBuyCoinIAP,
    eventPlayRewaredVideo,
    eventOpenSetting,
    eventTapLike,
    eventTapShare,
    eventTapMoreGame,
}
