using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Keeps downloaded files under the persistent data path, one file a URL.
/// </summary>
public static class EzFileCache
{
    /// <summary>
    /// The local path of the cached copy of url, or null when there is none.
    /// </summary>
    public static string Read(string url)
    {
        string path = PathOf(url);
        return File.Exists(path) ? path : null;
    }

    public static void Cache(byte[] data, string url)
    {
        string path = PathOf(url);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, data);
    }

    private static string PathOf(string url)
    {
        using (var md5 = MD5.Create())
        {
            string name = BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(url))).Replace("-", "");
            return Path.Combine(Application.persistentDataPath, "EzFileCache", name);
        }
    }
}
