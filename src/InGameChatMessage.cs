/// <summary>
/// One chat line, emoji or gift; ReceiverIndex -1 addresses every player. The server sets
/// SenderIndex when it relays the message.
/// </summary>
public class InGameChatMessage
{
    public enum MessageType
    {
        Text,
        Emoji,
        Gift
    }

    public MessageType type;
    public string message;
    public int ReceiverIndex;
    public int SenderIndex;
}
