/// <summary>
/// Report categories with lowercase members: name, chat, spam, desc and inGameChat.
/// </summary>
public enum ReportType
{
    name,
    chat,
    spam,
    desc,
    inGameChat
}
