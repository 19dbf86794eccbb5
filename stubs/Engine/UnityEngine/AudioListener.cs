// Stand-in for UnityEngine.AudioListener: the master volume of everything the game plays.
namespace UnityEngine
{
    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }
}
