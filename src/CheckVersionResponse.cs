/// <summary>
/// Version check reply; data carries the update flags and minimum version.
/// </summary>
public class CheckVersionResponse : ServerResponse
{
    public CheckVersionData data;
}
