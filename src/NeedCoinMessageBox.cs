/// <summary>
/// Tells the player that the coins are too few for what was asked.
/// </summary>
public static class NeedCoinMessageBox
{
    public static void Show()
    {
        MessageBox.Show(Localization.Get("Need_Coin_Message"), Localization.Get("Need_Coin_Title"), MessageBoxType.Ok);
    }
}
