/// <summary>
/// The values are the generation types of the level-design XML (list 0).
/// </summary>
public enum LevelGenType
{
    Random = 0,
    Arrange = 1
}
