using System;
using StandIn;

namespace Example
{
    /// <summary>
    /// Does Unity's part: registers the scenes, loads the first one and runs frames.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            Scenes.Register();
            Host.LoadScene("Splash");
            Host.Frames(30);
            Console.WriteLine("Scene: " + Host.ActiveScene);
            return 0;
        }
    }
}
