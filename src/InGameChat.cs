/*
 * Carries chat over Mirror by hand. Each Send method writes the message with the generated writer
 * and sends a command, and the command handler reads the message back on the server. Relay then
 * rewrites the sender and sends an RPC whose handler raises a static event on each client. Because
 * the events are static, a listener hears every seat's chat.
 */
using System;
using Mirror;

/// <summary>
/// The chat of a seat, on its NetworkPlayer. What a client sends goes to the server, which stamps
/// the sender's seat and relays it to every player of the match.
/// </summary>
public class InGameChat : NetworkBehaviour
{
    public static event Action<InGameChatMessage> OnChatReceived;
    public static event Action<InGameUnrestrictedChatMessage> OnUnrestrictedChatReceived;

    public void SendChat(InGameChatMessage chatMessage)
    {
        // A host is already the server, so it relays at once instead of sending a command to
        // itself.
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

    protected virtual void RelayChat(InGameChatMessage chatMessage)
    {
        // The sender index comes from the server's copy of this seat and replaces whatever the
        // client put there.
        chatMessage.SenderIndex = GetComponent<NetworkPlayer>().State.playerIndex;
        var writer = new NetworkWriter();
        GeneratedNetworkCode._WriteInGameChatMessage_None(writer, chatMessage);
        // ReceiverIndex is not checked here, so every client receives the message.
        SendRPCInternal(nameof(RpcReceiveChat), writer);
    }

    private void RpcReceiveChat(NetworkReader reader)
    {
        OnChatReceived?.Invoke(GeneratedNetworkCode._ReadInGameChatMessage_None(reader));
    }

    public void SendUnrestrictedChat(InGameUnrestrictedChatMessage chatMessage)
    {
        // Unlike SendChat, this always sends a command, even from the host.
        var writer = new NetworkWriter();
        GeneratedNetworkCode._WriteInGameUnrestrictedChatMessage_None(writer, chatMessage);
        SendCommandInternal(nameof(CmdSendUnrestrictedChat), writer);
    }

    private void CmdSendUnrestrictedChat(NetworkReader reader)
    {
        RelayUnrestrictedChat(GeneratedNetworkCode._ReadInGameUnrestrictedChatMessage_None(reader));
    }

    protected virtual void RelayUnrestrictedChat(InGameUnrestrictedChatMessage chatMessage)
    {
        chatMessage.SenderIndex = GetComponent<NetworkPlayer>().State.playerIndex;
        var writer = new NetworkWriter();
        GeneratedNetworkCode._WriteInGameUnrestrictedChatMessage_None(writer, chatMessage);
        SendRPCInternal(nameof(RpcReceiveUnrestrictedChat), writer);
    }

    private void RpcReceiveUnrestrictedChat(NetworkReader reader)
    {
        OnUnrestrictedChatReceived?.Invoke(GeneratedNetworkCode._ReadInGameUnrestrictedChatMessage_None(reader));
    }
}
