using System;
using Mirror;

/// <summary>
/// The chat of a seat, on its NetworkPlayer. What a client sends goes to the server, which stamps
/// the sender's seat and relays it to every player of the match.
/// </summary>
public class InGameChat : NetworkBehaviour
{
    public static event Action<InGameChatMessage> OnChatReceived;

    public void SendChat(InGameChatMessage chatMessage)
    {
        if (isServer)
        {
            RelayChat(chatMessage);
            return;
        }
        var writer = new NetworkWriter();
        GeneratedNetworkCode._WriteInGameChatMessage_None(writer, chatMessage);
        SendCommandInternal(nameof(CmdSendChat), writer);
    }

    private void CmdSendChat(NetworkReader reader)
    {
        RelayChat(GeneratedNetworkCode._ReadInGameChatMessage_None(reader));
    }

    private void RelayChat(InGameChatMessage chatMessage)
    {
        chatMessage.SenderIndex = GetComponent<NetworkPlayer>().State.playerIndex;
        var writer = new NetworkWriter();
        GeneratedNetworkCode._WriteInGameChatMessage_None(writer, chatMessage);
        SendRPCInternal(nameof(RpcReceiveChat), writer);
    }

    private void RpcReceiveChat(NetworkReader reader)
    {
        OnChatReceived?.Invoke(GeneratedNetworkCode._ReadInGameChatMessage_None(reader));
    }
}
