/// <summary>
/// Holds a dialog's title, description and two button labels.
/// </summary>
public class DialogConfig
{
    public string title { get; set; }
    public string description { get; set; }
    public string okButtonText { get; set; }
    public string cancelButtonText { get; set; }
}
