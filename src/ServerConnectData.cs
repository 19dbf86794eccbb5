public class ServerConnectData
{
    /// <summary>
    /// Same order as AiBehaviour.DifficultyLevel, which a robot seat's difficulty is cast from.
    /// </summary>
    public enum TableType
    {
        Beginner,
        Intermediate,
        Professional,
        Friendly
    }
}
