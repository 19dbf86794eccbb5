/*
 * Asks to join a friendly match in a chosen group under a display name.
 */
using System;

public class JoinFriendlyMatchRequest : BaseRequest<ServerResponse>
{
    public const string URL = "Clans/joinFriendlyMatch";

    private ulong friendlyMatchId;
    private int groupNumber;
    private string name;

    /// <summary>
    /// groupNumber -1 is any seat of a match without teams.
    /// </summary>
    public JoinFriendlyMatchRequest(ulong friendlyMatchId, int groupNumber, string name)
    {
        this.friendlyMatchId = friendlyMatchId;
        this.groupNumber = groupNumber;
        this.name = name;
    }

    public override ResponsePromise<ServerResponse> SendRequest()
    {
        // The name is escaped so its characters cannot break the form, and the numbers go as they
        // are; group -1 sends "group_number=-1".
        SubmitRequest(URL, string.Format("friendly_match_id={0}&group_number={1}&name={2}", friendlyMatchId, groupNumber, Uri.EscapeDataString(name)));
        return Promise;
    }
}
