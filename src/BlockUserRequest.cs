/// <summary>
/// Blocks the user, or with block false unblocks them; the server answers with the new list.
/// </summary>
public class BlockUserRequest : BaseRequest<BlockedUsersResponse>
{
    private ulong userId;
    private bool block;

    public BlockUserRequest(ulong userId, bool block)
    {
        this.userId = userId;
        this.block = block;
    }

    public override ResponsePromise<BlockedUsersResponse> SendRequest()
    {
        SubmitRequest(block ? "Users/blockUser" : "Users/deleteBlockUser", "userId=" + userId);
        return Promise;
    }
}
