/*
 * Sends a clan's new name, badge, description and trophy requirement for the clan with the given
 * id as one form body.
 */
using System;

public class EditClanRequest : BaseRequest<ServerResponse>
{
    public const string URL = "Clans/editClan";

    private ulong clanId;
    private string name;
    private string badge;
    private string description;
    private int requireTrophy;

    public EditClanRequest(ulong clanId, string name, string badge, string description, int requireTrophy)
    {
        this.clanId = clanId;
        this.name = name;
        this.badge = badge;
        this.description = description;
        this.requireTrophy = requireTrophy;
    }

    public override ResponsePromise<ServerResponse> SendRequest()
    {
        // The three texts are escaped so that an & or = in them cannot split a field or add one;
        // the numbers go as they are.
        SubmitRequest(URL, string.Format("clan_id={0}&name={1}&badge={2}&description={3}&require_trophy={4}",
            clanId, Uri.EscapeDataString(name), Uri.EscapeDataString(badge), Uri.EscapeDataString(description), requireTrophy));
        return Promise;
    }
}
