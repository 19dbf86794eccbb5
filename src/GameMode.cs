/// <summary>
/// Two game modes; Classic has value 0, so it is the default.
/// </summary>
public enum GameMode
{
    Classic,
    Modern,
}
