namespace ZenvoTor.Advertisment
{
    /// <summary>
    /// Where in the game a video is offered; the names are matched to the server's pName and the
    /// providers' zone maps.
    /// </summary>
    public enum VideoAdZone
    {
        Default,
        Shop
    }
}
