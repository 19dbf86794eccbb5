/// <summary>
/// Message box layouts with fixed values: Tooltip 0, YesNo 1, Ok 2.
/// </summary>
public enum MessageBoxType
{
    Tooltip = 0,
    YesNo = 1,
    Ok = 2
}
