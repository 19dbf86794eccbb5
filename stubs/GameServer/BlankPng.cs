// Stand-in for the game's server: the image every texture request gets.
using System;

namespace GameServer
{
    public static class BlankPng
    {
        /// <summary>
        /// A 1x1 transparent PNG.
        /// </summary>
        public static readonly byte[] Bytes = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR42mNgAAIAAAUAAen63NgAAAAASUVORK5CYII=");
    }
}
