/// <summary>
/// Message box buttons, with None at value 0.
/// </summary>
public enum MessageBoxButtonType
{
    None,
    Yes,
    No,
    Ok,
}
