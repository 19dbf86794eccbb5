/// <summary>
/// The spinner's design as the server sends it; nothing reads a member of it yet.
/// </summary>
public class SpinnerDesignEntity
{
}
