/// <summary>
/// Five selection values, each starting at -1, which CustomizationManager treats as unset.
/// </summary>
public class CustomizationManagerData
{
    public string Dice = "-1";
    public string Ring = "-1";
    public string Symbol = "-1";
    public int Color4 = -1;
    public int Color6 = -1;
}
