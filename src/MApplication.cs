/// <summary>
/// The application's state across scenes: the level being played.
/// </summary>
public static class MApplication
{
    public static int CurrentLevel = 1;
}
