/// <summary>
/// A robot seat of the debug test game; it plays as the offline robots do.
/// </summary>
public class TestAIPlayer : AIPlayer
{
    public TestAIPlayer(ulong id, string name) : base(id, name)
    {
    }
}
