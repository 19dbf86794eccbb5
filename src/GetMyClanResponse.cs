public class GetMyClanResponse : ServerResponse
{
    /// <summary>
    /// Null when the user is in no clan.
    /// </summary>
    public MyClanEntity data;
}
