/*
 * Draws a player icon from three layers, a ring and a symbol texture fetched through
 * CustomizationTexturesCache and a tinted center image. The overload with a callback counts
 * finished loads and reports once both textures have been set.
 */
using ZenvoTor.UnityUI.UITweene;
using UnityEngine;
using UnityEngine.UI;

public class ProfileIconUi : MonoBehaviour
{
    public RawImage Ring;

    public RawImage Symbol;

    public Image Center;

    public Texture2D NoRewardIcon;

    /// <summary>
    /// Counts texture callbacks for the overload that takes onComplete; it reaches 2 when ring and
    /// symbol have both arrived.
    /// </summary>
    private int counter;

    /// <summary>
    /// centerColor is an index into Board.Colors6Players, not a color value.
    /// </summary>
    public void SetData(string ring, string symbol, int centerColor)
    {
        CustomizationTexturesCache.GetCustomItemTexture(ring, null, Ring);
        CustomizationTexturesCache.GetCustomItemTexture(symbol, null, Symbol);
        if (Center != null)
        {
            Center.color = Board.Colors6Players[centerColor];
        }
    }

    public void SetData(string ring, string symbol, Color centerColor, System.Action onComplete = null)
    {
        // The callback can arrive after the icon was destroyed; Unity's null check on this skips
        // it then.
        CustomizationTexturesCache.GetCustomItemTexture(ring, (Texture2D texture) =>
        {
            if (this != null && Ring != null)
            {
                Ring.texture = texture;

                // onComplete runs on the second of the two callbacks, whichever texture arrives
                // last.
                if (CheckIfComplete())
                    onComplete?.Invoke();
            }
        });
        CustomizationTexturesCache.GetCustomItemTexture(symbol, (Texture2D texture) =>
        {
            if (this != null && Symbol != null)
            {
                Symbol.texture = texture;

                if (CheckIfComplete())
                    onComplete?.Invoke();
            }
        });
        if (Center != null)
        {
            Center.color = centerColor;
        }
    }

    /// <summary>
    /// The ring comes from the team index rather than a named item; the symbol loads as in the
    /// other overloads.
    /// </summary>
    public void SetData(int teamIndex, string symbol, Color centerColor)
    {
        CustomizationTexturesCache.GetTeamRingTexture(teamIndex, Ring);
        CustomizationTexturesCache.GetCustomItemTexture(symbol, null, Symbol);
        if (Center != null)
        {
            Center.color = centerColor;
        }
    }

    public void SetNoRewardIcon()
    {
        Symbol.texture = NoRewardIcon;
    }

    /// <summary>
    /// Returns true on every second call and starts counting again from zero, e.g. calls 1, 2, 3, 4
    /// return false, true, false, true.
    /// </summary>
    private bool CheckIfComplete()
    {
        counter++;

        if (counter == 2)
        {
            counter = 0;
            return true;
        }

        return false;
    }

    public void SetTeamRing(int teamIndex)
    {
        CustomizationTexturesCache.GetTeamRingTexture(teamIndex, Ring);
    }
}
