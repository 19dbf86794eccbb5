/*
 * Turns customization item names into asset URLs, loads each texture once and hands it to
 * callbacks or UI images. Public methods pick a folder from the name prefix or a fixed folder, and
 * a resolution tier from device memory, then send every download through GetTexture. GetTexture
 * shares two static maps, a weak-reference cache of finished textures and a table of running
 * downloads, so repeat requests reuse a live texture or join the running promise. Team rings load
 * from Resources instead but use the same cache.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class CustomizationTexturesCache
{
    /// <summary>
    /// Format slots are folder, resolution tier, item name and a fourth value that every call in
    /// this class sets to 0.
    /// </summary>
    private const string baseURL = "http://game-assets.example/mensch/img/{0}/{1}/{2}.png?{3}";

    static Dictionary<string, string> nameToAddress = new Dictionary<string, string>
    {
        { "ring", "Rings" },
        { "dice", "Dices" },
        { "symbol", "Symbols" },
        { "flatsymbol", "Symbols-Flat" },
        { "gift", "Gifts" },
    };

    /// <summary>
    /// Finished textures keyed by URL, or by resource name for team rings; weak references let
    /// Unity collect unused textures, after which a lookup counts as a miss and reloads.
    /// </summary>
    static Dictionary<string, WeakReference> _cachedTextures = new Dictionary<string, WeakReference>();
    /// <summary>
    /// Promises still downloading, keyed by URL, so a second request for the same URL attaches to
    /// the running download instead of starting another.
    /// </summary>
    static Dictionary<string, DataPromise<Texture2D>> downloadingList = new Dictionary<string, DataPromise<Texture2D>>();
   
    private static Texture2D _defaultTextureInCaseOfNull;
    /// <summary>
    /// Lazily builds one 2x2 texture that is reused for every missing asset and never put in the
    /// cache.
    /// </summary>
    private static Texture2D GetDefaultTexture()
    {
        if (_defaultTextureInCaseOfNull==null)
        {
            _defaultTextureInCaseOfNull = new Texture2D(2,2);
        }
        return _defaultTextureInCaseOfNull;
    }

    /// <summary>
    /// The callback is skipped entirely when the name is empty; an unknown prefix throws rather
    /// than logging.
    /// </summary>
    public static void GetCustomItemTexture(string itemName, Action<Texture2D> OnResult)
    {
        if (String.IsNullOrEmpty(itemName))
        {
            Debug.LogError("Item Name is null!");
            return;
        }

        string quality;
        string type;



        // Memory is in megabytes: 16000 gives "512", 12000 gives "256", 8000 gives "128".
        var systemMem = SystemInfo.systemMemorySize;
        switch (systemMem)
        {
            case >= 15000:
                quality = "512";
                break;
            case >= 10000 and < 15000:
                quality = "256";
                break;
            case < 10000:
                quality = "128";
                break;
            default:
                quality = "128";
                break;
        }

        // For "dice_gold" the prefix is "dice", giving folder "Dices"; a name with no underscore
        // uses the whole name as the prefix.
        type = itemName.Split('_')[0];
        if (!nameToAddress.ContainsKey(type))
        {
            throw new Exception("Key Not Found keyname:"+type);
        }

        GetTexture(string.Format(baseURL, nameToAddress[type], quality, itemName, 0), OnResult);
    }

    /// <summary>
    /// Three outcomes in order: a live cached texture is returned synchronously, a URL already
    /// downloading gets the callback chained onto its promise, otherwise a new download is started
    /// and registered.
    /// </summary>
    private static void GetTexture(string url, Action<Texture2D> OnResult)
    {
        if (String.IsNullOrEmpty(url))
        {
            Debug.LogError("Url is null!");
            return;
        }

        
        if (_cachedTextures.ContainsKey(url) &&
            _cachedTextures[url].IsAlive &&
            _cachedTextures[url].Target as Texture2D != null)
        {
            var texture = _cachedTextures[url].Target as Texture2D;
            OnResult?.Invoke(texture);
        }
        else if (downloadingList.ContainsKey(url))
        {
            // Only a successful download reaches this callback; on failure this caller is never
            // called back.
            downloadingList[url].Done((success, texture) =>
            {
                if (success)
                {
                    OnResult?.Invoke(texture);
                }
            });
        }
        else
        {
            DataPromise<Texture2D> promise = HttpWebRequestSender.Instance.GetTexture
                (new HttpTextureRequestData(url, 0));
            // Registered before Done is attached so any request made while this download runs
            // joins it.
            downloadingList.Add(url, promise);

            promise.Done((success, texture) =>
            {
                if (success)
                {
                    // A successful request with no texture falls back to the shared default, which
                    // is not cached, so the next call downloads again.
                    if (texture == null)
                    {
                        Debug.LogError(url + " is not in resources");
                        var texture2D = GetDefaultTexture();
                        OnResult?.Invoke(texture2D);
                    }
                    else
                    {
                        _cachedTextures[url] = new WeakReference(texture);
                        OnResult?.Invoke(texture);
                    }

                }

                // Removal runs on success and failure alike, so a failed URL can be requested
                // again later.
                downloadingList.Remove(url);
            });
        }
    }

    /// <summary>
    /// Targets stay hidden and the loading indicator shows until the texture arrives; null entries
    /// in targets are skipped both times.
    /// </summary>
    public static void GetCustomItemTexture(string itemName, ImageLoadingController loading,
        params RawImage[] targets)
    {
        loading?.ShowLoading();
        foreach (var target in targets)
        {
            if (target != null)
            {
                target.enabled = false;
            }
        }

        GetCustomItemTexture(itemName, (texture) =>
        {
            foreach (var target in targets)
            {
                if (target != null)
                {
                    target.texture = texture;
                    target.enabled = true;
                }
            }

            loading?.HideLoading();
        });
    }

    public static void GetFlatSymbolTexture(string flatSymbol, ImageLoadingController loading, RawImage target)
    {
        if (String.IsNullOrEmpty(flatSymbol))
        {
            Debug.LogError("Item Name is null!");
            return;
        }

        // "symbol_5" becomes "flatsymbol_5", whose prefix maps to the "Symbols-Flat" folder.
        flatSymbol = "flat" + flatSymbol;

        GetCustomItemTexture(flatSymbol, loading, target);
    }

    /// <summary>
    /// Loads bundled team ring art from Resources instead of downloading, sharing the texture
    /// cache; team index 0 maps to "ring_team_1" under ClientOnly/Rings.
    /// </summary>
    public static void GetTeamRingTexture(int teamIndex, RawImage target)
    {
        string url = "ring_team_" + (teamIndex + 1);
        Texture2D texture2D;
        if (_cachedTextures.ContainsKey(url) &&
            _cachedTextures[url].IsAlive &&
            _cachedTextures[url].Target as Texture2D != null)
        {
            texture2D = _cachedTextures[url].Target as Texture2D;
            if (target != null)
            {
                target.texture = texture2D;
            }
        }
        else
        {
            texture2D = Resources.Load<Texture2D>("ClientOnly/Rings/" + url);
            if (texture2D == null)
            {
                Debug.LogError(url + " is not in resources");
                texture2D = GetDefaultTexture();
                if (target != null)
                {
                    target.texture = texture2D;
                }

                return;
            }

            if (target != null)
            {
                target.texture = texture2D;
            }

            _cachedTextures[url] = new WeakReference(texture2D);
        }
    }



    /// <summary>
    /// Dice sheets use one tier above item icons: 16000 MB gives "1024", 12000 gives "512",
    /// otherwise "256".
    /// </summary>
    public static void GetDiceSheetTextures(string inGameDice, RawImage target)
    {
        string quality;
        var systemMem = SystemInfo.systemMemorySize;
        switch (systemMem)
        {
            case >= 15000:
                quality = "1024";
                break;
            case >= 10000 and < 15000:
                quality = "512";
                break;
            case < 10000:
                quality = "256";
                break;
            default:
                quality = "256";
                break;
        }

        inGameDice = "ingame_" + inGameDice;
        GetTexture(
            string.Format(baseURL, "Dices-InGame", quality, inGameDice, 0),
            (texture2D) => { target.texture = texture2D; });
    }


    public static void GetDiceTextures3D(string inGameDice, MeshRenderer target)
    {
        string quality;
        var systemMem = SystemInfo.systemMemorySize;
        switch (systemMem)
        {
            case >= 15000:
                quality = "1024";
                break;
            case >= 10000 and < 15000:
                quality = "512";
                break;
            case < 10000:
                quality = "256";
                break;
            default:
                quality = "256";
                break;
        }

        inGameDice = "ingame_" + inGameDice;
        GetTexture(
            string.Format(baseURL, "Dices-InGame", quality, inGameDice, 0),
            (texture2D) =>
            {
                // A fresh material from the current shader carries only the shader's defaults plus
                // this texture, not the old material's other property values.
                var newMat = new Material(target.material.shader);
                newMat.mainTexture = texture2D;
                target.material = newMat;
            });
    }

    public static void GetEmojiSheetTextures(string emojiName, ImageLoadingController loading, RawImage target)
    {
        loading?.ShowLoading();
        target.enabled = false;
        
        string quality;
        var systemMem = SystemInfo.systemMemorySize;
        switch (systemMem)
        {
            case >= 15000:
                quality = "1024";
                break;
            case >= 10000 and < 15000:
                quality = "512";
                break;
            case < 10000:
                quality = "256";
                break;
            default:
                quality = "256";
                break;
        }
        
        GetTexture(
            string.Format(baseURL, "Emojis", quality, emojiName, 0),
            (texture2D) =>
            {
                if (target != null)
                {
                    target.texture = texture2D;
                    target.enabled = true;
                }

                loading?.HideLoading();
            });
    }
}
