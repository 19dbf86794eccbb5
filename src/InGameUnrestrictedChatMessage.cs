/// <summary>
/// A free-text chat line.
/// </summary>
public class InGameUnrestrictedChatMessage
{
    public string message;
    public int SenderIndex;
}
