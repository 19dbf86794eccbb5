/// <summary>
/// Video orientation choices: fixed landscape or portrait, either-way variants, or DEFAULT.
/// </summary>
public enum VideoOrientation
{
    LANDSCAPE_ONLY,
    PORTRAIT_ONLY,
    LANDSCAPE_OR_REVERSE,
    PORTRAIT_OR_REVERSE,
    DEFAULT
}
