/// <summary>
/// Tells the player that the server cannot be reached; one box at a time.
/// </summary>
public static class NoInternetMessageBox
{
    private static MessageBox box;

    public static void Show()
    {
        if (box != null)
        {
            return;
        }
        box = MessageBox.Show(Localization.Get("No_Internet_Message"), Localization.Get("No_Internet_Title"), MessageBoxType.Ok);
    }
}
