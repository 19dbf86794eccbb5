/// <summary>
/// The server's verdict on whether app or network version needs updating.
/// </summary>
public class CheckVersionData
{
    public bool needForceUpdate;
    public bool networkNeedUpdate;
    public string minVersion;
    public int networkVersion;
}
