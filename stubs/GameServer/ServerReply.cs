// Stand-in for the game's server: what a handler answers, before it is put in the envelope.
namespace GameServer
{
    public class ServerReply
    {
        public string Status;
        public string Message;
        public object Data;

        public static ServerReply Ok(object data = null, string message = "")
        {
            return new ServerReply { Status = "success", Message = message, Data = data };
        }

        public static ServerReply Error(string message, object data = null)
        {
            return new ServerReply { Status = "error", Message = message, Data = data };
        }
    }
}
