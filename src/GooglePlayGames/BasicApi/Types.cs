namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Social platform gravity. This may be used by the PlayGamesPlatform to
    /// set light poping location for some UI elements.
    /// </summary>
    public enum Gravity
    {
        /// <summary>
        /// Values equal Android's Gravity constants and can be OR-ed. For example, TOP |
        /// CENTER_HORIZONTAL = 48 | 1 = 49.
        /// </summary>
        TOP = 48,
        BOTTOM = 80,
        /// <summary>
        /// RIGHT (5) and LEFT (3) already contain bit 1, so OR-ing CENTER_HORIZONTAL into either
        /// leaves the value unchanged.
        /// </summary>
        RIGHT = 5,
        LEFT = 3,
        CENTER_HORIZONTAL = 1
    }

    /// <summary>
    /// Source of games client data to retrieve.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// Read data from cache if valid data is found in cache, otherwise
        /// fetch from network.
        /// </summary>
        ReadCacheOrNetwork,

        /// <summary>
        /// Retrieve data from network only.
        /// </summary>
        ReadNetworkOnly
    }

    /// <summary>
    /// The status of the friend list visibility for this account.
    /// </summary>
    public enum FriendsListVisibilityStatus
    {
        /// <summary>
        /// The visibility status is unknown. This is the default state, indicating
        /// that we haven't tried to obtain this yet.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Friends List is visible to games.
        /// </summary>
        Visible = 1,

        /// <summary>
        /// Friends List permission is has been declined for this
        /// application, but the user can be resolved through UI.
        /// </summary>
        ResolutionRequired = 2,

        /// <summary>
        /// The user is no longer connected to the service or the game
        /// has been uninstalled.
        /// </summary>
        Unavailable = 3,

        /// <summary>
        /// An undefined error occurred while fetching leaderboard data.
        /// </summary>
        NetworkError = -4,

        /// <summary>
        /// The request to load leaderboard data was not authorized because
        /// the account is not authenticated.
        /// </summary>
        NotAuthorized = -5
    }
}
