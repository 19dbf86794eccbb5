// Stand-in for UnityEngine.SystemInfo: the memory of this machine.
using System;

namespace UnityEngine
{
    public static class SystemInfo
    {
        /// <summary>
        /// In megabytes, as the runtime sees the machine's memory.
        /// </summary>
        public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
    }
}
