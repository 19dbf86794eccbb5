/// <summary>
/// The answer to the table info request, with the entrance fees and place awards in data.
/// </summary>
public class TableInfoResponse : ServerResponse
{
    public TableInfoData data;
}
