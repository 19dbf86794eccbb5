namespace GooglePlayGames
{
    using System;
    /// <summary>
    /// Report progress on an incremental achievement.
    /// </summary>
    ///
    /// <param name="id">The achievement id of the incremental achievement.</param>
    /// <param name="progress">A progress value within [0.0, 1.0].</param>
    /// <param name="callback">A callback to be invoked when the achievement
    /// has been successfully updated.
    /// It passes true if the operation succeeded, false otherwise.
    /// </param>
    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}
