/// <summary>
/// Pairs a notification's title with a data string, both set by the constructor.
/// </summary>
public class MobileNotificationIntentData
{
    public string Title;
    public string Data;

    public MobileNotificationIntentData(string title, string data)
    {
        Title = title;
        Data = data;
    }
}
