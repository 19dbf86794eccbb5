/// <summary>
/// A friendly match, known on the client only by its id.
/// </summary>
public class FriendlyMatch
{
    public ulong id;
}
