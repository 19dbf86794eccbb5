// Stand-in for the game's server: what a handler answers, before it is put in the envelope.
namespace GameServer
{
    public class ServerReply
    {
        public string Status;
        public string Message;
        public object Data;

        /// <summary>
        /// Bytes answered as they are, without the envelope.
        /// </summary>
        public byte[] Raw;

        public static ServerReply Ok(object data = null, string message = "")
        {
            return new ServerReply { Status = "success", Message = message, Data = data };
        }

        public static ServerReply Bytes(byte[] raw)
        {
            return new ServerReply { Raw = raw };
        }

        public static ServerReply Error(string message, object data = null)
        {
            return new ServerReply { Status = "error", Message = message, Data = data };
        }
    }
}
