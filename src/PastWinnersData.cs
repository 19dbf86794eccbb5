/// <summary>
/// The winners of the last period as the server sends them; nothing reads a member of them yet.
/// </summary>
public class PastWinnersData
{
}
