/// <summary>
/// Marks a class that keeps small data of its own on the device; see EzSaverExtensions.
/// </summary>
public interface IEzSaver
{
}
