namespace ZenvoTor.TutorialSystem
{
    /// <summary>
    /// One step of a tutorial, set in the inspector.
    /// </summary>
    [System.Serializable]
    public class TutorialStep
    {
    }
}
